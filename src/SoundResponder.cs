/*
 * Keeps the attached AudioSource's volume equal to GameOptions.Music or GameOptions.SFX, chosen by
 * soundType. It applies the volume once in Awake and again on every OnOptionsChanged.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundResponder : MonoBehaviour
{
    public enum SoundType
    {
        Music,
        SFX
    }

    public SoundType soundType = SoundType.SFX;

    void Awake()
    {
        GameOptions.OnOptionsChanged.AddListener(UpdateSound);
        UpdateSound();
    }

    void UpdateSound()
    {
        switch (soundType)
        {
            case SoundType.Music:
                GetComponent<AudioSource>().volume = GameOptions.Music; 
                break;
            case SoundType.SFX:
                GetComponent<AudioSource>().volume = GameOptions.SFX;
                break;
            default:
                break;
        }
    }

}

/*
 * Applies the stored volumes and the chosen track to the tagged menu audio objects. Start
 * subscribes RespondToSoundChange to GameOptions.OnOptionsChanged, applies it at once only if an
 * earlier Start has already run, and then plays the main menu music. RespondToSoundChange gives
 * the selection and click sources the SFX volume and the music source the Music volume. It also
 * swaps in the clip picked by the "MenuSong" code.
 */
using UnityEngine.Events;
using UnityEngine;


public class SoundManager : MonoBehaviour
{
  public static bool playedStartupSound = false;
    // Start is called before the first frame update
    void Start()
    {
        GameOptions.OnOptionsChanged.AddListener(RespondToSoundChange);
        // Skipped on the very first Start, so the first play uses the volume and clip the scene
        // set up.
        if (playedStartupSound)
        {
          RespondToSoundChange();
        }
        GameObject.FindGameObjectWithTag("MainMenuSound").GetComponent<AudioSource>().Play();

        playedStartupSound = true;
    }

  public void RespondToSoundChange()
  {
    AudioSource SelectionSource = GameObject.FindGameObjectWithTag("SelectionSound").GetComponent<AudioSource>();
    AudioSource ClickSource = GameObject.FindGameObjectWithTag("ClickSound").GetComponent<AudioSource>();

    AudioSource MusicSource = GameObject.FindGameObjectWithTag("MainMenuSound").GetComponent<AudioSource>();

    SelectionSource.volume = GameOptions.SFX;
    ClickSource.volume = GameOptions.SFX;
    MusicSource.volume = GameOptions.Music;

    // NewSong is used when no code is stored or when the code is not 0, 1 or 2; these are
    // GameOptions' codes.
    AudioSource newMusicSource = GameObject.FindGameObjectWithTag("NewSong").GetComponent<AudioSource>();

    if (PlayerPrefs.HasKey("MenuSong"))
    {
      int pref = PlayerPrefs.GetInt("MenuSong");

      if (pref == 0)
        newMusicSource = GameObject.FindGameObjectWithTag("OldSong").GetComponent<AudioSource>();
      else if (pref == 1)
        newMusicSource = GameObject.FindGameObjectWithTag("NewSong").GetComponent<AudioSource>();
      else if (pref == 2)
        newMusicSource = GameObject.FindGameObjectWithTag("MenuSong").GetComponent<AudioSource>();
    }

    // Only the clip is replaced here; starting playback is left to Start or the caller.
    GameObject.FindGameObjectWithTag("MainMenuSound").GetComponent<AudioSource>().clip = newMusicSource.clip;

   
    

  }

}

/*
 * When it starts, reads the stored menu track preference from the GameOptions component on the
 * object tagged Options.
 */
using UnityEngine;

public class TrackSelect : MonoBehaviour
{

  [SerializeField] private CycleSelection selection;

  void Start()
  {
    GameOptions options = GameObject.FindGameObjectWithTag("Options").GetComponent<GameOptions>();

    GameOptions.MenuSongType pref = options.GetSongTypePref();

  }

    // Update is called once per frame
    void Update()
    {
        
    }
}

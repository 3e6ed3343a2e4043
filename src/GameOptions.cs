/*
 * Stores the music volume, the sound-effect volume and the chosen menu track in PlayerPrefs, and
 * lets an options panel edit them. Music and SFX are static properties, so any script can read
 * them, and every write to either one fires the static OnOptionsChanged. Awake connects both
 * sliders to those setters, runs the stored values back through them, and creates a menu track
 * code if none exists. Each time the panel is enabled, OnEnable copies the stored values back into
 * the sliders. The song methods copy a clip onto the tagged main menu AudioSource and record the
 * choice as the code 0, 1 or 2.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameOptions : MonoBehaviour
{

    public enum MenuSongType
    {
        Old,
        New,
        Menu
    }


    /// <summary>
    /// Fires on every Music or SFX write and at the end of Awake; SoundManager and SoundResponder
    /// subscribe to it to reapply volumes.
    /// </summary>
    public static UnityEvent OnOptionsChanged = new UnityEvent();
    /// <summary>
    /// Static, so it outlives this panel; Awake replaces the Old default with the stored
    /// preference.
    /// </summary>
    public static MenuSongType menuSongType = MenuSongType.Old;

    /// <summary>
    /// True only between this panel's OnEnable and OnDisable.
    /// </summary>
    public static bool isOpen = false;

    [SerializeField] private Slider musicSlider;
    [SerializeField] private CycleSelection cycleSelection;

    [SerializeField] private Slider sfxSlider;

    public UnityEvent OnApplyOptions;
    public UnityEvent OnCloseOptions;
    public UnityEvent OnOpenOptions;

    public void UseNewSong()
    {
      Debug.Log("Using new song");
      AudioSource newAudioSource = GameObject.FindGameObjectWithTag("NewSong").GetComponent<AudioSource>();
      cycleSelection = GameObject.FindGameObjectWithTag("TrackSelect").GetComponent<CycleSelection>();

      AudioSource menuMusicSource = GameObject.FindGameObjectWithTag("MainMenuSound").GetComponent<AudioSource>();

      menuMusicSource.clip = newAudioSource.clip;

      menuMusicSource.Play();
      menuSongType = MenuSongType.New;
      // Writes the code without flushing it; Save() or a later PlayerPrefs.Save call writes it to
      // disk.
      SetMenuSongPref(MenuSongType.New);

    }

    public void UseOldSong()
    {
      Debug.Log("Using old song");
      AudioSource oldAudioSource = GameObject.FindGameObjectWithTag("OldSong").GetComponent<AudioSource>();
      AudioSource menuMusicSource = GameObject.FindGameObjectWithTag("MainMenuSound").GetComponent<AudioSource>();

      menuMusicSource.clip = oldAudioSource.clip;

      menuMusicSource.Play();
      menuSongType = MenuSongType.Old;
      SetMenuSongPref(MenuSongType.Old);
    }

    public void UseMenuSong()
    {
      Debug.Log("Using menu song");
      AudioSource menuAudioSource = GameObject.FindGameObjectWithTag("MenuSong").GetComponent<AudioSource>();
      AudioSource menuMusicSource = GameObject.FindGameObjectWithTag("MainMenuSound").GetComponent<AudioSource>();

      menuMusicSource.clip = menuAudioSource.clip;

      menuMusicSource.Play();
      menuSongType = MenuSongType.Menu;
      SetMenuSongPref(MenuSongType.Menu);
    }

    public AudioClip GetCurrentMenuSoundClip()
    {
      // Looks the clip up by tag on every call, so the tagged objects must exist in the current
      // scene; any other value falls back to the new song.
      switch (menuSongType)
      {
        case MenuSongType.New:
          return GameObject.FindGameObjectWithTag("NewSong").GetComponent<AudioSource>().clip;
        case MenuSongType.Old:
          return GameObject.FindGameObjectWithTag("OldSong").GetComponent<AudioSource>().clip;
        case MenuSongType.Menu:
          return GameObject.FindGameObjectWithTag("MenuSong").GetComponent<AudioSource>().clip;
        default:
          return GameObject.FindGameObjectWithTag("NewSong").GetComponent<AudioSource>().clip;
      }

    }

    public static float Music
    {
        get
        {
            // A missing key reads as 0.7, which is the same default Awake uses.
            if(!PlayerPrefs.HasKey("Music"))
            {
                return .7f;
            }

            return PlayerPrefs.GetFloat("Music");
        }
        set
        {

            // Clamps before storing, so 1.5 is saved as 1 and -0.2 as 0; the event fires even when
            // the value has not changed.
            value = Mathf.Clamp(value, 0f, 1f);
            PlayerPrefs.SetFloat("Music", value);
            OnOptionsChanged.Invoke();
        }
    }

    public static float SFX
    {
        get
        {
            if (!PlayerPrefs.HasKey("SFX"))
            {
                return .7f;
            }

            return PlayerPrefs.GetFloat("SFX");
        }
        set
        {

            value = Mathf.Clamp(value, 0f, 1f);
            PlayerPrefs.SetFloat("SFX", value);
            OnOptionsChanged.Invoke();
        }
    }

    void SetSFX(float value)
    {
        SFX = value;
    }

    void SetMusic(float value)
    {
        Music = value;
    }

    private void Awake()
    {
        // A slider change goes straight to the static setter, so each drag both stores the value
        // and fires OnOptionsChanged.
        musicSlider.onValueChanged.AddListener(SetMusic);
        sfxSlider.onValueChanged.AddListener(SetSFX);

        // Writing back through the setters clamps any stored value and creates the keys on the
        // first run, firing OnOptionsChanged once for each.
        SFX = PlayerPrefs.GetFloat("SFX", .7f);
        Music = PlayerPrefs.GetFloat("Music", .7f);

        // On the first run this picks the new song (code 1); without it, GetSongTypePref would
        // read the missing key as 0 and choose the old song.
        if (!PlayerPrefs.HasKey("MenuSong"))
        {
          PlayerPrefs.SetInt("MenuSong", GetMenuPrefInt(MenuSongType.New));
          PlayerPrefs.Save();
        }

      menuSongType = GetSongTypePref();

      OnOptionsChanged.Invoke();
    }

    void OnEnable()
    {
        isOpen = true;
        OnOpenOptions.Invoke();
        
        // Setting a slider's value raises onValueChanged when the value differs, which runs the
        // setter again with the stored number.
        musicSlider.value = Music;
        sfxSlider.value = SFX;
    }

    void OnDisable()
    {
        isOpen = false;
    }

    /// <summary>
    /// Deactivating the panel triggers OnDisable, which clears isOpen.
    /// </summary>
    public void Back()
    {
        OnCloseOptions.Invoke();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Flushes every pending PlayerPrefs write, including the menu song code, then notifies
    /// OnApplyOptions listeners.
    /// </summary>
    public void Save()
    {
        Debug.Log("Saved Settings");
        PlayerPrefs.Save();
        OnApplyOptions.Invoke();
    }

    public MenuSongType GetSongTypePref()
    {
      // A missing key reads as 0 (Old); any unknown code falls back to New.
      int pref = PlayerPrefs.GetInt("MenuSong");

      switch (pref)
      {
        case 0:
          return MenuSongType.Old;
        case 1:
          return MenuSongType.New;
        case 2:
          return MenuSongType.Menu;
        default:
          return MenuSongType.New;
      }
    }

    /// <summary>
    /// Inverse of GetSongTypePref: Old is 0, New is 1, Menu is 2; SoundManager reads the same
    /// codes.
    /// </summary>
    int GetMenuPrefInt(MenuSongType t)
    {
      switch (t)
      {
        case MenuSongType.Old:
          return 0;
        case MenuSongType.New:
          return 1;
        case MenuSongType.Menu:
          return 2;
        default:
          return 0;
      }
    }

    void SetMenuSongPref(MenuSongType t)
    {
      PlayerPrefs.SetInt("MenuSong", GetMenuPrefInt(t));
    }

}

/*
 * Runs a clicker loop. The first click fades out the start screen and slides the progress panel
 * in. After that, each click adds scoreStep to a static score, flashes a TV light and sprite,
 * plays a sound from a rotating pool of AudioSources, sometimes bounces the character, and unlocks
 * achievements by score threshold. Pause and credits screens slide in and out through coroutines.
 * transitCO holds whichever transition is running, so clicks, pauses and credits requests wait for
 * it. The static flags are reset in Start, and the score is recorded with the game mode when the
 * application quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using TMPro;

/// <summary>
/// One unlockable milestone. score is the threshold currentScore must reach for it to trigger.
/// </summary>
[System.Serializable]
public class gameAchievement
{
    public int score;
    public Sprite image;
    public string title;
    public string description;
}

public class gameManager : MonoBehaviour
{
    public Text ThemeTex;
    
    [Header("Starting")]
    [SerializeField]
    private CanvasGroup startCG;
    [SerializeField]
    private AudioClip startSnd;
    [SerializeField]
    private AudioClip musicStartSnd;

    [Header("Pausing")]
    [SerializeField]
    private CanvasGroup pauseCG;
    [SerializeField]
    private AudioClip pauseSnd, unpauseSnd;

    [Header("Credits")]
    [SerializeField]
    private RectTransform creditsRT;
    [SerializeField]
    private GameObject creditsGO;
    

    [Header("Click")]
    [SerializeField]
    private Gradient flashColors;
    [SerializeField]
    private ParticleSystem tvPS;
    [SerializeField]
    private SpriteRenderer tvFlashSR;
    [SerializeField]
    private Light tvLight;
    [SerializeField]
    private float lightBrightness = 3;
    [SerializeField]
    private AnimationCurve tvFlashIntensity;
    [SerializeField]
    [Range(0, 10f)]
    private float flashDuration = 0.35f;
    [SerializeField]
    private AudioClip[] clickSnds;
    [Space]
    [SerializeField]
    private Transform charT;
    [SerializeField]
    private AnimationCurve[] charBounces;
    [SerializeField]
    [Range(0, 1f)]
    private float bounceRandomChance;
    [SerializeField]
    private float bounceScale = 1;
    [SerializeField]
    private bool bounceOn100s;
    [SerializeField]
    private AudioClip[] bounceSnds;

    [Header("Events")]
    public UnityEvent OnPause;
    public UnityEvent OnUnPause;
    [SerializeField]
    private UnityEvent OnGameStart;

    [Header("Progress")]
    public static int currentScore = 0;
    [SerializeField]
    private TextMeshProUGUI counterTXT;
    [SerializeField]
    private RectTransform progressRT;
    public int scoreStep = 100;

    [Space]
    [SerializeField]
    private AudioSource[] sndSrc;

    [SerializeField]
    private AudioSource musicSrc;

    [Header("Input")]
    [SerializeField]
    private PlayerInput playerInput;
    [SerializeField]
    private InputActionAsset control;
    [SerializeField]
    private string gamepadName;
    /// <summary>
    /// SetAllowInput clears this to make clickEvent ignore scoring clicks. Clicks that start the
    /// game still pass.
    /// </summary>
    public bool allowInput = true;

    public void SetAllowInput(bool state)
    {
        allowInput = state;
    }

    [Header("Curves")]
    [SerializeField]
    private AnimationCurve easeInOut;
    
    [Header("Achievements")]
    public gameAchievement[] achievements;
    /// <summary>
    /// Indices into achievements. Pending ones are checked on each scoring click and move to
    /// currentAchievements once reached.
    /// </summary>
    List<int> currentAchievements;
    List<int> pendingAchievements;

    public static SaveStats.Mode currentGameMode;
    /// <summary>
    /// Index of the sndSrc slot that playSnd used last.
    /// </summary>
    private int curASI = 0;
    public static bool started = false;
    public static bool paused = false;
    public static bool credits = false;
    /// <summary>
    /// Null when no start, pause or credits transition is running.
    /// </summary>
    private Coroutine transitCO;
    private string prevControlScheme;
    private responsiveIcon[] rIcons;
    /// <summary>
    /// Seconds left in the flash fade. A value of 0 means no clickAnimation coroutine is running.
    /// </summary>
    private float clickAnimTimer = 0;
    /// <summary>
    /// Set when a score-milestone or random bounce starts, and cleared one second after it lands.
    /// </summary>
    private bool bouncing = false;

   

    public void BackEvent()
    {
        if (!started)
        {
            MainMenuHandler.LoadMainMenu();
        }

    }
    
    void Start()
    {

        // Statics outlive a scene load, so they are reset here for a fresh run.
        paused = false;
        started = false;
        credits = false;
        currentScore = 0;
        tvFlashSR.enabled = false;
        tvLight.enabled = false;
        progressRT.gameObject.SetActive(true);
        pauseCG.gameObject.SetActive(true);
        creditsGO.gameObject.SetActive(true);
        startCG.gameObject.SetActive(true);
        // A gamepad scheme that does not match any scheme in the Default map is only logged, and
        // setup continues.
        var map = control.FindActionMap("Default", false);
        bool foundScheme = false;
        foreach (var scheme in map.controlSchemes)
        {
            if (scheme.name == gamepadName)
            {
                foundScheme = true;
                break;
            }
        }

        if (!foundScheme)
            Debug.LogError("Failed to find gamepad control scheme with name: '" + gamepadName + "'");

        prevControlScheme = playerInput.currentControlScheme;
        // Forced so the icons match the current scheme even though no change has been seen yet.
        updateControlScheme(true);
        progressRT.gameObject.SetActive(false);
        pauseCG.gameObject.SetActive(false);
        creditsGO.gameObject.SetActive(false);
        startCG.alpha = 1;
        counterTXT.text = "0";

        
        musicSrc.clip = musicStartSnd;
        musicSrc.Play();


        currentAchievements = new List<int>();
        pendingAchievements = new List<int>();
        for(int i = 0; i < achievements.Length; i++)
        {
            pendingAchievements.Add(i);
        }

        foreach(int achIndex in currentAchievements)
        {
            pendingAchievements.Remove(achIndex);
        }


    }

    private void OnApplicationQuit()
    {
        SaveStats.RecordStat(currentScore, currentGameMode);
    }

   
    public void updateControlScheme(bool force = false)
    {

        // Icons are swapped only when the scheme has changed since the last call, unless forced.
        // rIcons is gathered once, including inactive children, and each icon is told whether the
        // gamepad scheme is active.
        if (force || prevControlScheme != playerInput.currentControlScheme)
        {
            prevControlScheme = playerInput.currentControlScheme;

            if (rIcons == null)
            {
                rIcons = gameObject.GetComponentsInChildren<responsiveIcon>(true);
            }
            foreach (responsiveIcon i in rIcons)
            {
                i.switchResponsiveIcons(prevControlScheme == gamepadName);
            }


        }
    }


    /// <summary>
    /// Reuses the current AudioSource unless it is still playing, in which case it moves to the
    /// next and wraps. For example, with 3 sources and slot 2 busy, curASI becomes 0. If that one
    /// is also playing, its clip is replaced.
    /// </summary>
    void playSnd(AudioClip clip)
    {
        if (sndSrc[curASI].isPlaying)
        {
            curASI = (curASI + 1) % sndSrc.Length;
        }
        sndSrc[curASI].clip = clip;
        sndSrc[curASI].Play();
    }

    private void Update()
    {
        if(paused && Input.GetKeyDown(KeyCode.Q))
        {
            Application.Quit();
        }
    }

    IEnumerator start()
    {
        progressRT.gameObject.SetActive(true);
        updateScoreDisplay();
        float t = 0;
        // t runs from 0 to 1 over about one second. The start panel fades out while the progress
        // panel's pivot follows the easing curve.
        while (t < 1)
        {
            startCG.alpha = 1 - t;
            progressRT.pivot = new Vector2(progressRT.pivot.x, easeInOut.Evaluate(t));
            t += Time.deltaTime * 1;
            yield return null;
        }
        startCG.gameObject.SetActive(false);
        progressRT.pivot = new Vector2(progressRT.pivot.x, 1);

        // Clearing transitCO and setting started makes later clicks score instead of restarting
        // this intro.
        transitCO = null;
        started = true;
        OnGameStart.Invoke();
   
    }

    void updateScoreDisplay()
    {
        counterTXT.text = currentScore.ToString();
        
        OnClick();
    }

    public void OnQuit(InputAction.CallbackContext context)
    {
        Debug.Log("Quit is called");
    }

    public void clickEvent(InputAction.CallbackContext context)
    {
        // Clicks are dropped while the costume menu or options are open. Phases other than
        // performed are also dropped, so one press counts once.
        if (CostumeSelectUI.isCostumeSelectOpen || GameOptions.isOpen )

            return;
        if (!context.performed)
            return;
        updateControlScheme();
        // Before the game starts, a click only launches the intro. Repeat clicks during it are
        // ignored because transitCO is set.
        if (!started)
        {
            if (transitCO == null)
            {
                playSnd(startSnd);
                
               
                transitCO = StartCoroutine(start());
            }
            return;
        }
        if (paused || transitCO != null || !allowInput)
            return;
        ButtonMashHandler.TrackClick();
        ButtonMashHandler.HandleClickEffects();

        tvPS.Play();
        tvLight.enabled = true;
        tvFlashSR.enabled = true;
        tvFlashSR.color = flashColors.Evaluate(Random.value);
        tvLight.intensity = lightBrightness;
        tvLight.color = tvFlashSR.color;

        

        // A running flash is extended by resetting its timer rather than starting a second
        // coroutine.
        if (clickAnimTimer == 0)
        {
            clickAnimTimer = flashDuration;
            StartCoroutine(clickAnimation());
        }
        else
        {
            clickAnimTimer = flashDuration;
        }

        
        currentScore += scoreStep;
        updateScoreDisplay();
        // && binds tighter than ||. So a bounce starts when none is running and the score is a
        // multiple of 10000, or on a 1-in-16 roll (Random.Range(1, 17) gives 1 to 16) even while a
        // bounce runs. For example, with scoreStep 100 the hundredth click reaches 10000.
        if (!bouncing && currentScore % 10000 == 0 || Random.Range(1, 17) == 4)
        {
            bouncing = true;
            playSnd(bounceSnds[Random.Range(0, bounceSnds.Length)]);
            StartCoroutine(bounce());

        }
        else
            playSnd(clickSnds[Random.Range(0, clickSnds.Length)]);

        // Iterates backward so RemoveAt does not shift entries still to be checked. One click can
        // unlock several achievements.
        for (int i = pendingAchievements.Count - 1; i >= 0; i--)
        {
            var ai = pendingAchievements[i];
            var achievement = achievements[ai];
            if (currentScore >= achievement.score)
            {
                pendingAchievements.RemoveAt(i);
                currentAchievements.Add(ai);
                Debug.Log($"Achievement triggered at score: {currentScore}: {achievement.title}");
                OnClick();
            }
        }

    }
    IEnumerator clickAnimation()
    {
        while (clickAnimTimer > 0)
        {
            clickAnimTimer -= Time.deltaTime;

            // The curve is sampled by the time elapsed since the last reset, from 0 up to
            // flashDuration, and it scales both the light intensity and the sprite color.
            float v = tvFlashIntensity.Evaluate(flashDuration - clickAnimTimer);
            tvLight.intensity = v * lightBrightness;
            tvFlashSR.color = tvLight.color * v;

            yield return null;
        }

        clickAnimTimer = 0;
        tvLight.enabled = false;
        tvFlashSR.enabled = false;
    }

    IEnumerator bounce()
    {
        print("Bounce");

        float t = 0;
        // The transform is looked up from CostumeManager on each bounce, so a costume switched by
        // SetCostume is the one that moves.
        charT = FindObjectOfType<CostumeManager>().hiScoreBoi.transform;
        if(charT == null)
        {
            Debug.Log("CharT is null.");
            yield return null;
        }
        // The duration is the time of the curve's last key. For example, keys ending at 0.8 s
        // animate for 0.8 s.
        var bounce = charBounces[Random.Range(0, charBounces.Length)];
        var dur = bounce.keys[bounce.keys.Length - 1].time;
        while (t < dur)
        {
            t += Time.deltaTime;
            charT.localPosition = new Vector3(0, bounce.Evaluate(t) * bounceScale, 0);
            yield return null;
        }
        charT.localPosition = Vector3.zero;
        // bouncing stays true for one more second after landing. This blocks the milestone bounce
        // but not the random one.
        yield return new WaitForSeconds(1);
        bouncing = false;
    }

    public void pauseEvent(InputAction.CallbackContext context)
    {
        Debug.Log("Pause Request");
        if (!context.performed)
            return;
        Pause();
    }

    public void Pause()
    {
        // Requests during any transition are dropped. While credits are showing, the same request
        // closes the credits instead of pausing.
        if (transitCO != null)
            return;
        updateControlScheme();
        if (credits)
        {
            if (transitCO == null)
            {
                playSnd(paused ? unpauseSnd : pauseSnd);
                transitCO = StartCoroutine(creditsTransition(false));
            }

            return;
        }
        if (!started)
            return;

        // Pausing is skipped once a HiScoreChallenge on this object reports game over.
        if (TryGetComponent(out HiScoreChallenge c) && c.gameOver)
        {
            return;
        }

        playSnd(paused ? unpauseSnd : pauseSnd);
        OnPause.Invoke();
        transitCO = StartCoroutine(pauseTransition(!paused));
    }

    public void GoToMainMenu()
    {
        MainMenuHandler.LoadMainMenu();
    }

    public void OnClick()
    {

    }


    IEnumerator pauseTransition(bool toPaused)
    {
        if (toPaused)
        {
            pauseCG.gameObject.SetActive(true);
        }
        float t = 0;

        float time = 1 / 3f;

        while (t < 1)
        {
            pauseCG.alpha = toPaused ? t : 1 - t;

            float s = easeInOut.Evaluate(t);
            progressRT.pivot = new Vector2(progressRT.pivot.x, toPaused ? 1 - s : s);
            // Each frame t grows by three times the frame time, so the fade takes about a third of
            // a second.
            time = Time.deltaTime * 3;
            t += time;
            yield return null;
        }

        if (!toPaused)
        {
            pauseCG.gameObject.SetActive(false);
        }
        else
            pauseCG.alpha = 1;

        // Final values are set outright because t can pass 1 on the last frame. paused flips only
        // here, so during the fade the flag still holds the earlier state.
        progressRT.pivot = new Vector2(progressRT.pivot.x, toPaused ? 0 : 1);
        paused = toPaused;
        transitCO = null;
    }

    public void triangleEvent(InputAction.CallbackContext context)
    {
        // Credits open only before the game starts or while paused, and this event only opens
        // them. Closing goes through Pause.
        if ((started && !paused) || credits || transitCO != null)
            return;
        print("credits > " + !credits);
        updateControlScheme();
        playSnd(paused ? unpauseSnd : pauseSnd);
        transitCO = StartCoroutine(creditsTransition(!credits));
       
    }
    
    IEnumerator creditsTransition(bool toCredits)
    {
        if (toCredits)
        {
            creditsGO.SetActive(true);
        }

        ThemeTex.text = ("Hi-Score Boi Theme");
        
        float t = 0;
        while (t < 1)
        {
            float s = easeInOut.Evaluate(t);
            // When opening, anchorMin.x goes from 0 to -1 as s rises from 0 to 1, and it goes back
            // when closing. anchorMax stays one unit to the right so the panel keeps its full
            // width while sliding. Four times the frame time makes the slide last about a quarter
            // second.
            creditsRT.anchorMin = new Vector2((toCredits ? 1 - s : s) - 1, creditsRT.anchorMin.y);
            creditsRT.anchorMax = new Vector2(creditsRT.anchorMin.x + 1, creditsRT.anchorMax.y);
            t += Time.deltaTime * 4;
            yield return null;
        }


        if (!toCredits)
        {
            creditsGO.SetActive(false);
        }
        creditsRT.anchorMin = new Vector2(toCredits ? -1 : 0, creditsRT.anchorMin.y);
        creditsRT.anchorMax = new Vector2(creditsRT.anchorMin.x + 1, creditsRT.anchorMax.y);
        credits = toCredits;
        transitCO = null;
    }

    public void ExitGame()
    {
        MainMenuHandler.Exit();
    }

    public void LoadCredits()
    {
        SceneManager.LoadScene("Credits");
    }
}

/*
 * Runs a timed score round. StartChallenge begins a short lead-in countdown, which then hands over
 * to the main countdown (60 seconds by default), and EndChallenge marks the game over and shows
 * the final score. Both countdowns stop advancing while gameManager.paused is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;


public class HiScoreChallenge : MonoBehaviour
{
    [SerializeField] private float countdownTime = 60f;
    /// <summary>
    /// Starts at 4 so the truncated display reads 3, 2, 1, 0 before the round begins; for example,
    /// 3.9 shows as 3.
    /// </summary>
    private float threeSecCountdown = 4f;
    [SerializeField] private TextMeshProUGUI countdownMessageText;

    [SerializeField] private TextMeshProUGUI endScoreText;
    public bool gameOver { get; private set; }
    public UnityEvent OnChallengeStart;
    public UnityEvent OnChallengeEnd;

    bool startBeginningCountdown = false;
    bool countdownStarted = false;

    public void StartChallenge()
    {
        startBeginningCountdown = true;
    }

    public void Update()
    {
        if (gameManager.paused)
            return;

        if (startBeginningCountdown)
        {
            TickBeginningCountdown();
        }
        else if (countdownStarted && !gameOver)
        {
            TickCountdown();
        }

        // Checked after ticking, so the frame that crosses zero ends the round; gameOver stops
        // EndChallenge from running twice.
        if (countdownTime <= 0 && countdownStarted && !gameOver)
        {
            EndChallenge();
        }
    }

    void TickCountdown()
    {
        countdownTime -= Time.deltaTime;
        // The cast truncates, so 59.7 shows as 59 and the final second shows 0.
        countdownMessageText.text = ((int)countdownTime).ToString();
    }

    void TickBeginningCountdown()
    {
        if (countdownStarted && !startBeginningCountdown)
        {
            return;
        }

        threeSecCountdown -= Time.deltaTime;
        countdownMessageText.text = ((int)threeSecCountdown).ToString();

        if (threeSecCountdown <= 0)
        {
            Debug.Log("Challenge begun!");
            countdownStarted = true;
            OnChallengeStart.Invoke();
            startBeginningCountdown = false;
        }
    }

    public void EndChallenge()
    {
        Debug.Log("Challenge ended!");
        gameOver = true;
        OnChallengeEnd.Invoke();
        endScoreText.text = "FINAL SCORE\n" + gameManager.currentScore;

    }

    void Start()
    {
        // Sets the mode that MenuFunctions passes to SaveStats.RecordStat, so this round's scores
        // go to the HiScore table.
        gameManager.currentGameMode = SaveStats.Mode.HiScore;
    }

}

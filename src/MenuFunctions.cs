/*
 * Gives menu buttons their scene-changing actions, with static variants that need no instance. The
 * TrackStat variants first pass gameManager's current score and game mode to SaveStats.RecordStat.
 * Then they load the main menu, reload the active scene or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuFunctions : MonoBehaviour
{

  public void LoadMainMenu()
  {
    SceneManager.LoadScene("MainMenu");
  }
  public static void LoadMainMenuS()
  {
    SceneManager.LoadScene("MainMenu");
  }
  public void TrackStatThenLoadMainMenu()
  {
    SaveStats.RecordStat(gameManager.currentScore, gameManager.currentGameMode);
    LoadMainMenu();
  }
  public static void TrackStatLoadMainMenu()
  {
    SaveStats.RecordStat(gameManager.currentScore, gameManager.currentGameMode);
    LoadMainMenuS();
  }

  public void TrackStatThenExitApplication()
  {
    SaveStats.RecordStat(gameManager.currentScore, gameManager.currentGameMode);
    Application.Quit();
  }
  public void TrackStatThenReloadScene()
  {
    SaveStats.RecordStat(gameManager.currentScore, gameManager.currentGameMode);
    // Reloading by build index restarts whatever level is active without naming it.
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
  }
  public static void TrackStatThenReloadSceneS()
  {
    SaveStats.RecordStat(gameManager.currentScore, gameManager.currentGameMode);
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
  }

  public void LoadHighScores()
  {
    SceneManager.LoadScene("HighScores");
  }
  public void LoadCredits()
  {
    SceneManager.LoadScene("Credits");
  }

  public void Quit()
  {
    Application.Quit();
  }
  public void LoadHiScoreChallengeDirect()
  {
    SceneManager.LoadScene("HiScore");
  }

  /// <summary>
  /// Passes through the HiScoreLoading scene first; LoadHiScoreChallengeDirect skips it and loads
  /// HiScore at once.
  /// </summary>
  public void LoadHiScoreChallenge()
  {
    SceneManager.LoadScene("HiScoreLoading");
  }

  /// <summary>
  /// Passes through the InfiniteLoading scene first; the Direct variant loads Infinite immediately.
  /// </summary>
  public void LoadInfiniteLevel()
  {
    SceneManager.LoadScene("InfiniteLoading");

  }
  public void LoadInfiniteLevelDirect()
  {
    SceneManager.LoadScene("Infinite");

  }
}

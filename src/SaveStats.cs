/*
 * Keeps a top-three score table for each game mode in PlayerPrefs, under keys such as
 * "EndlessScore1" to "EndlessScore3". RecordStat reads the table through GetTopScores, finds the
 * first place the new score beats, and SetScore shifts the lower entries down and saves at once.
 */
using UnityEngine;

public class SaveStats : MonoBehaviour
{

  public enum StatRecordResult
  {
    TopScore,
    SecondBest,
    ThirdBest,
    NotHighScore
  }

  public enum Mode
  {
    Endless,
    HiScore
  }

  public static StatRecordResult RecordStat(int newScore, Mode mode)
  {
    Debug.Log("Saving Score:" + newScore);
    int[] scores = SaveStats.GetTopScores(mode);
    // With scores {50, 30, 10}, a score of 40 fails this test and beats 30, so it becomes second
    // and 30 moves to third, giving {50, 40, 30}.
    if (newScore > scores[0])
    {
      SetScore(ScoreType.TopScore, mode, newScore, scores);
      Debug.Log("Saving New Top Score: " + newScore);
      return StatRecordResult.TopScore;
    }
    else if (newScore > scores[1])
    {
      // Ties are rejected, so the same score is not stored twice; for example, 50 against {50, 30,
      // 10} returns NotHighScore.
      if (newScore == scores[0])
        return StatRecordResult.NotHighScore;
      SetScore(ScoreType.SecondBest, mode, newScore, scores);
      Debug.Log("Saving New 2nd Best Score: " + newScore);
      return StatRecordResult.SecondBest;
    }
    else if (newScore > scores[2])
    {
      if (newScore == scores[0] || newScore == scores[1])
        return StatRecordResult.NotHighScore;
      SetScore(ScoreType.ThirdBest, mode, newScore, scores);
      Debug.Log("Saving New 3rd Best Score: " + newScore);
      return StatRecordResult.ThirdBest;
    }
    else
    {

    Debug.Log("Discarding value: " + newScore + ", not a highscore");
      return StatRecordResult.NotHighScore;
    }
  }

  private enum ScoreType
  {
    TopScore,
    SecondBest,
    ThirdBest
  }
  /// <summary>
  /// scores must be the table read before this call, because the entries are shifted from it rather
  /// than read again.
  /// </summary>
  private static void SetScore(ScoreType type, Mode mode, int newScore, int[] scores)
  {
    // Any mode other than Endless uses the HiScore keys.
    string saveKey = mode == Mode.Endless ? "Endless" : "HiScore";
    Debug.Log("Tracking score: " + newScore + " for mode " + saveKey);
    switch (type)
    {
      case ScoreType.TopScore: //replace topscore: scores[0] = newScore, [2] = [1], [1] = [0]
        PlayerPrefs.SetInt(saveKey+"Score1", newScore);
        PlayerPrefs.SetInt(saveKey+"Score2", scores[0]);
        PlayerPrefs.SetInt(saveKey+"Score3", scores[1]);
        break;
      // The old second moves to third, and the old third is discarded.
      case ScoreType.SecondBest: //replace second best
        PlayerPrefs.SetInt(saveKey + "Score2", newScore);
        PlayerPrefs.SetInt(saveKey + "Score3", scores[1]);
        break;
      case ScoreType.ThirdBest:
        PlayerPrefs.SetInt(saveKey + "Score3", newScore);
        break;
      default:
        Debug.LogError("error occured setting score. Default value in SetScore()");
        break;
    }
    PlayerPrefs.Save();
  }

  /// <summary>
  /// Missing keys count as 0, so an empty table is {0, 0, 0}; any positive score then becomes the
  /// top score, while 0 or less never enters.
  /// </summary>
  public static int[] GetTopScores(Mode mode)
  {
    string saveKey = mode == Mode.Endless ? "Endless" : "HiScore";
    int[] scores = new int[3];
      if (PlayerPrefs.HasKey(saveKey + "Score1"))
        scores[0] = PlayerPrefs.GetInt(saveKey + "Score1");
      else
        scores[0] = 0;
      if (PlayerPrefs.HasKey(saveKey + "Score2"))
        scores[1] = PlayerPrefs.GetInt(saveKey + "Score2");
      else
        scores[1] = 0;
      if (PlayerPrefs.HasKey(saveKey + "Score3"))
        scores[2] = PlayerPrefs.GetInt(saveKey + "Score3");
      else
        scores[2] = 0;
      return scores;
  }
}

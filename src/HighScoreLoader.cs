/*
 * Shows the three stored top scores for the configured game mode, first filling the fields with
 * zeros.
 */
using TMPro;
using UnityEngine;

public class HighScoreLoader : MonoBehaviour
{
  [SerializeField] private SaveStats.Mode GameMode;
  [SerializeField] private TextMeshProUGUI topScore;
  [SerializeField] private TextMeshProUGUI secondScore;
  [SerializeField] private TextMeshProUGUI thirdScore;

  void Start()
  {
    topScore.text = "1. " + 0;
    secondScore.text = "2. " + 0;
    thirdScore.text = "3. " + 0;
    // GetTopScores always returns three entries, with missing ones as 0, so the indexing below
    // stays in range.
    int[] scores = SaveStats.GetTopScores(GameMode);

      topScore.text = "1. " + scores[0];
      secondScore.text = "2. " + scores[1];
      thirdScore.text = "3. " + scores[2];
  }

}

/*
 * Keeps the game-over buttons disabled for 1.2 seconds after the screen starts, then enables them;
 * Back and Reload record the score before they leave.
 */
using UnityEngine;

public class GameOverSelection : MonoBehaviour
{
    private float timeUntilClick = 1.2f;

    void Start()
    {
      timeUntilClick = 1.2f;
      foreach (UnityEngine.UI.Button b in GetComponentsInChildren<UnityEngine.UI.Button>())
      {
        b.interactable = false;
      }
    }

    void Update()
    {
      // The timer keeps falling below zero, so after the delay the buttons are re-enabled on every
      // frame.
      timeUntilClick -= Time.deltaTime;
      if (timeUntilClick <= 0)
      {
        foreach (UnityEngine.UI.Button b in GetComponentsInChildren<UnityEngine.UI.Button>())
        {
          b.interactable = true;
        }
      }
    }

  public void Back()
  {
    if (timeUntilClick <= 0)
      MenuFunctions.TrackStatLoadMainMenu();
  }
  public void Reload()
  {
    if (timeUntilClick <= 0)
      MenuFunctions.TrackStatThenReloadSceneS();
  }
}

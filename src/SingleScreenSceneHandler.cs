using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// This class intended to handle singlescreen scenes - HighScore and Credit scenes, primarily currently
/// </summary>
public class SingleScreenSceneHandler : MonoBehaviour
{

    private void Update()
    {
        // "Back" must exist in the Input Manager, or GetButtonDown throws an ArgumentException.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Back"))
        {
            SceneManager.LoadScene("MainMenu");
        }
    }
}

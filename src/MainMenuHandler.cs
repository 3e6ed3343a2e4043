using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// This class handles the starting and returning of the menu
/// </summary>
public class MainMenuHandler : MonoBehaviour
{
    /// <summary>
    /// This Unity Event is an event shared with the <c>MultiScreenHandler</c> to load the main menu options screens. Intended for use inside Unity editor with drag and drop
    /// </summary>
    public UnityEvent OnRequestFurtherOptions;

    /// <summary>
    /// This Unity Event is an event shared with the <c>MultiScreenHandler</c> to return the game to the main menu. Intended for use inside Unity editor with drag and drop
    /// </summary>
    public UnityEvent OnBack;

    /// <summary>
    /// This Unity Event is an event shared with the <c>MultiScreenHandler</c> to load the main menu on <c>Start()</c>. Intended for use inside Unity editor with drag and drop
    /// </summary>
    public UnityEvent OnStart;

    bool futherOptionsOpen = false;

    /// <summary>
    /// On <c>Start()</c> when the game is loaded, this function invokes <c>OnStart</c> and plays the main menu music.
    /// </summary>
    public void Start()
    {
        
        OnStart.Invoke();
        // Requires an object tagged "MainMenuSound" with an AudioSource in the scene.
        GameObject.FindGameObjectWithTag("MainMenuSound").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Called by the Menu Button to trigger the MultiScreenHandler to load the options screen for gamemode.
    /// </summary>
    public void RequestFurtherOptions()
    {
        Debug.Log("Start Game");
        OnRequestFurtherOptions.Invoke();
    }

    public static void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    
    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Static twin of Quit for callers without an instance.
    /// </summary>
    public static void Exit()
    {
        Application.Quit();
    }

    private void Update()
    {
        // GetKey is true on every held frame, so holding Q calls Quit repeatedly. Application.Quit
        // does nothing in the editor.
        if(Input.GetKey(KeyCode.Q))
        {
            Quit();
        }
    }
}

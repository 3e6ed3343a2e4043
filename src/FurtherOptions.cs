/*
 * Provides a button callback that returns to the main menu.
 */
using UnityEngine;

public class FurtherOptions : MonoBehaviour
{
    
    public void GoBack()
    {
        MainMenuHandler.LoadMainMenu();
    }
}

/*
 * Marks the current game mode as Endless when the scene starts.
 */
using UnityEngine;

public class Endless : MonoBehaviour
{
    void Start()
    {
        gameManager.currentGameMode = SaveStats.Mode.Endless;
    }
}

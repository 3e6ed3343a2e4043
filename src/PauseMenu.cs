/*
 * Turns itself straight back off whenever it is enabled before gameManager.started is set.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    void OnEnable()
    {
        if (!gameManager.started)
        {
            gameObject.SetActive(false);
        }
    }
}

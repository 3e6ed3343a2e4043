/*
 * Waits until the end of the first frame, then loads the MainMenu scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Init : MonoBehaviour
{

    private void Awake()
    {
        StartCoroutine( Load() );
    }

    private IEnumerator Load()
    {
        yield return new WaitForEndOfFrame();
        SceneManager.LoadScene("MainMenu");
       
    }
}

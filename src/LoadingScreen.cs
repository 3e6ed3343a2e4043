/*
 * Loads the scene named in sceneName after five seconds; Load can also be called earlier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    [SerializeField] private string sceneName;
    void Start()
    {
        Invoke("Load", 5f);
    }

  public void Load()
  {
    SceneManager.LoadScene(sceneName);
  }

}

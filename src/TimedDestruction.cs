using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimedDestruction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
      StartCoroutine(Destruct());    
    }

    IEnumerator Destruct()
    {
      // Destroys its own GameObject 0.5 s after Start.
      yield return new WaitForSeconds(.5f);
      Destroy(gameObject);
    }
}

/*
 * Picks one of two scene setups at start. With a 1 in 200000 chance (Random.Range's int max is
 * exclusive, so a roll of 0 to 199999 must equal 1), it enables the alternate map and character,
 * turns on the camera's PostProcessLayer and writes a random number into the text tagged IDText.
 * Otherwise it shows the normal pair and turns post-processing off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Random = UnityEngine.Random;

public class EasterEggLoader : MonoBehaviour
{
    public GameObject eeMap;
    public GameObject normalMap;

    public GameObject eeHSB;
    public GameObject normalHSB;

    public Camera postProcessCamera;

    public GameObject eeMapG;
    public GameObject normalMapG;

    public GameObject eeHSBG;
    public GameObject normalHSBG;
    // Start is called before the first frame update
    void Start()
    { 
        if (Random.Range(0, 200000) == 1)
        {
            GameObject.FindGameObjectWithTag("IDText").GetComponent<TextMeshProUGUI>().text = Random.Range(0,200000000).ToString();
            postProcessCamera.GetComponent<PostProcessLayer>().enabled = true;
            eeMap.SetActive(true);
            eeHSB.SetActive(true);
            normalMap.SetActive(false);
            normalHSB.SetActive(false);
        }
        else
        {
            postProcessCamera.GetComponent<PostProcessLayer>().enabled = false;
            eeMap.SetActive(false);
            eeHSB.SetActive(false);
            normalMap.SetActive(true);
            normalHSB.SetActive(true);
        }
    }
}

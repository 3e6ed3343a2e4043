/*
 * Switches which costume object is shown for each of two characters and opens or closes the
 * costume menu panel. Awake refreshes each Costume in the list and saves PlayerPrefs. SetCostume
 * hides the object the field currently holds, repoints that field to the chosen CostumeMesh's
 * GameObject, and shows it, so the next switch hides the right one.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CostumeManager : MonoBehaviour
{
    private List<Costume> costumes = new List<Costume>();
    
    [SerializeField] GameObject costumeMenuParent;

    /// <summary>
    /// Public because gameManager reads it to find the transform to bounce.
    /// </summary>
    [SerializeField] public GameObject hiScoreBoi;

    [SerializeField] GameObject meow;

    private void Awake()
    {
        OnCostumeSelectLoaded();
    }

    private void OnEnable()
    {
        PlayerPrefs.Save();
    }
    
    public void OnCostumeSelectLoaded()
    {
        foreach (var costume in costumes)
        {
            costume.Refresh();
        }
        
        PlayerPrefs.Save();
    }

    public void ShowCostumeSelect()
    {
        Debug.Log("Costume Selection Opened");
        costumeMenuParent.SetActive(true);
    }

    public void HideCostumSelect()
    {
        costumeMenuParent.SetActive(false);
    }

    public void SetCostume(CostumeMesh newCostume, bool HSBSkin)
    {
        if (HSBSkin)
        {
            hiScoreBoi.SetActive(false);
            hiScoreBoi = newCostume.gameObject;
            hiScoreBoi.gameObject.SetActive(true);
        }
        else
        {
            meow.SetActive(false);
            meow = newCostume.gameObject;
            meow.gameObject.SetActive(true);
        }
    }
}

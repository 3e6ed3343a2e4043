/*
 * A costume choice in a menu: Refresh locks or unlocks its button by comparing the first of the
 * mode's top scores against a threshold, and Wear hands its mesh and skin flag to the first active
 * CostumeManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Costume : MonoBehaviour
{
    [SerializeField] private CostumeMesh costumeMesh;
    [SerializeField] private bool hiScoreBoiSkin = true;
    [SerializeField] private int unlockScore = 0;
    [SerializeField] private SaveStats.Mode unlockMode = SaveStats.Mode.Endless;

    public void Refresh()
    {
        // With unlockScore 0, any non-negative first score unlocks the button.
        GetComponent<Button>().interactable = SaveStats.GetTopScores(unlockMode)[0] >= unlockScore;
    }

    public void Wear()
    {
        FindObjectOfType<CostumeManager>().SetCostume(costumeMesh, hiScoreBoiSkin);
    }
}

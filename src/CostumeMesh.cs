/*
 * An empty marker component, so CostumeManager.SetCostume can take a costume object.
 */
using UnityEngine;

public class CostumeMesh : MonoBehaviour
{

}

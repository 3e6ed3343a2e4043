/*
 * Spawns click effects in response to the static ButtonMashHandler events. Awake collects every
 * child as a spawn location and subscribes one method to each tier's event. Each tier plays
 * defaultPS, creates a random prefab from its own list and attaches TimedDestruction, which
 * removes the effect after half a second. Most tiers then call the tier below them, so higher
 * tiers stack the lower ones' effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class TVFXHandler : MonoBehaviour
{

  [SerializeField] List<GameObject> HighClickEffects = new List<GameObject>();
  [SerializeField] List<GameObject> MediumLargeClickEffects = new List<GameObject>();
  [SerializeField] List<GameObject> MediumClickEffects = new List<GameObject>();
  [SerializeField] List<GameObject> SmallMediumClickEffects = new List<GameObject>();
  [SerializeField] List<GameObject> SmallClickEffects = new List<GameObject>();
  [SerializeField] ParticleSystem defaultPS;

  /// <summary>
  /// Filled once in Awake. It needs at least one child, and each prefab list a tier uses needs at
  /// least one entry, or Random.Range(0, 0) indexes an empty list.
  /// </summary>
  List<GameObject> locations = new List<GameObject>();
  void Awake()
  {
    for (int i = 0; i < this.transform.childCount; i++)
    {
      locations.Add(this.transform.GetChild(i).gameObject);
    }

    ButtonMashHandler.SmallEffect.AddListener(SmallEffects);
    ButtonMashHandler.SmallMediumEffect.AddListener(SmallMediumEffect);
    ButtonMashHandler.MediumEffect.AddListener(MediumEffect);
    ButtonMashHandler.MediumLargeEffect.AddListener(MediumLargeEffect);
    ButtonMashHandler.LargeEffect.AddListener(LargeEffect);
    ButtonMashHandler.MaxEffect.AddListener(MaxEffect);
  }

  public void SmallEffects()
  {
    defaultPS.Play();
    Transform loc = locations[Random.Range(0, locations.Count)].transform;
    // This tier parents its effect to this object itself rather than to a child location, and it
    // calls no other tier.
    GameObject obj = Instantiate(SmallClickEffects[Random.Range(0, SmallClickEffects.Count)], this.transform);
    obj.AddComponent(typeof(TimedDestruction));
  }

  public void SmallMediumEffect()
  {
    defaultPS.Play();
    Transform loc = locations[Random.Range(0, locations.Count)].transform;
    // The int overload of Random.Range excludes its maximum, so the index always stays between 0
    // and Count-1.
    GameObject obj = Instantiate(SmallMediumClickEffects[Random.Range(0, SmallMediumClickEffects.Count)], loc);
    obj.AddComponent(typeof(TimedDestruction));
  }
  public void MediumEffect()
  {
    defaultPS.Play();
    Transform loc = locations[Random.Range(0, locations.Count)].transform;
    GameObject obj = Instantiate(MediumClickEffects[Random.Range(0, MediumClickEffects.Count)], loc);
    obj.AddComponent(typeof(TimedDestruction));
    // Medium also runs SmallMedium, which ends the chain without calling SmallEffects.
    SmallMediumEffect();
  }
  public void MediumLargeEffect()
  {
    defaultPS.Play();
    Transform loc = locations[Random.Range(0, locations.Count)].transform;
    GameObject obj = Instantiate(MediumLargeClickEffects[Random.Range(0, MediumLargeClickEffects.Count)], loc);
    obj.AddComponent(typeof(TimedDestruction));
    MediumEffect();
  }
  public void LargeEffect()
  {
    defaultPS.Play();
    Transform loc = locations[Random.Range(0, locations.Count)].transform;
    GameObject obj = Instantiate(HighClickEffects[Random.Range(0, HighClickEffects.Count)], loc);
    obj.AddComponent(typeof(TimedDestruction));
    MediumLargeEffect();
  }
  public void MaxEffect()
  {
    defaultPS.Play();
    Transform loc = locations[Random.Range(0, locations.Count)].transform;
    // One MaxEffect call spawns two HighClickEffects prefabs (its own and LargeEffect's), one
    // MediumLarge, one Medium and one SmallMedium, and plays defaultPS five times.
    GameObject obj = Instantiate(HighClickEffects[Random.Range(0, HighClickEffects.Count)], loc);
    obj.AddComponent(typeof(TimedDestruction));
    LargeEffect();
  }
}

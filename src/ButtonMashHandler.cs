/*
 * Rates how fast clicks come by keeping the times of the last second's clicks in one static list,
 * shared by every instance, and firing one of six static events chosen by their count. TrackClick
 * records a click and prunes the old ones. HandleClickEffects does not prune, so its count is only
 * as fresh as the last TrackClick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ButtonMashHandler : MonoBehaviour
{
    public static UnityEvent SmallEffect = new UnityEvent();
    public static UnityEvent SmallMediumEffect = new UnityEvent();
    public static UnityEvent MediumEffect = new UnityEvent();
    public static UnityEvent MediumLargeEffect = new UnityEvent();
    public static UnityEvent LargeEffect = new UnityEvent();
    public static UnityEvent MaxEffect = new UnityEvent();

    private static List<float> clickTimes = new List<float>();

    public static void TrackClick()
    {
        clickTimes.Add(Time.time);
        // Drops clicks more than a second older than the one just added.
        clickTimes.RemoveAll(t => Time.time - t > 1f);
    }

    public static void HandleClickEffects()
    {
        int clicks = clickTimes.Count;
        // The tiers go up by twos above three: 4 clicks give SmallMediumEffect, 10 give
        // LargeEffect and 12 or more give MaxEffect; zero clicks still fire SmallEffect.
        if (clicks <= 3)
            SmallEffect.Invoke();
        else if (clicks <= 5)
            SmallMediumEffect.Invoke();
        else if (clicks <= 7)
            MediumEffect.Invoke();
        else if (clicks <= 9)
            MediumLargeEffect.Invoke();
        else if (clicks <= 11)
            LargeEffect.Invoke();
        else
            MaxEffect.Invoke();
    }
}

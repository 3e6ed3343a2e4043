/*
 * Pairs a label string with the UnityEvent that CycleSelection runs for it.
 */
using UnityEngine;
using UnityEngine.Events;

class DisplayObject : MonoBehaviour
{
    public UnityEvent action;
    public string text;
}

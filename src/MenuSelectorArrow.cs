/*
 * Passes a scroll on to OnScroll listeners and flashes the arrow's Image red for 0.15 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MenuSelectorArrow : MonoBehaviour
{
    [SerializeField] bool upArrow;
    public UnityEvent OnScroll;

    Color defaultColor;

    public void HandleScroll()
    {
        Debug.Log("Handling Scroll");
        OnScroll.Invoke();
        StartCoroutine(MakeRed());
    }

    public void Start()
    {
        defaultColor = GetComponent<Image>().color;
    }

    IEnumerator MakeRed()
    {
        // When flashes overlap, each one restores defaultColor as it finishes, so rapid scrolls
        // still end on the original colour.
        Image img = GetComponent<Image>();
        img.color = Color.red;
        yield return new WaitForSeconds(.15f);
        img.color = defaultColor;
    }
}

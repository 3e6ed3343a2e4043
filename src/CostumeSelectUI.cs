/*
 * Drives keyboard, gamepad and scroll-wheel navigation over a list of costume buttons by moving an
 * index and calling Select on the button there. Enabling the object sets a static open flag that
 * gameManager.clickEvent checks, refreshes every Costume in the scene and reselects the current
 * button. Disabling clears the flag. Until the first mouse move or navigation input, the first
 * button is drawn with its highlighted color as its normal color. RemoveDefaultHighlight puts that
 * color back once.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;

public class CostumeSelectUI : MonoBehaviour
{
    public bool active;
    public List<Button> buttons = new List<Button>();
    public UnityEvent OnScroll;
    public UnityEvent OnOpen;
    public UnityEvent OnClose;
    [SerializeField]
    private bool loopOptions = true; 
    private int index = 0;

    Color normalColor = Color.red;
    Vector2 defaultMousePos = Vector2.zero;

    /// <summary>
    /// Static so gameManager can ignore clicks while this menu is open without holding a reference
    /// to it.
    /// </summary>
    public static bool isCostumeSelectOpen = false;
    private bool interacted = false;
    
    public void SetActive(bool state)
    {
        active = state;
        UpdateSelection();
    }

    private void OnEnable()
    {
        allowInput = true;
        OnOpen.Invoke();
        isCostumeSelectOpen = true;
        active = true;
        UpdateSelection();
        foreach (Costume element in GameObject.FindObjectsOfType<Costume>())
        {
            element.Refresh();
        }
        
    }
    private void OnDisable()
    {
        OnClose.Invoke();
        isCostumeSelectOpen = false;
        active = false;
        UpdateSelection();
    }

    private void Start()
    {
        defaultMousePos = Input.mousePosition;
        // Start needs at least one button. The button's own normal color is kept so the fake
        // highlight can be undone later.
        normalColor = buttons[0].colors.normalColor;
        ColorBlock cb = buttons[0].colors;
        cb.normalColor = buttons[0].colors.highlightedColor;
        buttons[0].colors = cb;

        allowInput = true;
    }

    private bool allowInput = true;

    private void RemoveDefaultHighlight()
    {
        if (interacted)
            return;

        ColorBlock cb = buttons[0].colors;
        cb.normalColor = normalColor;
        buttons[0].colors = cb;
        interacted = true;
    }

    public void HandleScroll(InputAction.CallbackContext ctx)
    {
        if (!active || buttons.Count == 0) return;

        RemoveDefaultHighlight();
        var val = ctx.ReadValue<Vector2>();
        // A wheel y reading at or above 1 moves to the previous button and one at or below -1
        // moves to the next. Smaller values do nothing.
        if (val.y >= Vector2.up.y) MoveSelectionLeft();
        if (val.y <= Vector2.down.y) MoveSelectionRight();
    }

    private void MoveSelectionRight()
    {
        if ((index + 1 > buttons.Count - 1) && !loopOptions) return;
        index++;
        if (index > buttons.Count - 1) index = 0;
        // Recursion skips buttons that are not interactable. For example, with 3 buttons, index 2
        // and button 0 disabled, it wraps to 0 and then steps on to 1. Each recursion level also
        // fires OnScroll.
        if (!buttons[index].interactable) MoveSelectionRight();
        UpdateSelection();
        OnScroll.Invoke();
    }

    private void MoveSelectionLeft()
    {
        if ((index - 1 < 0) && !loopOptions) return;
        index--;
        if (index < 0) index = buttons.Count - 1;
        if (!buttons[index].interactable) MoveSelectionLeft();
        UpdateSelection();
        OnScroll.Invoke();
    }

    public void UpdateSelection()
    {
        buttons[index].Select();
    }

    public void ActivateCurrent()
    {
        if (!active) return;
        ExecuteEvents.Execute(buttons[index].gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
    }

    private void Update()
    {
        if (defaultMousePos != (Vector2)Input.mousePosition)
        {
            RemoveDefaultHighlight();
        }
        
        // Up and left both move to the previous button. The if/else chain handles one direction
        // per frame, and InputDelay blocks repeats for 0.18 s while an axis is held.
        if (Input.GetAxis("Vertical") >= 0.5f && allowInput)
        {
            RemoveDefaultHighlight();
            MoveSelectionLeft();
            StartCoroutine(InputDelay());


        }
        else if (Input.GetAxis("Vertical") <= -0.5f && allowInput)
        {
            RemoveDefaultHighlight();
            MoveSelectionRight();
            StartCoroutine(InputDelay());
        }
        else if (Input.GetAxis("Horizontal") <= -0.5f && allowInput)
        {
            RemoveDefaultHighlight();
            MoveSelectionLeft();
            StartCoroutine(InputDelay());
        }
        else if (Input.GetAxis("Horizontal") >= 0.5f && allowInput)
        {
            RemoveDefaultHighlight();
            MoveSelectionRight();
            StartCoroutine(InputDelay());
        }
    }
    
    private IEnumerator InputDelay()
    {
        allowInput = false;
        yield return new WaitForSeconds(0.18f);
        allowInput = true;

    }
}

/*
 * Cycles a text label through a list of DisplayObject options and runs the chosen option's
 * UnityEvent on Select. A serialized flag picks the mode. Vertical mode moves upIndex with up/down
 * input, horizontal mode moves sideIndex with left/right input, and each Move method returns at
 * once in the other mode. Horizontal moves from input also require the Options object's
 * UISelectableListVersatile to report index 2; the Force variants skip that check. In horizontal
 * mode, Start sets the label and sideIndex from the saved menu song preference.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class CycleSelection : MonoBehaviour, UISelectable
{
    [SerializeField] private bool useUpIndex = true;
    private bool active = true;
   
    public UnityEvent OnScrollUp;
    public UnityEvent OnUIScroll;
    public UnityEvent OnUISelect;
    public UnityEvent OnScrollDown;
    public UnityEvent OnScrollRight;
    public UnityEvent OnScrollLeft;
    public UnityEvent OnAnyScroll;
    [SerializeField] private int upIndex;
    [SerializeField] private int sideIndex;
  
   


    [SerializeField] private bool invokeImmediatly = false;
    [SerializeField] private bool selected = false;
    [SerializeField] private TextMeshProUGUI displayText;
    [SerializeField] private List<DisplayObject> options;

    public void SetActive(bool state)
    {
        active = state;
    }

    public void HandleScroll(InputAction.CallbackContext ctx)
    {
        if (!active) return;

        //here is scroll

        var val = ctx.ReadValue<Vector2>();
        // A y reading at or below -1 moves down and one at or above 1 moves up. The x reading must
        // reach -1 or 1 to move sideways. In either mode only one axis has any effect.
        if (val.y <= Vector2.down.y) MoveDown();
        if (val.y >= Vector2.up.y) MoveUp();
        if (val.x <= -1) MoveLeft();
        if (val.x >= 1) MoveRight();



    }

    public void MoveDown()
    {
        if (!useUpIndex) return;
        upIndex--;
        // Down wraps from the first option to the last. For example, with 3 options upIndex goes
        // from 0 to 2.
        if (upIndex < 0) upIndex = options.Count - 1;
        displayText.text = options[upIndex].text;
        OnScrollDown.Invoke();

        OnAnyScroll.Invoke();
    }

    public void MoveUp()
    {
        if (!useUpIndex) return;
        upIndex++;
        // Up wraps past the last option back to 0.
        if (upIndex > options.Count - 1) upIndex = 0;
        displayText.text = options[upIndex].text;
        OnScrollUp.Invoke();

        OnAnyScroll.Invoke();
    }

    public void MoveRight()
    {
        if (useUpIndex) return;
        if (GameObject.FindGameObjectWithTag("Options").GetComponentInChildren<UISelectableListVersatile>().GetIndex() != 2) return;

        sideIndex++;
        if (sideIndex > options.Count - 1) sideIndex = 0;
        displayText.text = options[sideIndex].text;
        OnScrollRight.Invoke();
        OnAnyScroll.Invoke();

        // With invokeImmediatly set, each change runs the new option's action at once instead of
        // waiting for Select.
        if (invokeImmediatly)
            Select();
    }

    public void MoveLeft()
    {
        if (useUpIndex) return;
        if (GameObject.FindGameObjectWithTag("Options").GetComponentInChildren<UISelectableListVersatile>().GetIndex() != 2) return;


        sideIndex--;
        if(sideIndex < 0) sideIndex = options.Count - 1;
        displayText.text = options[sideIndex].text;
        OnScrollLeft.Invoke();
        OnAnyScroll.Invoke();

        if (invokeImmediatly)
            Select();
    }
    /// <summary>
    /// Same as MoveRight but without the options-list index check, so it moves whatever item the
    /// options list has selected.
    /// </summary>
    public void MoveRightForce()
    {
        if (useUpIndex) return;

        sideIndex++;
        if (sideIndex > options.Count - 1) sideIndex = 0;
        displayText.text = options[sideIndex].text;
        OnScrollRight.Invoke();
        OnAnyScroll.Invoke();

        if (invokeImmediatly)
            Select();
    }

    public void MoveLeftForce()
    {
        if (useUpIndex) return;


        sideIndex--;
        if (sideIndex < 0) sideIndex = options.Count - 1;
        displayText.text = options[sideIndex].text;
        OnScrollLeft.Invoke();
        OnAnyScroll.Invoke();

        if (invokeImmediatly)
            Select();
    }

    private void OnEnable()
    {
        active = true;
    }

    private void OnDisable()
    {
        active = false;
    }

    public void Select()
    {
        if (!active) return;
        // The index read follows the mode, so Select runs the option that the current mode's index
        // points at.
        int lIndex = useUpIndex ? upIndex : sideIndex;
        options[lIndex].action.Invoke();
    }

    public void SetDisplayTextToSong(string text)
    {
        displayText.text = text;
    }

    private void Start()
    {
        if (useUpIndex)
            return;

        // New maps to sideIndex 1, and Old or any other value to 0. This keeps the index matched
        // to the label, so the next left or right step starts from the right place.
        switch (GameObject.FindGameObjectWithTag("Options").GetComponent<GameOptions>().GetSongTypePref())
        {
            case (GameOptions.MenuSongType.New):
                SetDisplayTextToSong("Hi-Score Boi Theme (Remix)");
                sideIndex = 1;
                break;
            case (GameOptions.MenuSongType.Old):
                SetDisplayTextToSong("Hi-Score Boi Theme");
                sideIndex = 0;
                break;
            default:
                SetDisplayTextToSong("Hi-Score Boi Menu");
                sideIndex = 0;
                break;
        }
    }

    private bool allowInput = true;
    private void Update()
    {
        // Horizontal needs the full axis value of 1 while vertical needs only 0.5. Only one
        // direction is handled per frame, followed by a 0.25 s lockout.
        if (Input.GetAxis("Vertical") >= 0.5f && allowInput)
        {
            MoveUp();
            StartCoroutine(InputDelay());


        }
        else if (Input.GetAxis("Vertical") <= -0.5f && allowInput)
        {
            MoveDown();
            StartCoroutine(InputDelay());

        }
        else if (Input.GetAxis("Horizontal") <= -1f && allowInput)
        {
            MoveLeft();
            StartCoroutine(InputDelay());

        }
        else if (Input.GetAxis("Horizontal") >= 1f && allowInput)
        {
            MoveRight();
            StartCoroutine(InputDelay());

        }
    }

    private IEnumerator InputDelay()
    {

        allowInput = false;
        yield return new WaitForSeconds(0.25f);
        allowInput = true;

    }

    //UI functions
    public void OnSelect()
    {
        OnUISelect.Invoke();
        selected = true;
        
        // In horizontal mode the Button on this object also takes UI focus.
        if (!useUpIndex)
            GetComponent<Button>().Select();
    }

    public void Activate()
    {
        
    }

    public void OnScroll(float xscroll)
    {

    }

}

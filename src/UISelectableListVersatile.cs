/*
 * Moves a selection through a list of menu rows with vertical input, wrapping at both ends, and
 * passes horizontal input and activation on to the current row's UISelectable. The index starts at
 * the first row, and GetIndex exposes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class UISelectableListVersatile : MonoBehaviour
{
    [SerializeField] private List<GameObject> rows = new List<GameObject>();
    private int index = 0;

    public int GetIndex()
    {
        return index;
    }

    public void HandleScroll(InputAction.CallbackContext ctx)
    {
        if (!ctx.performed) return;

        var val = ctx.ReadValue<Vector2>();
        // Only a full press moves the selection: y at or below -1 goes down the list and y at or
        // above 1 goes up; any other y with a nonzero x scrolls the current row.
        if (val.y <= Vector2.down.y) MoveSelection(1);
        else if (val.y >= Vector2.up.y) MoveSelection(-1);
        else if (val.x != 0) Current().OnScroll(val.x);
    }

    private void MoveSelection(int step)
    {
        // Adding the count keeps the remainder non-negative: with 3 rows, index 0 and step -1 give
        // (0 - 1 + 3) % 3 = 2.
        index = (index + step + rows.Count) % rows.Count;
        Current().OnSelect();
    }

    public void ActivateCurrent()
    {
        Current().Activate();
    }

    private UISelectable Current()
    {
        return rows[index].GetComponent<UISelectable>();
    }
}

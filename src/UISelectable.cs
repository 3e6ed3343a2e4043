/// <summary>
/// A menu row that a list drives: OnSelect when it becomes the current row, OnScroll with
/// horizontal input, and Activate when it is chosen.
/// </summary>
public interface UISelectable
{
    void Activate();
    void OnScroll(float xscroll);
    void OnSelect();
}

/*
 * Pairs two buttons as opposites. Clicking one hides its own checkbox, and the other button gives
 * itself UI selection and shows its checkbox.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIDoubleToggle : UISelectableButton
{

  [SerializeField] public Image checkbox;
  [SerializeField] public UIDoubleToggle other;

  protected override void Awake()
  {
    onClick.AddListener(OnClick);
  }

  public void UnSelect()
  {
    other.Select();
    checkbox.enabled = true;
  }

  public void OnClick()
  {
    other.UnSelect();
    checkbox.enabled = false;
  }

}

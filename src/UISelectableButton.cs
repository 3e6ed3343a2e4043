/*
 * A Button that also implements UISelectable. Activate sends a submit event to itself, OnSelect
 * gives it UI selection, and scroll input is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISelectableButton : Button, UISelectable
{

  public void Activate()
  {
    ExecuteEvents.Execute<ISubmitHandler>(gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
  }

  public void OnScroll(float xscroll)
  {}

  public void OnSelect()
  {
    Select();
  }
}

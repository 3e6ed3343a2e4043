/*
 * Shows either the gamepad icon or the keyboard icon, never both, and forces a canvas update so
 * the layout reflects the change at once.
 */
using UnityEngine;

public class responsiveIcon : MonoBehaviour
{

  [SerializeField] private GameObject gamepadIcon;
  [SerializeField] private GameObject keyboardIcon;

  public void switchResponsiveIcons(bool isGamepad)
  {
    Debug.Log("Switching responsive icons");
    gamepadIcon.SetActive(isGamepad);
    keyboardIcon.SetActive(!isGamepad);

    Canvas.ForceUpdateCanvases();
  }
}

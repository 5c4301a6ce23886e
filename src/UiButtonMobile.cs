/*
 * Tracks whether a UI element is held down: set on pointer press and cleared on release, for
 * movement code to poll.
 */
using UnityEngine;

//Unity Event System
using UnityEngine.EventSystems;

public class UiButtonMobile : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool buttonPressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonPressed = false;
    }
}

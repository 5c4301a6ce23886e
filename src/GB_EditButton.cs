/*
 * Shows the assigned edit button while the pointer is over this object and hides it when the
 * pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GB_EditButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject editButton;
    public void OnPointerEnter(PointerEventData eventData)
    {
        editButton.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        editButton.SetActive(false);
    }
}

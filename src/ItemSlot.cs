/*
 * UI drop target that snaps any dragged object's RectTransform onto this slot's position and logs
 * the drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemSlot : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            eventData.pointerDrag.GetComponent<RectTransform>().position = GetComponent<Transform>().position;
            Debug.Log("DRRRRROPED");
        }
    }
}

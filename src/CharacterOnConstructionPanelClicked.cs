/*
 * Forwards a pointer click on a character slot to the construction panel, passing this slot's id.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class CharacterOnConstructionPanelClicked : MonoBehaviour, IPointerClickHandler
{
    public int id_;
    public BaseConstructionPanel panel;

    public void OnPointerClick(PointerEventData eventData)
    {
        panel.charClicked(id_);
    }
}

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Opencoding.CommandHandlers;

using Pathfinding;



public class onClickElement : BaseComponentCacheBehaviour, IPointerClickHandler
{

	public EventVector2 onClick;

	public void OnPointerClick(PointerEventData eventData)
	{
		
		
		// Reports this element's world position, not the pointer position from eventData.
		onClick.Invoke(transformCached.position);

	}

}

/*
 * On a pointer click, invokes onClick with this transform's world position, not the click
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;




public class onClickElement : BaseComponentCacheBehaviour, IPointerClickHandler
{

	public EventVector2 onClick;

	public void OnPointerClick(PointerEventData eventData)
	{
		
		
		onClick.Invoke(transformCached.position);

	}

}

/*
 * Idle update that does no work and only reports success.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/IdleUpdateAction")]
public class IdleUpdateAction : PriorityAction
{
	public override bool act(StateController stateController)
	{
		return true;
	}
	
	public IdleUpdateAction()
	{
	}
}

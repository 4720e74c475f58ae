/*
 * Update action while using a construction that does nothing and always reports success.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/UseConstructionActionUpdate")]
public class UseConstructionActionUpdate : PriorityAction
{
	public override bool act(StateController stateController)
	{
		return true;
	}
	
	public UseConstructionActionUpdate()
	{
	}
}

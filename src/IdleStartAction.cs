/*
 * Switches the character's animation to the idle type on entering idle, and always reports
 * success.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/IdleStartAction")]
public class IdleStartAction : PriorityAction
{
	public override bool act(StateController stateController)
	{
		CharacterStateController charCtrl = (stateController as CharacterStateController);
		charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.IDLE);
		return true;
	}
	
	public IdleStartAction()
	{
	}
}

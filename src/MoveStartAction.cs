/*
 * Starts movement with the walk-right animation, while MoveUpdateAction sets the animation from
 * the walker's actual direction.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/MoveStartAction")]
public class MoveStartAction : PriorityAction
{
	public override bool act(StateController stateController)
	{
		var charCtrl = stateController as CharacterStateController;
		charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.WALK_RIGHT);
		return true;
	}
	
	public MoveStartAction()
	{
	}
}

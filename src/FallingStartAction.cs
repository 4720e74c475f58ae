/*
 * Switches the character's animation to the falling type when a fall begins, and always reports
 * success.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/FallingStartAction")]
public class FallingStartAction : PriorityAction
{
	public override bool act(StateController stateController)
	{
		CharacterStateController charCtrl = (stateController as CharacterStateController);
		charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.FALLING);
		return true;
	}
	
	public FallingStartAction()
	{
	}
}

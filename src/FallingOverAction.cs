/*
 * Ends a fall by clearing the animator's isFalling flag and IsFalling, and by making the rigidbody
 * kinematic so physics no longer moves it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/FallingOverAction")]
public class FallingOverAction : PriorityAction
{
	public override bool act(StateController stateController)
	{
		CharacterStateController charCtrl = (stateController as CharacterStateController);
		charCtrl.animControl.charAnimator.SetBool("isFalling", false);
		charCtrl.IsFalling = false;
		charCtrl.rigid.isKinematic = true;
		return true;
	}
	
	public FallingOverAction()
	{
	}
}

/*
 * Stops a character's current movement by resetting its walker, and always reports success.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/CancelMovingStateAction")]
public class CancelMovingStateAction : BaseAction
{
	public override bool act(StateController stateController)
	{
		var charCtrl = stateController as CharacterStateController;
		charCtrl.walker.resetWalker();
		return true;
	}
	
	public CancelMovingStateAction()
	{
	}
}

/*
 * Each call removes work points from the current construction at the character's deconstructing
 * rate times Time.fixedDeltaTime, skipping a missing construction.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/DeconstructActionUpdate")]
public class DeconstructionActionUpdate : PriorityAction
{
	public override bool act(StateController stateController)
	{
		CharacterStateController charCtrl = stateController as CharacterStateController;
		// A rate of 10 with a 0.02 step passes -0.2.
		float workPoints = -charCtrl.character.characterValuesSpeed.GetCalculatedDeconstructingPoints() * Time.fixedDeltaTime;
		if (charCtrl.CurrentConstruction != null)
		{
			charCtrl.CurrentConstruction.updateWorkPoints(workPoints);
		}
		return true;
	}
	
	public DeconstructionActionUpdate()
	{
	}
}

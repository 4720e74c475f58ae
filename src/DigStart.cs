/*
 * Starts digging: triggers the dig animation, tells the character it digs downward when
 * DigPosition.y exceeds the current y, and hides the hat.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/DigStart")]
public class DigStart : PriorityAction
{
	public override bool act(StateController stateController)
	{
		CharacterStateController charStateController = (stateController as CharacterStateController);
		charStateController.animControl.startDig();
		bool isDigDown = charStateController.DigPosition.y > charStateController.CurrentPosition.y;
		charStateController.character.StartDigging(isDigDown);
		charStateController.character.visualController.TurnHatOff();
		return true;
	}
	
	public DigStart()
	{
	}
}

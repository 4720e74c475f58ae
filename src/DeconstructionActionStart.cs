/*
 * Starts deconstructing the character's current construction. It marks the construction as
 * destroying, sets the animator's building parameters and hides the character's hat. For a
 * non-zero build animation type, it also sets BuildDirX and BuildDirY to the sign of each axis of
 * the vector from the character to the construction's centre.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/DeconstructActionStart")]
public class DeconstructionActionStart : PriorityAction
{
	public override bool act(StateController stateController)
	{
		CharacterStateController charStateController = (stateController as CharacterStateController);
		ConstructionObject constructionObject = charStateController.CurrentConstruction;
		constructionObject.setAsDestroying(false);
		Animator charAnim = charStateController.animControl.charAnimator;
		charAnim.SetBool("isBuilding", true);
		charAnim.SetInteger("BuildType", constructionObject.construct.buildAnimType);
		charAnim.SetTrigger("BuildStart");
		if (charStateController != null)
		{
			charStateController.character.visualController.TurnHatOff();
		}
		if (constructionObject.construct.buildAnimType != 0)
		{
			Vector2 charMapPos = (Vector2)charStateController.CurrentMapPosition;
			// The centre is the transform position plus centerPoint, less 0.5 on each axis.
			// Position (5, 4) with centerPoint (1, 1) gives (5.5, 4.5), so a character at (3, 4)
			// gets directions (1, 1).
			Vector2 constrMapPos = (Vector2)(constructionObject.transformCached.position + new Vector3(constructionObject.construct.centerPoint.x - 0.5f, constructionObject.construct.centerPoint.y - 0.5f, 0f));
			Vector2 directionToConstruct = (constrMapPos - charMapPos);
			int dirX = 0;
			int dirY = 0;
			if (directionToConstruct.x > 0)
			{
				dirX = 1;
			}
			if (directionToConstruct.x < 0)
			{
				dirX = -1;
			}
			if (directionToConstruct.y > 0)
			{
				dirY = 1;
			}
			if (directionToConstruct.y < 0)
			{
				dirY = -1;
			}
			charAnim.SetInteger("BuildDirX", dirX);
			charAnim.SetInteger("BuildDirY", dirY);
		}
		return true;
	}
	
	public DeconstructionActionStart()
	{
	}
}

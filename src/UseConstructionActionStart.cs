/*
 * Puts a character into a slot of its current construction and starts the use animation. A slot is
 * picked first, then setAsUsingConstruction decides success. On success the animator gets
 * direction, facing, construction id and slot index, and animControl.group is disabled. On
 * failure, providing constructions close the character's slot entry. The result is that success
 * flag, or false when no slot is free.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/UseConstructionActionStart")]
public class UseConstructionActionStart : PriorityAction
{
	public override bool act(StateController stateController)
	{
		CharacterStateController charStateController = (stateController as CharacterStateController);
		ConstructionObject constructionObject = charStateController.CurrentConstruction;
		Animator charAnim = charStateController.animControl.charAnimator;
		// Slot choice, in order: a slot already held by this controller, then a stored
		// CharUseIndex, then the first free slot. If none is free, the action fails before
		// touching the animator.
		int charInSlot = constructionObject.getUserSlotIndex(stateController);
		if (charInSlot != -1)
		{
			charStateController.CharUseIndex = charInSlot;
		}
		else if (charStateController.CharUseIndex == -1)
		{
			int freeSlotIndex = constructionObject.getFreeSlotIndex();
			if (freeSlotIndex == -1)
			{
				return false;
			}
			charStateController.CharUseIndex = freeSlotIndex;
		}
		bool charMofingCorrectly = charStateController.setAsUsingConstruction(charStateController.CharUseIndex);
		if (charMofingCorrectly)
		{
			Vector2 charMapPos = (Vector2)charStateController.CurrentMapPosition;
			Vector2 constrMapPos = (Vector2)(constructionObject.transformCached.position + new Vector3(constructionObject.construct.centerPoint.x - 0.5f, constructionObject.construct.centerPoint.y - 0.5f, 0f));
			float constrX = constructionObject.transformCached.position.x;
			float offset = charMapPos.x - constrX;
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
			// With no horizontal offset, UseDirX takes the current facing. Facing itself is only
			// overwritten when dirX is non-zero.
			if (dirX == 0)
			{
				charAnim.SetInteger("UseDirX", charStateController.animControl.facing);
			}
			else
			{
				charAnim.SetInteger("UseDirX", dirX);
			}
			charAnim.SetInteger("UseDirY", dirY);
			if (dirX != 0)
			{
				charAnim.SetInteger("Facing", dirX);
			}
			charAnim.SetBool("isUsingConstruction", true);
			// Construction id 189 is sent to the animator as 14, and every other id passes through
			// unchanged.
			if (constructionObject.construct.constructionID == 189)
			{
				charAnim.SetInteger("constructionID", 14);
			}
			else
			{
				charAnim.SetInteger("constructionID", constructionObject.construct.constructionID);
			}
			charAnim.SetInteger("constructionIndex", charStateController.CharUseIndex);
			charAnim.SetTrigger("UseConstruction");
			charStateController.animControl.group.enabled = false;
			// The offset is the character's map x minus the construction's transform x: 7 minus 5
			// gives 2, applied as -2.
			if (constructionObject.construct.useOffsetOnUse)
			{
				charStateController.animControl.setAddtionalOffset(-offset);
			}
		}
		else
		{
			// Scans slots 0 to 8 for this controller. Only MANUFACTURE_PROVIDE, PROVIDE and
			// PRODUCTION_PROVIDE roles get the entry marked over and emptied.
			for (int i = 0; i < 9; i++)
			{
				ConstructionObject.CharUsingConstruct charWhoEffenctsConstruction = constructionObject.getUserAtSlot(i);
				if (charWhoEffenctsConstruction != null && charWhoEffenctsConstruction.controller == charStateController)
				{
					if (constructionObject.construct.role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE || constructionObject.construct.role == BaseConstruction.BuildingRole.PROVIDE || constructionObject.construct.role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE)
					{
						charWhoEffenctsConstruction.setAsUseOver();
						charWhoEffenctsConstruction.slotState = ConstructionObject.CharUsingConstruct.State.Empty;
					}
				}
			}
		}
		return charMofingCorrectly;
	}
	
	public UseConstructionActionStart()
	{
	}
}

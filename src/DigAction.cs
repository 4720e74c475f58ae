/*
 * Runs one digging step. It aims the dig animation and facing at DigPosition, then adds progress
 * scaled by Time.fixedDeltaTime and the character's multiplier. When tryDig returns zero or less,
 * the cell is finished: TempDigPosition, the characters manager and the neighbour blocking are
 * updated, and DigPosition returns to the (-1, -1) mark.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/DigAction")]
public class DigAction : PriorityAction
{
	/// <summary>
	/// Maps an integer offset to a dig direction code. Codes 0 to 7 go round the eight neighbours
	/// starting at (0, -1), codes 8 and 9 cover (0, 2) and (0, 3) as Command_Dig allows, and
	/// anything else gives -1.
	/// </summary>
	private int computeDigDir(int x, int y)
	{
		if (x == 0 && y == -1)
		{
			return 0;
		}
		if (x == -1 && y == -1)
		{
			return 1;
		}
		if (x == -1 && y == 0)
		{
			return 2;
		}
		if (x == -1 && y == 1)
		{
			return 3;
		}
		if (x == 0 && y == 1)
		{
			return 4;
		}
		if (x == 1 && y == 1)
		{
			return 5;
		}
		if (x == 1 && y == 0)
		{
			return 6;
		}
		if (x == 1 && y == -1)
		{
			return 7;
		}
		if (x == 0 && y == 2)
		{
			return 8;
		}
		if (x == 0 && y == 3)
		{
			return 9;
		}
		return -1;
	}
	
	public override bool act(StateController stateController)
	{
		CharacterStateController charStateController = stateController as CharacterStateController;
		Vector2 digPosition = charStateController.DigPosition;
		bool isDigBelow = this.CanContinueDig(charStateController.character, (int)digPosition.x, (int)digPosition.y);
		Vector2 noDigPositionMark = new Vector2(-1f, -1f);
		// Offsets are truncated toward zero from the character's world position. A character at
		// (4, 5) digging (4, 7) gets (0, 2) and code 8.
		int dirX = (int)(digPosition.x - charStateController.transformCached.position.x);
		int dirY = (int)(digPosition.y - charStateController.transformCached.position.y);
		int digDir = this.computeDigDir(dirX, dirY);
		charStateController.animControl.setDigDirection(digDir);
		if (dirX > 0)
		{
			charStateController.animControl.setFacing(1);
		}
		else if (dirX < 0)
		{
			charStateController.animControl.setFacing(-1);
		}
		if (!isDigBelow)
		{
			return true;
		}
		if (digPosition == noDigPositionMark)
		{
			charStateController.animControl.setDigDirection(-1);
			return true;
		}
		// A speed of 5 with a 0.02 step and a multiplier of 0.5 gives 0.15 per call.
		float digSpeed = charStateController.character.characterValuesSpeed.GetCalculatedDiggingPoints() * Time.fixedDeltaTime;
		digSpeed *= 1f + charStateController.character.TheyThinkTheyCanEscapeMultiplier;
		float digResult = charStateController.digger.tryDig((int)digPosition.x, (int)digPosition.y, digSpeed);
		if (digResult <= 0f)
		{
			charStateController.TempDigPosition = charStateController.DigPosition;
			GlobalDataContainer.It.charsMgr.UpdateAllDigged(charStateController.DigPosition);
			GlobalDataContainer.It.mapInfo.map.setDiggedPointsBlockedForNeighbors(digPosition, false);
			charStateController.DigPosition = noDigPositionMark;
		}
		return true;
	}
	
	/// <summary>
	/// Returns false when another character stands at (digX, digY + 1) and is digging a cell other
	/// than (this character's map x, map y - 1).
	/// </summary>
	private bool CanContinueDig(Character character, int digWorldPosX, int digWorldPosY)
	{
		List<Character> allChars = GlobalDataContainer.It.charsMgr.characters;
		for (int i = 0; i < allChars.Count; i++)
		{
			if (character != allChars[i])
			{
				if (allChars[i].MapPositionX == digWorldPosX)
				{
					if (allChars[i].MapPositionY - 1 == digWorldPosY)
					{
						if (allChars[i].stateController.isDigging())
						{
							int charDigPosX = (int)allChars[i].stateController.DigPosition.x;
							int charDigPosY = (int)allChars[i].stateController.DigPosition.y;
							if (charDigPosX != character.MapPositionX || charDigPosY != character.MapPositionY - 1)
							{
								return false;
							}
						}
					}
				}
			}
		}
		return true;
	}
}

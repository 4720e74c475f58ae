/*
 * Matches the character's animation to the walker's current move direction. Horizontal and
 * diagonal moves also set facing: -1 for left, 1 for right. Any value not listed leaves the
 * animation unchanged.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/AI/Actions/MoveUpdateAction")]
public class MoveUpdateAction : PriorityAction
{
	public override bool act(StateController stateController)
	{
		CharacterStateController charCtrl = stateController as CharacterStateController;
		PathWalker.MoveDirection currMoveDir = charCtrl.walker.getCurrentMoveDirection();
		switch (currMoveDir)
		{
			// A stopped walker shows idle and keeps its facing.
			case PathWalker.MoveDirection.NONE:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.IDLE);
				break;
			case PathWalker.MoveDirection.DOWN:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.CLIMB_DOWN);
				break;
			case PathWalker.MoveDirection.LEFT:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.WALK_LEFT);
				charCtrl.animControl.setFacing(-1);
				break;
			case PathWalker.MoveDirection.LEFT_DOWN:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.WALK_DOWN_LEFT);
				charCtrl.animControl.setFacing(-1);
				break;
			case PathWalker.MoveDirection.LEFT_UP:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.WALK_UP_LEFT);
				charCtrl.animControl.setFacing(-1);
				break;
			case PathWalker.MoveDirection.RIGHT:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.WALK_RIGHT);
				charCtrl.animControl.setFacing(1);
				break;
			case PathWalker.MoveDirection.RIGHT_DOWN:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.WALK_DOWN_RIGHT);
				charCtrl.animControl.setFacing(1);
				break;
			case PathWalker.MoveDirection.RIGHT_UP:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.WALK_UP_RIGHT);
				charCtrl.animControl.setFacing(1);
				break;
			// UP and DOWN climb without touching facing, so the character keeps facing the side it
			// last walked toward.
			case PathWalker.MoveDirection.UP:
				charCtrl.animControl.setAnimType(CharacterAnimController.CharAnimType.CLIMB_UP);
				break;
		}
		return true;
	}
	
	public MoveUpdateAction()
	{
	}
}

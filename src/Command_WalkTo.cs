/*
 * Priority-5 command that walks a character to map cell (x, y). canBeExecutedFor only tests that a
 * path exists from the character's current cell. execute searches again, gives the path to the
 * walker, registers itself as the current command and switches to walkToState.
 */
using System.Collections.Generic;
using UnityEngine;

public class Command_WalkTo : PriorityCommand
{
	public override int Priority
	{
		get
		{
			return 5;
		}
	}
	
	public override PriorityCommand.CANUSE canBeExecutedFor(Character ch)
	{
		CharacterStateController charCtrl = ch.stateController;
		Vector2 charPos = charCtrl.CurrentMapPosition;
		List<Vector2> path = charCtrl.tryFindPath(charPos, new Vector2((float)this.x, (float)this.y));
		if (path == null)
		{
			return PriorityCommand.CANUSE.CANT_GO;
		}
		return PriorityCommand.CANUSE.YES;
	}
	
	public override CommandResult execute()
	{
		CharacterStateController charCtrl = (CharacterStateController)this.stateCtrl;
		Vector2 charPos = charCtrl.CurrentMapPosition;
		// Each call searches afresh. A missing path yields FAILED rather than FAILED_CANCEL.
		List<Vector2> path = charCtrl.tryFindPath(charPos, new Vector2((float)this.x, (float)this.y));
		if (path == null)
		{
			this.changeCommandResult(CommandResult.FAILED);
			return CommandResult.FAILED;
		}
		charCtrl.walker.path = path;
		charCtrl.walker.initWalker(charCtrl.character);
		charCtrl.CurrentStateCommand = this;
		charCtrl.changeControllerState(this.walkToState);
		this.changeCommandResult(CommandResult.DONE);
		return CommandResult.DONE;
	}
	
	public override CommandType getCommandType()
	{
		return CommandType.WALK;
	}
	
	public Command_WalkTo()
	{
	}

	
	public State walkToState;
	
	public int x;
	
	public int y;
}

/*
 * Priority-5 command that walks a character from its world position to the integer coordinates of
 * the map cell it occupies. It snaps CurrentMapPosition to that cell first, builds a two-point
 * path, starts the walker and switches to walkToState. No branch of execute returns failure.
 */
using System.Collections.Generic;
using UnityEngine;

public class Command_WalkToCenter : PriorityCommand
{
	public override int Priority
	{
		get
		{
			return 5;
		}
	}
	
	public override CommandResult execute()
	{
		List<Vector2> path = new List<Vector2>();
		Vector2 charPos = this.charControl.CurrentPosition;
		Vector2Int mapPos = this.charControl.getMapPosition(charPos);
		this.charControl.CurrentMapPosition = mapPos;
		path.Add(charPos);
		path.Add(new Vector2((float)mapPos.x, (float)mapPos.y));
		this.charControl.walker.path = path;
		this.charControl.walker.initWalker(this.charControl.character);
		this.charControl.CurrentStateCommand = this;
		this.charControl.changeControllerState(this.walkToState);
		this.changeCommandResult(CommandResult.DONE);
		return CommandResult.DONE;
	}
	
	public override CommandType getCommandType()
	{
		return CommandType.WALK_TO_CENTER;
	}
	
	public Command_WalkToCenter()
	{
	}

	
	public State walkToState;
	
	public CharacterStateController charControl;
}

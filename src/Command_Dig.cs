/*
 * Priority-5 command that starts digging the map cell at (x, y). execute rechecks the cell and the
 * character's reach, then stores DigPosition for DigAction and switches to digState. Cancelling or
 * a forced exit returns the cell's mark to waiting and recycles its assigned command.
 */
using ZalvaTor.HellArchitect.Map.Marks;

public class Command_Dig : PriorityCommand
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
		return PriorityCommand.CANUSE.YES;
	}
	
	public override CommandResult execute()
	{
		// Fails with FAILED_CANCEL when the cell can't be dug, or when it is locked by anything
		// other than a construction in PREPARE_BUILD.
		if (!this.map.map.canDigAt(this.x, this.y) || (this.map.map.isLockedAt(new UnityEngine.Vector2((float)this.x, (float)this.y)) && this.map.map.GetCellAt(this.x, this.y).constructionInfo.state != ConstructionMapInfo.ConstructState.PREPARE_BUILD))
		{
			this.changeCommandResult(CommandResult.FAILED_CANCEL);
			return CommandResult.FAILED_CANCEL;
		}
		CharacterStateController charCtrl = (CharacterStateController)this.stateCtrl;
		UnityEngine.Vector2 charMapPos = (UnityEngine.Vector2)charCtrl.CurrentMapPosition;
		// Reach rule: the cell itself and its eight neighbours pass. Otherwise only the same
		// column passes, with target y larger by 2 or 3. For a character at (4, 5), targets (5, 6)
		// and (4, 7) pass, while (5, 7) returns FAILED without setting the command result.
		if (UnityEngine.Mathf.Abs(charMapPos.x - (float)this.x) > 1f || UnityEngine.Mathf.Abs(charMapPos.y - (float)this.y) > 1f)
		{
			if (UnityEngine.Mathf.Abs(charMapPos.x - (float)this.x) != 0f || (this.y - charMapPos.y != 2f && this.y - charMapPos.y != 3f))
			{
				return CommandResult.FAILED;
			}
		}
		charCtrl.DigPosition = new UnityEngine.Vector2((float)this.x, (float)this.y);
		charCtrl.changeControllerState(this.digState);
		this.changeCommandResult(CommandResult.DONE);
		return CommandResult.DONE;
	}
	
	public override void onCancel()
	{
		this.CancelMark();
	}
	
	public override void onForceToExit()
	{
		this.CancelMark();
	}
	
	private void CancelMark()
	{
		var mc = GlobalDataContainer.It.marksController;
		MapMark markToRemove = mc.getMarkAt(this.x, this.y);
		if (markToRemove != null)
		{
			mc.resetToWaiting(markToRemove.index, markToRemove.commandType);
			markToRemove.assignedCommand.resetCommandResult();
			markToRemove.assignedCommand.onReturnToPool();
		}
	}
	
	public override CommandType getCommandType()
	{
		return CommandType.DIG;
	}
	
	public override int getSubpriority()
	{
		// A cell whose (x, y - 1) neighbour is already dug ranks one lower. For example, y = 10
		// with (x, 9) dug gives 9.
		int val = this.y;
		if (this.map.map.IsDiggedAt(this.x, this.y - 1))
		{
			val--;
		}
		return val;
	}
	
	public Command_Dig()
	{
	}

	public MapDataInfo map;

	public State digState;

	public int x;
	
	public int y;
}

/*
 * Priority-7 command that walks a character to whichever candidate point beside a construction has
 * the shortest path. canBeExecutedFor and execute both run one path search per point into a static
 * cache shared by every instance, keeping the index with the fewest steps. execute then gives that
 * path to the walker, records whether the construction is reachable, and shows its progress bar
 * unless walkToUse is set. A forced exit returns the construction's build mark to waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;

public class Command_WalkToConstruct : PriorityCommand
{
	public override int Priority
	{
		get
		{
			return 7;
		}
	}
	
	public override void onForceToExit()
	{
		// The mark reset needs an attached construction, but the base exit runs either way.
		if (this.constrObj != null)
		{
			var mc = GlobalDataContainer.It.marksController;
			MapMark markToRemove = mc.getMarkForConstruction(this.constrObj);
			CharacterStateController charCtrl = (CharacterStateController)this.stateCtrl;
			if (markToRemove != null)
			{
				mc.resetToWaiting(markToRemove.index, CommandType.BUILD);
				markToRemove.assignedCommand.resetCommandResult();
				markToRemove.assignedCommand.onReturnToPool();
			}
		}
		base.onForceToExit();
	}
	
	public override PriorityCommand.CANUSE canBeExecutedFor(Character ch)
	{
		int shortestPathId = -1;
		int shortestPathLenght = 1000000;
		CharacterStateController charCtrl = ch.stateController;
		if (this.points.Count == 0)
		{
			Debug.LogWarning("Walk to points are empty check wallowed directions in " + this.constrObj.name);
		}
		for (int i = 0; i < this.points.Count; i++)
		{
			// Flattened field index is columnsCount * x + y, so with 50 columns point (3, 7) maps
			// to 157. Points already checked and found impassable are skipped.
			int fieldIndex = (int)(GlobalDataContainer.It.mapInfo.map.columnsCount * this.points[i].x + this.points[i].y);
			if (!ch.stateController.checkedFields[fieldIndex] || ch.stateController.checkedFieldsAbleToPass[fieldIndex])
			{
				Vector2 charPos = charCtrl.CurrentMapPosition;
				Command_WalkToConstruct.cache[i] = charCtrl.tryFindPath(charPos, this.points[i]);
				if (Command_WalkToConstruct.cache[i] != null && Command_WalkToConstruct.cache[i].Count < shortestPathLenght)
				{
					shortestPathId = i;
					shortestPathLenght = Command_WalkToConstruct.cache[i].Count;
				}
			}
		}
		// Null paths never update shortestPathId, so -1 means no point is reachable.
		if (shortestPathId == -1 || Command_WalkToConstruct.cache[shortestPathId] == null)
		{
			return PriorityCommand.CANUSE.CANT_GO;
		}
		return PriorityCommand.CANUSE.YES;
	}
	
	public override void onCancel()
	{
		base.onCancel();
	}
	
	public override CommandResult execute()
	{
		int shortestPathId = -1;
		int shortestPathLenght = 1000000;
		CharacterStateController charCtrl = (CharacterStateController)this.stateCtrl;
		// Unlike canBeExecutedFor, this loop searches every point without the checked-field
		// filter.
		for (int i = 0; i < this.points.Count; i++)
		{
			Vector2 charPos = charCtrl.CurrentMapPosition;
			Command_WalkToConstruct.cache[i] = charCtrl.tryFindPath(charPos, this.points[i]);
			if (Command_WalkToConstruct.cache[i] != null && Command_WalkToConstruct.cache[i].Count < shortestPathLenght)
			{
				shortestPathId = i;
				shortestPathLenght = Command_WalkToConstruct.cache[i].Count;
			}
		}
		if (shortestPathId == -1 || Command_WalkToConstruct.cache[shortestPathId] == null)
		{
			if (this.constrObj)
			{
				this.constrObj.reachableBySim = false;
			}
			this.changeCommandResult(CommandResult.FAILED);
			return CommandResult.FAILED;
		}
		if (this.constrObj)
		{
			this.constrObj.reachableBySim = true;
		}
		charCtrl.walker.path = Command_WalkToConstruct.cache[shortestPathId];
		charCtrl.walker.initWalker(charCtrl.character);
		charCtrl.CurrentStateCommand = this;
		charCtrl.changeControllerState(this.walkToState);
		if (this.constrObj && !this.walkToUse)
		{
			this.constrObj.showProgressBar(true);
		}
		this.changeCommandResult(CommandResult.DONE);
		return CommandResult.DONE;
	}
	
	public override CommandType getCommandType()
	{
		return CommandType.WALK_TO_CONSTRUCT;
	}
	
	public override int getSubpriority()
	{
		return int.MaxValue;
	}
	
	public Command_WalkToConstruct()
	{
	}
	
	/// <summary>
	/// Precondition: points holds at most 20 entries, the cache length. Slots past the current
	/// Count keep earlier results but are never selected.
	/// </summary>
	public static List<Vector2>[] cache = new List<Vector2>[20];
	
	public State walkToState;
	
	public List<Vector2> points;
	
	public ConstructionObject constrObj;
	
	public bool walkToUse;
}

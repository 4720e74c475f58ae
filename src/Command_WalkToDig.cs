/*
 * Priority-5 command that walks a character to a tile from which cell (x, y) can be dug, taking
 * the tiles from getTileToWalkForDigAt. canBeExecutedFor publishes the tiles as
 * PriorityCommand.pointsOfInterest and answers YES at the first reachable one. execute rechecks
 * that the cell is diggable, then takes the tile with the shortest path and starts the walker in
 * walkToState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Command_WalkToDig : PriorityCommand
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
		List<Vector2Int> checkedPos = this.map.map.getTileToWalkForDigAt(this.x, this.y);
		PriorityCommand.pointsOfInterest = checkedPos;
		int shortestPathId = -1;
		int shortestPathLenght = 1000000;
		CharacterStateController charCtrl = ch.stateController;
		for (int i = 0; i < checkedPos.Count; i++)
		{
			Vector2 charPos = charCtrl.CurrentMapPosition;
			Command_WalkToDig.cache[i] = charCtrl.tryFindPath(charPos, checkedPos[i]);
			if (Command_WalkToDig.cache[i] != null)
			{
				if (Command_WalkToDig.cache[i].Count < shortestPathLenght)
				{
					shortestPathId = i;
					shortestPathLenght = Command_WalkToDig.cache[i].Count;
				}
				// Once any path is stored, this check passes, so the method returns YES at the
				// first reachable tile without comparing the rest.
				if (shortestPathId != -1 && Command_WalkToDig.cache[shortestPathId] != null)
				{
					return PriorityCommand.CANUSE.YES;
				}
			}
		}
		if (shortestPathId == -1 || Command_WalkToDig.cache[shortestPathId] == null)
		{
			return PriorityCommand.CANUSE.CANT_GO;
		}
		return PriorityCommand.CANUSE.YES;
	}
	
	public override CommandResult execute()
	{
		// Same diggability rule as Command_Dig: an undiggable cell, or one locked by anything but
		// a PREPARE_BUILD construction, fails with FAILED_CANCEL.
		if (!this.map.map.canDigAt(this.x, this.y) || (this.map.map.isLockedAt(new Vector2((float)this.x, (float)this.y)) && this.map.map.GetCellAt(this.x, this.y).constructionInfo.state != ConstructionMapInfo.ConstructState.PREPARE_BUILD))
		{
			this.changeCommandResult(CommandResult.FAILED_CANCEL);
			return CommandResult.FAILED_CANCEL;
		}
		List<Vector2Int> checkedPos = this.map.map.getTileToWalkForDigAt(this.x, this.y);
		int shortestPathId = -1;
		int shortestPathLenght = 1000000;
		CharacterStateController charCtrl = (CharacterStateController)this.stateCtrl;
		for (int i = 0; i < checkedPos.Count; i++)
		{
			Vector2 charPos = charCtrl.CurrentMapPosition;
			Command_WalkToDig.cache[i] = charCtrl.tryFindPath(charPos, checkedPos[i]);
			if (Command_WalkToDig.cache[i] != null && Command_WalkToDig.cache[i].Count < shortestPathLenght)
			{
				shortestPathId = i;
				shortestPathLenght = Command_WalkToDig.cache[i].Count;
			}
		}
		Vector2 destination = Vector2.zero;
		List<Vector2> destinationPath = null;
		if (shortestPathId != -1)
		{
			destination = (Vector2)checkedPos[shortestPathId];
			destinationPath = Command_WalkToDig.cache[shortestPathId];
		}
		// When no tile is reachable, destinationPath stays null and the command yields FAILED.
		if (destinationPath == null)
		{
			this.changeCommandResult(CommandResult.FAILED);
			return CommandResult.FAILED;
		}
		charCtrl.walker.path = destinationPath;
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
	
	public Command_WalkToDig()
	{
	}

	
	/// <summary>
	/// Shared by all instances and by both methods, and sized for at most 20 tiles per cell.
	/// </summary>
	public static List<Vector2>[] cache = new List<Vector2>[20];
	
	private static int i = 0;
	
	public MapDataInfo map;
	
	public State walkToState;
	
	public int x;
	
	public int y;
}

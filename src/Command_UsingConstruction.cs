/*
 * Priority-10 command that puts a character into its construction-use state. execute validates the
 * construction, records it on the character and switches state, reporting to objectives when they
 * are enabled. onCancel releases the character's slot and its user entry.
 */
using UnityEngine;

public class Command_UsingConstruction : PriorityCommand
{
	public override int Priority
	{
		get
		{
			return 10;
		}
	}
	
	public override CommandResult execute()
	{
		// The null test uses UnityEngine.Object equality, so a destroyed construction also counts
		// as missing. Any failed check ends with FAILED_CANCEL.
		if (!(this.construction != null) || !this.construction.isConstructed() || this.construction.status != ConstructionObject.ConstructionStatus.WORKING || !this.construction.canBeUsed(false))
		{
			this.changeCommandResult(CommandResult.FAILED_CANCEL);
			return CommandResult.FAILED_CANCEL;
		}
		CharacterStateController charCtrl = (CharacterStateController)this.stateCtrl;
		charCtrl.CurrentConstruction = this.construction;
		charCtrl.changeControllerState(this.useConstructionState);
		if (GlobalDataContainer.It.mainSettings.useObjectives)
		{
			GlobalDataContainer.It.actionsStatusListen.setAsReached_UseConstruction(3, this.construction.construct.constructionID);
		}
		this.changeCommandResult(CommandResult.DONE);
		return CommandResult.DONE;
	}
	
	public override void onCancel()
	{
		CharacterStateController charCtrl = (CharacterStateController)this.stateCtrl;
		int index = this.construction.getUserSlotIndex(charCtrl);
		// The slot is emptied only when the character isn't set to return to this same
		// construction. removeUser runs in both cases.
		if (index != -1 && charCtrl.currentReturnToConstruction != this.construction)
		{
			this.construction.getUserAtSlot(index).slotState = ConstructionObject.CharUsingConstruct.State.Empty;
		}
		this.construction.removeUser(charCtrl, false);
	}
	
	public override CommandType getCommandType()
	{
		return CommandType.USE;
	}
	
	public override int getSubpriority()
	{
		return int.MaxValue;
	}
	
	public Command_UsingConstruction()
	{
	}
	
	public State useConstructionState;
	
	public Vector2 useAt;
	
	public ConstructionObject construction;
}

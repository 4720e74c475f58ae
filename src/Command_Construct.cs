/*
 * A prioritized character command that sends a character to build a construction site. If the site
 * is already built and working, it only refreshes dig data around the build point. Otherwise it
 * gives the site and point to the character's state controller and switches it into the building
 * state. It also hooks the construction's end event so the map mark at the site is cleared later.
 * Cancel and forced exit both remove that mark's task and put the mark back to waiting, and
 * returning the command to its pool stops the building animation.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;

public class Command_Construct : PriorityCommand
{
    public State constructState;
    public Vector2 constructAt;
    public Vector2 constructAtStart;

    public ConstructionObject construction;

    /// <summary>
    /// Fixed priority of 9, one above Command_Deconstruct's 8.
    /// </summary>
    public override int Priority
    {
        get { return 9; }
    }

    public override CANUSE canBeExecutedFor(Character ch)
    {
        // A character with a block-building modifier, or with all actions blocked, cannot take
        // this command.
        if(ch.modifiers.hasBlockBuildingSin())return CANUSE.NO;
        if(ch.ActionBlockedAll)return CANUSE.NO;

        return CANUSE.YES;

    }

    public override void onReturnToPool()
    {
        base.onReturnToPool();
        CharacterStateController ctrl = (CharacterStateController)this.stateCtrl;
        ctrl.animControl.charAnimator.SetBool("isBuilding", false);
    }

    public override CommandResult execute()
    {
        // A site that is already built and working needs no work, so only the dig data at the
        // point is refreshed; execute still returns DONE on both paths.
        if (construction.isConstructed() && construction.status == ConstructionObject.ConstructionStatus.WORKING)
        {
            GlobalDataContainer.It.charsMgr.UpdateAllDigged(constructAt);
        }
        else
        {
            CharacterStateController ctrl = (CharacterStateController)this.stateCtrl;
            ctrl.CurrentConstruction = construction;
            ctrl.ConstructPoint = constructAt;
            ctrl.changeControllerState(constructState);

            this.changeCommandResult(CommandResult.DONE);


            GlobalDataContainer.It.charsMgr.UpdateAllDigged(constructAt);

            // The mark is found at the construction position truncated to integer cells, e.g.
            // (3.7, 5.2) looks in cell (3, 5).
            Vector2Int mapCord = new Vector2Int((int)construction.pos.x, (int)construction.pos.y);
            var mark = GlobalDataContainer.It.marksController.getMarkAt(mapCord.x, mapCord.y);

            if (mark != null)
            {
                // The handler captures the mark found now and resets it and removes it from the
                // active set only when building ends. Each pass through this branch adds one more
                // handler.
                construction.OnConstructionEnded += (constr) =>
                {
                    mark?.resetMark();
                    GlobalDataContainer.It.marksController.removeFromActive(mark);
                };
            }
        }
        return CommandResult.DONE;
    }

    public override void onCancel()
    {
        this.Cancel();
    }

    public override void onForceToExit()
    {
        base.onForceToExit();
        this.Cancel();
    }

    private void Cancel()
    {
        // Uses the same integer-cell truncation as execute; with no mark at that cell, cancelling
        // only logs.
        Vector2Int mapCord = new Vector2Int((int)construction.pos.x, (int)construction.pos.y);

        Debug.Log("Task canceled");
        MapMark mark = GlobalDataContainer.It.marksController.getMarkAt(mapCord.x, mapCord.y);
        if (mark != null)
        {
            GlobalDataContainer.It.mapTaskPriorityController.removeTask(mark);
            GlobalDataContainer.It.marksController.resetToWaiting(mark.index, mark.commandType);
        }
    }

    public override CommandType getCommandType()
    {
        return CommandType.BUILD;
    }

    public override int getSubpriority()
    {
        return int.MaxValue;
    }
}

/*
 * A prioritized command that sends a character to take down a construction. It accepts a site that
 * is either built and working or already in DESTROYING status. It then gives that site to the
 * state controller and switches to the deconstruct state; any other site, or none, makes it report
 * FAILED. On success it hooks the construction's deconstruction-ended event to clear the site's
 * map mark. Cancelling restores the construction to full work points and built status and resets
 * its mark.
 */
using UnityEngine;
using ZalvaTor.HellArchitect.Map.Marks;

public class Command_Deconstruct : PriorityCommand
{
    public State deconstructState;
    public Vector2 deconstructAt;

    public ConstructionObject construction;

    public override int Priority
    {
        get { return 8; }
    }

    public override CommandResult execute()
    {
        // A null construction, or one that is neither built and working nor DESTROYING, falls
        // through to FAILED; DESTROYING is accepted even though such a site is no longer WORKING.
        if (construction != null && ((construction.isConstructed() && construction.status == ConstructionObject.ConstructionStatus.WORKING) || construction.status == ConstructionObject.ConstructionStatus.DESTROYING))
        {
            CharacterStateController ctrl = (CharacterStateController)this.stateCtrl;
            ctrl.CurrentConstruction = construction;
            ctrl.ConstructPoint = deconstructAt;
            ctrl.changeControllerState(deconstructState);

            this.changeCommandResult(CommandResult.DONE);

            Vector2Int mapCord = new Vector2Int((int)construction.pos.x, (int)construction.pos.y);
            var mark = GlobalDataContainer.It.marksController.getMarkAt(mapCord.x, mapCord.y);
            if (mark != null)
            {
                // Added on every successful execute; the captured mark is reset and removed from
                // the active set only once the construction reports deconstruction ended.
                construction.OnDeconstructionEnded += () =>
                {
                    mark?.resetMark();
                    GlobalDataContainer.It.marksController.removeFromActive(mark);
                };
            }

            return CommandResult.DONE;
        }
        this.changeCommandResult(CommandResult.FAILED);
        return CommandResult.FAILED;
    }

    public override void onCancel()
    {
        // Undoes partial teardown: work points go back to their maximum and the site is marked
        // built before its mark is reset; no task is removed from the priority controller here.
        construction.resetWorkPointsToMax();
        construction.setAsBuild();
        Vector2Int mapCord = new Vector2Int((int)construction.pos.x, (int)construction.pos.y);
        GlobalDataContainer.It.marksController.getMarkAt(mapCord.x, mapCord.y)?.resetMark();
    }


    public override CommandType getCommandType()
    {
        return CommandType.DECONSTRUCT;
    }

    public override void onForceToExit()
    {
        base.onForceToExit();
    }

    public override void onReturnToPool()
    {
        base.onReturnToPool();
        CharacterStateController ctrl = (CharacterStateController)this.stateCtrl;
        ctrl.animControl.charAnimator.SetBool("isBuilding", false);
    }

    public override int getSubpriority()
    {
        return int.MaxValue;
    }

}

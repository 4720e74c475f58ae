using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A command a character's StateController queues and runs. execute starts the step (usually by
/// changing the controller's state) and the command counts as finished once the controller is
/// back in its brain state. A map mark keeps its command and hands it to the next worker, so
/// onReturnToPool and resetCommandResult make it ready to run again.
/// </summary>
public abstract class PriorityCommand : Command
{
    public enum CANUSE
    {
        YES,
        NO,
        CANT_GO
    }

    /// <summary>
    /// Called with every result change; finished is false while the result is NEW or WORKING.
    /// </summary>
    public delegate void onCommandState(CommandResult result, bool finished);

    /// <summary>
    /// Cells a character may walk to for the last checked task; canBeExecutedFor of a walk-to-dig
    /// command fills it and the task middlewares read it right after.
    /// </summary>
    public static List<Vector2Int> pointsOfInterest = new List<Vector2Int>();

    public StateController stateCtrl;

    /// <summary>
    /// Orders tasks of the same priority; getSubpriority returns it unless a subclass computes one.
    /// </summary>
    public int subpriority;

    /// <summary>
    /// Index of the map mark that holds this command, -1 when no mark does.
    /// </summary>
    public int markIndex = -1;

    /// <summary>
    /// The last result set through changeCommandResult.
    /// </summary>
    public CommandResult result = CommandResult.NEW;

    private onCommandState listeners;

    public virtual void setStateControl(StateController controller)
    {
        stateCtrl = controller;
    }

    public virtual int getSubpriority()
    {
        return subpriority;
    }

    public virtual CANUSE canBeExecutedFor(Character ch)
    {
        return CANUSE.YES;
    }

    /// <summary>
    /// Called when the command is cancelled before or instead of running.
    /// </summary>
    public override void onCancel()
    {
    }

    /// <summary>
    /// Called when the worker drops the command while it runs (cancel, forced command, fall or
    /// failure), so the command can give its task back.
    /// </summary>
    public virtual void onForceToExit()
    {
    }

    /// <summary>
    /// Called when the command goes back to its pool to be taken again.
    /// </summary>
    public virtual void onReturnToPool()
    {
    }

    public void changeCommandResult(CommandResult newResult)
    {
        result = newResult;
        if (listeners != null)
        {
            listeners(newResult, newResult != CommandResult.NEW && newResult != CommandResult.WORKING);
        }
    }

    /// <summary>
    /// Sets the result back to NEW without telling the listeners.
    /// </summary>
    public void resetCommandResult()
    {
        result = CommandResult.NEW;
    }

    public void addDelegate(onCommandState listener)
    {
        listeners += listener;
    }

    public void removeDelegate(onCommandState listener)
    {
        listeners -= listener;
    }
}

using System.Collections.Generic;

/// <summary>
/// Runs a state machine and a command queue. Each fixed update the current State runs its actions
/// and transitions, then the queue steps: a command is executed only in the brain state, and a
/// command whose last step is DONE is finished once the controller is back in the brain state.
/// commands[0] is the running command while currentCommand is set.
/// </summary>
public class StateController : BaseObject
{
    public State currentState;
    public State brainState;

    public CharacterTaskWrapperCommandController commands = new CharacterTaskWrapperCommandController();
    public PriorityCommand currentCommand;

    /// <summary>
    /// The command whose state is running; walk commands set it when they start walking.
    /// </summary>
    public PriorityCommand CurrentStateCommand { get; set; }

    /// <summary>
    /// Set by the decisions when a state ends: true when its work was completed.
    /// </summary>
    public bool LastCommandFullyDone { get; set; }

    /// <summary>
    /// When set, the next updateCommands drops the current command and gives it back to its pool.
    /// </summary>
    protected bool returnCommandToPool_;

    private bool forcedToExit;

    public override void init()
    {
        base.init();
        if (!inited)
        {
            currentState = brainState;
        }
    }

    public override void onFixedUpdate(float delta)
    {
        base.onFixedUpdate(delta);

        foreach (BaseAction action in currentState.actions)
        {
            action.act(this);
        }

        if (!checkTransitions(currentState.transitions) && forcedToExit)
        {
            checkTransitions(currentState.forcedExitTransitions);
        }

        updateCommands();
    }

    /// <summary>
    /// The first transition whose decision leads to another state changes to it; a null state
    /// means staying.
    /// </summary>
    private bool checkTransitions(Transition[] transitions)
    {
        foreach (Transition transition in transitions)
        {
            State next = transition.decision.decide(this) ? transition.trueState : transition.falseState;
            if (next != null && next != currentState)
            {
                changeControllerState(next);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs the end actions of the old state and the start actions of the new one. Reaching the
    /// brain state ends a forced exit.
    /// </summary>
    public virtual void changeControllerState(State newState)
    {
        foreach (BaseAction action in currentState.endActions)
        {
            action.act(this);
        }

        currentState = newState;
        if (newState == brainState)
        {
            forcedToExit = false;
        }

        foreach (BaseAction action in newState.startActions)
        {
            action.act(this);
        }
    }

    public bool isInBrainState()
    {
        return currentState == brainState;
    }

    public bool isForcedToExitActive()
    {
        return forcedToExit;
    }

    /// <summary>
    /// Queues the command behind the running one and behind every command of the same or a higher
    /// priority. forceInit puts it first and makes the running command exit.
    /// </summary>
    public virtual void addCommand(PriorityCommand command, bool cancelAll, bool forceInit)
    {
        if (cancelAll)
        {
            cancelAllCommands();
        }

        command.setStateControl(this);

        if (forceInit)
        {
            if (currentCommand != null)
            {
                dropCurrentCommand();
            }
            commands.Insert(0, command);
            return;
        }

        int index = currentCommand != null ? 1 : 0;
        while (index < commands.Count && commands[index].Priority >= command.Priority)
        {
            index++;
        }
        commands.Insert(index, command);
    }

    /// <summary>
    /// Takes the first queued command as the current one.
    /// </summary>
    public virtual void getNextCommand()
    {
        currentCommand = commands[0];
    }

    public PriorityCommand getCurrentCommand()
    {
        return currentCommand;
    }

    public CommandType getCommandAt(int index)
    {
        return index < commands.Count ? commands[index].getCommandType() : CommandType.NONE;
    }

    /// <summary>
    /// Steps the queue. Nothing runs while a state started by a command is still going.
    /// FAILED drops the command so its task goes back to the pool; FAILED_CANCEL cancels it.
    /// </summary>
    public void updateCommands()
    {
        if (returnCommandToPool_)
        {
            returnCommandToPool_ = false;
            if (currentCommand != null)
            {
                dropCurrentCommand();
            }
            return;
        }

        if (!isInBrainState())
        {
            return;
        }

        if (currentCommand != null && currentCommand.result == CommandResult.DONE)
        {
            commands.Remove(currentCommand);
            currentCommand = null;
        }

        if (currentCommand == null)
        {
            if (commands.Count == 0)
            {
                return;
            }
            getNextCommand();
        }

        PriorityCommand running = currentCommand;
        CommandResult commandResult = running.execute();
        if (running != currentCommand)
        {
            // The state the command started cancelled it already.
            return;
        }
        if (commandResult == CommandResult.FAILED)
        {
            dropCurrentCommand();
        }
        else if (commandResult == CommandResult.FAILED_CANCEL)
        {
            commands.Remove(running);
            currentCommand = null;
            running.onCancel();
        }
    }

    /// <summary>
    /// The running command leaves this controller: it gives its task back, is reset for the next
    /// worker and leaves the queue. A state it started is told to exit.
    /// </summary>
    private void dropCurrentCommand()
    {
        PriorityCommand dropped = currentCommand;
        commands.Remove(dropped);
        currentCommand = null;
        forcedToExit = !isInBrainState();

        dropped.onForceToExit();
        dropped.resetCommandResult();
        dropped.onReturnToPool();
    }

    /// <summary>
    /// A running command is forced to exit; a queued one is cancelled.
    /// </summary>
    public void cancelCommand(PriorityCommand command)
    {
        if (command == currentCommand)
        {
            dropCurrentCommand();
        }
        else if (commands.Remove(command))
        {
            command.onCancel();
        }
    }

    public void cancelAllCommands()
    {
        if (currentCommand != null)
        {
            dropCurrentCommand();
        }

        List<PriorityCommand> cancelled = new List<PriorityCommand>(commands);
        commands.Clear();
        foreach (PriorityCommand command in cancelled)
        {
            command.onCancel();
        }
    }

    /// <summary>
    /// Cancels the command at the index through its map mark, which erases the mark; a command
    /// that no mark removes is cancelled directly.
    /// </summary>
    public void tryCancelByMarks(int index)
    {
        PriorityCommand command = commands[index];
        if (command.markIndex != -1)
        {
            GlobalDataContainer.It.marksController.tryEraseAt(command.markIndex);
        }

        if (commands.Contains(command))
        {
            cancelCommand(command);
        }
    }

    /// <summary>
    /// The player's cancel for a selected character: every command is cancelled through its mark.
    /// </summary>
    public void cancelAllActions()
    {
        while (commands.Count > 0)
        {
            tryCancelByMarks(commands.Count - 1);
        }
    }
}

/// <summary>
/// Runs its commands as one task, like GroupPriorityAction does for actions. In sequencial mode
/// each execute runs the current step and moves on when it is DONE; the StateController calls
/// execute again once the state that step started is over. The group takes its type and priority
/// from its last command, the one the walk before it leads to.
/// </summary>
public class GroupPriorityCommand : PriorityCommand
{
    public PriorityCommand[] commandsList;

    public int currentIndex;
    public bool sequencial = true;

    /// <summary>
    /// When the step at this index starts, the group reports NEW to its listeners (a map mark then
    /// shows the task as in progress).
    /// </summary>
    public int asNewIndex;

    public override int Priority
    {
        get { return commandsList[commandsList.Length - 1].Priority; }
    }

    public override CommandType getCommandType()
    {
        return commandsList[commandsList.Length - 1].getCommandType();
    }

    public override CommandResult execute()
    {
        if (!sequencial)
        {
            foreach (PriorityCommand command in commandsList)
            {
                CommandResult stepResult = command.execute();
                if (stepResult != CommandResult.DONE)
                {
                    changeCommandResult(stepResult);
                    return stepResult;
                }
            }

            changeCommandResult(CommandResult.DONE);
            return CommandResult.DONE;
        }

        if (currentIndex == asNewIndex)
            changeCommandResult(CommandResult.NEW);

        CommandResult commandResult = commandsList[currentIndex].execute();

        // A finished step that is not the last one leaves the group working on the next.
        if (commandResult == CommandResult.DONE && currentIndex < commandsList.Length - 1)
        {
            currentIndex++;
            return CommandResult.WORKING;
        }

        changeCommandResult(commandResult);
        return commandResult;
    }

    /// <summary>
    /// The first answer other than YES, in the order the steps run.
    /// </summary>
    public override CANUSE canBeExecutedFor(Character ch)
    {
        foreach (PriorityCommand command in commandsList)
        {
            CANUSE canUse = command.canBeExecutedFor(ch);
            if (canUse != CANUSE.YES)
                return canUse;
        }

        return CANUSE.YES;
    }

    public override void setStateControl(StateController controller)
    {
        base.setStateControl(controller);
        foreach (PriorityCommand command in commandsList)
            command.setStateControl(controller);
    }

    public override void onCancel()
    {
        foreach (PriorityCommand command in commandsList)
            command.onCancel();
    }

    public override void onForceToExit()
    {
        foreach (PriorityCommand command in commandsList)
            command.onForceToExit();
    }

    /// <summary>
    /// Starts the group from its first step again.
    /// </summary>
    public override void onReturnToPool()
    {
        currentIndex = 0;
        foreach (PriorityCommand command in commandsList)
            command.onReturnToPool();
    }
}

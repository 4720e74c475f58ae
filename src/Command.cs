/*
 * Abstract command contract: execute for a result, cancel, report type and priority.
 */
using UnityEngine;

abstract public class Command
{
    abstract public CommandResult execute();
    abstract public void onCancel();
    abstract public CommandType getCommandType();

    abstract public int Priority { get; }
}

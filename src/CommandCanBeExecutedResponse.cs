/// <summary>
/// The answer of PriorityCommand.canBeExecutedFor that lets a character take the command.
/// </summary>
public static class CommandCanBeExecutedResponse
{
    public const PriorityCommand.CANUSE CanBeExecuted = PriorityCommand.CANUSE.YES;
}

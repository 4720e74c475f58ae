/// <summary>
/// Status values a command reports while it runs and when it finishes or fails.
/// </summary>
public enum CommandResult
{
    DONE, FAILED, FAILED_CANCEL, WORKING, NEW
}

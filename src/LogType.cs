/// <summary>
/// Severity levels for log messages: info, warning and error.
/// </summary>
public enum LogType
{
    INFO, WARNING, ERROR
}

/*
 * Calls to Log are removed at compile time unless DEBUG_LOG_ON is defined.
 */
using System.Diagnostics;
using UnityEngine;

public static class Logging
{
    [Conditional("DEBUG_LOG_ON")]
    public static void Log(string message_, LogType type = LogType.INFO)
    {
        UnityEngine.Debug.Log(message_);
    }
}

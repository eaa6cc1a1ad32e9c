using UnityEngine;

/// <summary>
/// Logs to the engine's console with the category in front. The text is formatted only when
/// arguments are given, so a message holding braces can be logged as it is.
/// </summary>
public class Debuger
{
    public static void Log(DebugLogEnum type, string format, params object[] args)
    {
        Debug.Log(Format(type, format, args));
    }

    public static void LogFormat(DebugLogEnum type, string format, params object[] args)
    {
        Debug.Log(Format(type, format, args));
    }

    public static void LogWarning(DebugLogEnum type, string format, params object[] args)
    {
        Debug.LogWarning(Format(type, format, args));
    }

    public static void LogError(DebugLogEnum type, string format, params object[] args)
    {
        Debug.LogError(Format(type, format, args));
    }

    private static string Format(DebugLogEnum type, string format, object[] args)
    {
        string msg = args == null || args.Length == 0 ? format : string.Format(format, args);
        return "[" + type + "] " + msg;
    }
}

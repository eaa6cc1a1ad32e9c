using System;
using UnityEngine;

/// <summary>
/// Logs to the engine's console with the category in front. The first argument is the format of
/// the rest; with no other arguments it is logged as it is, so a message holding braces is safe.
/// </summary>
public class Debuger
{
    public static void Log(DebugLogEnum type, params object[] args)
    {
        Debug.Log(Format(type, args));
    }

    public static void LogFormat(DebugLogEnum type, params object[] args)
    {
        Debug.Log(Format(type, args));
    }

    public static void LogWarning(DebugLogEnum type, params object[] args)
    {
        Debug.LogWarning(Format(type, args));
    }

    public static void LogError(DebugLogEnum type, params object[] args)
    {
        Debug.LogError(Format(type, args));
    }

    private static string Format(DebugLogEnum type, object[] args)
    {
        string msg = args.Length == 0 ? "" : Convert.ToString(args[0]);
        if (args.Length > 1)
        {
            object[] rest = new object[args.Length - 1];
            Array.Copy(args, 1, rest, 0, rest.Length);
            msg = string.Format(msg, rest);
        }
        return "[" + type + "] " + msg;
    }
}

using UnityEngine;

/// <summary>
/// Tagged logging to the engine's console. A message without arguments is logged as it is.
/// </summary>
public static class Debuger
{
    public static void Log(DebugLogEnum tag, string format, params object[] args)
    {
        Debug.Log(Format(tag, format, args));
    }

    public static void Warning(DebugLogEnum tag, string format, params object[] args)
    {
        Debug.LogWarning(Format(tag, format, args));
    }

    public static void Error(DebugLogEnum tag, string format, params object[] args)
    {
        Debug.LogError(Format(tag, format, args));
    }

    private static string Format(DebugLogEnum tag, string format, object[] args)
    {
        return "[" + tag + "] " + (args.Length == 0 ? format : string.Format(format, args));
    }
}

using UnityEngine;

/// <summary>
/// The application's log, written to the engine's console. Messages given without arguments are
/// logged as they are, so text holding braces needs no escaping.
/// </summary>
public class AppLog : SingletonMonoBehaviour<AppLog>
{
    /// <summary>
    /// Reaching Instance made the kept log object; nothing else is set up.
    /// </summary>
    public void Init()
    {
    }

    public static void DebugFormat(string format, params object[] args)
    {
        Debug.Log(Format(format, args));
    }

    public static void InfoFormat(string format, params object[] args)
    {
        Debug.Log(Format(format, args));
    }

    public static void ErrorFormat(string format, params object[] args)
    {
        Debug.LogError(Format(format, args));
    }

    static string Format(string format, object[] args)
    {
        return args.Length == 0 ? format : string.Format(format, args);
    }
}

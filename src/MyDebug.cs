using UnityEngine;

/// <summary>
/// The game's log, with a colour for each kind of message.
/// </summary>
public static class MyDebug
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogWhite(string message)
    {
        Debug.Log("<color=white>" + message + "</color>");
    }

    public static void LogGreen(string message)
    {
        Debug.Log("<color=green>" + message + "</color>");
    }

    public static void LogGray(string message)
    {
        Debug.Log("<color=gray>" + message + "</color>");
    }
}

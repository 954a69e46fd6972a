using UnityEngine;
/// <summary>
/// Wrapper class for the Debug methods. This is done because when you call a Debug method
/// from a prefab it will tell you which instance of the prefab did the logging - useless.
/// Better to know which line of code did the logging and this class gives this information
/// </summary>
public class Debug2
{
    public static void Log(object message)
    {
        Debug.Log(message.ToString());
    }

    public static void Log(object message, Object context)
    {
        Debug.Log(message.ToString(), context);
    }


    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
    {
        Debug.DrawLine(start, end, color, duration, depthTest);
    }


    public static void LogError(object message)
    {
        Debug.LogError(message.ToString());
    }

    public static void LogError(object message, Object context)
    {
        Debug.LogError(message.ToString(), context);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message.ToString());
    }

    public static void LogWarning(object message, Object context)
    {
        Debug.LogWarning(message.ToString(), context);
    }

    public static void Break()
    {
        Debug.Break();
    }
}

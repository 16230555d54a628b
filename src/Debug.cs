using UnityEngine;

/// <summary>
/// This sits in the global namespace with the same name as UnityEngine.Debug. Unqualified Debug
/// calls in project code resolve here, where each call does nothing outside debug builds.
/// </summary>
public static class Debug
{
    /// <summary>
    /// Passed through unchanged. Output written through this logger is not filtered by the
    /// debug-build check.
    /// </summary>
    public static ILogger logger = UnityEngine.Debug.logger;
    public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

    #region private関数

    /// <summary>
    /// Every wrapper below checks this first. Release builds skip the Unity call, but the arguments
    /// are still evaluated by the caller, so string building still costs time.
    /// </summary>
    private static bool IsEnable()
    {
        return UnityEngine.Debug.isDebugBuild;
    }

    #endregion

    #region Break

    /// <summary>
    ///     <para>Pauses the editor.</para>
    /// </summary>
    public static void Break()
    {
        // Pausing happens only in debug builds.
        if (IsEnable())
        {
            UnityEngine.Debug.Break();
        }
    }

    #endregion

    #region Log

    /// <summary>
    ///     <para>Logs a message to the Unity Console.</para>
    /// </summary>
    /// <param name="message"></param>
    public static void Log(object _message)
    {
        // Same as UnityEngine.Debug.Log, but silent in release builds.
        if (IsEnable())
        {
            UnityEngine.Debug.Log(_message);
        }
    }

    /// <summary>
    ///     <para>Logs a message to the Unity Console.</para>
    /// </summary>
    /// <param name="message"></param>
    /// <param name="context"></param>
    public static void Log(object _message, Object _context)
    {
        // The context object lets the console select that object when the entry is clicked.
        if (IsEnable())
        {
            UnityEngine.Debug.Log(_message, _context);
        }
    }

    #endregion

    #region LogWarning

    /// <summary>
    ///     <para>A variant of Debug.Log that logs a warning message to the console.</para>
    /// </summary>
    /// <param name="message"></param>
    public static void LogWarning(object _message)
    {
        // Warnings are suppressed in release builds as well.
        if (IsEnable())
        {
            UnityEngine.Debug.LogWarning(_message);
        }
    }

    /// <summary>
    ///     <para>A variant of Debug.Log that logs a warning message to the console.</para>
    /// </summary>
    /// <param name="message"></param>
    /// <param name="context"></param>
    public static void LogWarning(object _message, Object _context)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.LogWarning(_message, _context);
        }
    }

    #endregion

    #region LogError

    /// <summary>
    ///     <para>A variant of Debug.Log that logs an error message to the console.</para>
    /// </summary>
    /// <param name="message"></param>
    public static void LogError(object _message)
    {
        // Errors are also suppressed in release builds. A release build logs nothing through this
        // class.
        if (IsEnable())
        {
            UnityEngine.Debug.LogError(_message);
        }
    }

    /// <summary>
    ///     <para>A variant of Debug.Log that logs an error message to the console.</para>
    /// </summary>
    /// <param name="message"></param>
    /// <param name="context"></param>
    public static void LogError(object _message, Object _context)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.LogError(_message, _context);
        }
    }

    #endregion

    #region DrawLine

    /// <summary>
    ///     <para>Draws a line from start to end in the Scene view.</para>
    /// </summary>
    /// <param name="start">Start point.</param>
    /// <param name="end">End point.</param>
    public static void DrawLine(Vector3 _start, Vector3 _end)
    {
        // Line drawing is for the Scene view, and only runs in debug builds.
        if (IsEnable())
        {
            UnityEngine.Debug.DrawLine(_start, _end);
        }
    }

    /// <summary>
    ///     <para>Draws a line from start to end in the Scene view.</para>
    /// </summary>
    /// <param name="start">Start point.</param>
    /// <param name="end">End point.</param>
    /// <param name="color">Color of the line.</param>
    public static void DrawLine(Vector3 _start, Vector3 _end, Color _color)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.DrawLine(_start, _end, _color);
        }
    }

    /// <summary>
    ///     <para>Draws a line from start to end in the Scene view.</para>
    /// </summary>
    /// <param name="start">Start point.</param>
    /// <param name="end">End point.</param>
    /// <param name="color">Color of the line.</param>
    /// <param name="duration">How long the line should be visible for.</param>
    public static void DrawLine(Vector3 _start, Vector3 _end, Color _color, float _duration)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.DrawLine(_start, _end, _color, _duration);
        }
    }

    /// <summary>
    ///     <para>Draws a line from start to end in the Scene view.</para>
    /// </summary>
    /// <param name="start">Start point.</param>
    /// <param name="end">End point.</param>
    /// <param name="color">Color of the line.</param>
    /// <param name="duration">How long the line should be visible for.</param>
    /// <param name="depthTest">Should the line be obscured by other objects closer to the camera?</param>
    public static void DrawLine(Vector3 _start, Vector3 _end, Color _color, float _duration, bool _depthTest)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.DrawLine(_start, _end, _color, _duration, _depthTest);
        }
    }

    #endregion

}

using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The application's log: a file under persistentDataPath for this run, the previous run's file kept beside it.
/// Messages marked for the console also go to the Unity log.
/// </summary>
public static class AppLog
{
    private const string CurrentLogName = "AppLog.txt";
    private const string PreviousLogName = "AppLog_prev.txt";
    private static string _logPath;
    private static readonly object _lock = new object();

    private static string LogPath
    {
        get
        {
            if (_logPath == null || !_logPath.StartsWith(Application.persistentDataPath))
            {
                _logPath = Path.Combine(Application.persistentDataPath, CurrentLogName);
                var previous = Path.Combine(Application.persistentDataPath, PreviousLogName);
                if (File.Exists(_logPath))
                    File.Copy(_logPath, previous, true);
                File.WriteAllText(_logPath, "");
            }
            return _logPath;
        }
    }

    private static void Write(string level, string message)
    {
        lock (_lock)
            File.AppendAllText(LogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + message + Environment.NewLine);
    }

    public static void Log(string message, bool toConsole = false)
    {
        Write("INFO", message);
        if (toConsole) Debug.Log(message);
    }

    public static void LogError(string message, bool toConsole = false)
    {
        Write("ERROR", message);
        if (toConsole) Debug.LogError(message);
    }

    public static void LogException(Exception exception, bool toConsole = false)
    {
        Write("EXCEPTION", exception.ToString());
        if (toConsole) Debug.LogException(exception);
    }

    /// <summary>
    /// Opens an e-mail with this run's log (current) or the previous run's log as its body.
    /// </summary>
    public static void SendToEmail(bool current)
    {
        string path = current ? LogPath : Path.Combine(Application.persistentDataPath, PreviousLogName);
        string body;
        lock (_lock)
            body = File.Exists(path) ? File.ReadAllText(path) : "";
        string subject = current ? "Current log" : "Previous log";
        Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
    }
}

/*
 * LogClient hooks the engine's log once and hands each error or exception to the LogWriter that
 * LogWriter.Initialize set up; WriteLog stamps the report with the UTC time and log type, writes
 * it to the game's log and, with upload on, posts it to the upload address.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes the game's problem reports to its log and uploads them to the log server.
/// </summary>
public class LogWriter
{
    public static LogWriter currentLogWriter { get; private set; }

    private readonly bool upload;
    private readonly Uri uploadUri;

    private LogWriter(bool upload, Uri uploadUri)
    {
        this.upload = upload;
        this.uploadUri = uploadUri;
    }

    public static void Initialize(bool upload, Uri uploadUri)
    {
        currentLogWriter = new LogWriter(upload, uploadUri);
    }

    public void WriteLog(string title, string message, LogType logType = LogType.Log)
    {
        string entry = string.Format("{0} [{1}] {2}: {3}", DateTime.UtcNow.ToString("o"), logType, title, message);
        Zadzen.Logger.Log.w("[LogWriter] " + entry);
        if (!upload)
        {
            return;
        }
        // Given body bytes, WWW sends them as a POST.
        new WWW(uploadUri.ToString(), Encoding.UTF8.GetBytes(entry));
    }
}

/// <summary>
/// Sends the engine's errors and exceptions to the LogWriter.
/// </summary>
public static class LogClient
{
    private static bool initialized;

    public static void Initialize()
    {
        if (initialized)
        {
            return;
        }
        // Set before hooking, so a second call adds no second handler and no error is reported
        // twice.
        initialized = true;
        Application.logMessageReceived += delegate (string condition, string stackTrace, LogType type)
        {
            // Warnings, plain logs and anything logged before LogWriter.Initialize are dropped.
            if ((type == LogType.Error || type == LogType.Exception) && LogWriter.currentLogWriter != null)
            {
                LogWriter.currentLogWriter.WriteLog(condition, stackTrace, type);
            }
        };
    }
}

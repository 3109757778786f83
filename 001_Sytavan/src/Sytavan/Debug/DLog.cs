/*
 * Filters log messages by a minimum level and writes them to the Unity console, splitting long
 * lines into chunks. Setting MinLogLevel also sends a setloglevs sistr so the native side filters
 * at the matching native level. Each public method formats its text. ConsoleLog then drops
 * messages below the minimum, stamps the UTC time and the level name, and writes one or more
 * Debug.Log calls.
 */
using System;
using System.Collections.Generic;
using Sytavan.Bridge;
using UnityEngine;

namespace Sytavan.Debug
{
  /**
   * @brief Sytavan VM logging class.
   *
   * This class is meant to be as similar as possible to the native VM DLog.
   */
  public static class DLog {
    /// <summary>
    /// Produces "time [DRATAREX:LEVEL] message" with a trailing newline.
    /// </summary>
    private const string LogFormatString = "{0} [DRATAREX:{1}] {2}\n";

    /// <summary>
    /// A closed set of four levels compared by Value. The private constructor makes the static
    /// fields the only instances, so reference equality is enough for their use as dictionary keys.
    /// </summary>
    public sealed class LogLevel
    {
      private LogLevel(string name, int value)
      {
        Name = name;
        Value = value;
      }

      public string Name { get; private set; }
      public int Value { get; private set; }

      public static readonly LogLevel LowLevel = new LogLevel("LOWL", 0);
      public static readonly LogLevel Verbose = new LogLevel("VERB", 1);
      public static readonly LogLevel Warn = new LogLevel("WARN", 2);
      public static readonly LogLevel Error = new LogLevel("ERRR", 3);

      public override string ToString() { return Name; }
    }

    /// <summary>
    /// LowLevel and Verbose both map to vrb, so the native side gets the same setting for either
    /// minimum.
    /// </summary>
    private static readonly IDictionary<LogLevel, string> NativeSDKLogLevelsForDLogLevels = new Dictionary<LogLevel, string>()
    {
      { LogLevel.LowLevel, "vrb" },
      { LogLevel.Verbose, "vrb" },
      { LogLevel.Warn, "msg" },
      { LogLevel.Error, "err" },
    };

    /// <summary>
    /// Starts at LowLevel, which has the lowest Value, so every message is logged until MinLogLevel
    /// is set.
    /// </summary>
    private static LogLevel _minLogLevel = LogLevel.LowLevel;
    private static int _chunkSize = 1000;

    /// <summary>
    /// Write-only: one assignment updates local filtering and the native log level together.
    /// </summary>
    public static LogLevel MinLogLevel
    {
      set
      {
        _minLogLevel = value;
        
        var sendMinLoggingLevelSistr =
          SistrFactory.MakeSistr(
            'b',
            "setloglevs",
            new Dictionary<string, string>
            {
              { "all", NativeSDKLogLevelsForDLogLevels[_minLogLevel] }
            });
        NativeBridge.SendSistr(sendMinLoggingLevelSistr);
      }
    }

    // Various formatted logging methods
    public static void Verbose(string format, params object[] arguments) { Verbose(string.Format(format, arguments)); }
    public static void Verbose(string message) { ConsoleLog(message, LogLevel.Verbose); }
    public static void Warn(string format, params object[] arguments) { Warn(string.Format(format, arguments)); }
    public static void Warn(string message) { ConsoleLog(message, LogLevel.Warn); }
    public static void Error(string format, params object[] arguments) { Error(string.Format(format, arguments)); }
    public static void Error(string message) { ConsoleLog(message, LogLevel.Error); }
    public static void LowLevel(string format, params object[] arguments) { LowLevel(string.Format(format, arguments)); }
    public static void LowLevel(string message) { ConsoleLog(message, LogLevel.LowLevel); }

    private static void ConsoleLog(string log, LogLevel level)
    {
      // For example, with a minimum of Warn (2), a Verbose (1) message returns here and an Error
      // (3) message is printed.
      if (level.Value < _minLogLevel.Value)
      {
        return;
      }

      // "T" is the current culture's long time pattern, applied to UTC time.
      string time = DateTime.UtcNow.ToString("T");
      string formatted = string.Format(LogFormatString, time, level, log);

      // A 2500-character line, for example, goes out as chunks of 1000, 1000 and 500 characters.
      if (formatted.Length > _chunkSize)
      {
        // Make sure that each substring is _chunkSize or smaller
        for (int i = 0; i < formatted.Length; i += _chunkSize)
        {
          int chunkLength = _chunkSize;
          if (i + chunkLength > formatted.Length)
          {
            chunkLength = (formatted.Length - i);
          }

          string substring = formatted.Substring(i, chunkLength);
          
          // Don't pass a format string
          UnityEngine.Debug.Log(substring);
        }
      }
      else
      {
        // Don't pass a format string
        UnityEngine.Debug.Log(formatted);
      }

    }
  }
}

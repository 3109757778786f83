/*
 * In Start, sets DLog's minimum log level. Debug builds use the Inspector choice mapped to the
 * matching DLog level, while release builds always use Error.
 */
using UnityEngine;
using Sytavan.Debug;

namespace Utilities
{
    public class LogLevelBehaviour : MonoBehaviour
    {
        [SerializeField]
        private LogLevel _logLevel = LogLevel.Error;

        private void Start()
        {
            DLog.MinLogLevel = Debug.isDebugBuild ? GetLogLevel() : 
                DLog.LogLevel.Error;
        }

        private DLog.LogLevel GetLogLevel()
        {
            switch (_logLevel)
            {
                case LogLevel.Low:
                    return DLog.LogLevel.LowLevel;

                case LogLevel.Verbose:
                    return DLog.LogLevel.Verbose;

                case LogLevel.Warn:
                    return DLog.LogLevel.Warn;

                // Error, and any value not listed above, maps to Error.
                default:
                    return DLog.LogLevel.Error;
            }
        }
    }
}

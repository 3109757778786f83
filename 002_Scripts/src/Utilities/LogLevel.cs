/*
 * Log levels numbered 0 to 3 in declaration order; Warn is 0 and the default.
 */
using System;

namespace Utilities
{
    [Serializable]
    public enum LogLevel
    {
        Warn,
        Error,
        Low,
        Verbose
    }
}

namespace System.Core.Commons
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Warnings go to System.Diagnostics.Trace, so the program sees them wherever its trace
    /// listeners write.
    /// </summary>
    public static class Log
    {
        public static void Warn(string message)
        {
            Trace.TraceWarning(message);
        }

        public static void Warn(string message, Exception ex)
        {
            Trace.TraceWarning(message + " " + ex);
        }
    }
}

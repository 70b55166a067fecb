using System;
using System.IO;

namespace MetricsLogging
{
    /// <summary>
    /// The events the wizard counts, valued by the number in their names.
    /// </summary>
    public enum VECEventIDs
    {
        Event29_WPS_Request = 29,
        Event31_WPS_PIN = 31,
        Event41_Connect_with_Key = 41,
        Event57_VWW_Plugged_Router = 57,
        Event58_VWW_Internet_Success_Plugged = 58,
        Event59_VWW_Internet_Success_Not_Plugged = 59
    }

    /// <summary>
    /// Records each counted event locally, one line per call: time, event and result.
    /// </summary>
    public static class VECMetricsLogging
    {
        public static readonly string LogFile = Path.Combine(Path.GetTempPath(), "VECMetrics.log");
        private static readonly object logLock = new object();

        public static void PhilatelistCall(int eventId, bool result)
        {
            lock (logLock)
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + (VECEventIDs)eventId + " " + result + Environment.NewLine);
            }
        }
    }
}

using System;
using System.IO;
using System.Threading;

namespace Jalvonex.Utilities
{
	/// <summary>
	/// Helpers shared by the wizard: crash logging, pauses, and the wireless state checks.
	/// </summary>
	public static class BravafenMiscUtils
	{
		/// <summary>
		/// The log used when OutputCrashLog is given no file name.
		/// </summary>
		public static readonly string DefaultCrashLog = Path.Combine(Path.GetTempPath(), "PELVOVANCrashLog.txt");

		/// <summary>
		/// Appends one time-stamped line to logFile, or to the default log when logFile is empty.
		/// </summary>
		public static void OutputCrashLog(string logFile, string message)
		{
			try
			{
				File.AppendAllText(string.IsNullOrEmpty(logFile) ? DefaultCrashLog : logFile,
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Pauses the calling thread.
		/// </summary>
		public static void Delay(int milliseconds)
		{
			Thread.Sleep(milliseconds);
		}
	}
}

using System;
using System.IO;

namespace Intuit.SYBEVAN.DataHelper.CFScan
{
	/// <summary>
	/// Writes messages to the console, or to QBCFMonitorService.log beside the program when run as a service
	/// </summary>
	public static class Logger
	{
		private static bool runFromService;
		private static readonly object logLock = new object();

		/// <summary>
		/// A service has no console: later messages are appended to the log file
		/// </summary>
		public static void SetRunFromService()
		{
			runFromService = true;
		}

		/// <summary>
		/// Writes a message, with the date and time in front when it goes to the log file
		/// </summary>
		public static void WriteToLog(string message)
		{
			if (!runFromService)
			{
				Console.WriteLine(message);
				return;
			}
			lock (logLock)
			{
				File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QBCFMonitorService.log"), DateTime.Now + " " + message + Environment.NewLine);
			}
		}
	}
}

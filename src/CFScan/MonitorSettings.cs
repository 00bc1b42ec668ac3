using System;
using System.IO;

namespace Intuit.SYBEVAN.DataHelper.CFScan
{
	/// <summary>
	/// Monitored drives, one a line, in MonitoredDrives.txt beside the program
	/// </summary>
	public static class MonitorSettings
	{
		private static readonly string drivesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MonitoredDrives.txt");

		/// <summary>
		/// Returns the monitored drives, or null when none are configured
		/// </summary>
		public static string[] GetMonitoredDrives()
		{
			if (!File.Exists(drivesFile))
			{
				return null;
			}
			return File.ReadAllLines(drivesFile);
		}

		/// <summary>
		/// Selects every drive of the machine
		/// </summary>
		public static void SetAllDrives()
		{
			File.WriteAllLines(drivesFile, Environment.GetLogicalDrives());
		}
	}
}

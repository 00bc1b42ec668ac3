using System.IO;

namespace Intuit.SYBEVAN.DataHelper.CFScan
{
	/// <summary>
	/// Watches a drive and all its folders for company files and logs each one that appears
	/// </summary>
	public class CFWatcher
	{
		private FileSystemWatcher watcher;

		/// <summary>
		/// Throws ArgumentException when the drive does not exist
		/// </summary>
		public CFWatcher(string drive, bool startWatching)
		{
			watcher = new FileSystemWatcher(drive, "*.qbw");
			watcher.IncludeSubdirectories = true;
			watcher.Created += OnCompanyFile;
			watcher.Renamed += OnCompanyFile;
			watcher.EnableRaisingEvents = startWatching;
		}

		/// <summary>
		/// Turns the events on
		/// </summary>
		public void StartWatching()
		{
			watcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Turns the events off
		/// </summary>
		public void StopWatching()
		{
			watcher.EnableRaisingEvents = false;
		}

		private void OnCompanyFile(object sender, FileSystemEventArgs e)
		{
			Logger.WriteToLog("Company file found: " + e.FullPath);
		}
	}
}

using System;
using System.Collections;
using System.ComponentModel;
using System.ServiceProcess;
using Intuit.SYBEVAN.DataHelper.CFScan;

namespace Intuit.SYBEVAN.DataHelper.CFMonitorService
{
	/// <summary>
	///    Implements Service. Starts up to watch folders
	/// </summary>
	
	public class QBCFMonitorService : System.ServiceProcess.ServiceBase
	{
		private const string QBCFMONITORSERVICE_NAME = "QBCFMonitorService";
		/// <summary>
		/// Every monitored drive gets CFWatcher
		/// </summary>
		private  ArrayList watchers;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public QBCFMonitorService()
		{
			InitializeComponent();
		}

		// The main entry point for the process
		static void Main()
		{
			System.ServiceProcess.ServiceBase[] ServicesToRun;
	
			ServicesToRun = new System.ServiceProcess.ServiceBase[] { new QBCFMonitorService() };
		
			System.ServiceProcess.ServiceBase.Run(ServicesToRun);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// QBCFMonitorService
			// 
			this.ServiceName = QBCFMONITORSERVICE_NAME;
			this.CanPauseAndContinue = true;
			
			Logger.SetRunFromService();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Raised when service starts
		/// </summary>
		/// <param name="args"></param>
		protected override void OnStart(string[] args)
		{
			try
			{
				// Created before reading settings, so OnPause and OnStop iterate a list, not null.
				watchers = new ArrayList();
				string[] drives = MonitorSettings.GetMonitoredDrives();
				// Null means no drives are configured, so all drives are selected and the list is
				// read again. An empty array is not null and leaves no watchers.
				if (drives == null)
				{
					MonitorSettings.SetAllDrives();
					drives = MonitorSettings.GetMonitoredDrives();
				}
				
				foreach (string drive in drives)
				{
					AddDriveToWatch(drive);
				}
			}
			catch (Exception ex)
			{
				string msg = string.Format("Exception while starting {0}. Error message: {1}", QBCFMONITORSERVICE_NAME, ex.ToString());
				Logger.WriteToLog(msg);
				
				// Rethrown after logging so that the service fails to start.
				throw;
			}
			
		}
	
		/// <summary>
		/// Add new drive to array of watchers
		/// </summary>
		/// <param name="drive"></param>
		private void AddDriveToWatch(string drive)
		{
			// Only ArgumentException is caught here: an unsupported drive is logged and skipped
			// while the other drives are still watched. Any other exception reaches OnStart and
			// aborts startup.
			try
			{ 
                CFWatcher watcher = new CFWatcher(drive, true);
				watchers.Add(watcher); 
			}
			catch (ArgumentException drive_notsupported)
			{
				Logger.WriteToLog("Unable to add drive to watchlist. Error message: " + drive_notsupported.ToString());
			}
		}

		/// <summary>
		/// Raised when service pauses
		/// </summary>
		protected override void OnPause()
		{
			foreach (CFWatcher watcher in watchers)
			{
				watcher.StopWatching();
			}
		}

		/// <summary>
		/// Raised when service continues
		/// </summary>
		protected override void OnContinue()
		{
			// Resumes the same watchers that OnPause stopped. The drive list is not read again.
			foreach (CFWatcher watcher in watchers)
			{
				watcher.StartWatching();
			}
		}

		/// <summary>
		/// Raised when service stops
		/// </summary>
		protected override void OnStop()
		{
			foreach (CFWatcher watcher in watchers)
			{
				watcher.StopWatching();
			}
		}
	}	
}

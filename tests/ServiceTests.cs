/*
 * Drives the service's start, pause, continue and stop handlers directly, since the test class
 * subclasses the service. MonitoredDrives.txt and QBCFMonitorService.log in the program folder are
 * the state shared between each test and the service. Each test writes settings, calls the
 * handlers in order, then checks the log through Logged.
 */
using System;
using System.IO;
using System.Threading;
using Intuit.SYBEVAN.DataHelper.CFMonitorService;
using Intuit.SYBEVAN.DataHelper.CFScan;
using Xunit;

namespace Intuit.SYBEVAN.DataHelper.Tests
{
	/// <summary>
	/// Runs the service's start, pause, continue and stop as the service manager would
	/// </summary>
	public class ServiceTests : QBCFMonitorService
	{
		private static readonly string home = AppDomain.CurrentDomain.BaseDirectory;
		private static readonly string settings = Path.Combine(home, "MonitoredDrives.txt");
		private static readonly string log = Path.Combine(home, "QBCFMonitorService.log");
		private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		public ServiceTests()
		{
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			// Clearing both files gives each test only its own log lines and no drive list, which
			// NoSettingsSelectsAllDrives needs.
			File.Delete(log);
			File.Delete(settings);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Makes a file and tells whether the log names it within a few seconds
		/// </summary>
		private bool Logged(string name)
		{
			string path = Path.Combine(folder, name);
			File.WriteAllText(path, "");
			// 30 polls of 100 ms wait about three seconds, so every false result costs the full
			// wait.
			for (int i = 0; i < 30; i++)
			{
				Thread.Sleep(100);
				// Reading fails while the log is missing or being appended; FileNotFoundException
				// is an IOException, so both cases just retry.
				try
				{
					if (File.ReadAllText(log).Contains(path))
					{
						return true;
					}
				}
				catch (IOException)
				{
				}
			}
			return false;
		}

		[Fact]
		public void StartWatchesConfiguredFoldersUntilStop()
		{
			File.WriteAllLines(settings, new string[] { folder, "/no/such/folder" });
			OnStart(null);
			Assert.Contains("Unable to add drive to watchlist", File.ReadAllText(log));
			// Only .qbw files are expected to be reported.
			Assert.False(Logged("a.txt"));
			// A file in a sub folder checks that subfolders are watched too.
			Assert.True(Logged(Path.Combine("sub", "a.qbw")));
			OnStop();
			Assert.False(Logged("b.qbw"));
		}

		[Fact]
		public void PauseStopsWatchingAndContinueResumes()
		{
			File.WriteAllLines(settings, new string[] { folder });
			OnStart(null);
			Assert.True(CanPauseAndContinue);
			OnPause();
			Assert.False(Logged("a.qbw"));
			OnContinue();
			Assert.True(Logged("b.qbw"));
			OnStop();
		}

		[Fact]
		public void NoSettingsSelectsAllDrives()
		{
			Assert.Null(MonitorSettings.GetMonitoredDrives());
			MonitorSettings.SetAllDrives();
			Assert.Equal(Environment.GetLogicalDrives(), MonitorSettings.GetMonitoredDrives());
		}

		[Fact]
		public void EmptySettingsStartNoWatchers()
		{
			File.WriteAllText(settings, "");
			OnStart(null);
			Assert.Empty(MonitorSettings.GetMonitoredDrives());
		}

		[Fact]
		public void OtherStartFailureIsLoggedAndThrown()
		{
			// A directory at the settings path makes reading it fail, a start failure other than a
			// bad drive.
			Directory.CreateDirectory(settings);
			Assert.ThrowsAny<Exception>(() => OnStart(null));
			Assert.Contains("Exception while starting", File.ReadAllText(log));
			Directory.Delete(settings);
		}
	}
}

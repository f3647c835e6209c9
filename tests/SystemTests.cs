/*
 * Drives the running program's OS options, registration, help and keyboard launch, and checks
 * their effects from outside. It checks the window's border and position, a host request log file,
 * the watchdog seconds, answers from a local Python registration server, and processes found with
 * pgrep. Each test restores the options, database values or processes it changes in a finally
 * block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	/// <summary>OS options, registration, help and the on-screen keyboard.</summary>
	[Collection("Program")]
	public class SystemTests
	{
		static Settings_OS_Form os { get { return Sent_Main.S_Settings_OS; } }

		/// <summary>
		/// pgrep -f exits with 0 only when some process's full command line matches, so the exit
		/// code alone answers.
		/// </summary>
		static bool running(string commandLine)
		{
			Process pgrep = Process.Start(new ProcessStartInfo("pgrep", "-f " + commandLine) { UseShellExecute = false, RedirectStandardOutput = true });
			pgrep.WaitForExit();
			return pgrep.ExitCode == 0;
		}

		static void kill(string commandLine)
		{
			Process.Start(new ProcessStartInfo("pkill", "-f " + commandLine) { UseShellExecute = false }).WaitForExit();
		}

		[Fact]
		public void ALockedWindowStaysInPlaceAndTheOptionsAreKept()
		{
			string requests = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host_requests.log");
			// The file is deleted first, so finding it after the options change shows that the
			// change wrote it.
			File.Delete(requests);
			Sent_Main main = Main_Parent.Interface_Sent;
			try
			{
				ProgramFixture.Ui(() =>
				{
					ProgramFixture.Get<CheckBox>(os, "lockInterfaceCheck").Checked = true;
					ProgramFixture.Get<ComboBox>(os, "autoStartCombo").SelectedIndex = 1;
				});
				Assert.Equal(FormBorderStyle.FixedSingle, ProgramFixture.Ui(() => main.FormBorderStyle));
				// Moving a locked window is undone: a left edge set to 40 reads back as 0.
				ProgramFixture.Ui(() => main.Left = 40);
				Assert.Equal(0, ProgramFixture.Ui(() => main.Left));
				Assert.True(File.Exists(requests));

				// The flag is cleared by hand, so only reloading the stored options can set it
				// again, which shows the option was saved.
				Sent_Main.lockInterfaceCheck = false;
				ProgramFixture.Ui(() => os.LoadDataStructures());
				Assert.True(Sent_Main.lockInterfaceCheck);

				// Auto reset arms the watchdog again after a restart of the camera service.
				ProgramFixture.Ui(() => ProgramFixture.Get<CheckBox>(os, "autoResetCheck").Checked = true);
				ProgramFixture.Ui(() => main.restartService());
				Assert.Equal(Main_Parent.WATCH_DOG_TIME_SECS, CaptureCards.GetWatchdogSeconds());
			}
			finally
			{
				ProgramFixture.Ui(() =>
				{
					ProgramFixture.Get<CheckBox>(os, "autoResetCheck").Checked = false;
					ProgramFixture.Get<CheckBox>(os, "lockInterfaceCheck").Checked = false;
					ProgramFixture.Get<ComboBox>(os, "autoStartCombo").SelectedIndex = 0;
				});
			}
		}

		[Fact]
		public void ARegistrationIsRefusedAndTheTrialCountsFromTheFirstStart()
		{
			int port = ProgramFixture.FreePort();
			Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", Path.Combine(ProgramFixture.Stubs, "registration/registration.py") + " 127.0.0.1 " + port) { UseShellExecute = false });
			string first = DataBase.getParameter("Registration", "FirstStart");
			try
			{
				// Gives the server process time to start listening before the first request.
				System.Threading.Thread.Sleep(1500);
				DataBase.setParameter("Registration", "Server", "127.0.0.1:" + port);
				Assert.False(Main_Parent.confirmRegistration(DataBase.getBoxCode(), "ABCD-EFGH", "Tester"));
				Assert.False(Main_Parent.isSoftwareRegistered());
				DataBase.setParameter("Registration", "FirstStart", DateTime.Today.AddDays(-12).ToString("yyyy-MM-dd"));
				// A first start 12 days back leaves 18 days, so the trial spans 30 days in all.
				Assert.Equal(18, Main_Parent.TrialDaysRemaining());
			}
			finally
			{
				DataBase.setParameter("Registration", "FirstStart", first);
				server.Kill();
				server.WaitForExit();
			}
		}

		[Fact]
		public void HelpOpensTheManualAndTheKeyboardAppearsOnce()
		{
			try
			{
				ProgramFixture.Ui(() => ProgramFixture.Call(Main_Parent.Interface_Sent, "SubMenu_Help_Click", null, EventArgs.Empty));
				ProgramFixture.Wait(() => running("English/Manual.pdf"), 15000);
				ProgramFixture.Ui(() => Main_Parent.Interface_Sent.LaunchKeyBoard());
				ProgramFixture.Wait(() => running("/usr/bin/onboard"), 15000);
				// A second launch while the keyboard runs must not start another one. After a
				// pause, pgrep -c counts the matches and exactly one is expected.
				ProgramFixture.Ui(() => Main_Parent.Interface_Sent.LaunchKeyBoard());
				System.Threading.Thread.Sleep(2000);
				Process count = Process.Start(new ProcessStartInfo("pgrep", "-c -f /usr/bin/onboard") { UseShellExecute = false, RedirectStandardOutput = true });
				Assert.Equal("1", count.StandardOutput.ReadToEnd().Trim());
			}
			finally
			{
				kill("English/Manual.pdf");
				kill("onboard");
			}
		}
	}
}

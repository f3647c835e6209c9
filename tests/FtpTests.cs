/*
 * Runs a local FTP server, python3 -m pyftpdlib on a free loopback port with root root_, user cam
 * and write access, and points the Recordings form at it. The constructor fills the form's fields
 * and enables the service; Dispose clears and disables it before killing the server. settings
 * calls Password_Leave after filling the fields, so the form takes up the values.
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
	/// <summary>Uploads to Debian's pyftpdlib on 127.0.0.1, as Settings > Recordings sets it.</summary>
	[Collection("Program")]
	public class FtpTests : IDisposable
	{
		string root_ = Path.Combine(ProgramFixture.Folder, "ftp");
		Process server_;

		public FtpTests()
		{
			Directory.CreateDirectory(Path.Combine(root_, "cams"));
			int port = ProgramFixture.FreePort();
			server_ = Process.Start(new ProcessStartInfo("/usr/bin/python3",
				"-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d " + root_ + " -u cam -P secret") { UseShellExecute = false });
			// There is no readiness check; the fixed 1.5 s pause gives the server time to start
			// listening.
			System.Threading.Thread.Sleep(1500);
			settings("127.0.0.1:" + port, "secret", true);
		}

		public void Dispose()
		{
			settings("", "", false);
			server_.Kill();
			server_.WaitForExit();
		}

		static void settings(string address, string password, bool enabled)
		{
			Recordings_Form form = Sent_Main.S_Recordings;
			ProgramFixture.Ui(() =>
			{
				ProgramFixture.Get<TextBox>(form, "FTPAddress").Text = address;
				ProgramFixture.Get<TextBox>(form, "FTPFolder").Text = "cams";
				ProgramFixture.Get<TextBox>(form, "Username").Text = "cam";
				ProgramFixture.Get<TextBox>(form, "Password").Text = password;
				ProgramFixture.Get<CheckBox>(form, "FTPServiceEnable").Checked = enabled;
				ProgramFixture.Call(form, "Password_Leave", null, EventArgs.Empty);
			});
		}

		[Fact]
		public void TheTestLogsInWithTheSettingsAndFailsWithAWrongPassword()
		{
			// The sign of StartFTP's result is checked: non-negative with the right password,
			// negative with a wrong one.
			Assert.True(Communication.StartFTP("") >= 0);
			// Keeps the address already stored in Main_Parent.ftpSettings and changes only the
			// password.
			settings(Main_Parent.ftpSettings.Address, "wrong", true);
			Assert.True(Communication.StartFTP("") < 0);
			Assert.False(Communication.isFTP_OnLine);
		}

		[Fact]
		public void AnFtpRecordingUploadsTheCamerasJpegsIntoItsHoursFolder()
		{
			Main_Parent.Cameras[0].recorder_.signal(true, false, true, "ftp");
			// Uploads are searched in every subfolder of cams.
			Func<string[]> uploaded = () => Directory.GetFiles(Path.Combine(root_, "cams"), "CAM001_*.jpg", SearchOption.AllDirectories);
			ProgramFixture.Wait(() => uploaded().Length >= 2, 10000);
			string file = uploaded()[0];
			// The file name must start with CAM001_, then the grandparent and parent folder names:
			// cams/A/B/CAM001_A_B_... matches.
			Assert.Matches("^CAM001_" + Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(file))) + "_" + Path.GetFileName(Path.GetDirectoryName(file)) + "_", Path.GetFileName(file));
			// The first two bytes must be FF D8, the JPEG start marker.
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(file).Take(2));
		}
	}
}

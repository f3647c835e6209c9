/*
 * Drives the program's alert form on the fixture's UI thread, reaching its private controls,
 * handlers and fields by name. Each test fills the sender and recipients, starts a local far end
 * as a child process when it needs one, triggers the sends, then waits for the files that far end
 * writes and checks them. The form is one shared instance, so grids and settings carry over from
 * test to test, and changed settings are put back in finally blocks. intervalPassed() must run
 * before each send that is meant to go out at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	/// <summary>
	/// The alerts a rule sends, each to its local far end: Debian's aiosmtpd on 127.0.0.1 port 25,
	/// the relay stand-in, the modem stand-in on a socat pty pair (root, for port 25 and /dev).
	/// </summary>
	[Collection("Program")]
	public class AlertTests
	{
		/// <summary>
		/// This is one static form, so every test sees rows and settings left by earlier ones;
		/// type() checks for a value before adding it for that reason.
		/// </summary>
		static Email_SMS_Form form { get { return Sent_Main.S_Email_SMS; } }

		static Process start(string file, string arguments)
		{
			Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false });
			// There is no readiness check: the pause gives the process time to bind its port or
			// create its pty before the test uses it.
			System.Threading.Thread.Sleep(1500);
			return process;
		}

		static void stop(Process process)
		{
			if (!process.HasExited)
				process.Kill();
			// Waiting for the exit frees the port or pty link before the next test starts its own
			// process.
			process.WaitForExit();
		}

		/// <summary>The interval since the last alert has passed.</summary>
		static void intervalPassed()
		{
			foreach (string name in new[] { "Last_Email_Sent_Time", "Last_SMS_Sent_Time" })
				typeof(Email_SMS_Form).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, Environment.TickCount - 40 * 60000);
		}

		/// <summary>The sender, the SMTP server, and two e-mail and two SMS recipients typed into the grids.</summary>
		static void recipients()
		{
			ProgramFixture.Ui(() =>
			{
				ProgramFixture.Get<TextBox>(form, "SenderEmailText").Text = "dvr@example.com";
				// Setting Text does not raise Leave, so the handler is called by hand after each
				// box is filled.
				ProgramFixture.Call(form, "SystemEmailText_Leave", null, EventArgs.Empty);
				ProgramFixture.Get<TextBox>(form, "SmtpServerText").Text = "127.0.0.1";
				ProgramFixture.Call(form, "SmtpServerText_Leave", null, EventArgs.Empty);
			});
			foreach (string email in new[] { "alert@example.com", "copy@example.com" })
				type("EmailGridView", email);
			foreach (string sms in new[] { "5551234", "5551235" })
				type("SmsGridView", sms);
			Main_Parent.connectionSettings.connectionType = Communication.ConnectionType.Private_IP;
		}

		/// <summary>A value typed into the grid's empty last row, unless the grid holds it.</summary>
		static int type(string gridName, string value)
		{
			DataGridView grid = ProgramFixture.Get<DataGridView>(form, gridName);
			// A negative row means the value is absent; otherwise its existing row is reused and
			// nothing is typed.
			int row = ProgramFixture.Ui(() => Main_Parent.ExistsInGrid(grid, value));
			if (row < 0)
			{
				// The last row is the grid's empty new row and column 1 holds the value; with two
				// addresses in the grid RowCount is 3 and the value goes into row 2.
				row = ProgramFixture.Ui(() => grid.RowCount) - 1;
				ProgramFixture.Type(grid, 1, row, value);
			}
			return row;
		}

		static void throughServer(bool on)
		{
			ProgramFixture.Ui(() =>
			{
				ProgramFixture.Get<CheckBox>(form, "MailThroughServer").Checked = on;
				ProgramFixture.Get<CheckBox>(form, "SMSThroughServer").Checked = on;
				ProgramFixture.Call(form, "SMSThroughServer_CheckedChanged", null, EventArgs.Empty);
			});
		}

		static byte[] jpegOf(string mail)
		{
			// The boundary is taken from the Content-Type header, the part holding image/jpeg is
			// picked, and its body is the text after the first blank line, decoded from base64
			// once all whitespace is removed.
			string boundary = Regex.Match(mail, "boundary=\"?([^\";\r\n]+)").Groups[1].Value;
			string part = mail.Split(new[] { "--" + boundary }, StringSplitOptions.None).First(p => p.Contains("image/jpeg"));
			string body = Regex.Split(part, "\r?\n\r?\n")[1];
			return Convert.FromBase64String(Regex.Replace(body, "\\s", ""));
		}

		static void assertJpeg(byte[] jpeg)
		{
			// A whole JPEG starts with FF D8 and ends with FF D9, so a truncated image fails here.
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
			Assert.Equal(new byte[] { 0xFF, 0xD9 }, jpeg.Skip(jpeg.Length - 2));
		}

		[Fact]
		public void AnEmailWithTheCameraSnapshotReachesTheSmtpServerAndNotADeletedRecipient()
		{
			string maildir = Path.Combine(ProgramFixture.Folder, "maildir");
			Process smtp = start("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox " + maildir);
			try
			{
				recipients();
				// The recipients are kept: they come back when the form loads its lists, as at a start.
				ProgramFixture.Ui(() => ProgramFixture.Call(form, "LoadDataStructures"));
				foreach (string grid in new[] { "EmailGridView", "SmsGridView" })
					Assert.Equal(2, ProgramFixture.Ui(() => ProgramFixture.Get<DataGridView>(form, grid).RowCount) - 1);
				int gone = type("EmailGridView", "gone@example.com");
				ProgramFixture.Ui(() =>
				{
					DataGridView grid = ProgramFixture.Get<DataGridView>(form, "EmailGridView");
					// Delete acts on the current cell, so the row is selected before the handler
					// is called.
					grid.CurrentCell = grid[1, gone];
					ProgramFixture.Call(form, "DeleteEmail_Click", null, EventArgs.Empty);
				});
				// An address added by AddEmailAddress comes back at the next load.
				ProgramFixture.Ui(() => form.AddEmailAddress("added@example.com"));
				ProgramFixture.Ui(() => ProgramFixture.Call(form, "LoadDataStructures"));
				int added = ProgramFixture.Ui(() => Main_Parent.ExistsInGrid(ProgramFixture.Get<DataGridView>(form, "EmailGridView"), "added@example.com"));
				Assert.True(added >= 0);
				ProgramFixture.Ui(() =>
				{
					DataGridView grid = ProgramFixture.Get<DataGridView>(form, "EmailGridView");
					grid.CurrentCell = grid[1, added];
					ProgramFixture.Call(form, "DeleteEmail_Click", null, EventArgs.Empty);
				});
				intervalPassed();
				form.SendEmailToRecipientList("M000#E000#", false);
				// The Mailbox handler stores each message as a file in the new folder of the
				// maildir, so the test waits up to 10 s for the first file there.
				ProgramFixture.Wait(() => Directory.Exists(Path.Combine(maildir, "new")) && Directory.GetFiles(Path.Combine(maildir, "new")).Length > 0, 10000);
				string mail = File.ReadAllText(Directory.GetFiles(Path.Combine(maildir, "new"))[0]);
				string to = Regex.Match(mail, "^To: (.*)$", RegexOptions.Multiline).Groups[1].Value.Trim();
				// Only the two typed addresses may appear, neither the deleted one nor the
				// added-then-deleted one.
				Assert.Equal("alert@example.com, copy@example.com", to);
				assertJpeg(jpegOf(mail));

				// A started send reports true, and a second one on the same sender its own result.
				Mail_Sender sender = Mail_Sender.initialize("M000#E000#");
				Assert.True(sender.send());
				// send() reports only that sending started; the result is polled until it is OK,
				// up to 10 s.
				ProgramFixture.Wait(() => sender.getResult() == Mail_Sender.ResultMessage.OK, 10000);

				// With mail through the server (the sender box disabled) a reload keeps authentication on.
				DataBase.setParameter("SMS_Email", "Need_Authentication", "1");
				throughServer(true);
				ProgramFixture.Ui(() => form.LoadEmailSettings());
				Assert.Equal("1", DataBase.getParameter("SMS_Email", "Need_Authentication"));
				Assert.True(Mail_Sender.useAuthentication);
				// Authentication and mail through the server are turned back off so later tests
				// start without them.
				DataBase.setParameter("SMS_Email", "Need_Authentication", "0");
				throughServer(false);
				ProgramFixture.Ui(() => form.LoadEmailSettings());
			}
			finally
			{
				stop(smtp);
			}
		}

		[Fact]
		public void EmailsHqAlertsAndSmsThroughTheServerReachTheRelay()
		{
			string folder = Path.Combine(ProgramFixture.Folder, "relay");
			int port = ProgramFixture.FreePort();
			Process relay = start("/usr/bin/python3", Path.Combine(ProgramFixture.Stubs, "relay/relay.py") + " 127.0.0.1 " + port + " " + folder);
			try
			{
				recipients();
				DataBase.setParameter("Connection", "AlertServer", "127.0.0.1:" + port);
				// The sends must find the program online with the relay, so the test waits up to
				// 12 s for that first.
				ProgramFixture.Wait(() => Communication.isOnLine, 12000);
				throughServer(true);
				intervalPassed();
				form.SendEmailToRecipientList("M000#E000#", false);
				form.SendSMSToRecipientList("M000#S000#");
				intervalPassed();
				form.SendEmailToRecipientList("M000#H000#", true);
				string messages = Path.Combine(folder, "messages.jsonl");
				// At least five lines are awaited, up to 15 s; the checks then pick lines by kind
				// and recipient, so their order does not matter.
				ProgramFixture.Wait(() => File.Exists(messages) && File.ReadAllLines(messages).Length >= 5, 15000);
				string[] lines = File.ReadAllLines(messages);
				Assert.Contains(lines, l => l.Contains("\"kind\": \"EMAIL\"") && l.Contains("\"recipient\": \"alert@example.com\""));
				Assert.Contains(lines, l => l.Contains("\"kind\": \"EMAIL\"") && l.Contains("\"recipient\": \"dummy\""));
				Assert.Contains(lines, l => l.Contains("\"kind\": \"SMS\"") && l.Contains("\"recipient\": \"5551234\""));
				assertJpeg(File.ReadAllBytes(Path.Combine(folder, "0.jpg")));
			}
			finally
			{
				// The server is switched off and the address emptied even on failure, so later
				// tests do not send to a relay that is stopped.
				throughServer(false);
				DataBase.setParameter("Connection", "AlertServer", "");
				stop(relay);
			}
		}

		[Fact]
		public void AnSmsGoesOutThroughTheModem()
		{
			string received = Path.Combine(ProgramFixture.Folder, "modem-sms.txt");
			// socat links one end of a pty pair at /dev/ttyUSB7 and runs the modem script on the
			// other; raw with echo off passes bytes unchanged and sends nothing back unasked.
			Process modem = start("/usr/bin/socat", "pty,link=/dev/ttyUSB7,raw,echo=0 EXEC:'/usr/bin/python3 -u " + Path.Combine(ProgramFixture.Stubs, "modem/modem.py") + " " + received + "'");
			try
			{
				recipients();
				intervalPassed();
				form.SendSMSToRecipientList("M000#S000#");
				Communication.startModemForSMS(Communication.SMSList);
				// Exactly two lines are awaited, one per SMS recipient, up to 15 s.
				ProgramFixture.Wait(() => File.Exists(received) && File.ReadAllLines(received).Length == 2, 15000);
				// Each line starts with the number before a tab; sorting makes the check
				// independent of the order the modem was given them.
				Assert.Equal(new[] { "5551234", "5551235" }, File.ReadAllLines(received).Select(l => l.Split('\t')[0]).OrderBy(n => n));
			}
			finally
			{
				stop(modem);
			}
		}

		[Fact]
		public void AnAlertWithinItsIntervalWaitsAndOnePastTheDailyLimitIsRefusedAndLogged()
		{
			try
			{
				recipients();
				ProgramFixture.Ui(() =>
				{
					// With a limit of 1, the first send goes out, the second falls within the
					// interval, and the third, after the interval, is past the daily limit.
					ProgramFixture.Get<TextBox>(form, "Max_Mail_Day").Text = "1";
					form.SaveEmailParameters();
				});
				intervalPassed();
				form.SendEmailToRecipientList("M000#E000#", false);
				form.SendEmailToRecipientList("M000#E000#", false);
				// The label must end in minute 28 or 29 followed by seconds.
				Assert.Matches(":2[89]:[0-5][0-9]$", ProgramFixture.Ui(() => ProgramFixture.Get<Label>(form, "NextMail_Label").Text));

				intervalPassed();
				form.SendEmailToRecipientList("M000#E000#", false);
				// The third send is refused, and its log line must match the program's text for
				// too many e-mails.
				Assert.True(ProgramFixture.Logged(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Too_Email].ToString()));
			}
			finally
			{
				ProgramFixture.Ui(() =>
				{
					// The limit is set back to 3 even when an assertion failed, since the form is
					// shared.
					ProgramFixture.Get<TextBox>(form, "Max_Mail_Day").Text = "3";
					form.SaveEmailParameters();
				});
			}
		}
	}
}

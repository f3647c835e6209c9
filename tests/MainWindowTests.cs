/*
 * Drives the main window's camera layout, tile swapping, alarm state and log viewer by calling its
 * handlers on the UI thread, then checks sectors, CaptureCards rectangles, database parameters and
 * the log viewer's list. layout waits for AskUpdateDisplayFlag to clear, then makes one more,
 * empty pass through the UI thread. Mouse events are built in camPicture coordinates from sector
 * centres.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class MainWindowTests
	{
		static Sent_Main main { get { return Main_Parent.Interface_Sent; } }

		static void layout(string item)
		{
			ProgramFixture.Ui(() => ProgramFixture.Call(main, item, null, EventArgs.Empty));
			ProgramFixture.Wait(() => !main.AskUpdateDisplayFlag, 5000);
			ProgramFixture.Ui(() => { });
		}

		static void mouse(string handler, MouseButtons button, Point p)
		{
			PictureBox pic = main.camPicture;
			ProgramFixture.Ui(() => ProgramFixture.Call(main, handler, pic, new MouseEventArgs(button, 1, p.X, p.Y, 0)));
		}

		/// <summary>A sector's centre in the camera picture.</summary>
		static Point centre(int sector)
		{
			Size size = ProgramFixture.Ui(() => main.camPicture.Size);
			int xs = ProgramFixture.Get<int>(main, "X_Sectors"), ys = ProgramFixture.Get<int>(main, "Y_Sectors");
			// For sector X = 1 of 3 columns in a 600 pixel width: (2 * 1 + 1) * 600 / (2 * 3) =
			// 300, the middle of the second column.
			return new Point((2 * main.Sector[sector].X + 1) * size.Width / (2 * xs), (2 * main.Sector[sector].Y + 1) * size.Height / (2 * ys));
		}

		[Fact]
		public void ALayoutIsPaintedInItsCellsAndKept()
		{
			layout("SubMenu_x9_Click");
			Size size = ProgramFixture.Ui(() => main.camPicture.Size);
			// In the 3 x 3 layout sector 4 is the middle cell. For a 320 pixel width its X must be
			// 106..110 and its width 100..106.
			Rectangle cell = CaptureCards.GetCameraRectangle(main.Sector[4].camera);
			Assert.InRange(cell.X, size.Width / 3, size.Width / 3 + 4);
			Assert.InRange(cell.Width, size.Width / 3 - 6, size.Width / 3);
			Assert.Equal("9", DataBase.getParameter("application", "DisplayMode_"));
			Assert.Equal("3", DataBase.getParameter("application", "X_Sectors"));
			layout("SubMenu_x4_Click");
			// In the 2 x 2 layout sector 4's camera is not shown, so its rectangle is empty.
			Assert.Equal(Rectangle.Empty, CaptureCards.GetCameraRectangle(main.Sector[4].camera));
		}

		[Fact]
		public void DraggingATileOrPickingFromTheListSwapsCamerasAndKeepsThem()
		{
			layout("SubMenu_x4_Click");
			Main_Parent.LoggedUser = "TESTER";
			int first = main.Sector[0].camera, second = main.Sector[1].camera, fourth = main.Sector[3].camera;
			mouse("camPicture_MouseDown", MouseButtons.Left, centre(0));
			// Dragging from sector 0's centre to sector 1's swaps their cameras, and sector 1's
			// new camera is stored as Sector_Cam1.
			mouse("camPicture_MouseUp", MouseButtons.Left, centre(1));
			Assert.Equal(second, main.Sector[0].camera);
			Assert.Equal(first, main.Sector[1].camera);
			Assert.Equal(first.ToString(), DataBase.getParameter("application", "Sector_Cam1"));

			Point click = centre(3);
			mouse("camPicture_MouseDown", MouseButtons.Right, click);
			ListBox list = ProgramFixture.Get<ListBox>(main, "cameraList");
			// The list opens at the click point shifted by the picture's own position in the
			// window.
			Assert.Equal(new Point(main.camPicture.Left + click.X, main.camPicture.Top + click.Y), ProgramFixture.Ui(() => list.Location));
			ProgramFixture.Ui(() => list.SelectedIndex = first);
			// The list's MouseDown puts camera first, now in sector 1, into sector 3, and sector
			// 3's camera fourth moves to sector 1; the list is then hidden.
			ProgramFixture.Ui(() => ProgramFixture.Call(main, "cameraList_MouseDown", list, new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0)));
			Assert.Equal(first, main.Sector[3].camera);
			Assert.Equal(fourth, main.Sector[1].camera);
			Assert.False(ProgramFixture.Ui(() => list.Visible));
		}

		[Fact]
		public void TheAlarmIsArmedKeptAndSentToRemoteSessions()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// A real loopback connection on a port the system picks gives the TcpSession a live
			// socket.
			TcpClient client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
			TcpSession session = new TcpSession(listener.AcceptTcpClient());
			Communication.sessionList_.Add(session);
			try
			{
				ProgramFixture.Ui(() => main.ContMenu_AlarmON_Click(null, EventArgs.Empty));
				Assert.Equal(1, main.AlarmState);
				// Arming sets the update flag on the session added to sessionList_.
				Assert.True(session.update_alarm_infos_flag);
				Assert.Equal("1", DataBase.getParameter("Alarms", "AlarmState"));
				ProgramFixture.Ui(() => main.ContMenu_AlarmOFF_Click(null, EventArgs.Empty));
				Assert.Equal("0", DataBase.getParameter("Alarms", "AlarmState"));
				DataBase.setParameter("Alarms", "AlarmState", "1");
				// LoadAlarmState reads the stored "1" back into AlarmState.
				ProgramFixture.Ui(() => main.LoadAlarmState());
				Assert.Equal(1, main.AlarmState);
			}
			finally
			{
				Communication.sessionList_.Remove(session);
				client.Close();
				listener.Stop();
				// The alarm is switched off in finally for later tests.
				ProgramFixture.Ui(() => main.ContMenu_AlarmOFF_Click(null, EventArgs.Empty));
			}
		}

		[Fact]
		public void LogLinesCarryTheUserAndComeBackWhenTheViewerStartsAgain()
		{
			Main_Parent.LoggedUser = "LOGGER";
			string text = "log test " + Guid.NewGuid().ToString("N");
			ProgramFixture.Ui(() => Sent_Main.S_LogViewer.AddToLog(text));
			ListBox list = ProgramFixture.Get<ListBox>(Sent_Main.S_LogViewer, "LogList");
			string line = ProgramFixture.Ui(() => list.Items[list.Items.Count - 1].ToString());
			// The line is date, time, "> ", the user in brackets, then the text.
			Assert.Matches(@"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2} > \(LOGGER\) log test", line);
			// Column 3 of the log database's Log_File table holds the message text.
			Assert.Contains(text, DataBase.GetAllRecords("Log_File", "", true)[3].Cast<object>());
			// A message found inside the last line, but not ending it, is a line of its own.
			ProgramFixture.Ui(() => Sent_Main.S_LogViewer.AddToLog("log test"));
			Assert.EndsWith(") log test", ProgramFixture.Ui(() => list.Items[list.Items.Count - 1].ToString()));

			// Past 2400 lines the stored lines before the oldest listed one go, by date and then time.
			DataBase.AddRecord("Log_File", new[] { new System.Collections.ArrayList { "2000/01/01", "23:00:00", "", "older day" },
				new System.Collections.ArrayList { "2000/01/02", "09:00:00", "", "later time" } }, true);
			ProgramFixture.Ui(() =>
			{
				list.Items.Insert(0, "2000/01/02 08:00:00 > () oldest");
				while (list.Items.Count <= 2400) list.Items.Insert(1, "2000/01/02 08:00:00 > () filler");
				// The list is filled past 2400 lines headed by an "oldest" line at 08:00, then
				// "cleanup" is added. The earlier day's row goes although its time 23:00 is later
				// than 08:00, while the later day's 09:00 row stays.
				Sent_Main.S_LogViewer.AddToLog("cleanup");
				while (list.Items[0].ToString().StartsWith("2000/")) list.Items.RemoveAt(0);
			});
			System.Collections.ArrayList texts = DataBase.GetAllRecords("Log_File", "", true)[3];
			Assert.DoesNotContain("older day", texts.Cast<object>());
			Assert.Contains("later time", texts.Cast<object>());
			// Deletes the remaining rows of the test day from the log.
			DataBase.delAllEntriesWhere("Log_File", "date='2000/01/02'", true);

			// Opened and closed from its menu item, the viewer still takes lines from other threads.
			ProgramFixture.Open("SubMenu_LogViewer_Click", Sent_Main.S_LogViewer);
			ProgramFixture.Close(Sent_Main.S_LogViewer);
			// This AddToLog runs on the test thread, not the UI thread.
			Sent_Main.S_LogViewer.AddToLog(text + " after close");
			Assert.True(ProgramFixture.Logged(text + " after close"));
			Assert.Contains(text + " after close", DataBase.GetAllRecords("Log_File", "", true)[3].Cast<object>());

			LogView_Form old = Sent_Main.S_LogViewer;
			try
			{
				// A new LogView_Form must list the line written at the start of the test among the
				// earlier lines. The original viewer is put back in finally.
				ProgramFixture.Ui(() => Sent_Main.S_LogViewer = new LogView_Form());
				ProgramFixture.Ui(() => Sent_Main.S_LogViewer.AddToLog("after restart"));
				ListBox restarted = ProgramFixture.Get<ListBox>(Sent_Main.S_LogViewer, "LogList");
				Assert.Contains(line, ProgramFixture.Ui(() => restarted.Items.Cast<object>().Select(o => o.ToString()).ToList()));
			}
			finally
			{
				ProgramFixture.Ui(() => Sent_Main.S_LogViewer = old);
			}
		}
	}
}

/*
 * Drives the program's video player through the shared running program. One test records a few
 * seconds from camera 1, opens the player through the main window's menu handler and picks the day
 * and hour in its lists. It then reads and sets the player's private fields by reflection to check
 * the chosen frame and the position while playing and stopped. Other tests call the player's
 * private methods directly: they parse a hand-written SAMI file, sign a snapshot and check it, and
 * delete an hour and then a day of recordings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	/// <summary>
	/// The "Program" collection shares one ProgramFixture, so every test here runs against the same
	/// program, UI thread and temporary folder.
	/// </summary>
	[Collection("Program")]
	public class PlaybackTests
	{
		/// <summary>
		/// The fixture stores this folder as the first recording folder, so Recorder writes its day
		/// folders here.
		/// </summary>
		static string recordings { get { return Path.Combine(ProgramFixture.Folder, "recordings"); } }

		/// <summary>
		/// Writes a field of the target's runtime type, public or not. An unknown name makes
		/// GetField return null, and the call then fails with a NullReferenceException.
		/// </summary>
		static void set(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}

		/// <summary>
		/// Runs the main window's menu handler on the UI thread, then returns whatever
		/// Sent_Main.S_VideoPlayer holds afterwards.
		/// </summary>
		static VideoPlayer_Form open()
		{
			ProgramFixture.Ui(() => ProgramFixture.Call(Main_Parent.Interface_Sent, "SubMenu_DVP_Click", null, EventArgs.Empty));
			return Sent_Main.S_VideoPlayer;
		}

		/// <summary>
		/// The day is looked up by its text; a day missing from lstDays gives IndexOf -1, which
		/// leaves no day selected. Both lists are controls, so they are set on the UI thread.
		/// </summary>
		static void choose(VideoPlayer_Form player, string day, int hourItem)
		{
			ProgramFixture.Ui(() =>
			{
				ListBox days = ProgramFixture.Get<ListBox>(player, "lstDays");
				days.SelectedIndex = days.Items.IndexOf(day);
				ProgramFixture.Get<ListBox>(player, "listHour").SelectedIndex = hourItem;
			});
		}

		[Fact]
		public void ARecordingPlaysItsFramesAtTheirTimes()
		{
			// Camera 1's recorder is started with "playback" as the reason. The test waits until
			// it has a file name, records for five seconds, then sets closeFileCMD and waits for
			// the name to change, which shows the file was closed.
			Recorder recorder = Main_Parent.Cameras[0].recorder_;
			recorder.signal(true, true, false, "playback");
			ProgramFixture.Wait(() => recorder.videoFileName != null, 8000);
			string name = recorder.videoFileName;
			System.Threading.Thread.Sleep(5000);
			recorder.closeFileCMD = true;
			ProgramFixture.Wait(() => recorder.videoFileName != name, 5000);

			VideoPlayer_Form player = open();
			try
			{
				// Export before a day and an hour are chosen does nothing.
				ProgramFixture.Ui(() => ProgramFixture.Call(player, "buttonExp_Click", null, EventArgs.Empty));
				// The hour list is one item ahead of the hour in the file name, so a file named
				// "14-…" is item 15.
				choose(player, DateTime.Now.ToString("yyyy-MM-dd"), int.Parse(name.Substring(0, 2)) + 1);
				// The player is ready when AskForInitDay is cleared, camera row 1 has at least one
				// file counted in ChartCam_maxFil, and Working is false.
				ProgramFixture.Wait(() => !ProgramFixture.Get<bool>(player, "AskForInitDay") && ProgramFixture.Get<int[]>(player, "ChartCam_maxFil") != null
					&& ProgramFixture.Get<int[]>(player, "ChartCam_maxFil")[1] > 0 && !ProgramFixture.Get<bool>(player, "Working"), 10000);
				string[,] starts = ProgramFixture.Get<string[,]>(player, "ChartCam_Str");
				string[,] files = ProgramFixture.Get<string[,]>(player, "ChartCam_Fil");
				// Searches camera row 1's file entries from 1 to ChartCam_maxFil[1] for the
				// recorded name's first 13 characters. First throws if no entry matches.
				int file = Enumerable.Range(1, ProgramFixture.Get<int[]>(player, "ChartCam_maxFil")[1]).First(i => files[1, i].Contains(name.Substring(0, 13)));
				// The start time of that file as stored in ChartCam_Str, converted to milliseconds
				// of the day.
				int start = player.ConvertToMillisec(starts[1, file]);

				// Chosen on the timeline two seconds into the file, the frame is camera 1's.
				set(player, "CurrPlayTimeMillis", start + 2000);
				// Setting the play time alone must make the player load a frame and move
				// MF_PlayerPosition off zero.
				ProgramFixture.Wait(() => player.PlayerBitMap[1] != null && ProgramFixture.Get<int[]>(player, "MF_PlayerPosition")[1] > 0, 5000);
				// GetPixel runs on the UI thread while the player owns the bitmap. It reads row 30
				// of the middle column.
				Color sky = ProgramFixture.Ui(() => player.PlayerBitMap[1].GetPixel(player.PlayerBitMap[1].Width / 2, 30));
				Assert.True(sky.B > sky.R + 40, "camera 1's blue, not " + sky);
				// The position is relative to the file's start, so setting start + 2000 should
				// give about 2000, allowed within 1000 to 3000.
				Assert.InRange(ProgramFixture.Get<int[]>(player, "MF_PlayerPosition")[1], 1000, 3000);

				// Played, the position follows the time; stopped, it stays.
				ProgramFixture.Ui(() => ProgramFixture.Call(player, "MediaControl_Play_Click"));
				// Reaching 3500 shows playback moved past the 2000 ms it started from.
				ProgramFixture.Wait(() => ProgramFixture.Get<int[]>(player, "MF_PlayerPosition")[1] >= 3500, 5000);
				ProgramFixture.Ui(() => player.MediaControl_Stop_Click());
				// After one second with no change in CurrPlayTimeMillis, the player counts as
				// stopped. The position must then match the play time minus the file's start,
				// within one second either way. For example, start 40000 and stopped 44000 accept
				// 3000 to 5000.
				int stopped = ProgramFixture.Get<int>(player, "CurrPlayTimeMillis");
				System.Threading.Thread.Sleep(1000);
				Assert.Equal(stopped, ProgramFixture.Get<int>(player, "CurrPlayTimeMillis"));
				Assert.InRange(ProgramFixture.Get<int[]>(player, "MF_PlayerPosition")[1], stopped - start - 1000, stopped - start + 1000);
			}
			finally
			{
				// Closing in finally means a failed assertion does not leave this player open for
				// the next test.
				ProgramFixture.Ui(() => player.Close());
			}
		}

		[Fact]
		public void TheTimelineTakesAFilesStartWithinItsHourAndItsEndFromTheSyncLines()
		{
			// The file name starts with "11", so the start is the first sync time inside hour 11:
			// 10:59:58 is skipped and 11:00:00 is taken. "Door" comes from the second comment
			// line.
			string day = Path.Combine(ProgramFixture.Folder, "timeline");
			Directory.CreateDirectory(day);
			string smi = Path.Combine(day, "11-0000-Cam03.smi");
			File.WriteAllLines(smi, new[] { "<!--F04PM-->", "<!--Door-->", "<SAMI>", "<BODY>", "",
				"<SYNC Start=0><P Class=\"ENUSCC\"><br>Cam03 - 2026/12/13 10:59:58",
				"<SYNC Start=1000><P Class=\"ENUSCC\"><br>Cam03 - 2026/12/13 11:00:00",
				"<SYNC Start=2000><P Class=\"ENUSCC\"><br>Cam03 - 2026/12/13 11:05:01",
				"<SYNC Start=3000><P Class=\"ENUSCC\"><br>Cam03 - 2026/12/13 11:05:02",
				"<SYNC Start=4000><P Class=\"ENUSCC\"><br>Cam03 - 2026/12/13 11:05:03",
				"<SYNC Start=5000><P Class=\"ENUSCC\"><br>Cam03 - 2026/12/13 11:05:04",
				"</BODY>", "</SAMI>" });
			// readAttribfromSMI only needs a player instance, so any open one is used, or else one
			// is created on the UI thread.
			VideoPlayer_Form player = Sent_Main.S_VideoPlayer ?? ProgramFixture.Ui(() => new VideoPlayer_Form());
			// The five empty strings are by-ref slots. Invoke copies their results back into args,
			// which is why args.Skip(2) holds the values checked below.
			object[] args = { Path.ChangeExtension(smi, ".m4v"), smi, "", "", "", "", "" };
			Assert.True((bool)typeof(VideoPlayer_Form).GetMethod("readAttribfromSMI", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(player, args));
			// The end is looked for from the fifth line before the last, back.
			Assert.Equal(new object[] { "Door", "2026/12/13", "11:00:00", "2026/12/13", "11:05:02" }, args.Skip(2));
		}

		[Fact]
		public void ASnapshotPassesItsCheckUntilItIsEdited()
		{
			// A blank 64×48 JPEG is enough to carry the authentication that WriteAuthentication
			// adds.
			string snapshot = Path.Combine(ProgramFixture.Folder, "snapshot.jpg");
			using (Bitmap frame = new Bitmap(64, 48))
				frame.Save(snapshot, System.Drawing.Imaging.ImageFormat.Jpeg);
			VideoPlayer_Form player = Sent_Main.S_VideoPlayer ?? ProgramFixture.Ui(() => new VideoPlayer_Form());
			// The left operand runs first, so GetAuthCode reads through the reader and ReadInt32
			// then takes the stored code from where it stopped. A mismatch means the file changed.
			Func<bool> check = () =>
			{
				using (BinaryReader reader = new BinaryReader(File.OpenRead(snapshot)))
					return (int)ProgramFixture.Call(player, "GetAuthCode", reader, snapshot, 4) == reader.ReadInt32();
			};
			ProgramFixture.Call(player, "WriteAuthentication", snapshot);
			Assert.True(check());
			byte[] bytes = File.ReadAllBytes(snapshot);
			// XOR with 0x5A flips bits in the middle byte, so the file content changes while its
			// length stays the same.
			bytes[bytes.Length / 2] ^= 0x5A;
			File.WriteAllBytes(snapshot, bytes);
			Assert.False(check());
		}

		[Fact]
		public void AnHourAndThenItsDayAreDeletedFromEveryFolder()
		{
			// The four files cover hour 05 of two cameras and two extensions, plus an hour 06 file
			// that must survive.
			string day = Path.Combine(recordings, "2020-02-02");
			Directory.CreateDirectory(day);
			foreach (string file in new[] { "05-0000-Cam01.smi", "05-0000-Cam01.avi", "05-0001-Cam02.m4v", "06-0000-Cam01.avi" })
				File.WriteAllText(Path.Combine(day, file), "x");
			// A folder that is gone does not keep the others' days from the list.
			Recorder.recordingFolders_.Insert(0, Path.Combine(ProgramFixture.Folder, "unplugged"));
			// The "unplugged" folder at index 0 does not exist, so the wait below shows days are
			// still listed from the other folder.
			VideoPlayer_Form player = open();
			try
			{
				ProgramFixture.Wait(() => ProgramFixture.Ui(() => ProgramFixture.Get<ListBox>(player, "lstDays").Items.Contains("2020-02-02")), 5000);
				choose(player, "2020-02-02", 0);
				set(player, "SelectedGraphHour", 5);
				ProgramFixture.Ui(() => ProgramFixture.Call(player, "DelHour_Click", null, EventArgs.Empty));
				Assert.Equal(new[] { "06-0000-Cam01.avi" }, Directory.GetFiles(day).Select(Path.GetFileName));
				ProgramFixture.Ui(() => ProgramFixture.Call(player, "DelDay_Click", null, EventArgs.Empty));
				Assert.False(Directory.Exists(day));
			}
			finally
			{
				// The folder was inserted at index 0, so removing index 0 restores the list for
				// the other tests.
				Recorder.recordingFolders_.RemoveAt(0);
				ProgramFixture.Ui(() => player.Close());
			}
		}
	}
}

/*
 * Checks Recorder against the running program and its recording folder. A signal to camera 1's
 * recorder must produce JPEG frames in an .m4v, SAMI sync lines and growing sound. After closing,
 * cleanTempFiles_Tick must turn the files into an AVI, and a recording stopped for 60 s must be
 * logged again. Other tests cover moving off a full folder, the Recordings form's saved options,
 * deleting the earliest day and expired hours, and building a recording's path with the .avi
 * preferred. Static Recorder state such as recordingFolders_ and currentFolder_ is changed
 * directly and put back in finally blocks.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class RecordingTests
	{
		static string recordings { get { return Path.Combine(ProgramFixture.Folder, "recordings"); } }

		/// <summary>
		/// The same "yyyy-MM-dd" form the day folders use.
		/// </summary>
		static string today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

		/// <summary>
		/// Writes plain text under a video's name, so the file exists but no converter can read it.
		/// </summary>
		static string file(string folder, string day, string name)
		{
			Directory.CreateDirectory(Path.Combine(folder, day));
			string path = Path.Combine(folder, day, name);
			File.WriteAllText(path, "not a video");
			return path;
		}

		[Fact]
		public void ASignalRecordsFramesSubtitlesAndSoundAndAClosedFileBecomesAnAvi()
		{
			Assert.Contains(recordings, Recorder.recordingFolders_.Cast<string>());
			Recorder recorder = Main_Parent.Cameras[0].recorder_;
			string day = Path.Combine(recordings, today);
			recorder.signal(true, true, false, "test");
			ProgramFixture.Wait(() => Directory.Exists(day) && Directory.GetFiles(day, "*-Cam01.snd").Length > 0, 8000);
			// videoFileName holds only the file name, so the path of the day folder is put in
			// front of it.
			string baseName = Path.Combine(day, Path.GetFileNameWithoutExtension(recorder.videoFileName));
			long sound = new FileInfo(baseName + ".snd").Length;
			// Three "<SYNC Start=" lines show subtitles are being written; the sound file growing
			// shows sound is still being captured.
			ProgramFixture.Wait(() => File.ReadAllText(baseName + ".smi").Split('\n').Count(l => l.StartsWith("<SYNC Start=")) >= 3, 8000);
			ProgramFixture.Wait(() => new FileInfo(baseName + ".snd").Length > sound, 5000);
			Assert.Contains("><P Class=\"ENUSCC\"><br>Cam01 - " + DateTime.Now.ToString("yyyy/MM/dd"), File.ReadAllText(baseName + ".smi"));

			// The closed file is converted, with its sound, and only then removed; a file the
			// converter cannot read stays.
			string broken = file(recordings, "2020-01-01", "10-0000-Cam02.m4v");
			recorder.closeFileCMD = true;
			ProgramFixture.Wait(() => Path.GetFileNameWithoutExtension(recorder.videoFileName) != Path.GetFileName(baseName), 5000);
			// FF D8 is the JPEG start-of-image marker, so the .m4v begins with a JPEG frame.
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(baseName + ".m4v").Take(2));
			// Called directly, so the conversion happens now instead of on a timer.
			Recorder.cleanTempFiles_Tick();
			Assert.True(File.Exists(baseName + ".avi"));
			// Bytes 8–11 of a RIFF file hold the form type, which is "AVI " for an AVI.
			Assert.Equal("AVI ", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(baseName + ".avi"), 8, 4));
			Assert.False(File.Exists(baseName + ".m4v"));
			Assert.False(File.Exists(baseName + ".snd"));
			Assert.True(File.Exists(broken));
			Directory.Delete(Path.GetDirectoryName(broken), true);

			// Stopped (no signal for 60 s), the next recording is logged again.
			typeof(Recorder).GetField("detectionTime_", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(recorder, Environment.TickCount - 61000);
			ProgramFixture.Wait(() => !recorder.normalRec_, 5000);
			recorder.signal(true, true, false, "again");
			ProgramFixture.Wait(() => ProgramFixture.Logged(LogView_Form.LogStr[41] + "again"), 5000);
		}

		[Fact]
		public void AFullFolderMovesRecordingToTheNextAndTheDiskPolicyIsKept()
		{
			// /proc has no free space: it stands for a full disk.
			Recordings_Form form = Sent_Main.S_Recordings;
			try
			{
				// /proc becomes the current folder, and suspending recording is the policy in
				// force while the disk check runs.
				Recorder.addFolder("/proc");
				Recorder.currentFolder_ = "/proc";
				ProgramFixture.Ui(() => ProgramFixture.Get<System.Windows.Forms.RadioButton>(form, "SuspRecRadio").Checked = true);
				// The last disk check is dated 20 s back before DiskSpaceHandler is called.
				typeof(Sent_Main).GetField("exTimeDiskCheck", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Environment.TickCount - 20000);
				ProgramFixture.Ui(() => Main_Parent.Interface_Sent.DiskSpaceHandler());
				Assert.Equal(recordings, Recorder.currentFolder_);

				// The options come back from the database.
				ProgramFixture.Ui(() =>
				{
					ProgramFixture.Get<System.Windows.Forms.TextBox>(form, "Hours").Text = "12";
					ProgramFixture.Get<System.Windows.Forms.CheckBox>(form, "autoDelAfter").Checked = true;
					// The FormClosed handler stores the options. Clearing both flags before
					// LoadDataStructures shows their true values come from the database.
					ProgramFixture.Call(form, "Recordings_Form_FormClosed", null, null);
					form.suspRecFlag = form.autoDelAfterFlag = false;
					form.LoadDataStructures();
				});
				Assert.True(form.suspRecFlag);
				Assert.True(form.autoDelAfterFlag);
				Assert.Equal(12, form.Hours_To_Rec);
				// A negative number of hours, left, becomes 1.
				ProgramFixture.Ui(() =>
				{
					ProgramFixture.Get<System.Windows.Forms.TextBox>(form, "Hours").Text = "-5";
					ProgramFixture.Call(form, "Hours_Leave", null, EventArgs.Empty);
				});
				Assert.Equal(1, form.Hours_To_Rec);
				// After the handler, the folder list holds only the run's recording folder.
				Assert.Equal(new[] { recordings }, Recorder.recordingFolders_.Cast<string>());
			}
			finally
			{
				ProgramFixture.Ui(() =>
				{
					ProgramFixture.Get<System.Windows.Forms.CheckBox>(form, "autoDelAfter").Checked = false;
					ProgramFixture.Get<System.Windows.Forms.RadioButton>(form, "autoDelRadio").Checked = true;
					// Restores the automatic-delete policy and stores it, so later tests see the
					// settings the fixture began with.
					ProgramFixture.Call(form, "Recordings_Form_FormClosed", null, null);
				});
			}
		}

		[Fact]
		public void TheEarliestDayAndTheHoursPastTheKeptSpanAreDeleted()
		{
			string folder = Path.Combine(ProgramFixture.Folder, "retention");
			// The folder list is static and shared, so a copy is kept and restored in finally.
			ArrayList folders = (ArrayList)Recorder.recordingFolders_.Clone();
			try
			{
				Recorder.recordingFolders_.Clear();
				Recorder.addFolder(folder);
				file(folder, "2020-01-02", "10-0000-Cam01.m4v");
				file(folder, "2020-01-01", "10-0000-Cam01.m4v");
				file(folder, "notaday", "10-0000-Cam01.m4v");
				// Of the two dated days only 2020-01-01 is deleted. "notaday" is kept because it
				// is not read as a date.
				Assert.True(Recorder.deleteEarliestDay());
				Assert.Equal(new[] { "2020-01-02", "notaday" }, Directory.GetDirectories(folder).Select(Path.GetFileName).OrderBy(n => n));

				// Yesterday's hour 0 is older than the span kept, its hour 23 is not.
				DateTime yesterday = DateTime.Today.AddDays(-1);
				string day = yesterday.ToString("yyyy-MM-dd");
				string old = file(folder, day, "00-0000-Cam01.m4v");
				string recent = file(folder, day, "23-0000-Cam01.m4v");
				// The span is 12 h plus the current hour. At 15:xx that is 27 h, so yesterday's
				// 00:00, 39 h back, is older than the span and yesterday's 23:00, 16 h back, is
				// not. The day 2020-01-02 also goes.
				Recorder.deleteRecordingHours(new TimeSpan(12 + DateTime.Now.Hour, 0, 0));
				Assert.False(File.Exists(old));
				Assert.True(File.Exists(recent));
				Assert.False(Directory.Exists(Path.Combine(folder, "2020-01-02")));
			}
			finally
			{
				Recorder.recordingFolders_.Clear();
				Recorder.recordingFolders_.AddRange(folders);
				Recorder.currentFolder_ = recordings;
			}
		}

		[Fact]
		public void ARecordingIsFoundAsItsAviBeforeItsM4v()
		{
			string day = DateTime.Now.ToString("yyyyMMdd");
			// Each digit character minus '0' gives eight bytes of 0–9, the date form that
			// createRecordingFilePath takes.
			byte[] date = day.Select(c => (byte)(c - '0')).ToArray();
			string m4v = Recorder.createRecordingFilePath(date, 7, 2, 1);
			// Hour 7, index 2 and 1 give "07-0001-Cam03": the camera number is the index plus one.
			Assert.Equal(Path.Combine(recordings, today, "07-0001-Cam03.m4v"), m4v);
			file(recordings, today, "07-0001-Cam03.avi");
			// Once an .avi of the same name exists, the same call returns it instead of the .m4v.
			Assert.Equal(Path.ChangeExtension(m4v, ".avi"), Recorder.createRecordingFilePath(date, 7, 2, 1));
			File.Delete(Path.ChangeExtension(m4v, ".avi"));
		}
	}
}

/*
 * Tests pan-tilt-zoom control through a pseudo-terminal pair made by socat. The program's COM port
 * setting points at one end, and a background thread copies every byte from the other end into
 * received_. The constructor also sets column 3 of camera row 0 to 5, the value seen as the second
 * byte of the frames, sets LoggedUser and selects camera 0 on the controller form; Dispose kills
 * socat and clears LoggedUser. protocol chooses protocol and speed, hold presses and releases a
 * button, and frame takes bytes off the front of received_, so frames must be read in the order
 * they were sent.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	/// <summary>
	/// The dome on a socat pty pair: the program writes to one end (the port setting), the test
	/// reads the other.
	/// </summary>
	[Collection("Program")]
	public class DomeTests : IDisposable
	{
		static Controller_Form form { get { return Sent_Main.S_Controller; } }
		Process pty_;
		FileStream line_;
		System.Collections.Generic.List<byte> received_ = new System.Collections.Generic.List<byte>();

		public DomeTests()
		{
			string dome = Path.Combine(ProgramFixture.Folder, "dome-" + Guid.NewGuid().ToString("N"));
			// Each instance gets unique link names under ProgramFixture.Folder. raw and echo=0
			// pass bytes through unaltered and without echo.
			pty_ = Process.Start(new ProcessStartInfo("/usr/bin/socat", "pty,link=" + dome + ",raw,echo=0 pty,link=" + dome + "-far,raw,echo=0") { UseShellExecute = false, RedirectStandardOutput = true });
			// socat creates the links after it starts, so the test waits for the far link before
			// opening it.
			ProgramFixture.Wait(() => File.Exists(dome + "-far"), 5000);
			line_ = new FileStream(dome + "-far", FileMode.Open, FileAccess.Read);
			Thread reader = new Thread(() =>
			{
				byte[] buffer = new byte[64];
				try
				{
					// Read blocks until bytes arrive. The loop ends when Read returns 0 or throws
					// once line_ is closed in Dispose, and the empty catch lets the thread end
					// quietly.
					for (int n; (n = line_.Read(buffer, 0, buffer.Length)) > 0; )
						lock (received_)
							received_.AddRange(buffer.Take(n));
				}
				catch (Exception) { }
			});
			// A background thread does not keep the test process alive.
			reader.IsBackground = true;
			reader.Start();
			Settings_Video_Audio_Form video = Sent_Main.S_Settings_Video;
			ProgramFixture.Ui(() =>
			{
				ComboBox ports = ProgramFixture.Get<ComboBox>(video, "comPortsList");
				ports.Items.Add(dome);
				ports.SelectedItem = dome;
				ProgramFixture.Commit(ports);
				DataGridView cameras = ProgramFixture.Get<DataGridView>(video, "CamSettingsDataGrid");
				cameras[3, 0].Value = "5";
				// The edit handler is fired as after a user edit, so the new value in column 3 is
				// taken up.
				ProgramFixture.Call(video, "CamSettingsDataGrid_CellEndEdit", cameras, new DataGridViewCellEventArgs(3, 0));
				Main_Parent.LoggedUser = "_ADMIN";
				form.initCameraCombo();
				ProgramFixture.Get<ComboBox>(form, "cameraCombo").SelectedIndex = 0;
			});
		}

		public void Dispose()
		{
			pty_.Kill();
			line_.Close();
			pty_.WaitForExit();
			Main_Parent.LoggedUser = "";
		}

		static void protocol(string name, int speed)
		{
			Settings_Video_Audio_Form video = Sent_Main.S_Settings_Video;
			ProgramFixture.Ui(() =>
			{
				ComboBox type = ProgramFixture.Get<ComboBox>(video, "typeCombo");
				// Finds the protocol by its displayed text; First throws if no item matches.
				type.SelectedIndex = Enumerable.Range(0, type.Items.Count).First(i => type.Items[i].ToString() == name);
				ProgramFixture.Call(video, "typeCombo_SelectionChangeCommitted", null, EventArgs.Empty);
				// Speed is 1-based: speed 32 selects index 31.
				ProgramFixture.Get<ComboBox>(video, "speedCombo").SelectedIndex = speed - 1;
				ProgramFixture.Call(video, "speedCombo_SelectionChangeCommitted", null, EventArgs.Empty);
			});
		}

		/// <summary>The next frame of that length on the line.</summary>
		byte[] frame(int length)
		{
			// Waits up to 8 s for the bytes, then takes and removes them under the same lock the
			// reader thread uses.
			ProgramFixture.Wait(() => { lock (received_) return received_.Count >= length; }, 8000);
			lock (received_)
			{
				byte[] bytes = received_.Take(length).ToArray();
				received_.RemoveRange(0, length);
				return bytes;
			}
		}

		/// <summary>A button held, then released.</summary>
		void hold(int button)
		{
			Button[] buttons = ProgramFixture.Get<Button[]>(form, "holdButtons");
			ProgramFixture.Ui(() =>
			{
				// Down and up run back to back in one UI call. Each hold is expected to put two
				// frames on the line.
				ProgramFixture.Call(form, "hold_MouseDown", buttons[button], null);
				ProgramFixture.Call(form, "hold_MouseUp", buttons[button], null);
			});
		}

		[Fact]
		public void EachProtocolSendsItsFramesForTheCamerasAddressAndSpeed()
		{
			protocol("PelcoD", 32);
			hold(0);
			Assert.Equal(new byte[] { 0xFF, 5, 0, 0x08, 0x20, 0x20, 0x4D }, frame(7));
			Assert.Equal(new byte[] { 0xFF, 5, 0, 0, 0x20, 0x20, 0x45 }, frame(7));

			protocol("PelcoP", 32);
			hold(4);
			byte[] zoom = frame(8);
			Assert.Equal(new byte[] { 0xA0, 4, 0, 0x20, 0x20, 0x20, 0xAF }, zoom.Take(7));
			// PelcoP's eighth byte is checked as the XOR of the first seven.
			Assert.Equal(zoom.Take(7).Aggregate((a, b) => (byte)(a ^ b)), zoom[7]);
			// The second frame of the hold is read away, so the next protocol's frames start at
			// the front.
			frame(8);

			protocol("Fastrax", 3);
			hold(0);
			// Only the first six bytes of each Fastrax frame are compared.
			Assert.Equal(new byte[] { 0xA5, 5, 0x10, 0x0D, 0x8B, 0x55 }, frame(7).Take(6));
			Assert.Equal(new byte[] { 0xA5, 5, 0x10, 0x0D, 0x88, 0x55 }, frame(7).Take(6));
		}

		[Fact]
		public void APresetIsKeptAndCalledFromTheFormAndFromARule()
		{
			protocol("PelcoD", 1);
			ProgramFixture.Ui(() =>
			{
				ProgramFixture.Get<NumericUpDown>(form, "presetNumber").Value = 3;
				ProgramFixture.Get<TextBox>(form, "presetTitle").Text = "Gate";
				ProgramFixture.Call(form, "setButton_Click", null, EventArgs.Empty);
			});
			Assert.Equal(new byte[] { 0xFF, 5, 0, 0x03, 0, 3, 0x0B }, frame(7));
			ProgramFixture.Ui(() => form.LoadDataStructures());
			// Preset 3 is found at CamPreset[2], one below its number.
			Assert.Equal("Gate", Main_Parent.Cameras[0].CamPreset[2].Title);

			DIOTests.lines(0, 1, 0);
			DIOTests.set("board0_in0", "0");
			// The rule ties the input to a preset call. Raising the input must emit exactly one
			// call frame, checked below.
			ProgramFixture.Rule("preset", "I000#P000002#");
			try
			{
				DIOTests.set("board0_in0", "1");
				Assert.Equal(new byte[] { 0xFF, 5, 0, 0x07, 0, 3, 0x0F }, frame(7));
			}
			finally
			{
				DIOTests.set("board0_in0", "0");
				ProgramFixture.ClearRules();
			}
		}

		[Fact]
		public void AUsbCamerasMovesReachTheWebcamDriver()
		{
			string log = Path.Combine(CaptureCards.StubFolder, "usb_commands.log");
			int first = Sent_Main.firstUSB;
			try
			{
				Main_Parent.Cameras[3].isUSB = true;
				Sent_Main.firstUSB = 3;
				// With camera 3 marked as USB and firstUSB set to 3, the move must show up as "0
				// 2\n" in the driver's command log.
				Controller_Form.send(3, PTZ.Command.Right, 0);
				ProgramFixture.Wait(() => File.Exists(log) && File.ReadAllText(log).Contains("0 2\n"), 5000);
				Controller_Form.send(3, PTZ.Command.Stop, 0);
				Thread.Sleep(500);
				// After Stop and 500 ms, the log length must not change over another 300 ms, so no
				// further commands are written.
				long length = new FileInfo(log).Length;
				Thread.Sleep(300);
				Assert.Equal(length, new FileInfo(log).Length);
			}
			finally
			{
				// Both values are restored in finally for later tests.
				Main_Parent.Cameras[3].isUSB = false;
				Sent_Main.firstUSB = first;
			}
		}
	}
}

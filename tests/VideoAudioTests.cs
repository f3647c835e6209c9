/*
 * Changes video and audio settings through the settings form's grids and combo boxes. It checks
 * the effect on live cameras, the main display, stored parameters and the spot output. brightness
 * reads a current frame, so tests compare pictures before and after a change. Calling the
 * FormClosed handler directly applies the settings, which lets the camera count grow. Each test
 * undoes its changes in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class VideoAudioTests
	{
		static Settings_Video_Audio_Form form { get { return Sent_Main.S_Settings_Video; } }

		static void cell(string gridName, int col, int row, string value)
		{
			ProgramFixture.Type(ProgramFixture.Get<DataGridView>(form, gridName), col, row, value);
		}

		static void close()
		{
			ProgramFixture.Ui(() => ProgramFixture.Call(form, "Settings_Video_Audio_Form_FormClosed", null, null));
		}

		/// <summary>The mean brightness of a rectangle of a camera's picture, as captured now.</summary>
		static double brightness(int camera, Rectangle area)
		{
			Services.ImageBuffer frame = new Services.ImageBuffer();
			int taken = 0;
			// The frame comes back as three bytes a pixel, row by row, with Width pixels in each
			// row, as the indexing below assumes.
			Main_Parent.Cameras[camera].getFrame(ref frame, ref taken, 0, 0);
			double sum = 0;
			for (int y = area.Top; y < area.Bottom; y++)
				for (int x = area.Left; x < area.Right; x++)
					sum += frame.Buffer[3 * (y * frame.Width + x)] + frame.Buffer[3 * (y * frame.Width + x) + 1] + frame.Buffer[3 * (y * frame.Width + x) + 2];
			// The three byte values of every pixel are summed, so the total is divided by three
			// times the pixel count to give a mean from 0 to 255. A 320x30 area divides by 28800.
			return sum / (3 * area.Width * area.Height);
		}

		[Fact]
		public void TitlesPicturesAndNveUnitsTakeEffectAndComeBackAfterTheRestart()
		{
			TcpListener nve = new TcpListener(IPAddress.Loopback, 0);
			nve.Start();
			try
			{
				Rectangle sky = new Rectangle(0, 40, 320, 30);
				double before = brightness(0, sky);
				cell("CamSettingsDataGrid", 1, 0, "Gate");
				cell("CamSettingsDataGrid", 5, 0, "90");
				// Gives the camera time to produce a frame with the new brightness before the area
				// is read again.
				System.Threading.Thread.Sleep(300);
				Assert.True(brightness(0, sky) > before + 20);
				// Raising this flag makes the main window redraw, after which the camera's label
				// shows the new title after "LIVE ".
				Main_Parent.Interface_Sent.AskUpdateDisplayFlag = true;
				ProgramFixture.Wait(() => ProgramFixture.Ui(() => Main_Parent.Interface_Sent.camLabel[Main_Parent.Cameras[0].Sector].Text) == "LIVE Gate", 5000);

				// An NVE unit that answers adds its board of cameras after the restart; its port
				// is kept within 1..65535.
				cell("NVE_Addresses", 0, 0, "127.0.0.1");
				// Text that is not a number is stored as port 0, and a value above the range is
				// held at 65535 in the grid.
				cell("NVE_Addresses", 1, 0, "abc");
				Assert.Equal("0", DataBase.getParameter("VideoAudioSettings", "NVE_#0_Port"));
				cell("NVE_Addresses", 1, 0, "70000");
				Assert.Equal(65535, ProgramFixture.Ui(() => ProgramFixture.Get<DataGridView>(form, "NVE_Addresses")[1, 0].Value));
				// A TcpListener started on port 0 gets a free port from the system. Entering that
				// port gives the address a listener that accepts connections.
				cell("NVE_Addresses", 1, 0, ((IPEndPoint)nve.LocalEndpoint).Port.ToString());
				int cameras = Main_Parent.MaxCamerasFun;
				close();
				Assert.Equal(cameras + 4, Main_Parent.MaxCamerasFun);
				Assert.Equal("Gate", Main_Parent.Cameras[0].Title);
				Assert.Equal(90, Main_Parent.Cameras[0].Brightness);
			}
			finally
			{
				// Title and brightness are set back to their earlier values, and the unit's row is
				// selected and removed before the form is closed again.
				cell("CamSettingsDataGrid", 5, 0, "50");
				cell("CamSettingsDataGrid", 1, 0, "Camera 1");
				ProgramFixture.Ui(() =>
				{
					ProgramFixture.Call(form, "NVE_Addresses_CellClick", null, new DataGridViewCellEventArgs(0, 0));
					ProgramFixture.Call(form, "RemoveNVE_Click", null, EventArgs.Empty);
				});
				close();
				nve.Stop();
			}
		}

		[Fact]
		public void TheDomePortIsAppliedAndAFastraxChoiceStillLetsTheFormBeBuilt()
		{
			ProgramFixture.Ui(() =>
			{
				ComboBox ports = ProgramFixture.Get<ComboBox>(form, "comPortsList");
				ports.Items.Add("/dev/ttyNONE");
				ports.SelectedItem = "/dev/ttyNONE";
				ProgramFixture.Commit(ports);
				ComboBox type = ProgramFixture.Get<ComboBox>(form, "typeCombo");
				// The type is chosen by its shown text rather than a fixed index; First throws if
				// no item has that text.
				type.SelectedIndex = Enumerable.Range(0, type.Items.Count).First(i => type.Items[i].ToString() == "Fastrax");
				ProgramFixture.Call(form, "typeCombo_SelectionChangeCommitted", null, EventArgs.Empty);
			});
			Assert.Equal("/dev/ttyNONE", PTZ.portSelected);
			Assert.Equal("/dev/ttyNONE", DataBase.getParameter("VideoAudioSettings", "COMM_PORT"));
			// Building a new form with this type chosen must not throw.
			ProgramFixture.Ui(() => new Settings_Video_Audio_Form().Dispose());
			// A speed above Fastrax's seven, as the default 25, still lets it be built.
			DataBase.setParameter("VideoAudioSettings", "SPEED", "25");
			ProgramFixture.Ui(() => new Settings_Video_Audio_Form().Dispose());

			// A USB device's name edited while its Active box holds the stored 0 keeps the 0.
			string active = DataBase.getParameter("VideoAudioSettings", "USB#0_Active");
			ProgramFixture.Type(ProgramFixture.Get<DataGridView>(form, "USB_Grid"), 0, 0, "USB camera");
			// Whatever the stored flag was, it must read the same after the name edit, with any
			// value other than 1 counted as 0.
			Assert.Equal(active == "1" ? "1" : "0", DataBase.getParameter("VideoAudioSettings", "USB#0_Active"));
		}

		[Fact]
		public void TheMonitoredChannelIsPlayed()
		{
			string sound = Path.Combine(ProgramFixture.Folder, "sound");
			// Played sound is measured as the total size of the played-*.wav files in the
			// fixture's sound folder, or 0 before that folder exists.
			Func<long> played = () => Directory.Exists(sound) ? Directory.GetFiles(sound, "played-*.wav").Sum(f => new FileInfo(f).Length) : 0;
			try
			{
				ProgramFixture.Ui(() => ProgramFixture.Get<ComboBox>(form, "PlayChannelCombo").SelectedIndex = 1);
				long start = played();
				// More than 8000 bytes must be added within five seconds of choosing channel 1.
				ProgramFixture.Wait(() => played() > start + 8000, 5000);
				Assert.NotNull(Main_Parent.Cameras[0].soundDevice);
			}
			finally
			{
				ProgramFixture.Ui(() => ProgramFixture.Get<ComboBox>(form, "PlayChannelCombo").SelectedIndex = 0);
			}
		}

		[Fact]
		public void APrivacyMaskBlanksItsRectangleOnTheCamerasPicture()
		{
			PrivacyAreas_Form privacy = Sent_Main.S_PrivacyAreas;
			PictureBox picture = ProgramFixture.Get<PictureBox>(privacy, "Cam_Picture");
			Rectangle masked = new Rectangle(100, 150, 40, 30);
			double before = brightness(2, masked);
			ProgramFixture.Open("SubMenu_PrivacyMasks_Click", privacy);
			try
			{
				// The live picture shows as soon as the dialog does.
				ProgramFixture.Wait(() => ProgramFixture.Ui(() => picture.Image != null), 5000);
				ProgramFixture.Ui(() =>
				{
					ComboBox cameras = ProgramFixture.Get<ComboBox>(privacy, "Cam_ComboBox");
					cameras.SelectedIndex = 2;
					ProgramFixture.Commit(cameras);
					TrackBar intensity = ProgramFixture.Get<TrackBar>(privacy, "IntensBar");
					intensity.Value = intensity.Maximum;
					ProgramFixture.Call(privacy, "IntensBar_Scroll", intensity, EventArgs.Empty);
					// Maps 320x240 picture coordinates onto the control's size; in a 640x480 box,
					// (80,130) becomes (160,260).
					Func<int, int, MouseEventArgs> at = (x, y) => new MouseEventArgs(MouseButtons.Left, 1, x * picture.Width / 320, y * picture.Height / 240, 0);
					// Dragging from (80,130) to (160,200) draws a mask that covers the checked
					// rectangle from (100,150) to (140,180).
					ProgramFixture.Call(privacy, "Cam_Picture_MouseDown", picture, at(80, 130));
					ProgramFixture.Call(privacy, "Cam_Picture_MouseMove", picture, at(160, 200));
					ProgramFixture.Call(privacy, "Cam_Picture_MouseUp", picture, at(160, 200));
				});
				System.Threading.Thread.Sleep(300);
				// With the mask at full intensity, the rectangle's mean brightness must fall below
				// half of its earlier value.
				Assert.True(brightness(2, masked) < before / 2);
			}
			finally
			{
				ProgramFixture.Ui(() => ProgramFixture.Call(privacy, "Button_Delete_Click", null, EventArgs.Empty));
				ProgramFixture.Close(privacy);
			}
		}

		[Fact]
		public void TheSpotMonitorRotatesTheEnabledCamerasAndARuleShowsItsCamera()
		{
			Ext_Video_Form ext = Sent_Main.S_EXT_Video;
			// Column 3 switches a camera on or off for the spot output and column 4 is set to 1.
			// SaveDataStructures then applies the grid.
			Action<int, bool> enable = (camera, on) => ProgramFixture.Ui(() =>
			{
				DataGridView grid = ProgramFixture.Get<DataGridView>(ext, "Camera_Ext_Video_Grid");
				grid[3, camera].Value = on;
				grid[4, camera].Value = 1;
				ext.SaveDataStructures();
			});
			try
			{
				enable(0, true);
				enable(2, true);
				// Seeing 0, then 2, then 0 again shows that the output steps through the enabled
				// cameras and wraps around.
				ProgramFixture.Wait(() => CaptureCards.GetVideoOut() == 0, 5000);
				ProgramFixture.Wait(() => CaptureCards.GetVideoOut() == 2, 5000);
				ProgramFixture.Wait(() => CaptureCards.GetVideoOut() == 0, 5000);
				ProgramFixture.Ui(() => ext.LoadDataStructures());
				Assert.True(Main_Parent.Cameras[2].ExtVideoEnable);
			}
			finally
			{
				enable(0, false);
				enable(2, false);
			}
			DIOTests.lines(0, 1, 0);
			DIOTests.set("board0_in0", "0");
			ProgramFixture.Rule("spot", "I000#V003#");
			try
			{
				DIOTests.set("board0_in0", "1");
				// Raising the input must switch the spot output to camera 3, as the rule asks.
				ProgramFixture.Wait(() => CaptureCards.GetVideoOut() == 3, 5000);
			}
			finally
			{
				DIOTests.set("board0_in0", "0");
				ProgramFixture.ClearRules();
			}
		}
	}
}

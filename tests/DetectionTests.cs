/*
 * Checks motion and object detection end to end. The tests drive the detection forms through their
 * combos, checkboxes and the areaDrawn handler, then poll each camera's isMotionDet or isObjectDet
 * flag. clearAreas empties a camera's area groups and saves them, so each test starts with no
 * areas, and every test turns detection off again in finally. The last test sets MotionDetector's
 * private grids by reflection to check the object search on its own.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class DetectionTests
	{
		// The stand-in's generated picture: a box crosses the band h/6..h/3; the lower half is still.
		static Rectangle movingBand = new Rectangle(0, 36, 320, 50);
		static Rectangle stillPart = new Rectangle(0, 150, 150, 60);

		static void select(DetectionForm form, int camera)
		{
			ProgramFixture.Ui(() => ProgramFixture.Get<ComboBox>(form, "Cam_ComboBox").SelectedIndex = camera);
		}

		static void enable(DetectionForm form, bool on)
		{
			ProgramFixture.Ui(() => ProgramFixture.Get<CheckBox>(form, "EnableCheck").Checked = on);
		}

		static void draw(DetectionForm form, Rectangle area)
		{
			// Calls the form's private areaDrawn handler with the rectangle on the UI thread.
			ProgramFixture.Ui(() => ProgramFixture.Call(form, "areaDrawn", area));
		}

		/// <summary>
		/// Turns Wait's timeout into false, so a test can assert that something does not happen
		/// within the time as well as that it does.
		/// </summary>
		static bool becomes(Func<bool> condition, int milliseconds)
		{
			try { ProgramFixture.Wait(condition, milliseconds); return true; }
			catch (TimeoutException) { return false; }
		}

		static void clearAreas(int camera)
		{
			// The live list is replaced, then SaveData stores the now empty areas for that camera.
			Main_Parent.Cameras[camera].CamAreaSens.AreaGroups = new ArrayList();
			ProgramFixture.Ui(() => Sent_Main.S_DetectionAreas.SaveData(camera));
		}

		[Fact]
		public void AnAreaOverTheMovingPictureRaisesMotionAndIsKept()
		{
			DetectionAreas_Form form = Sent_Main.S_DetectionAreas;
			try
			{
				select(form, 0);
				clearAreas(0);
				enable(form, true);
				draw(form, movingBand);
				Assert.True(becomes(() => Main_Parent.Cameras[0].isMotionDet, 8000));
				// Enabling area detection stores the AreaDetection type's number as the camera's
				// motion parameter.
				Assert.Equal(((int)MotionDetector.DetectionTypes.AreaDetection).ToString(), DataBase.getParameter("VideoAudioSettings", "CAMERA#0_Motion"));
				ListBox log = ProgramFixture.Get<ListBox>(Sent_Main.S_LogViewer, "LogList");
				// The latest log entry must name camera 0's title within 3 s.
				Assert.True(becomes(() => ProgramFixture.Ui(() => log.Items.Count > 0 && log.Items[log.Items.Count - 1].ToString().Contains(Main_Parent.Cameras[0].Title)), 3000));

				select(form, 1);
				clearAreas(1);
				enable(form, true);
				draw(form, stillPart);
				// An area over the still part must not raise motion within 4 s.
				Assert.False(becomes(() => Main_Parent.Cameras[1].isMotionDet, 4000));

				// After a restart the areas and the detection type come back.
				Main_Parent.Cameras[0].CamAreaSens.AreaGroups = new ArrayList();
				// The live list is emptied before InitData, so the asserts below show the area was
				// read back from storage.
				ProgramFixture.Ui(() => form.InitData());
				CaptureCamera.AreaGroupStruct group = (CaptureCamera.AreaGroupStruct)Main_Parent.Cameras[0].CamAreaSens.AreaGroups[0];
				CaptureCamera.AreaSensStruct area = (CaptureCamera.AreaSensStruct)group.Area[0];
				// The stored top may sit up to 3 pixels above the drawn top: for top 36 it must be
				// within 33..36.
				Assert.InRange(area.y1, movingBand.Top - 3, movingBand.Top);
				Assert.Equal(101, area.smax);

				// Switched off while it sees motion, the camera's motion event ends.
				select(form, 0);
				ProgramFixture.Wait(() => Main_Parent.Cameras[0].isMotionDet, 8000);
				enable(form, false);
				// After one second the flag must be clear and StatusRelation must no longer hold
				// M000#.
				Thread.Sleep(1000);
				Assert.False(Main_Parent.Cameras[0].isMotionDet);
				Assert.DoesNotContain("M000#", ProgramFixture.Get<Sent_Main.Relations>(Sent_Main.S_Relations, "StatusRelation").Elements);
			}
			finally
			{
				select(form, 0); enable(form, false);
				select(form, 1); enable(form, false);
			}
		}

		/// <summary>Motion counts only inside the band smin..smax of the area.</summary>
		[Fact]
		public void MotionOutsideTheSensitivityBandIsNotReported()
		{
			DetectionAreas_Form form = Sent_Main.S_DetectionAreas;
			try
			{
				select(form, 2);
				clearAreas(2);
				draw(form, movingBand);
				ArrayList groups = Main_Parent.Cameras[2].CamAreaSens.AreaGroups;
				CaptureCamera.AreaGroupStruct group = (CaptureCamera.AreaGroupStruct)groups[0];
				CaptureCamera.AreaSensStruct area = (CaptureCamera.AreaSensStruct)group.Area[0];
				area.smin = 2;
				area.smax = 3;
				// The edited value is written back into group.Area[0]. The cast gives the element,
				// so the change holds even if the element is a value type.
				group.Area[0] = area;
				enable(form, true);
				// First waits for the flag to be clear, then requires it to stay clear for 4 s
				// while the box still moves through the area.
				Assert.True(becomes(() => !Main_Parent.Cameras[2].isMotionDet, 4000));
				Assert.False(becomes(() => Main_Parent.Cameras[2].isMotionDet, 4000));
			}
			finally
			{
				select(form, 2); enable(form, false);
			}
		}

		/// <summary>An ordered group reports only motion that passes from its first area on.</summary>
		[Fact]
		public void AnOrderedGroupNeedsMotionInItsFirstArea()
		{
			DetectionAreas_Form form = Sent_Main.S_DetectionAreas;
			try
			{
				select(form, 3);
				clearAreas(3);
				// stillPart is drawn first, so it is the group's first area and movingBand the
				// second.
				draw(form, stillPart);
				draw(form, movingBand);
				enable(form, true);
				Assert.True(becomes(() => Main_Parent.Cameras[3].isMotionDet, 8000));
				ProgramFixture.Ui(() => ProgramFixture.Get<CheckBox>(form, "OrderedFlag").Checked = true);
				// Checking OrderedFlag sets Ordered to 1 on the first group.
				Assert.Equal(1, ((CaptureCamera.AreaGroupStruct)Main_Parent.Cameras[3].CamAreaSens.AreaGroups[0]).Ordered);
				// Once the group is ordered, motion only in its second area must stop raising the
				// flag.
				Assert.True(becomes(() => !Main_Parent.Cameras[3].isMotionDet, 8000));
				Assert.False(becomes(() => Main_Parent.Cameras[3].isMotionDet, 4000));
			}
			finally
			{
				select(form, 3); enable(form, false);
			}
		}

		static void setupObject(DetectionObj_Form form, int camera, Rectangle smallest, Rectangle largest)
		{
			// The radio button chosen decides what the next drawn rectangle sets: radio 2 takes
			// the area (0,0,310,100), radio 0 the smallest size and radio 1 the largest.
			RadioButton[] radio = ProgramFixture.Get<RadioButton[]>(form, "AreaRadio");
			select(form, camera);
			ProgramFixture.Ui(() => radio[2].Checked = true);
			draw(form, new Rectangle(0, 0, 310, 100));
			ProgramFixture.Ui(() => radio[0].Checked = true);
			draw(form, smallest);
			ProgramFixture.Ui(() => radio[1].Checked = true);
			draw(form, largest);
			ProgramFixture.Ui(() => ProgramFixture.Get<TrackBar>(form, "SensBar").Value = 95);
			// Setting a TrackBar's Value does not raise Scroll, so Bar_Scroll is called by hand to
			// take up sensitivity 95.
			ProgramFixture.Ui(() => ProgramFixture.Call(form, "Bar_Scroll", null, EventArgs.Empty));
		}

		[Fact]
		public void AnObjectOfTheConfiguredSizeIsReportedAndASmallerOneIsNot()
		{
			DetectionObj_Form form = Sent_Main.S_DetectionObj;
			try
			{
				// The size range 16 x 19 to 131 x 84 includes the moving box. After a report, the
				// flag must clear again before the sizes are changed.
				setupObject(form, 2, new Rectangle(0, 0, 16, 19), new Rectangle(0, 0, 131, 84));
				enable(form, true);
				Assert.True(becomes(() => Main_Parent.Cameras[2].isObjectDet, 15000));
				ProgramFixture.Wait(() => !Main_Parent.Cameras[2].isObjectDet, 15000);

				// The moving box (40 x 40, and its trail) is smaller than an object of at least 150 x 100.
				setupObject(form, 2, new Rectangle(0, 0, 150, 100), new Rectangle(0, 0, 300, 100));
				Assert.False(becomes(() => Main_Parent.Cameras[2].isObjectDet, 10000));
			}
			finally
			{
				select(form, 2); enable(form, false);
			}
		}

		/// <summary>The object grids have M + 1 columns: a cell at the right edge is not the next row's first.</summary>
		[Fact]
		public void TheObjectSearchKeepsRowsApart()
		{
			// Camera 3's detector gets fresh Motion and Marked grids of (M + 1) * (N + 1) = 20
			// cells for M = 4, N = 3.
			MotionDetector detector = Main_Parent.Cameras[3].motionDetector_;
			int M = 4, N = 3;
			// With a row stride of M + 1, cell (4, 0) is index 4 and cell (0, 1) is index 5. With
			// a stride of M both would be index 4.
			byte[] motion = new byte[(M + 1) * (N + 1)];
			motion[M] = 1;                      // the cell (M, 0)
			typeof(MotionDetector).GetField("Motion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(detector, motion);
			typeof(MotionDetector).GetField("Marked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(detector, new byte[(M + 1) * (N + 1)]);
			int found = 0;
			// Starting at (0, 1) must not reach the set cell at (4, 0). found is passed by ref, so
			// it is still 0.
			detector.searchObjConv(M, N, 0, 1, ref found, 1, 100);
			Assert.Equal(0, found);
			// Starting at (M, 0) finds the one set cell.
			detector.searchObjConv(M, N, M, 0, ref found, 1, 100);
			Assert.Equal(1, found);
		}
	}
}

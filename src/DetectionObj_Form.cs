/*
 * Edits one object-detection group for each camera: three rectangles (smallest object, largest
 * object and search area), plus a period and a sensitivity taken from two 0–100 track bars. The
 * constructor reads each camera's setup from the Detection_Objects table into its
 * CamObjDetect.ObjGroups. Each drawn rectangle or bar scroll builds a changed copy with copyGroup.
 * commit then makes that copy the camera's only group and writes it back. The radio buttons choose
 * which rectangle a drawing replaces, and drawAreas paints the three rectangles in yellow, orange
 * and red.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Settings > Detection > Detection object: for each camera, the smallest and the largest
	/// object (two rectangles whose areas bound the moving area reported), the search area, the
	/// period and the sensitivity (CamObjDetect.ObjGroups[0], kept in Detection_Objects); and
	/// whether the camera runs object detection.
	/// </summary>
	public class DetectionObj_Form : DetectionForm
	{
		/// <summary>
		/// Each value is a position in the string list that Language.loadFormStrings returns for
		/// this form's name; Title labels both the window and the group box.
		/// </summary>
		enum StringIndices { Title, Cameras, Enabled, MinObject, MaxObject, SearchArea, Period, Sensitivity };

		const string TABLE = "Detection_Objects";
		/// <summary>
		/// These indices are shared by AreaRadio, the group's Area list and the pen colours in
		/// drawAreas, so all three keep this order.
		/// </summary>
		const int MIN_OBJECT = 0, MAX_OBJECT = 1, SEARCH_AREA = 2;

		private GroupBox settingsBox;
		private RadioButton[] AreaRadio;
		private Label PeriodLabel;
		private Label SensLabel;
		private TrackBar PeriodBar;
		private TrackBar SensBar;
		/// <summary>
		/// Set while cameraChanged fills the bars; Bar_Scroll saves nothing while it is set.
		/// </summary>
		private bool loading_;

		public DetectionObj_Form()
		{
			InitializeComponent();
			setFormLanguage();
			InitData();
			Main_Parent.setFormStyle(this);
		}

		private void InitializeComponent()
		{
			InitializeBase("DetectionObj_Form");
			this.settingsBox = new System.Windows.Forms.GroupBox();
			this.AreaRadio = new RadioButton[] { new RadioButton(), new RadioButton(), new RadioButton() };
			this.PeriodLabel = new System.Windows.Forms.Label();
			this.SensLabel = new System.Windows.Forms.Label();
			this.PeriodBar = new System.Windows.Forms.TrackBar();
			this.SensBar = new System.Windows.Forms.TrackBar();
			this.settingsBox.Location = new System.Drawing.Point(394, 78);
			this.settingsBox.Size = new System.Drawing.Size(200, 214);
			for (int i = 0; i < AreaRadio.Length; i++)
			{
				AreaRadio[i].Location = new System.Drawing.Point(6, 18 + 24 * i);
				AreaRadio[i].Name = "AreaRadio" + i;
				AreaRadio[i].Size = new System.Drawing.Size(188, 22);
				this.settingsBox.Controls.Add(AreaRadio[i]);
			}
			this.AreaRadio[SEARCH_AREA].Checked = true;
			this.PeriodLabel.Location = new System.Drawing.Point(6, 100);
			this.PeriodLabel.Size = new System.Drawing.Size(188, 16);
			this.PeriodBar.AutoSize = false;
			this.PeriodBar.Location = new System.Drawing.Point(6, 116);
			this.PeriodBar.Maximum = 100;
			this.PeriodBar.Name = "PeriodBar";
			this.PeriodBar.Size = new System.Drawing.Size(188, 26);
			this.PeriodBar.TickFrequency = 10;
			this.PeriodBar.Scroll += new System.EventHandler(this.Bar_Scroll);
			this.SensLabel.Location = new System.Drawing.Point(6, 150);
			this.SensLabel.Size = new System.Drawing.Size(188, 16);
			this.SensBar.AutoSize = false;
			this.SensBar.Location = new System.Drawing.Point(6, 166);
			this.SensBar.Maximum = 100;
			this.SensBar.Name = "SensBar";
			this.SensBar.Size = new System.Drawing.Size(188, 26);
			this.SensBar.TickFrequency = 10;
			this.SensBar.Scroll += new System.EventHandler(this.Bar_Scroll);
			this.settingsBox.Controls.Add(this.PeriodLabel);
			this.settingsBox.Controls.Add(this.PeriodBar);
			this.settingsBox.Controls.Add(this.SensLabel);
			this.settingsBox.Controls.Add(this.SensBar);
			this.Controls.Add(this.settingsBox);
		}

		protected override MotionDetector.DetectionTypes DetectionType
		{
			get { return MotionDetector.DetectionTypes.ObjectDetection; }
		}

		public void setFormLanguage()
		{
			if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
				this.RightToLeft = RightToLeft.Yes;
			else
				this.RightToLeft = RightToLeft.No;
			Strings = Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage);
			this.Text = Strings[(int)StringIndices.Title].ToString();
			cameraBox.Text = Strings[(int)StringIndices.Cameras].ToString();
			EnableCheck.Text = Strings[(int)StringIndices.Enabled].ToString();
			settingsBox.Text = Strings[(int)StringIndices.Title].ToString();
			AreaRadio[MIN_OBJECT].Text = Strings[(int)StringIndices.MinObject].ToString();
			AreaRadio[MAX_OBJECT].Text = Strings[(int)StringIndices.MaxObject].ToString();
			AreaRadio[SEARCH_AREA].Text = Strings[(int)StringIndices.SearchArea].ToString();
			PeriodLabel.Text = Strings[(int)StringIndices.Period].ToString();
			SensLabel.Text = Strings[(int)StringIndices.Sensitivity].ToString();
		}

		/// <summary>Loads every camera's object setup and shows the first camera.</summary>
		public void InitData()
		{
			for (int iCam = 0; iCam < Main_Parent.MaxCamerasFun; iCam++)
				LoadData(iCam);
			fillCameras();
		}

		/// <summary>Cam_i_Area_0..2 "x1,y1 - x2,y2" (percentages), Cam_i_Period, Cam_i_Sens.</summary>
		public void LoadData(int iCam)
		{
			CaptureCamera camera = Main_Parent.Cameras[iCam];
			camera.CamObjDetect.ObjGroups = new ArrayList();
			// An empty Area_2 is taken to mean no saved setup: the camera keeps the empty list
			// just made, so drawAreas draws nothing and cameraChanged shows 0 and 50.
			if (readParameter(TABLE, "Cam_" + iCam + "_Area_2") == "")
				return;
			CaptureCamera.ObjGroupStruct group = new CaptureCamera.ObjGroupStruct();
			group.Area = new ArrayList();
			for (int a = 0; a < 3; a++)
				group.Area.Add(parseArea(readParameter(TABLE, "Cam_" + iCam + "_Area_" + a), camera.Width, camera.Height));
			group.Period = Sent_Main.ToInt(readParameter(TABLE, "Cam_" + iCam + "_Period"));
			group.Sensibility = Sent_Main.ToInt(readParameter(TABLE, "Cam_" + iCam + "_Sens"));
			camera.CamObjDetect.ObjGroups.Add(group);
		}

		public void SaveData(int iCam)
		{
			CaptureCamera camera = Main_Parent.Cameras[iCam];
			// A camera without a group writes nothing and leaves any stored rows as they are.
			if (camera.CamObjDetect.ObjGroups.Count == 0)
				return;
			CaptureCamera.ObjGroupStruct group = (CaptureCamera.ObjGroupStruct)camera.CamObjDetect.ObjGroups[0];
			DataBase.BeginTrans();
			for (int a = 0; a < 3; a++)
				DataBase.setParameter(TABLE, "Cam_" + iCam + "_Area_" + a, areaString((CaptureCamera.AreaSensStruct)group.Area[a], camera.Width, camera.Height));
			DataBase.setParameter(TABLE, "Cam_" + iCam + "_Period", group.Period.ToString());
			DataBase.setParameter(TABLE, "Cam_" + iCam + "_Sens", group.Sensibility.ToString());
			DataBase.EndTrans();
		}

		/// <summary>
		/// The camera's setup to change; a new one holds a small and a large object and the whole
		/// picture as the search area.
		/// </summary>
		private CaptureCamera.ObjGroupStruct copyGroup()
		{
			CaptureCamera camera = Main_Parent.Cameras[cCam];
			CaptureCamera.ObjGroupStruct group = new CaptureCamera.ObjGroupStruct();
			group.Area = new ArrayList();
			if (camera.CamObjDetect.ObjGroups.Count > 0)
			{
				group = (CaptureCamera.ObjGroupStruct)camera.CamObjDetect.ObjGroups[0];
				// A new list, so assigning an entry later does not write into the list the camera
				// holds until commit swaps the group in.
				group.Area = new ArrayList(group.Area);
				return group;
			}
			// The areas go in as index 0, 1 and 2: smallest object, largest object and search
			// area, each anchored at 0,0. A 640x480 camera gets 64x48, 320x240 and 640x480, and
			// the period stays 0.
			int[] sizes = { 10, 50, 100 };
			foreach (int percent in sizes)
			{
				CaptureCamera.AreaSensStruct area = new CaptureCamera.AreaSensStruct();
				area.x2 = camera.Width * percent / 100;
				area.y2 = camera.Height * percent / 100;
				group.Area.Add(area);
			}
			group.Sensibility = 50;
			return group;
		}

		private void commit(CaptureCamera.ObjGroupStruct group)
		{
			ArrayList groups = new ArrayList();
			groups.Add(group);
			// The camera's groups are set before SaveData, which reads group 0 from them.
			Main_Parent.Cameras[cCam].CamObjDetect.ObjGroups = groups;
			SaveData(cCam);
		}

		protected override void cameraChanged()
		{
			ArrayList groups = Main_Parent.Cameras[cCam].CamObjDetect.ObjGroups;
			loading_ = true;
			// TrackBar.Value throws outside 0..100, so stored values are clamped: a stored 150
			// shows as 100, and -5 as 0. With no group the bars show 0 and 50, the same period and
			// sensitivity that copyGroup starts with.
			PeriodBar.Value = groups.Count > 0 ? Math.Max(0, Math.Min(100, ((CaptureCamera.ObjGroupStruct)groups[0]).Period)) : 0;
			SensBar.Value = groups.Count > 0 ? Math.Max(0, Math.Min(100, ((CaptureCamera.ObjGroupStruct)groups[0]).Sensibility)) : 50;
			loading_ = false;
		}

		/// <summary>A drawn rectangle becomes the area chosen by the radio buttons.</summary>
		protected override void areaDrawn(Rectangle r)
		{
			CaptureCamera.ObjGroupStruct group = copyGroup();
			// The search area is the target when no radio button is checked; if several are
			// checked, the last one wins.
			int which = SEARCH_AREA;
			for (int i = 0; i < AreaRadio.Length; i++)
				if (AreaRadio[i].Checked)
					which = i;
			CaptureCamera.AreaSensStruct area = new CaptureCamera.AreaSensStruct();
			area.x1 = r.Left;
			area.y1 = r.Top;
			area.x2 = r.Right;
			area.y2 = r.Bottom;
			group.Area[which] = area;
			// The bars' current values go in too, so drawing an area also saves the period and
			// sensitivity.
			group.Period = PeriodBar.Value;
			group.Sensibility = SensBar.Value;
			commit(group);
		}

		protected override void drawAreas(Graphics g, float sx, float sy)
		{
			ArrayList groups = Main_Parent.Cameras[cCam].CamObjDetect.ObjGroups;
			if (groups.Count == 0)
				return;
			Pen[] pens = { Pens.Yellow, Pens.Orange, Pens.Red };
			ArrayList areas = ((CaptureCamera.ObjGroupStruct)groups[0]).Area;
			for (int a = 0; a < areas.Count; a++)
				drawArea(g, (CaptureCamera.AreaSensStruct)areas[a], sx, sy, pens[a]);
		}

		private void Bar_Scroll(object sender, EventArgs e)
		{
			// Nothing is saved while the bars are being filled or when cCam is negative; otherwise
			// every scroll step writes to the database.
			if (loading_ || cCam < 0)
				return;
			CaptureCamera.ObjGroupStruct group = copyGroup();
			group.Period = PeriodBar.Value;
			group.Sensibility = SensBar.Value;
			commit(group);
		}
	}
}

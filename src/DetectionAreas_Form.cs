/*
 * Edits the area-detection setup of each camera. Rectangles drawn on the live picture are grouped,
 * each area carries a sensitivity band, and each group carries an Ordered value. Every change is
 * made on a copy of the camera's group list; the copy then replaces the camera's list and is
 * written whole to the Detection_Areas parameter table by SaveData, and LoadData rebuilds the
 * lists from the same keys. The loading_ flag is raised whenever code sets the combo, list, bars
 * or checkboxes, so their change handlers skip the write-back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Settings > Detection > Detection areas: for each camera, groups of areas drawn on its picture,
	/// each with a sensitivity band (smin..smax) and the group's Ordered flag, kept in the table
	/// Detection_Areas (a maximum of 101 sets no ceiling); and whether the camera runs area
	/// detection, with its particles filter.
	/// </summary>
	public class DetectionAreas_Form : DetectionForm
	{
		enum StringIndices { Title, Cameras, Enabled, Groups, NewGroup, Ordered, Areas, Delete, Sensitivity, Min, Max, ParticlesFilter };

		const string TABLE = "Detection_Areas";

		private GroupBox settingsBox;
		private ComboBox Grp_ComboBox;
		private CheckBox OrderedFlag;
		private ListBox Areas_List;
		private Label MinLabel;
		private Label MaxLabel;
		private TrackBar MinBar;
		private TrackBar MaxBar;
		private Button Button_Delete;
		private CheckBox ParticlesCheck;
		private int cGrp;
		/// <summary>
		/// True while controls are being filled from data; the handlers return early so that
		/// filling never counts as a user edit.
		/// </summary>
		private bool loading_;

		public DetectionAreas_Form()
		{
			InitializeComponent();
			// setFormLanguage runs before any camera is chosen, so its UpdateGroupList returns at
			// once; fillCameras in InitData then selects a camera, and the lists are filled from
			// there.
			setFormLanguage();
			InitData();
			Main_Parent.setFormStyle(this);
		}

		private void InitializeComponent()
		{
			InitializeBase("DetectionAreas_Form");
			this.settingsBox = new System.Windows.Forms.GroupBox();
			this.Grp_ComboBox = new System.Windows.Forms.ComboBox();
			this.OrderedFlag = new System.Windows.Forms.CheckBox();
			this.Areas_List = new System.Windows.Forms.ListBox();
			this.MinLabel = new System.Windows.Forms.Label();
			this.MaxLabel = new System.Windows.Forms.Label();
			this.MinBar = new System.Windows.Forms.TrackBar();
			this.MaxBar = new System.Windows.Forms.TrackBar();
			this.Button_Delete = new System.Windows.Forms.Button();
			this.ParticlesCheck = new System.Windows.Forms.CheckBox();
			this.settingsBox.Location = new System.Drawing.Point(394, 78);
			this.settingsBox.Size = new System.Drawing.Size(200, 214);
			this.Grp_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Grp_ComboBox.Location = new System.Drawing.Point(6, 18);
			this.Grp_ComboBox.Name = "Grp_ComboBox";
			this.Grp_ComboBox.Size = new System.Drawing.Size(110, 21);
			this.Grp_ComboBox.SelectedIndexChanged += new System.EventHandler(this.Grp_ComboBox_SelectedIndexChanged);
			this.OrderedFlag.Location = new System.Drawing.Point(122, 18);
			this.OrderedFlag.Name = "OrderedFlag";
			this.OrderedFlag.Size = new System.Drawing.Size(74, 21);
			this.OrderedFlag.CheckedChanged += new System.EventHandler(this.OrderedFlag_CheckedChanged);
			this.Areas_List.Location = new System.Drawing.Point(6, 44);
			this.Areas_List.Name = "Areas_List";
			this.Areas_List.Size = new System.Drawing.Size(188, 56);
			this.Areas_List.SelectedIndexChanged += new System.EventHandler(this.Areas_List_SelectedIndexChanged);
			this.MinLabel.Location = new System.Drawing.Point(6, 108);
			this.MinLabel.Size = new System.Drawing.Size(50, 20);
			this.MinBar.AutoSize = false;
			this.MinBar.Location = new System.Drawing.Point(56, 104);
			this.MinBar.Maximum = 100;
			this.MinBar.Name = "MinBar";
			this.MinBar.Size = new System.Drawing.Size(138, 26);
			this.MinBar.TickFrequency = 10;
			this.MinBar.Scroll += new System.EventHandler(this.SensBar_Scroll);
			this.MaxLabel.Location = new System.Drawing.Point(6, 138);
			this.MaxLabel.Size = new System.Drawing.Size(50, 20);
			this.MaxBar.AutoSize = false;
			this.MaxBar.Location = new System.Drawing.Point(56, 134);
			this.MaxBar.Maximum = 101;
			this.MaxBar.Name = "MaxBar";
			this.MaxBar.Size = new System.Drawing.Size(138, 26);
			this.MaxBar.TickFrequency = 10;
			this.MaxBar.Scroll += new System.EventHandler(this.SensBar_Scroll);
			this.Button_Delete.Location = new System.Drawing.Point(6, 164);
			this.Button_Delete.Name = "Button_Delete";
			this.Button_Delete.Size = new System.Drawing.Size(80, 22);
			this.Button_Delete.Click += new System.EventHandler(this.Button_Delete_Click);
			this.ParticlesCheck.Location = new System.Drawing.Point(6, 190);
			this.ParticlesCheck.Name = "ParticlesCheck";
			this.ParticlesCheck.Size = new System.Drawing.Size(188, 20);
			this.ParticlesCheck.CheckedChanged += new System.EventHandler(this.ParticlesCheck_CheckedChanged);
			this.settingsBox.Controls.Add(this.Grp_ComboBox);
			this.settingsBox.Controls.Add(this.OrderedFlag);
			this.settingsBox.Controls.Add(this.Areas_List);
			this.settingsBox.Controls.Add(this.MinLabel);
			this.settingsBox.Controls.Add(this.MinBar);
			this.settingsBox.Controls.Add(this.MaxLabel);
			this.settingsBox.Controls.Add(this.MaxBar);
			this.settingsBox.Controls.Add(this.Button_Delete);
			this.settingsBox.Controls.Add(this.ParticlesCheck);
			this.Controls.Add(this.settingsBox);
		}

		protected override MotionDetector.DetectionTypes DetectionType
		{
			get { return MotionDetector.DetectionTypes.AreaDetection; }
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
			settingsBox.Text = Strings[(int)StringIndices.Sensitivity].ToString();
			OrderedFlag.Text = Strings[(int)StringIndices.Ordered].ToString();
			MinLabel.Text = Strings[(int)StringIndices.Min].ToString();
			MaxLabel.Text = Strings[(int)StringIndices.Max].ToString();
			Button_Delete.Text = Strings[(int)StringIndices.Delete].ToString();
			ParticlesCheck.Text = Strings[(int)StringIndices.ParticlesFilter].ToString();
			UpdateGroupList();
		}

		/// <summary>Loads every camera's areas and shows the first camera.</summary>
		public void InitData()
		{
			for (int iCam = 0; iCam < Main_Parent.MaxCamerasFun; iCam++)
				LoadData(iCam);
			fillCameras();
		}

		static ArrayList groupsOf(int iCam)
		{
			return Main_Parent.Cameras[iCam].CamAreaSens.AreaGroups;
		}

		/// <summary>
		/// A copy of the camera's groups to change: the detector thread keeps reading the lists it
		/// holds, and the copy replaces them once changed (commit).
		/// </summary>
		ArrayList copyGroups()
		{
			ArrayList copy = new ArrayList();
			foreach (CaptureCamera.AreaGroupStruct group in groupsOf(cCam))
			{
				CaptureCamera.AreaGroupStruct g = group;
				// New area lists keep Add and RemoveAt on the copy away from the lists the camera
				// holds until commit swaps the copy in.
				g.Area = new ArrayList(group.Area);
				copy.Add(g);
			}
			return copy;
		}

		void commit(ArrayList groups)
		{
			Main_Parent.Cameras[cCam].CamAreaSens.AreaGroups = groups;
			// Each commit rewrites every key of the camera in the table.
			SaveData(cCam);
		}

		/// <summary>
		/// Cam_i_MaxGroups; Cam_i_Grp_g_Pars "NNNN_OOOO" (areas, ordered); Cam_i_Grp_g_Area_a
		/// "x1,y1 - x2,y2 - smin - smax" (percentages of the frame).
		/// </summary>
		public void LoadData(int iCam)
		{
			CaptureCamera camera = Main_Parent.Cameras[iCam];
			ArrayList groups = new ArrayList();
			int nGroups = Sent_Main.ToInt(readParameter(TABLE, "Cam_" + iCam + "_MaxGroups"));
			for (int g = 0; g < nGroups; g++)
			{
				// The padding keeps both Substring calls in range when the stored value is short
				// or empty. For example, "0003_0001" gives 3 areas and Ordered 1.
				string pars = readParameter(TABLE, "Cam_" + iCam + "_Grp_" + g + "_Pars") + "         ";
				CaptureCamera.AreaGroupStruct group = new CaptureCamera.AreaGroupStruct();
				group.Ordered = Sent_Main.ToInt(pars.Substring(5, 4).Trim());
				group.Area = new ArrayList();
				int nAreas = Sent_Main.ToInt(pars.Substring(0, 4).Trim());
				for (int a = 0; a < nAreas; a++)
				{
					string text = readParameter(TABLE, "Cam_" + iCam + "_Grp_" + g + "_Area_" + a);
					CaptureCamera.AreaSensStruct area = parseArea(text, camera.Width, camera.Height);
					// The band is read only from an entry of at least 35 characters. With
					// four-character numbers, the smin field starts at 24 and the smax field at
					// 31, after the " - " separators that SaveData writes.
					if (text.Length >= 35)
					{
						area.smin = Sent_Main.ToInt(text.Substring(24, 4));
						area.smax = Sent_Main.ToInt(text.Substring(31, 4));
					}
					group.Area.Add(area);
				}
				groups.Add(group);
			}
			camera.CamAreaSens.AreaGroups = groups;
		}

		public void SaveData(int iCam)
		{
			CaptureCamera camera = Main_Parent.Cameras[iCam];
			ArrayList groups = groupsOf(iCam);
			// All keys of the camera are written in one transaction. Keys beyond the new counts,
			// left over from groups or areas since deleted, stay in the table, and LoadData never
			// reads them because it stops at the stored counts.
			DataBase.BeginTrans();
			DataBase.setParameter(TABLE, "Cam_" + iCam + "_MaxGroups", groups.Count.ToString());
			for (int g = 0; g < groups.Count; g++)
			{
				CaptureCamera.AreaGroupStruct group = (CaptureCamera.AreaGroupStruct)groups[g];
				DataBase.setParameter(TABLE, "Cam_" + iCam + "_Grp_" + g + "_Pars",
					Sent_Main.MyFormatString("0000", group.Area.Count.ToString()) + "_" + Sent_Main.MyFormatString("0000", group.Ordered.ToString()));
				for (int a = 0; a < group.Area.Count; a++)
				{
					CaptureCamera.AreaSensStruct area = (CaptureCamera.AreaSensStruct)group.Area[a];
					// Coordinates are stored as truncated whole percentages: x1 = 100 on a
					// 352-pixel-wide frame is stored as 28 and loads back as 98.
					DataBase.setParameter(TABLE, "Cam_" + iCam + "_Grp_" + g + "_Area_" + a,
						areaString(area, camera.Width, camera.Height) + " - " + Sent_Main.MyFormatString("0000", area.smin.ToString()) +
						" - " + Sent_Main.MyFormatString("0000", area.smax.ToString()));
				}
			}
			DataBase.EndTrans();
		}

		protected override void cameraChanged()
		{
			loading_ = true;
			ParticlesCheck.Checked = Main_Parent.Cameras[cCam].ParticlesFilter;
			loading_ = false;
			// A newly chosen camera starts on its first group, or on the new-group item when it
			// has none.
			cGrp = 0;
			UpdateGroupList();
		}

		/// <summary>The groups of the camera, then the item that starts a new group.</summary>
		public void UpdateGroupList()
		{
			if (cCam < 0 || Strings == null)
				return;
			loading_ = true;
			Grp_ComboBox.Items.Clear();
			ArrayList groups = groupsOf(cCam);
			for (int g = 0; g < groups.Count; g++)
				Grp_ComboBox.Items.Add(Strings[(int)StringIndices.Groups].ToString() + " " + (g + 1));
			Grp_ComboBox.Items.Add(Strings[(int)StringIndices.NewGroup].ToString());
			// The last item, at index groups.Count, is the new-group entry: with two groups the
			// items are Group 1, Group 2 and the new item at index 2. A cGrp past that index, as
			// after a delete, falls back to the new-group item.
			if (cGrp > groups.Count)
				cGrp = groups.Count;
			Grp_ComboBox.SelectedIndex = cGrp;
			loading_ = false;
			UpdateAreasList();
		}

		private void UpdateAreasList()
		{
			loading_ = true;
			Areas_List.Items.Clear();
			ArrayList groups = groupsOf(cCam);
			// On the new-group item the flag shows unchecked.
			OrderedFlag.Checked = cGrp < groups.Count && ((CaptureCamera.AreaGroupStruct)groups[cGrp]).Ordered > 0;
			if (cGrp < groups.Count)
			{
				ArrayList areas = ((CaptureCamera.AreaGroupStruct)groups[cGrp]).Area;
				for (int a = 0; a < areas.Count; a++)
				{
					CaptureCamera.AreaSensStruct area = (CaptureCamera.AreaSensStruct)areas[a];
					Areas_List.Items.Add(Strings[(int)StringIndices.Areas].ToString() + " " + (a + 1) + ": " + area.smin + "-" + area.smax);
				}
				if (areas.Count > 0)
					Areas_List.SelectedIndex = areas.Count - 1;
			}
			loading_ = false;
			// The handler is called by hand after loading_ drops, so the bars take the selected
			// area's band. With no selection it only disables the bars and Delete.
			Areas_List_SelectedIndexChanged(null, EventArgs.Empty);
		}

		private void Grp_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (loading_)
				return;
			cGrp = Grp_ComboBox.SelectedIndex;
			UpdateAreasList();
		}

		/// <summary>A drawn area joins the group chosen (a new group when "new" is chosen).</summary>
		protected override void areaDrawn(Rectangle r)
		{
			ArrayList groups = copyGroups();
			// Drawing while the new-group item is chosen starts a new group, with Ordered left at
			// its default, and that group becomes current.
			if (cGrp >= groups.Count)
			{
				CaptureCamera.AreaGroupStruct group = new CaptureCamera.AreaGroupStruct();
				group.Area = new ArrayList();
				groups.Add(group);
				cGrp = groups.Count - 1;
			}
			CaptureCamera.AreaSensStruct area = new CaptureCamera.AreaSensStruct();
			area.x1 = r.Left;
			area.y1 = r.Top;
			area.x2 = r.Right;
			area.y2 = r.Bottom;
			area.smin = 10;
			// A new area starts with a band from 10 up to the bar maximum, 101.
			area.smax = MaxBar.Maximum;
			((CaptureCamera.AreaGroupStruct)groups[cGrp]).Area.Add(area);
			commit(groups);
			UpdateGroupList();
		}

		protected override void drawAreas(Graphics g, float sx, float sy)
		{
			ArrayList groups = groupsOf(cCam);
			for (int i = 0; i < groups.Count; i++)
			{
				ArrayList areas = ((CaptureCamera.AreaGroupStruct)groups[i]).Area;
				// Red marks the selected area of the current group, orange the current group's
				// other areas, and gray every other group.
				for (int a = 0; a < areas.Count; a++)
					drawArea(g, (CaptureCamera.AreaSensStruct)areas[a], sx, sy,
						(i == cGrp && a == Areas_List.SelectedIndex) ? Pens.Red : (i == cGrp ? Pens.Orange : Pens.Gray));
			}
		}

		private CaptureCamera.AreaGroupStruct currentGroup()
		{
			return (CaptureCamera.AreaGroupStruct)groupsOf(cCam)[cGrp];
		}

		private void Areas_List_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool selected = Areas_List.SelectedIndex >= 0;
			MinBar.Enabled = MaxBar.Enabled = Button_Delete.Enabled = selected;
			if (!selected || loading_)
				return;
			CaptureCamera.AreaSensStruct area = (CaptureCamera.AreaSensStruct)currentGroup().Area[Areas_List.SelectedIndex];
			loading_ = true;
			// Values are clamped to the bars' ranges, since a TrackBar throws when given a Value
			// outside Minimum..Maximum.
			MinBar.Value = Math.Max(0, Math.Min(100, area.smin));
			MaxBar.Value = Math.Max(0, Math.Min(MaxBar.Maximum, area.smax));
			loading_ = false;
		}

		/// <summary>The band of the area chosen; the minimum stays below the maximum.</summary>
		private void SensBar_Scroll(object sender, EventArgs e)
		{
			if (loading_ || Areas_List.SelectedIndex < 0)
				return;
			// The bar just moved is pushed back one step from the other: with Max at 40, dragging
			// Min to 45 leaves Min at 39.
			if (MinBar.Value >= MaxBar.Value)
			{
				if (sender == MinBar)
					MinBar.Value = MaxBar.Value - 1;
				else
					MaxBar.Value = MinBar.Value + 1;
			}
			int index = Areas_List.SelectedIndex;
			ArrayList groups = copyGroups();
			ArrayList areas = ((CaptureCamera.AreaGroupStruct)groups[cGrp]).Area;
			CaptureCamera.AreaSensStruct area = (CaptureCamera.AreaSensStruct)areas[index];
			area.smin = MinBar.Value;
			area.smax = MaxBar.Value;
			areas[index] = area;
			commit(groups);
			// The list is rebuilt to show the new band; rebuilding selects the last area, so the
			// edited area is selected again on the next line.
			UpdateAreasList();
			Areas_List.SelectedIndex = index;
		}

		private void OrderedFlag_CheckedChanged(object sender, EventArgs e)
		{
			// The new-group item has no group to flag, so a change made there is not stored.
			if (loading_ || cGrp >= groupsOf(cCam).Count)
				return;
			ArrayList groups = copyGroups();
			CaptureCamera.AreaGroupStruct group = (CaptureCamera.AreaGroupStruct)groups[cGrp];
			group.Ordered = OrderedFlag.Checked ? 1 : 0;
			groups[cGrp] = group;
			commit(groups);
		}

		/// <summary>Deletes the area chosen, and its group when that was its last area.</summary>
		private void Button_Delete_Click(object sender, EventArgs e)
		{
			if (Areas_List.SelectedIndex < 0)
				return;
			ArrayList groups = copyGroups();
			ArrayList areas = ((CaptureCamera.AreaGroupStruct)groups[cGrp]).Area;
			areas.RemoveAt(Areas_List.SelectedIndex);
			// A group goes with its last area; UpdateGroupList then clamps cGrp if it now points
			// past the list.
			if (areas.Count == 0)
				groups.RemoveAt(cGrp);
			commit(groups);
			UpdateGroupList();
		}

		private void ParticlesCheck_CheckedChanged(object sender, EventArgs e)
		{
			if (loading_ || cCam < 0)
				return;
			Main_Parent.Cameras[cCam].ParticlesFilter = ParticlesCheck.Checked;
			// The filter is stored per camera in VideoAudioSettings as "1" or "0".
			DataBase.setParameter("VideoAudioSettings", "CAMERA#" + cCam + "_ParticlesFilter", ParticlesCheck.Checked ? "1" : "0");
		}
	}
}

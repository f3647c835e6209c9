/*
 * Base class of the detection settings forms. It fills a camera combo and, while the form is
 * visible, shows the chosen camera's frames every 200 ms with the subclass's rectangles drawn over
 * them. It turns a left-button drag on the picture into a rectangle in frame pixels. Subclasses
 * set DetectionType and override cameraChanged, areaDrawn and drawAreas, which this class calls on
 * a camera change, after a drag and on every frame. It also holds shared helpers that store areas
 * as frame percentages and that read parameters from a table, creating the table when it is
 * missing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// What the detection forms share: a camera chosen in a combo, its live picture, rectangles
	/// drawn on it with the mouse (in frame pixels), and the switch that turns the form's kind of
	/// detection on or off for that camera.
	/// </summary>
	public class DetectionForm : Form
	{
		protected ComboBox Cam_ComboBox;
		protected PictureBox Cam_Picture;
		protected CheckBox EnableCheck;
		protected GroupBox cameraBox;
		protected ArrayList Strings;
		/// <summary>
		/// Stays -1 until a camera is chosen; handlers that read the camera return while it is
		/// negative.
		/// </summary>
		protected int cCam = -1;
		protected Services.ImageBuffer imageBuffer_;
		private int timeStamp_;
		private Timer frameTimer;
		private Point dragStart;
		/// <summary>
		/// The drag rectangle in picture pixels, drawn in yellow while dragging.
		/// </summary>
		private Rectangle dragRect;
		private bool dragging;
		/// <summary>
		/// Raised while ResetMotionType sets the checkbox, so EnableCheck_CheckedChanged does not
		/// store that change as a user one.
		/// </summary>
		private bool settingEnable;

		/// <summary>Builds the shared controls; the form's own ones go right of the picture.</summary>
		protected void InitializeBase(string name)
		{
			this.Cam_Picture = new System.Windows.Forms.PictureBox();
			this.cameraBox = new System.Windows.Forms.GroupBox();
			this.Cam_ComboBox = new System.Windows.Forms.ComboBox();
			this.EnableCheck = new System.Windows.Forms.CheckBox();
			this.frameTimer = new System.Windows.Forms.Timer();
			// 
			// Cam_Picture
			// 
			this.Cam_Picture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Cam_Picture.Location = new System.Drawing.Point(4, 4);
			this.Cam_Picture.Name = "Cam_Picture";
			this.Cam_Picture.Size = new System.Drawing.Size(384, 288);
			this.Cam_Picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.Cam_Picture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Cam_Picture_MouseDown);
			this.Cam_Picture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Cam_Picture_MouseMove);
			this.Cam_Picture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Cam_Picture_MouseUp);
			// 
			// cameraBox
			// 
			this.cameraBox.Controls.Add(this.Cam_ComboBox);
			this.cameraBox.Controls.Add(this.EnableCheck);
			this.cameraBox.Location = new System.Drawing.Point(394, 4);
			this.cameraBox.Size = new System.Drawing.Size(200, 70);
			// 
			// Cam_ComboBox
			// 
			this.Cam_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cam_ComboBox.Location = new System.Drawing.Point(6, 18);
			this.Cam_ComboBox.Name = "Cam_ComboBox";
			this.Cam_ComboBox.Size = new System.Drawing.Size(186, 21);
			this.Cam_ComboBox.SelectedIndexChanged += new System.EventHandler(this.Cam_ComboBox_SelectedIndexChanged);
			// 
			// EnableCheck
			// 
			this.EnableCheck.Location = new System.Drawing.Point(6, 44);
			this.EnableCheck.Name = "EnableCheck";
			this.EnableCheck.Size = new System.Drawing.Size(186, 20);
			this.EnableCheck.CheckedChanged += new System.EventHandler(this.EnableCheck_CheckedChanged);
			// 
			// frameTimer
			// 
			this.frameTimer.Interval = 200;
			this.frameTimer.Tick += new System.EventHandler(this.frameTimer_Tick);
			// 
			// the form
			// 
			this.BackColor = System.Drawing.Color.FromArgb(200, 205, 210);
			this.ClientSize = new System.Drawing.Size(600, 296);
			this.Controls.Add(this.Cam_Picture);
			this.Controls.Add(this.cameraBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = name;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DetectionForm_FormClosing);
			this.VisibleChanged += new System.EventHandler(this.DetectionForm_VisibleChanged);
		}

		/// <summary>The detection type this form switches on.</summary>
		protected virtual MotionDetector.DetectionTypes DetectionType
		{
			get { return MotionDetector.DetectionTypes.Off; }
		}

		protected virtual void cameraChanged() { }

		/// <summary>A rectangle drawn on the picture, in frame pixels.</summary>
		protected virtual void areaDrawn(Rectangle area) { }

		/// <summary>Draws the form's rectangles; scale turns frame pixels into picture pixels.</summary>
		protected virtual void drawAreas(Graphics g, float scaleX, float scaleY) { }

		protected void fillCameras()
		{
			int selected = Cam_ComboBox.SelectedIndex;
			Cam_ComboBox.Items.Clear();
			for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
				Cam_ComboBox.Items.Add(Main_Parent.Cameras[i].Title);
			if (Cam_ComboBox.Items.Count > 0)
				Cam_ComboBox.SelectedIndex = (selected >= 0 && selected < Cam_ComboBox.Items.Count) ? selected : 0;
		}

		/// <summary>Shows whether the camera runs this form's detection.</summary>
		public void ResetMotionType()
		{
			if (cCam < 0 || cCam >= Main_Parent.MaxCamerasFun)
				return;
			settingEnable = true;
			// The box is checked only when the camera's detection type is exactly this form's
			// type; any other type shows unchecked.
			EnableCheck.Checked = Main_Parent.Cameras[cCam].getDetectionType() == DetectionType;
			settingEnable = false;
		}

		private void Cam_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			cCam = Cam_ComboBox.SelectedIndex;
			if (cCam < 0)
				return;
			// The buffer size follows the camera, so the scaling in the timer and in MouseUp maps
			// correctly between picture and frame.
			imageBuffer_.Width = Main_Parent.Cameras[cCam].Width;
			imageBuffer_.Height = Main_Parent.Cameras[cCam].Height;
			ResetMotionType();
			cameraChanged();
		}

		/// <summary>Switches the camera to this form's detection, or off, and keeps it.</summary>
		private void EnableCheck_CheckedChanged(object sender, EventArgs e)
		{
			if (settingEnable || cCam < 0)
				return;
			MotionDetector.DetectionTypes type = EnableCheck.Checked ? DetectionType : MotionDetector.DetectionTypes.Off;
			Main_Parent.Cameras[cCam].setMotionDetection(type);
			if (type == MotionDetector.DetectionTypes.Off)
			{
				// Motion seen at this moment ends, as it does when it stops by itself.
				Main_Parent.Cameras[cCam].motionDetector_.motionDetected_ = false;
				Main_Parent.Cameras[cCam].isMotionDet = false;
				Sent_Main.S_Relations.SetEventState(Relations_Form.EventsIndices.Cam_Motion, cCam, 0, false);
			}
			// The type is stored as its integer value under CAMERA#n_Motion.
			DataBase.setParameter("VideoAudioSettings", "CAMERA#" + cCam + "_Motion", ((int)type).ToString());
			Sent_Main.ResetMotionType();
		}

		private void frameTimer_Tick(object sender, EventArgs e)
		{
			if (cCam < 0 || cCam >= Main_Parent.MaxCamerasFun)
				return;
			// The timer interval, 200 ms, is passed to getFrame along with the buffer and
			// timestamp fields, which it takes by reference.
			Main_Parent.Cameras[cCam].getFrame(ref imageBuffer_, ref timeStamp_, frameTimer.Interval, 0);
			Bitmap bmp = null;
			Services.ConvertBufferToBMP(imageBuffer_.Buffer, ref bmp, imageBuffer_.Width, imageBuffer_.Height);
			Bitmap shown = new Bitmap(Cam_Picture.Width, Cam_Picture.Height);
			using (Graphics g = Graphics.FromImage(shown))
			{
				g.DrawImage(bmp, 0, 0, shown.Width, shown.Height);
				// These factors scale frame pixels to picture pixels, and Math.Max(1, ...) avoids
				// a division by zero before the buffer has a size. For example, a 704-pixel frame
				// in the 384-pixel picture gives sx of about 0.545.
				float sx = (float)shown.Width / Math.Max(1, imageBuffer_.Width);
				float sy = (float)shown.Height / Math.Max(1, imageBuffer_.Height);
				drawAreas(g, sx, sy);
				// The drag rectangle is already in picture pixels, so it is drawn unscaled on top.
				if (dragging)
					g.DrawRectangle(Pens.Yellow, dragRect);
			}
			bmp.Dispose();
			// The new image is shown before the old one is disposed, so the picture box never
			// holds a disposed image.
			Image old = Cam_Picture.Image;
			Cam_Picture.Image = shown;
			if (old != null)
				old.Dispose();
		}

		private void Cam_Picture_MouseDown(object sender, MouseEventArgs e)
		{
			// Only a left-button press with a camera chosen starts a drag.
			if (e.Button != MouseButtons.Left || cCam < 0)
				return;
			dragging = true;
			dragStart = e.Location;
			dragRect = new Rectangle(e.Location, Size.Empty);
		}

		private void Cam_Picture_MouseMove(object sender, MouseEventArgs e)
		{
			// The rectangle is normalized, so dragging up or left still gives a positive width and
			// height.
			if (dragging)
				dragRect = Rectangle.FromLTRB(Math.Min(dragStart.X, e.X), Math.Min(dragStart.Y, e.Y), Math.Max(dragStart.X, e.X), Math.Max(dragStart.Y, e.Y));
		}

		private void Cam_Picture_MouseUp(object sender, MouseEventArgs e)
		{
			if (!dragging)
				return;
			dragging = false;
			// The move handler runs once more so that the release point is included.
			Cam_Picture_MouseMove(sender, e);
			// The drag is clipped to the picture, and anything under 4 pixels wide or high is
			// ignored as a click.
			Rectangle r = Rectangle.Intersect(dragRect, new Rectangle(Point.Empty, Cam_Picture.Size));
			if (r.Width < 4 || r.Height < 4)
				return;
			int w = imageBuffer_.Width, h = imageBuffer_.Height;
			// Picture pixels are scaled to frame pixels with integer math: with a 384-pixel
			// picture and a 704-pixel frame, a left edge of 96 becomes 96 * 704 / 384 = 176.
			areaDrawn(Rectangle.FromLTRB(r.Left * w / Cam_Picture.Width, r.Top * h / Cam_Picture.Height,
				r.Right * w / Cam_Picture.Width, r.Bottom * h / Cam_Picture.Height));
		}

		/// <summary>An area kept as percentages of the frame: "x1,y1 - x2,y2".</summary>
		protected static string areaString(CaptureCamera.AreaSensStruct area, int width, int height)
		{
			// Each coordinate becomes a whole percentage of the frame formatted with "0000", and
			// the fixed offsets in parseArea read these fields back.
			return Sent_Main.MyFormatString("0000", (area.x1 * 100 / width).ToString()) + "," +
				Sent_Main.MyFormatString("0000", (area.y1 * 100 / height).ToString()) + " - " +
				Sent_Main.MyFormatString("0000", (area.x2 * 100 / width).ToString()) + "," +
				Sent_Main.MyFormatString("0000", (area.y2 * 100 / height).ToString());
		}

		protected static CaptureCamera.AreaSensStruct parseArea(string text, int width, int height)
		{
			CaptureCamera.AreaSensStruct area = new CaptureCamera.AreaSensStruct();
			// Text shorter than "x1,y1 - x2,y2" with four-character fields yields a new struct
			// with its default coordinates.
			if (text.Length < 21)
				return area;
			// The field starts 0, 5, 12 and 17 skip the "," and " - " separators, and each
			// percentage is scaled back by the given frame size.
			area.x1 = Sent_Main.ToInt(text.Substring(0, 4)) * width / 100;
			area.y1 = Sent_Main.ToInt(text.Substring(5, 4)) * height / 100;
			area.x2 = Sent_Main.ToInt(text.Substring(12, 4)) * width / 100;
			area.y2 = Sent_Main.ToInt(text.Substring(17, 4)) * height / 100;
			return area;
		}

		/// <summary>Reads a parameter of a [name]/[value] table, creating the table when missing.</summary>
		protected static string readParameter(string table, string name)
		{
			try
			{
				return DataBase.getParameter(table, name);
			}
			catch (Exception)
			{
				// Any failure of the read is treated as a missing table: the table is created with
				// text [name] and [value] columns, and the value reads as "".
				DataBase.CreateTable(table, new string[] { "[name]", "[value]" }, new string[] { "text", "text" }, false);
				return "";
			}
		}

		protected static void drawArea(Graphics g, CaptureCamera.AreaSensStruct area, float sx, float sy, Pen pen)
		{
			// Width and height come from the corners, so all four values are scaled by the same
			// factors as the frame.
			g.DrawRectangle(pen, area.x1 * sx, area.y1 * sy, (area.x2 - area.x1) * sx, (area.y2 - area.y1) * sy);
		}

		private void DetectionForm_VisibleChanged(object sender, EventArgs e)
		{
			// Frames are fetched only while the form is shown.
			frameTimer.Enabled = Visible;
		}

		private void DetectionForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing only hides the form, which stops the timer through VisibleChanged and keeps
			// the chosen camera for the next show.
			e.Cancel = true;
			Hide();
		}
	}
}

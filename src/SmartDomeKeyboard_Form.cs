/*
 * Builds every control in code: a digit pad, eight command keys and six hold buttons. Digits add
 * up to three characters in a read-only box. A command key sends its PTZ command with that number,
 * at least 1, to the chosen camera through Controller_Form.send, then clears the box. Hold buttons
 * send their movement with 0 on mouse down and Stop on mouse up. initCameraCombo fills the camera
 * list and the index list that maps combo positions to camera numbers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// The start menu's Smart key: the dome commands of Controller_Form laid out as a keyboard. A
	/// number typed on the keypad chooses the preset, pattern, tour or autoscan of the key pressed
	/// next; the arrows and zoom keys move while held.
	/// </summary>
	public class SmartDomeKeyboard_Form : Form
	{
		/// <summary>
		/// Indexes into this form's loaded strings; the order must match them.
		/// </summary>
		enum StringIndices { Title, Camera, Preset, Set, Delete, Pattern, Tour, Scan, Menu, Esc, Clear, ZoomIn, ZoomOut };

		private ComboBox cameraCombo;
		private ArrayList cameraIndex_ = new ArrayList();
		private TextBox numberText;
		private Label cameraLabel;
		private Button[] keys;
		/// <summary>
		/// keyCommands[i] is the command of keys[i], and the names array in setFormLanguage gives
		/// keys[i] its label in the same order, so all three must be reordered together.
		/// </summary>
		private static readonly PTZ.Command[] keyCommands = {
			PTZ.Command.StartPreset, PTZ.Command.SetPreset, PTZ.Command.DelPreset, PTZ.Command.Run_Pattern,
			PTZ.Command.Run_Tour, PTZ.Command.Start_AutoScan, PTZ.Command.Dome_Menu, PTZ.Command.Esc };
		private Button[] holdButtons;
		private static readonly PTZ.Command[] holdCommands = {
			PTZ.Command.Up, PTZ.Command.Down, PTZ.Command.Left, PTZ.Command.Right, PTZ.Command.ZoomIn, PTZ.Command.ZoomOut };
		private Button clearButton;

		public SmartDomeKeyboard_Form()
		{
			InitializeComponent();
			setFormLanguage();
			Main_Parent.setFormStyle(this);
		}

		public void setFormLanguage()
		{
			ArrayList Strings = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);
			// Each string is trimmed before use.
			Func<StringIndices, string> s = i => Strings[(int)i].ToString().Trim();
			Text = s(StringIndices.Title);
			cameraLabel.Text = s(StringIndices.Camera);
			StringIndices[] names = { StringIndices.Preset, StringIndices.Set, StringIndices.Delete, StringIndices.Pattern,
				StringIndices.Tour, StringIndices.Scan, StringIndices.Menu, StringIndices.Esc };
			for (int i = 0; i < keys.Length; i++)
				keys[i].Text = s(names[i]);
			clearButton.Text = s(StringIndices.Clear);
			// The four arrows are fixed glyphs and only the zoom labels come from the language
			// strings; the order follows holdCommands.
			string[] hold = { "\u25B2", "\u25BC", "\u25C0", "\u25B6", s(StringIndices.ZoomIn), s(StringIndices.ZoomOut) };
			for (int i = 0; i < holdButtons.Length; i++)
				holdButtons[i].Text = hold[i];
		}

		public void initCameraCombo()
		{
			Controller_Form.fillCameraCombo(cameraCombo, cameraIndex_);
		}

		/// <summary>
		/// Maps the combo position to a camera index through cameraIndex_, which fillCameraCombo
		/// fills with the items; -1 with no selection, passed on to send unchanged.
		/// </summary>
		int camera { get { return cameraCombo.SelectedIndex >= 0 ? (int)cameraIndex_[cameraCombo.SelectedIndex] : -1; } }

		private void digit_Click(object sender, EventArgs e)
		{
			// Digits beyond the third are ignored, so the largest number is 999.
			if (numberText.Text.Length < 3)
				numberText.Text += ((Button)sender).Text;
		}

		private void key_Click(object sender, EventArgs e)
		{
			int number;
			// An empty box leaves number at 0, which Math.Max raises to 1, so a key pressed with
			// no number acts on number 1.
			int.TryParse(numberText.Text, out number);
			Controller_Form.send(camera, keyCommands[Array.IndexOf(keys, sender)], Math.Max(1, number));
			numberText.Text = "";
		}

		/// <summary>
		/// Digit button d shows (d + 1) % 10: d 0 to 8 give 1 to 9 on a 3 x 3 grid, and d 9 gives
		/// 0, moved to the middle column of the fourth row at y 145. Every hold button sends Stop
		/// on mouse up, whichever direction it started.
		/// </summary>
		private void InitializeComponent()
		{
			Name = "SmartDomeKeyboard_Form";
			ClientSize = new Size(330, 250);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;

			cameraLabel = new Label();
			cameraLabel.SetBounds(10, 12, 70, 18);
			Controls.Add(cameraLabel);
			cameraCombo = new ComboBox();
			cameraCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			cameraCombo.SetBounds(85, 8, 130, 21);
			Controls.Add(cameraCombo);
			numberText = new TextBox();
			numberText.ReadOnly = true;
			numberText.SetBounds(225, 8, 95, 20);
			Controls.Add(numberText);

			for (int d = 0; d < 10; d++)
			{
				Button digit = new Button();
				digit.Text = ((d + 1) % 10).ToString();
				digit.SetBounds(10 + (d % 3) * 40, 40 + (d / 3) * 35, 36, 30);
				if (d == 9)
					digit.Left = 50;
				digit.Click += new EventHandler(digit_Click);
				Controls.Add(digit);
			}
			clearButton = new Button();
			clearButton.SetBounds(90, 145, 46, 30);
			clearButton.Click += delegate { numberText.Text = ""; };
			Controls.Add(clearButton);

			keys = new Button[keyCommands.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				keys[i] = new Button();
				keys[i].SetBounds(140 + (i % 2) * 90, 40 + (i / 2) * 35, 86, 30);
				keys[i].Click += new EventHandler(key_Click);
				Controls.Add(keys[i]);
			}

			holdButtons = new Button[holdCommands.Length];
			Point[] at = { new Point(50, 185), new Point(50, 215), new Point(10, 200), new Point(90, 200), new Point(140, 190), new Point(230, 190) };
			for (int i = 0; i < holdButtons.Length; i++)
			{
				holdButtons[i] = new Button();
				holdButtons[i].SetBounds(at[i].X, at[i].Y, i < 4 ? 38 : 86, i < 4 ? 28 : 40);
				holdButtons[i].MouseDown += delegate (object sender, MouseEventArgs e) { Controller_Form.send(camera, holdCommands[Array.IndexOf(holdButtons, sender)], 0); };
				holdButtons[i].MouseUp += delegate { Controller_Form.send(camera, PTZ.Command.Stop, 0); };
				Controls.Add(holdButtons[i]);
			}
		}
	}
}

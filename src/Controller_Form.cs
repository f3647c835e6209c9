/*
 * Drives the dome of a chosen camera by queuing each command as a closure in one static queue that
 * a single background thread runs in order. When the queue is empty, that thread steps each camera
 * with its loop on to its next "in loop" preset. The camera combo lists only the cameras the
 * logged user may control and maps each combo position to a camera index in cameraIndex_. Presets
 * and loop settings are kept in the Dome_Presets table as underscore-joined strings and loaded
 * into each camera's CamPreset. LoadDataStructures must run before the loops work, since it also
 * sizes loopTime_.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Tools > Dome PTZ: drives the dome of the camera chosen (among those the logged user may
	/// control, #C_n_P#) through PTZ with the protocol, speed and port of the video settings and the
	/// camera's address, or a USB webcam through WebcamController. Moves, zoom, focus and iris run
	/// while their button is held and stop on release. Presets are set, called and deleted by
	/// number with a title; presets marked "in loop" are visited in turn by the preset thread while
	/// the camera's loop is on. Commands go out one after another on that thread, since the port
	/// takes one frame at a time.
	/// </summary>
	public class Controller_Form : Form
	{
		/// <summary>
		/// Sizes every CamPreset array, caps presetNumber and is the modulus of the loop's
		/// wraparound, so preset numbers run 1..32 and slots 0..31.
		/// </summary>
		public const int MAX_PRESETS = 32;
		const string TABLE_NAME = "Dome_Presets";

		/// <summary>
		/// The order must match the order of the strings loadFormStrings returns for this form,
		/// since each value is cast to an index into them.
		/// </summary>
		enum StringIndices
		{
			Title, Camera, Presets, PresetTitle, Set, Go, Delete, InLoop, LoopPresets, LoopSeconds,
			Pattern, Tour, Autoscan, Run, Record, StopRecord, Menu, DomeMenu, PresetMenu, PatternMenu,
			AutoscanMenu, TourMenu, Esc, ZoomIn, ZoomOut, FocusNear, FocusFar, IrisOpen, IrisClose
		};

		private ComboBox cameraCombo;
		private ArrayList cameraIndex_ = new ArrayList();
		private NumericUpDown presetNumber, patternNumber, loopSeconds;
		private TextBox presetTitle;
		private CheckBox inLoopCheck, loopCheck;
		private ComboBox menuCombo;
		private Label cameraLabel, presetLabel, titleLabel, patternLabel, secondsLabel;
		private Button setButton, goButton, deleteButton, runPatternButton, runTourButton, runScanButton,
			recordButton, stopRecordButton, menuButton, escButton;
		private Button[] holdButtons;
		/// <summary>
		/// Parallel to holdButtons: button i sends holdCommands[i]. The first four are the arrow
		/// moves, matching the arrow texts in setFormLanguage and the positions in
		/// InitializeComponent.
		/// </summary>
		private static readonly PTZ.Command[] holdCommands = {
			PTZ.Command.Up, PTZ.Command.Down, PTZ.Command.Left, PTZ.Command.Right, PTZ.Command.ZoomIn, PTZ.Command.ZoomOut,
			PTZ.Command.FocusNear, PTZ.Command.FocusFar, PTZ.Command.IrisOpen, PTZ.Command.IrisClose };
		/// <summary>
		/// Parallel to the menuCombo items that setFormLanguage adds, in the same order.
		/// </summary>
		private static readonly PTZ.Command[] menuCommands = {
			PTZ.Command.Dome_Menu, PTZ.Command.Preset_Menu, PTZ.Command.Pattern_Menu, PTZ.Command.Autoscan_Menu, PTZ.Command.Tour_Menu };

		/// <summary>
		/// These are static, so every form instance and the static send share one thread and one
		/// queue.
		/// </summary>
		private static Thread Dome_Preset_Thread;
		private static volatile bool Dome_Preset_Thread_Exit;
		/// <summary>
		/// Always locked on itself, because the UI thread enqueues while the preset thread
		/// dequeues.
		/// </summary>
		private static Queue<ThreadStart> commands_ = new Queue<ThreadStart>();
		/// <summary>
		/// TickCount of each camera's last loop move. It stays empty until LoadDataStructures runs,
		/// so runLoops does nothing before then.
		/// </summary>
		private static int[] loopTime_ = new int[0];

		public Controller_Form()
		{
			InitializeComponent();
			setFormLanguage();
			LoadDataStructures();
			Main_Parent.setFormStyle(this);
		}

		public void setFormLanguage()
		{
			ArrayList Strings = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);
			Func<StringIndices, string> s = i => Strings[(int)i].ToString().Trim();
			Text = s(StringIndices.Title);
			cameraLabel.Text = s(StringIndices.Camera);
			presetLabel.Text = s(StringIndices.Presets);
			titleLabel.Text = s(StringIndices.PresetTitle);
			setButton.Text = s(StringIndices.Set);
			goButton.Text = s(StringIndices.Go);
			deleteButton.Text = s(StringIndices.Delete);
			inLoopCheck.Text = s(StringIndices.InLoop);
			loopCheck.Text = s(StringIndices.LoopPresets);
			secondsLabel.Text = s(StringIndices.LoopSeconds);
			patternLabel.Text = s(StringIndices.Pattern) + " / " + s(StringIndices.Tour) + " / " + s(StringIndices.Autoscan);
			runPatternButton.Text = s(StringIndices.Run) + " " + s(StringIndices.Pattern);
			runTourButton.Text = s(StringIndices.Run) + " " + s(StringIndices.Tour);
			runScanButton.Text = s(StringIndices.Run) + " " + s(StringIndices.Autoscan);
			recordButton.Text = s(StringIndices.Record);
			stopRecordButton.Text = s(StringIndices.StopRecord);
			menuButton.Text = s(StringIndices.Menu);
			escButton.Text = s(StringIndices.Esc);
			int selected = menuCombo.SelectedIndex;
			menuCombo.Items.Clear();
			foreach (StringIndices i in new[] { StringIndices.DomeMenu, StringIndices.PresetMenu, StringIndices.PatternMenu, StringIndices.AutoscanMenu, StringIndices.TourMenu })
				menuCombo.Items.Add(s(i));
			// Keeps the chosen menu across a language reload; -1 on the first fill becomes 0.
			menuCombo.SelectedIndex = Math.Max(0, selected);
			string[] hold = { "\u25B2", "\u25BC", "\u25C0", "\u25B6", s(StringIndices.ZoomIn), s(StringIndices.ZoomOut),
				s(StringIndices.FocusNear), s(StringIndices.FocusFar), s(StringIndices.IrisOpen), s(StringIndices.IrisClose) };
			for (int i = 0; i < holdButtons.Length; i++)
				holdButtons[i].Text = hold[i];
		}

		// ------------------------------------------------------------------ cameras

		/// <summary>The cameras the logged user may control; the indices go to indices.</summary>
		public static void fillCameraCombo(ComboBox combo, ArrayList indices)
		{
			// Remembers the selected camera index rather than the combo position, since positions
			// shift when permissions change. Example: indices [0,2,5] with position 1 selected is
			// camera 2; after a refill to [2,5], camera 2 is selected again at position 0.
			object selected = combo.SelectedIndex >= 0 ? indices[combo.SelectedIndex] : null;
			combo.Items.Clear();
			indices.Clear();
			for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
				if (Sent_Main.S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#C_" + i + "_P#"))
				{
					combo.Items.Add(Main_Parent.Cameras[i].Title);
					indices.Add(i);
				}
			if (combo.Items.Count > 0)
				combo.SelectedIndex = selected != null && indices.Contains(selected) ? indices.IndexOf(selected) : 0;
		}

		public void initCameraCombo()
		{
			LoadDataStructures();
			fillCameraCombo(cameraCombo, cameraIndex_);
			Dome_Preset_Thread_Start();
		}

		/// <summary>
		/// -1 when nothing is selected; send and the handlers ignore it.
		/// </summary>
		int camera { get { return cameraCombo.SelectedIndex >= 0 ? (int)cameraIndex_[cameraCombo.SelectedIndex] : -1; } }

		// ------------------------------------------------------------------ commands

		/// <summary>Queues a command for a camera's dome (or USB webcam).</summary>
		public static void send(int camera, PTZ.Command command, int number)
		{
			if (camera < 0 || camera >= Main_Parent.MaxCamerasFun)
				return;
			// The closure runs later on the preset thread, so the camera's USB flag and address
			// are read when it runs, not when it is queued.
			lock (commands_)
				commands_.Enqueue(delegate
				{
					if (Main_Parent.Cameras[camera].isUSB)
						sendUSB(camera - Sent_Main.firstUSB, command);
					else
						PTZ.sendCommandToCamera(camera, PTZ.protocolSelected.ID, (byte)Main_Parent.Cameras[camera].Address,
							command, PTZ.speedSelected, (byte)number, (byte)number, (byte)number, (byte)number);
				});
			Dome_Preset_Thread_Start();
		}

		/// <summary>A USB webcam only pans and tilts.</summary>
		static void sendUSB(int webcam, PTZ.Command command)
		{
			switch (command)
			{
				case PTZ.Command.Up: WebcamController.control(webcam, WebcamController.Command.MOVE_UP); break;
				case PTZ.Command.Down: WebcamController.control(webcam, WebcamController.Command.MOVE_DOWN); break;
				case PTZ.Command.Left: WebcamController.control(webcam, WebcamController.Command.MOVE_LEFT); break;
				case PTZ.Command.Right: WebcamController.control(webcam, WebcamController.Command.MOVE_RIGHT); break;
				// Any other command, such as zoom or presets, does nothing on a webcam.
				case PTZ.Command.Stop: WebcamController.control(webcam, WebcamController.Command.STOP); break;
			}
		}

		/// <summary>
		/// Moves a camera's dome to a preset (the rules' preset action); preset is its slot in
		/// CamPreset, as the rules list it, so slot 0 is preset 1.
		/// </summary>
		public void goPreset(int camera, int preset)
		{
			// Slot 0 goes out as preset 1, while goButton sends the 1-based number as it stands.
			send(camera, PTZ.Command.StartPreset, preset + 1);
		}

		private void hold_MouseDown(object sender, MouseEventArgs e)
		{
			// The sender's position in holdButtons picks its command.
			send(camera, holdCommands[Array.IndexOf(holdButtons, sender)], 0);
		}

		private void hold_MouseUp(object sender, MouseEventArgs e)
		{
			// Any release sends Stop, whichever button was held.
			send(camera, PTZ.Command.Stop, 0);
		}

		private void setButton_Click(object sender, EventArgs e)
		{
			int cam = camera, preset = (int)presetNumber.Value;
			if (cam < 0) return;
			PTZ.Preset p = Main_Parent.Cameras[cam].CamPreset[preset - 1];
			// A blank title becomes the preset number, so preset 7 left blank is titled "7".
			p.Title = presetTitle.Text.Trim() == "" ? preset.ToString() : presetTitle.Text.Trim();
			p.inLoop = inLoopCheck.Checked;
			p.Store = true;
			// The changed copy is stored back into its slot before savePreset, which reads the
			// slot again.
			Main_Parent.Cameras[cam].CamPreset[preset - 1] = p;
			savePreset(cam, preset);
			send(cam, PTZ.Command.SetPreset, preset);
			// The preset is saved and its command queued before the rules' preset list is
			// refreshed.
			Sent_Main.S_Relations.initOutputCamPresets();
		}

		private void goButton_Click(object sender, EventArgs e)
		{
			send(camera, PTZ.Command.StartPreset, (int)presetNumber.Value);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			int cam = camera, preset = (int)presetNumber.Value;
			if (cam < 0) return;
			// The slot goes back to a default Preset, and savePreset then writes that default.
			Main_Parent.Cameras[cam].CamPreset[preset - 1] = new PTZ.Preset();
			savePreset(cam, preset);
			send(cam, PTZ.Command.DelPreset, preset);
			showPreset();
		}

		private void command_Click(object sender, EventArgs e)
		{
			// Esc is the fallback, so escButton and any sender not listed send Esc.
			PTZ.Command command = PTZ.Command.Esc;
			if (sender == runPatternButton) command = PTZ.Command.Run_Pattern;
			else if (sender == runTourButton) command = PTZ.Command.Run_Tour;
			else if (sender == runScanButton) command = PTZ.Command.Start_AutoScan;
			else if (sender == recordButton) command = PTZ.Command.Pattern_Rec;
			else if (sender == stopRecordButton) command = PTZ.Command.Stop_Pattern_Rec;
			else if (sender == menuButton) command = menuCommands[Math.Max(0, menuCombo.SelectedIndex)];
			// patternNumber goes with every command here, menus and Esc included.
			send(camera, command, (int)patternNumber.Value);
		}

		private void loop_Changed(object sender, EventArgs e)
		{
			int cam = camera;
			// While cameraCombo_SelectedIndexChanged fills the two controls, each one's change
			// event would otherwise save a half-updated pair.
			if (cam < 0 || loading_) return;
			Main_Parent.Cameras[cam].PresetsLoopFlag = loopCheck.Checked;
			Main_Parent.Cameras[cam].PresetsLoopTime = (int)loopSeconds.Value;
			// Stored as "flag_seconds", for example "1_10".
			DataBase.setParameter(TABLE_NAME, "CAMERA#" + cam + "_LOOP", (loopCheck.Checked ? "1" : "0") + "_" + (int)loopSeconds.Value);
		}

		private void cameraCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			int cam = camera;
			if (cam < 0) return;
			loading_ = true;
			loopCheck.Checked = Main_Parent.Cameras[cam].PresetsLoopFlag;
			// Clamps the stored seconds into the control's 1..999, since NumericUpDown throws on a
			// Value out of range; a stored 0 shows as 1.
			loopSeconds.Value = Math.Max(loopSeconds.Minimum, Math.Min(loopSeconds.Maximum, Main_Parent.Cameras[cam].PresetsLoopTime));
			loading_ = false;
			showPreset();
		}

		private bool loading_;

		private void showPreset()
		{
			int cam = camera;
			if (cam < 0) return;
			// presetNumber is 1-based, and the slot is one less.
			PTZ.Preset p = Main_Parent.Cameras[cam].CamPreset[(int)presetNumber.Value - 1];
			presetTitle.Text = p.Store ? p.Title : "";
			inLoopCheck.Checked = p.inLoop;
		}

		// ------------------------------------------------------------------ presets kept

		/// <summary>
		/// Table Dome_Presets: "CAMERA#c_PRESET#n" = "store_inLoop_title" and "CAMERA#c_LOOP" =
		/// "flag_seconds".
		/// </summary>
		public void LoadDataStructures()
		{
			try
			{
				// A failed read is taken to mean the table is missing, so it is created.
				DataBase.getParameter(TABLE_NAME, "CAMERA#0_LOOP");
			}
			catch
			{
				DataBase.CreateTable(TABLE_NAME, new string[] { "[name]", "[value]" }, new string[] { "text", "text" }, false);
			}
			// Fresh zeros make each looping camera due on the first pass once TickCount passes its
			// loop time.
			loopTime_ = new int[Main_Parent.MaxCamerasFun];
			for (int c = 0; c < Main_Parent.MaxCamerasFun; c++)
			{
				CaptureCamera cam = Main_Parent.Cameras[c];
				// A fresh array, so slots with no valid row keep default values.
				cam.CamPreset = new PTZ.Preset[MAX_PRESETS];
				for (int n = 1; n <= MAX_PRESETS; n++)
				{
					// At most three parts, so a title may hold underscores: "1_0_Gate_A" gives
					// "1", "0" and "Gate_A".
					string[] value = DataBase.getParameter(TABLE_NAME, "CAMERA#" + c + "_PRESET#" + n).Split(new char[] { '_' }, 3);
					if (value.Length == 3)
					{
						cam.CamPreset[n - 1].Store = value[0] == "1";
						cam.CamPreset[n - 1].inLoop = value[1] == "1";
						cam.CamPreset[n - 1].Title = value[2];
					}
				}
				string[] loop = DataBase.getParameter(TABLE_NAME, "CAMERA#" + c + "_LOOP").Split('_');
				cam.PresetsLoopFlag = loop[0] == "1";
				int seconds;
				// Missing or unparsable seconds keep the camera's current PresetsLoopTime.
				if (loop.Length > 1 && int.TryParse(loop[1], out seconds))
					cam.PresetsLoopTime = seconds;
			}
		}

		void savePreset(int cam, int preset)
		{
			PTZ.Preset p = Main_Parent.Cameras[cam].CamPreset[preset - 1];
			// The title goes last so its underscores survive the three-way split in
			// LoadDataStructures.
			DataBase.setParameter(TABLE_NAME, "CAMERA#" + cam + "_PRESET#" + preset,
				(p.Store ? "1" : "0") + "_" + (p.inLoop ? "1" : "0") + "_" + p.Title);
		}

		// ------------------------------------------------------------------ preset thread

		/// <summary>Starts the thread that sends the queued commands and runs the preset loops.</summary>
		public static void Dome_Preset_Thread_Start()
		{
			// Only one thread ever runs at a time, so send can call this on every command.
			if (Dome_Preset_Thread != null && Dome_Preset_Thread.IsAlive)
				return;
			// Reset so that a send after Dome_Preset_Thread_Stop starts a new thread.
			Dome_Preset_Thread_Exit = false;
			Dome_Preset_Thread = new Thread(new ThreadStart(Dome_Preset_Thread_Tick));
			Dome_Preset_Thread.Name = "Dome_Preset_Thread";
			Dome_Preset_Thread.IsBackground = true;
			Dome_Preset_Thread.Start();
		}

		public void Dome_Preset_Thread_Stop()
		{
			Dome_Preset_Thread_Exit = true;
			// Waits at most 3 s. The flag is checked every 100 ms when idle, but a slow command
			// can outlast the wait.
			if (Dome_Preset_Thread != null)
				Dome_Preset_Thread.Join(3000);
		}

		static void Dome_Preset_Thread_Tick()
		{
			while (!Dome_Preset_Thread_Exit)
			{
				ThreadStart command = null;
				lock (commands_)
					if (commands_.Count > 0)
						command = commands_.Dequeue();
				if (command != null)
				{
					// The command runs outside the lock, so the UI can still queue; an exception
					// is logged and the thread survives.
					try { command(); }
					catch (Exception ex) { Main_Parent.MyConsoleWriteLine("Dome: " + ex.Message); }
					// Skips the sleep so queued commands go out back to back; loops run only when
					// the queue is empty.
					continue;
				}
				runLoops();
				Thread.Sleep(100);
			}
		}

		/// <summary>Each camera with its loop on goes to its next "in loop" preset every PresetsLoopTime seconds.</summary>
		static void runLoops()
		{
			// A local reference, so a LoadDataStructures that replaces loopTime_ mid-pass cannot
			// change the array under the loop. Min guards a count mismatch.
			int[] times = loopTime_;
			for (int c = 0; c < Math.Min(times.Length, Main_Parent.MaxCamerasFun); c++)
			{
				CaptureCamera cam = Main_Parent.Cameras[c];
				if (cam == null || !cam.PresetsLoopFlag || cam.CamPreset == null || Environment.TickCount - times[c] < cam.PresetsLoopTime * 1000)
					continue;
				for (int step = 1; step <= MAX_PRESETS; step++)
				{
					// The search starts one slot past PresetsLoopCount and wraps. Example: count 4
					// with slots 4 and 0 in loop gives n=5 through 31, then n=32%32=0, which is
					// preset 1. With a single slot in loop, step 32 lands on it again.
					int n = (cam.PresetsLoopCount + step) % MAX_PRESETS;
					if (cam.CamPreset[n].Store && cam.CamPreset[n].inLoop)
					{
						cam.PresetsLoopCount = n;
						// The time is only reset when a preset is found, so a camera with none in
						// loop is searched again every pass.
						times[c] = Environment.TickCount;
						send(c, PTZ.Command.StartPreset, n + 1);
						break;
					}
				}
			}
		}

		// ------------------------------------------------------------------ layout

		private void InitializeComponent()
		{
			Name = "Controller_Form";
			ClientSize = new Size(470, 330);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;

			cameraLabel = label(10, 12);
			cameraCombo = new ComboBox();
			cameraCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			cameraCombo.SetBounds(90, 8, 150, 21);
			cameraCombo.SelectedIndexChanged += new EventHandler(cameraCombo_SelectedIndexChanged);
			Controls.Add(cameraCombo);

			holdButtons = new Button[holdCommands.Length];
			Point[] at = { new Point(60, 45), new Point(60, 125), new Point(10, 85), new Point(110, 85),
				new Point(170, 45), new Point(170, 75), new Point(170, 105), new Point(170, 135), new Point(170, 165), new Point(170, 195) };
			for (int i = 0; i < holdButtons.Length; i++)
			{
				holdButtons[i] = button(at[i].X, at[i].Y, i < 4 ? 45 : 75, null);
				holdButtons[i].Height = i < 4 ? 35 : 26;
				holdButtons[i].MouseDown += new MouseEventHandler(hold_MouseDown);
				holdButtons[i].MouseUp += new MouseEventHandler(hold_MouseUp);
			}

			presetLabel = label(260, 12);
			presetNumber = number(340, 8, 1, MAX_PRESETS);
			presetNumber.ValueChanged += delegate { showPreset(); };
			titleLabel = label(260, 40);
			presetTitle = new TextBox();
			presetTitle.SetBounds(340, 36, 120, 20);
			Controls.Add(presetTitle);
			inLoopCheck = new CheckBox();
			inLoopCheck.SetBounds(260, 62, 200, 20);
			Controls.Add(inLoopCheck);
			setButton = button(260, 86, 65, setButton_Click);
			goButton = button(328, 86, 65, goButton_Click);
			deleteButton = button(396, 86, 65, deleteButton_Click);
			loopCheck = new CheckBox();
			loopCheck.SetBounds(260, 118, 200, 20);
			loopCheck.CheckedChanged += new EventHandler(loop_Changed);
			Controls.Add(loopCheck);
			secondsLabel = label(260, 144);
			secondsLabel.Width = 135;
			loopSeconds = number(400, 140, 1, 999);
			loopSeconds.Value = 10;
			loopSeconds.ValueChanged += new EventHandler(loop_Changed);

			patternLabel = label(10, 232);
			patternLabel.Width = 300;
			patternNumber = number(320, 228, 1, 32);
			runPatternButton = button(10, 256, 110, command_Click);
			runTourButton = button(125, 256, 110, command_Click);
			runScanButton = button(240, 256, 110, command_Click);
			recordButton = button(10, 288, 110, command_Click);
			stopRecordButton = button(125, 288, 110, command_Click);
			menuCombo = new ComboBox();
			menuCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			menuCombo.SetBounds(260, 172, 120, 21);
			Controls.Add(menuCombo);
			menuButton = button(385, 170, 75, command_Click);
			escButton = button(385, 200, 75, command_Click);
		}

		/// <summary>
		/// Fixed 80x18 label; setFormLanguage sets its text later.
		/// </summary>
		Label label(int x, int y)
		{
			Label l = new Label();
			l.SetBounds(x, y, 80, 18);
			Controls.Add(l);
			return l;
		}

		Button button(int x, int y, int width, EventHandler click)
		{
			Button b = new Button();
			b.SetBounds(x, y, width, 26);
			// Hold buttons pass null, since they act on MouseDown and MouseUp instead.
			if (click != null)
				b.Click += click;
			Controls.Add(b);
			return b;
		}

		NumericUpDown number(int x, int y, int min, int max)
		{
			NumericUpDown n = new NumericUpDown();
			n.SetBounds(x, y, 60, 20);
			// Setting Minimum also raises the default Value of 0 to 1, so presetNumber starts at
			// preset 1 and showPreset's slot index stays in range.
			n.Minimum = min;
			n.Maximum = max;
			Controls.Add(n);
			return n;
		}
	}
}

using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Connection settings, filled by Settings_Internet_Form and loadInternetConnectionSettings.
	/// </summary>
	public class ConnectionSettings
	{
		public Communication.ConnectionType connectionType;
		public string ROUTER_ADDRESS = "";
		public int ROUTER_PORT;
		public int pcPort;
		public int webPort;
		public bool onAlarmConnection;
	}

	/// <summary>
	/// FTP settings, filled by Recordings_Form.
	/// </summary>
	public class FtpSettings
	{
		public bool Enabled;
		public string Address = "";
		public string Folder = "";
		public string Username = "";
		public string Password = "";
	}

	/// <summary>
	/// Registration data, filled by loadRegistrationSettings.
	/// </summary>
	public class RegistrationSettings
	{
		public string machineId = "";
	}

	/// <summary>
	/// Application entry, edition constants and the state shared by every form.
	/// </summary>
	public static class Main_Parent
	{
		// Edition constants
		public static string AppName = "MainExe";
		public static int AppType = 1;
		public static int VersionLimit = 100;
		public static int MaxCamLimit = 36;
		public static int WATCH_DOG_TIME_SECS = 30;

		public static Sent_Main Interface_Sent;
		public static Loading_Form S_Loading;
		public static Language Main_Language;
		public static Communication communication;
		public static ConnectionSettings connectionSettings = new ConnectionSettings();
		public static FtpSettings ftpSettings = new FtpSettings();
		public static RegistrationSettings registrationSettings = new RegistrationSettings();

		public static CaptureCamera[] Cameras = new CaptureCamera[0];
		public static int MaxCamerasFun;

		public static string LoggedUser = "";
		public static string LoggedPWD = "";
		public static bool ShowDialogON;
		public static bool SystemStopping;
		public static bool isFormLoaded;
		public static bool isInitialized_;
		public static int StartAppTime = Environment.TickCount;
		public static int BlackOutTime = 5000;

		public static Image BckImg;
		public static Icon IconImg;
		public static Image LogoApp;
		public static Color MainColor_BackCamScreen = Color.FromArgb(25, 20, 20);
		public static Color MainColor_Back_Label = Color.FromArgb(40, 40, 48);
		public static Color MainColor_Fore_Label = Color.White;

		/// <summary>Days of use before the trial ends, counted from the first start.</summary>
		public const int TRIAL_DAYS = 30;

		static FileStream instanceLock_;
		static bool registrationConfirmed_;

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		static extern int ShowWindowNative(int hWnd, int nCmdShow);

		public static int ShowWindow(int hWnd, int nCmdShow)
		{
			// Only Windows has user32: elsewhere the running program's window is left as it is.
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return 0;
			return ShowWindowNative(hWnd, nCmdShow);
		}

		/// <summary>
		/// Opens the database and the language, shows the loading lines, creates the main window and
		/// runs the message loop.
		/// </summary>
		public static void AppRun()
		{
			Application.EnableVisualStyles();

			Bitmap back = new Bitmap(8, 8);
			using (Graphics g = Graphics.FromImage(back))
				g.Clear(MainColor_Back_Label);
			BckImg = back;
			Stream icon = Services.getResource("Images\\Icons\\cam2.ico");
			if (icon != null)
				IconImg = new Icon(icon);
			Stream logo = Services.getResource("Images\\" + AppName + "\\Button.bmp");
			if (logo != null)
				LogoApp = new Bitmap(logo);

			initDB();
			loadLanguageSettings();

			S_Loading = new Loading_Form();
			S_Loading.Show();
			S_Loading.writeInLoading(AppName);

			Interface_Sent = new Sent_Main();
			restack(Interface_Sent.camPicture);
			Application.Run(Interface_Sent);
		}

		/// <summary>
		/// Under Mono, children whose windows are made when the form is first shown stack in the
		/// order they were made, not in the z-order set before: they are stacked again, so the
		/// LEDs stay above the camera labels.
		/// </summary>
		static void restack(Control parent)
		{
			Control[] children = new Control[parent.Controls.Count];
			parent.Controls.CopyTo(children, 0);
			for (int i = children.Length - 1; i >= 0; i--)
				children[i].BringToFront();
		}

		public static void MyConsoleWriteLine(string text)
		{
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
		}

		/// <summary>
		/// True when another process holds the lock beside the database. The first caller keeps the
		/// lock for its whole life.
		/// </summary>
		public static bool isApplicationAlreadyRunning()
		{
			if (instanceLock_ != null)
				return false;
			FileStream fs = null;
			try
			{
				fs = new FileStream(DataBase.DB_PATH + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				fs.Lock(0, 1);
				instanceLock_ = fs;
				return false;
			}
			catch (IOException)
			{
				if (fs != null)
					fs.Close();
				return true;
			}
		}

		/// <summary>
		/// Opens the database and creates the parameter tables that no form creates.
		/// </summary>
		public static void initDB()
		{
			DataBase.InitDB();
			string[] names = { "[name]", "[value]" };
			string[] types = { "text", "text" };
			DataBase.CreateTable("application", names, types, false);
			DataBase.CreateTable("Settings_OS", names, types, false);
			DataBase.CreateTable("Registration", names, types, false);
		}

		/// <summary>
		/// Stops the system. True then ends the process (and asks the host to shut down when the OS
		/// option says so); false leaves the process running, as an import needs.
		/// </summary>
		public static void exitApplication(bool endProcess)
		{
			SystemStopping = true;
			if (Interface_Sent != null)
				Interface_Sent.StopSystem();
			if (!endProcess)
			{
				SystemStopping = false;
				return;
			}
			if (Sent_Main.S_LogViewer != null)
				Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.System_Closing].ToString());
			if (Sent_Main.shutdownOnExitCheck)
				HostSystem.Shutdown();
			DataBase.DeInitDB();
			if (instanceLock_ != null)
				instanceLock_.Close();
			Environment.Exit(0);
		}

		/// <summary>
		/// The trial: days counted from the first start, which is kept in the database.
		/// </summary>
		public static int TrialDaysRemaining()
		{
			string first = DataBase.getParameter("Registration", "FirstStart");
			DateTime firstDate;
			if (!DateTime.TryParseExact(first, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
				System.Globalization.DateTimeStyles.None, out firstDate))
			{
				firstDate = DateTime.Today;
				DataBase.setParameter("Registration", "FirstStart", firstDate.ToString("yyyy-MM-dd"));
			}
			return TRIAL_DAYS - (int)(DateTime.Today - firstDate).TotalDays;
		}

		public static void CheckDate()
		{
			int days = TrialDaysRemaining();
			string text;
			if (days > 0)
				text = Main_Language.Messages.numDaysRemaining + " " + days;
			else
				text = Main_Language.Messages.trialPeriodOver;
			MessageBox.Show(text, AppName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, Main_Language.MyMsgBoxOptions());
		}

		/// <summary>
		/// Starts each camera's motion detector thread and its recorder.
		/// </summary>
		public static void startCamService()
		{
			for (int i = 0; i < MaxCamerasFun; i++)
			{
				Cameras[i].motionDetector_.Mot_Det_Thread_Start();
				Cameras[i].recorder_.start(Cameras[i].RecQuality);
			}
			Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Cam_Thread_Started].ToString());
		}

		public static void stopCamService()
		{
			for (int i = 0; i < MaxCamerasFun; i++)
				Cameras[i].exitMotionDetector();
		}

		/// <summary>
		/// True only once the registration server has confirmed the stored registration.
		/// </summary>
		public static bool isSoftwareRegistered()
		{
			return registrationConfirmed_;
		}

		/// <summary>
		/// Asks the registration server; the program counts as registered only when it confirms.
		/// </summary>
		public static bool confirmRegistration(string boxCode, string registrationCode, string name)
		{
			registrationConfirmed_ = Settings_Registration_Form.askRegistrationServer(boxCode, registrationCode, name);
			return registrationConfirmed_;
		}

		public static void loadLanguageSettings()
		{
			Language.Languages language = Language.DEFAULT_LANGUAGE;
			try
			{
				int index;
				if (int.TryParse(DataBase.getParameter("application", "language"), out index) &&
					Enum.IsDefined(typeof(Language.Languages), index))
					language = (Language.Languages)index;
			}
			catch (Exception ex)
			{
				MyConsoleWriteLine(ex.Message);
			}
			if (Main_Language == null)
				Main_Language = new Language(language);
			else
				Main_Language.loadGenericStrings(language);
		}

		/// <summary>
		/// Loads the Connection settings into connectionSettings; restart makes the communication
		/// listen again on the port now set. False when the settings cannot be read.
		/// </summary>
		public static bool loadInternetConnectionSettings(bool showError, bool restart)
		{
			try
			{
				int value;
				int.TryParse(DataBase.getParameter("Connection", "type"), out value);
				connectionSettings.connectionType = (Communication.ConnectionType)value;
				connectionSettings.onAlarmConnection = DataBase.getParameter("Connection", "onAlarmConnection") == "1";
				connectionSettings.ROUTER_ADDRESS = DataBase.getParameter("Connection", "StaticRouterIP");
				int.TryParse(DataBase.getParameter("Connection", "StaticRouterPort"), out connectionSettings.ROUTER_PORT);
				int.TryParse(DataBase.getParameter("Connection", "PCPortNumber"), out connectionSettings.pcPort);
				int.TryParse(DataBase.getParameter("Connection", "WebPortNumber"), out connectionSettings.webPort);
			}
			catch (Exception ex)
			{
				MyConsoleWriteLine(ex.Message);
				if (showError)
					MessageBox.Show(Main_Language.Messages.databaseReadError, AppName);
				return false;
			}
			if (restart && communication != null)
				communication.startCommunication();
			return true;
		}

		public static bool loadEmailSettings()
		{
			if (Sent_Main.S_Email_SMS == null)
				return false;
			Sent_Main.S_Email_SMS.LoadEmailSettings();
			return true;
		}

		public static bool loadRegistrationSettings()
		{
			registrationSettings.machineId = DataBase.getMachineId();
			return true;
		}

		/// <summary>
		/// Gives the form the program's icon. Under Mono a modal dialog that ends by hiding itself
		/// leaves the windows it disabled disabled, so once it hides and no other dialog is shown
		/// they are enabled again.
		/// </summary>
		public static void setFormStyle(Form form)
		{
			if (IconImg != null)
				form.Icon = IconImg;
			form.VisibleChanged += delegate
			{
				if (form.Visible || !form.IsHandleCreated)
					return;
				form.BeginInvoke((MethodInvoker)delegate
				{
					foreach (Form open in Application.OpenForms)
						if (open.Modal && open.Visible)
							return;
					foreach (Form open in Application.OpenForms)
						if (open.Visible && !open.Enabled)
							open.Enabled = true;
				});
			};
		}

		/// <summary>
		/// The row whose second column (the name) holds value, or -1.
		/// </summary>
		public static int ExistsInGrid(DataGridView grid, string value)
		{
			for (int i = 0; i < grid.RowCount; i++)
			{
				object cell = grid[1, i].Value;
				if (cell != null && cell.ToString() == value)
					return i;
			}
			return -1;
		}
	}
}

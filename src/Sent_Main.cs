/*
 * Main window of a multi-camera video application. The constructor calls start, which builds the
 * controls and then calls Sent_Start. Sent_Start exits if another instance is running, then
 * prepares the database, language strings, log viewer, recordings form, capture hardware
 * (initCards), other forms, settings, sound and the saved grid layout. start then finishes with
 * menus, alarm state, the DIO and login threads, NVE serial setup, the watchdog, and the LED and
 * performance threads. The secondary forms and hardware tables are held in static fields so any
 * code can reach them through Sent_Main. initCards drives the capture library in a fixed order and
 * ends the process if any step set invalidCards; the Checks region holds small static string and
 * grid helpers.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Management;
using Microsoft.DirectX.AudioVideoPlayback;




namespace MainExe
{
    public partial class Sent_Main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Win32 hit-test, menu-flag and window-message values in the form the user32 API expects;
        /// the MF_* flags are combined with MF_BYCOMMAND when passed to EnableMenuItem.
        /// </summary>
        private const int HTCAPTION = 0x2;
        private const int MF_BYCOMMAND = 0x0;
        private const int MF_ENABLED = 0x0;
        private const int MF_GRAYED = 0x1;
        private const int MF_DISABLED = 0x2;
        private const int SC_MOVE = 0xF010;
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int WM_SYSCOMMAND = 0x112;
        private const int WM_INITMENUPOPUP = 0x117;
        public const uint MSG_BOX_TIME_OUT = 10000u;

        #region Properties
        private bool reset_Flag = false;
        /// <summary>
        /// Sends a motion-type reset to each of the three detection forms that exists. A field that
        /// is still null is skipped, so this can be called before those forms are created.
        /// </summary>
        public static void ResetMotionType()
        {
            if (Sent_Main.S_DetectionAreas != null)
            {
                Sent_Main.S_DetectionAreas.ResetMotionType();
            }
            if (Sent_Main.S_DetectionObj != null)
            {
                Sent_Main.S_DetectionObj.ResetMotionType();
            }
            if (Sent_Main.S_DetectionTrk != null)
            {
                Sent_Main.S_DetectionTrk.ResetMotionType();
            }
        }
        /// <summary>
        /// Set to true as the very last step of start before Show, after every worker thread has
        /// been launched.
        /// </summary>
        public bool AskUpdateDisplayFlag;
        private int AliveTimeID_Leds;
        private int AliveTimeID_Perf;
        private static Thread Leds_Thread;
        private static Thread Perf_Thread;

        /// <summary>
        /// Asks WMI for every network adapter configuration and returns the MacAddress of the first
        /// one whose IPEnabled is true, with the colons removed. For example, 00:1A:2B:3C:4D:5E
        /// becomes 001A2B3C4D5E. If no adapter is IP-enabled, it returns an empty string.
        /// </summary>
        public string GetMACAddress()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddressStr = string.Empty;
            foreach (ManagementObject mo in moc)
            {
                // Once a MAC has been taken, later adapters are only disposed and never replace
                // it, so the first IP-enabled adapter in enumeration order wins.
                if (MACAddressStr == string.Empty)
                {
                    if ((bool)mo["IPEnabled"])
                    {
                        MACAddressStr = mo["MacAddress"].ToString();
                    }
                }
                mo.Dispose(); // To release resources
            }
            return MACAddressStr.Replace(":", "");
        }

        public string MAC_ADDRESS;
        public Video AuxVideo;
        private System.Threading.Thread CreateAviFileThread;
        public bool[] DetectionObjReportPic_Visible;
        public PictureBox[] DetectionObjReportPic;

        private object stateLock = new object();

        static public CaptureCards.BoardInfo[] InstalledBoardInfo;

        public Process digitalVideoPlayer;
        public Process onScreenKeyBoard;

        public static DIOinfo[] InstalledDIO;
        public static ArrayList Relation;

        public static DI_Module[] InstalledDI;
        public static DO_Module[] InstalledDO;

        public static int realInput;
        public static int realOutput;

        public static string[] RecipientsEmailAdresses;
        public static string[] RecipientsSMSAdresses;

        public static VideoPlayer_Form S_VideoPlayer;
        public static ClientList_Form S_Client_List;
        public static TeleAss_Form S_TeleAss;
        public static Relations_Form S_Relations;
        public static DetectionAreas_Form S_DetectionAreas;
        public static DetectionObj_Form S_DetectionObj;
        public static DetectionTrk_Form S_DetectionTrk;

        public static PrivacyAreas_Form S_PrivacyAreas;
        public static Settings_Users_Form S_Settings_Users;
        public static Settings_Registration_Form S_Settings_Registration;
        public static Email_SMS_Form S_Email_SMS;
        public static Settings_Internet_Form S_Internet;
        public static Settings_Video_Audio_Form S_Settings_Video;
        public static Recordings_Form S_Recordings;

        public static Controller_Form S_Controller;

        public static SmartDomeKeyboard_Form S_SmartKeyboard;
        public static BuyForm S_BuyForm;


        public static LogIN_Form S_LogIN;
        public static LogView_Form S_LogViewer;
        public static Ext_Video_Form S_EXT_Video;
        public static Settings_OS_Form S_Settings_OS;
        public static DIO_Settings_Form S_DIO_Settings;
        public static Credits_Sent_Form S_Credits_Sent;
        private int back_height;
        private int back_width;

        private static int[] NumCameras;
        private static int MaxCameras;
        public ArrayList ClientListArray = new ArrayList();
        public ArrayList ClientListFilteredArray = new ArrayList();
        /// <summary>
        /// Grid dimensions start at 2 by 2. Sent_Start replaces them only when the saved X, Y and
        /// display-mode values are all present and positive.
        /// </summary>
        private int X_Sectors = 2;
        private int Y_Sectors = 2;

        public BG_Sector[] Sector;
        private int X_SourcePos;
        private int Y_SourcePos;

        private int oldX_SourcePos;
        private int oldY_SourcePos;
        private int oldSectorPosX = -1;
        private int oldSectorPosY = -1;
        private int newSectorPosX = -1;
        private int newSectorPosY = -1;
        private int lastCamSelected;

        public System.Windows.Forms.Label[] camLabel;
        public System.Windows.Forms.Label[] recPicLabel;
        public System.Windows.Forms.Label[] motPicLabel;
        public System.Windows.Forms.Label[] ftpPicLabel;
        public System.Windows.Forms.Label[] audPicLabel;
        public System.Windows.Forms.Label[] smsPicLabel;

        public static IntPtr CamHandle;
        public static bool isAvailableAudio;

        public string setInstantStatusSTR = "";

        /// <summary>
        /// LoadAlarmState sets this to 1 only for a stored "1", and to 0 otherwise. 1 selects the
        /// AlarmON image and caption for the alarm drop-down, and 0 selects AlarmOFF. It starts at
        /// 1 until the database is read.
        /// </summary>
        public byte AlarmState = 1;
        /// <summary>
        /// Tick count taken when the form object is constructed. Environment.TickCount is a signed
        /// millisecond counter that wraps after about 24.9 days.
        /// </summary>
        public int AlarmStateTime = Environment.TickCount;

        private ArrayList Strings;

        private Random rnd = new Random();

        /// <summary>
        /// Native user32 call that enables or greys a menu item, chosen by command id or position
        /// according to the MF_* flags passed in uEnable.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int EnableMenuItem(IntPtr hMenu, int uIDEnableItem, int uEnable);

        private Bitmap myBMP;

        private bool flagSetDisplay;
        #endregion
        #region Designer
        private System.ComponentModel.IContainer components;
        private MenuStrip Menu_Application;
        private ToolStripMenuItem Menu_Tools;
        private ToolStripMenuItem Menu_Help;
        private ToolStrip Menu_Languages;
        private ToolStripLabel logoToolStrip;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem SubMenu_Help;
        private ToolStripMenuItem SubMenu_About;
        private ToolStripDropDownButton ContMenu_Language;
        private ToolStripMenuItem ContMenu_Italiano;
        private ToolStripMenuItem ContMenu_English;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem ContMenu_Francais;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem SubMenu_Keyboard;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripDropDownButton ContMenu_Alarm;
        private ToolStripMenuItem ContMenu_AlarmOFF;
        private ToolStripMenuItem ContMenu_AlarmON;
        private PictureBox backPicture;
        public PictureBox camPicture;
        private ToolStripMenuItem Menu_DisplayMode;
        private ToolStripMenuItem SubMenu_x1;
        private ToolStripMenuItem SubMenu_x4;
        private ToolStripMenuItem SubMenu_x6;
        private ToolStripMenuItem SubMenu_x8;
        private ToolStripMenuItem SubMenu_x9;
        private ToolStripMenuItem SubMenu_x13;
        private ToolStripMenuItem SubMenu_x16;
        private ToolStripMenuItem SubMenu_x17;
        private ToolStripMenuItem SubMenu_x25;
        private ToolStripMenuItem SubMenu_x33;
        private ToolStripMenuItem SubMenu_x36;
        private ToolStripMenuItem SubMenu_WideScreen;
        private ToolStripMenuItem SubMenu_wide3x2;
        private ToolStripMenuItem SubMenu_wide4x3;
        private ToolStripMenuItem SubMenu_wide6x4;
        private ToolStripMenuItem SubMenu_wide7x5;
        private ListBox cameraList;
        private ToolStripMenuItem SubMenu_Registration;
        private ToolStripMenuItem Menu_Settings;
        private ToolStripMenuItem SubMenu_Detection;
        private ToolStripMenuItem SubMenu_DetectionAreas;
        private ToolStripMenuItem SubMenu_DetectionObject;
        private ToolStripMenuItem SubMenu_PrivacyMask;
        private ToolStripMenuItem SubMenu_System;
        private ToolStripMenuItem SubMenu_Preferences;
        private ToolStripMenuItem SubMenu_DIO_Settings;
        private ToolStripMenuItem SubMenu_Video_Audio;
        private ToolStripMenuItem SubMenu_Ext_Video_settings;
        private ToolStripMenuItem SubMenu_Internet_Settings;
        private ToolStripMenuItem SubMenu_OSOptions;
        private ToolStripMenuItem SubMenu_Users;
        private ToolStripMenuItem SubMenu_EmailSMS;
        private ToolStripMenuItem SubMenu_Recordings;
        private ToolStripMenuItem SubMenu_Relations;
        private ToolStripLabel ConnectedState_Label;
        private ToolStripMenuItem ContMenu_Video_Audio;
        private ToolStripMenuItem ContMenu_LogOut;
        private ToolStripMenuItem ContMenu_LogIn;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripDropDownButton ContMenu_Users_Conn;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripLabel InstantStatus;
        private ToolStripMenuItem SubMenu_LogViewer;
        private ToolStripMenuItem ContMenu_Smart_Key;
        private ToolStripMenuItem ContMenu_Espanol;
        private ProgressBar PerformanceBar;
        public ToolStripMenuItem ContMenu_Keyboard;
        public ContextMenuStrip ContMenu_Start;
        private ToolStripMenuItem SubMenu_DomePTZ;
        private ToolStripMenuItem SubMenu_DVP;
        private PictureBox DetectPic;
        private ToolStripMenuItem trackToolStripMenuItem;
        private ToolStripMenuItem exportSettingsToolStripMenuItem;
        private ToolStripMenuItem importSettingsToolStripMenuItem;
        private ToolStripMenuItem SubMenu_ClientList;
        public PictureBox AuxVideoPic;
        #endregion
        #region Main
        /// <summary>
        /// Always calls start with instance checking on. That builds the designer controls and ends
        /// the process if another copy of the application is already running.
        /// </summary>
        public Sent_Main()
        {
            start(true);
        }

        /// <summary>
        /// Brings the window up in a fixed order. It runs the optional control build, styling and
        /// Sent_Start (hardware and forms), then menus, alarm state, the interface lock, the DIO
        /// and login threads, serial setup, the watchdog, and the LED and performance threads, and
        /// finally shows the form. With check_instance false, the controls must already exist and a
        /// duplicate instance does not stop startup.
        /// </summary>
        public void start(bool check_instance)
        {
            // Logs the MAC of the first IP-enabled adapter; the logged value is empty when none
            // qualifies.
            Main_Parent.MyConsoleWriteLine(GetMACAddress());

            if (check_instance)
            {
                // The controls are built only when check_instance is true. With false, the lines
                // below dereference backPicture, Menu_Application and Menu_Languages, so those
                // controls must already exist.
                InitializeComponent();
            }

            Text = Main_Parent.AppName;
            backPicture.BackColor = Main_Parent.MainColor_BackCamScreen;

            Menu_Application.BackgroundImage = Main_Parent.BckImg;
            Menu_Application.BackgroundImageLayout = ImageLayout.Stretch;

            Menu_Languages.BackgroundImage = Main_Parent.BckImg;
            Menu_Languages.BackgroundImageLayout = ImageLayout.Stretch;

            Icon = Main_Parent.IconImg;

            // Must come after the controls exist, because it reads camPicture.Handle. It also runs
            // initForms before the calls below use the static S_DIO_Settings and S_LogIN, so those
            // fields must be set by then.
            Sent_Start(check_instance);

            // Raised only after Sent_Start returns, so code reading this flag sees it only once
            // hardware, forms and settings have been prepared.
            Main_Parent.isFormLoaded = true;

            BuildMenuPrivileges();

            LoadDataStructures();

            LockInterface();

            S_DIO_Settings.DIDO_Handle_Thread_Start();

            updateDisplayMode();

            S_LogIN.LogIN_Thread_Start();

            // Every installed board whose model id is exactly BOARD_SERIES_NVE gets its serial
            // line set to the PTZ baud rate. NumCards bounds the InstalledBoardInfo index.
            for (int jj = 0; jj < NumCards; jj++)
            {
                if (InstalledBoardInfo[jj].modelId == "BOARD_SERIES_NVE")
                {
                    CaptureCards.SetupSerialNVE(jj, PTZ.baudRate);
                }
            }

            TotPerformanceIndex = 100;
            setMenuColor();

            // autoResetCheck chooses between arming the watchdog with WATCH_DOG_TIME_SECS and
            // passing -1. initCards passes -1 during hardware setup, so the value chosen here
            // takes effect only after initialisation has finished.
            if (autoResetCheck)
            {
                CaptureCards.SetWatchdog(Main_Parent.WATCH_DOG_TIME_SECS);
            }
            else
            {
                CaptureCards.SetWatchdog(-1);
            }

            CaptureCards.UpdateWatchdog();

            // The start time is taken after all setup, so it does not include the time spent
            // initialising cards and forms.
            Main_Parent.StartAppTime = Environment.TickCount;
            Main_Parent.BlackOutTime = 5000;

            // The LED and performance threads are started last, once the watchdog, start time and
            // blackout value are in place.
            Leds_Thread_Start();

            Perf_Thread_Start();

            AskUpdateDisplayFlag = true;

            Show();
        }
        #endregion
        #region Function
        /// <summary>
        /// Reads the stored alarm state first, then syncs the language drop-down caption. start
        /// calls this after BuildMenuPrivileges.
        /// </summary>
        public void LoadDataStructures()
        {
            LoadAlarmState();
            SetLanguageLabel();
        }

        /// <summary>
        /// Copies the caption of the menu item for the current language onto the language
        /// drop-down. A language other than the four checked leaves the caption unchanged.
        /// </summary>
        public void SetLanguageLabel()
        {
            if (Main_Parent.Main_Language.CurrentLanguage == Language.Languages.English)
                ContMenu_Language.Text = ContMenu_English.Text;
            if (Main_Parent.Main_Language.CurrentLanguage == Language.Languages.Italian)
                ContMenu_Language.Text = ContMenu_Italiano.Text;
            if (Main_Parent.Main_Language.CurrentLanguage == Language.Languages.French)
                ContMenu_Language.Text = ContMenu_Francais.Text;
            if (Main_Parent.Main_Language.CurrentLanguage == Language.Languages.Spanish)
                ContMenu_Language.Text = ContMenu_Espanol.Text;
        }

        /// <summary>
        /// Re-applies translated strings to this form and to each secondary form held in the static
        /// fields. The client list is refreshed only when AppType is 5. Every other field used here
        /// must already hold a form, or a NullReferenceException is thrown.
        /// </summary>
        public void ReloadLanguages()
        {
            setFormLanguage();
            S_Controller.setFormLanguage();
            S_DetectionAreas.setFormLanguage();
            if (Main_Parent.AppType == 5)
            {
                Sent_Main.S_Client_List.setFormLanguage();
            }
            S_DetectionObj.setFormLanguage();
            S_PrivacyAreas.setFormLanguage();
            S_Settings_Users.setFormLanguage();
            S_Settings_Registration.setFormLanguage();
            S_Email_SMS.setFormLanguage();
            S_Internet.setFormLanguage();
            S_Settings_Video.setFormLanguage();
            S_Recordings.setFormLanguage();
            S_LogIN.setFormLanguage();
            S_LogViewer.setFormLanguage();
            S_EXT_Video.setFormLanguage();
            S_Settings_OS.setFormLanguage();
            S_DIO_Settings.setFormLanguage();
            S_Credits_Sent.setFormLanguage();
            S_Relations.setFormLanguage();
            S_SmartKeyboard.setFormLanguage();
        }
        /// <summary>
        /// Reads AlarmState from the Alarms table. If the read throws, an Alarms table with text
        /// columns [name] and [value] is created and the state defaults to off. Only the exact
        /// string "1" yields 1; any other value, including an empty string, yields 0.
        /// </summary>
        public void LoadAlarmState()
        {
            String alarmStr = "";
            try
            {
                alarmStr = DataBase.getParameter("Alarms", "AlarmState");
            }
            catch
            {
                // Column names and types are parallel arrays, so index 0 pairs [name] with text
                // and index 1 pairs [value] with text.
                string[] f = new string[2];
                string[] t = new string[2];
                f[0] = "[name]";
                f[1] = "[value]";
                t[0] = "text";
                t[1] = "text";
                DataBase.CreateTable("Alarms", f, t, false);
                alarmStr = "0";
            }
            if (alarmStr == "1")
                AlarmState = 1;
            else
                AlarmState = 0;

            // Shows the matching ON or OFF image and caption on the alarm drop-down.
            // setFormLanguage repeats this so the caption follows language changes.
            if (AlarmState == 1)
            {
                ContMenu_Alarm.Image = ContMenu_AlarmON.Image;
                ContMenu_Alarm.Text = ContMenu_AlarmON.Text;
            }
            else
            {
                ContMenu_Alarm.Image = ContMenu_AlarmOFF.Image;
                ContMenu_Alarm.Text = ContMenu_AlarmOFF.Text;
            }
        }

        /// <summary>
        /// Sets right-to-left layout for languages that need it and loads this form's string table
        /// by its Name. It then assigns each menu caption from its StringIndices position, and
        /// finally refreshes the alarm and language drop-downs whose captions depend on those
        /// strings.
        /// </summary>
        public void setFormLanguage()
        {
            if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
            {
                RightToLeft = RightToLeft.Yes;
            }
            else
            {
                RightToLeft = RightToLeft.No;
            }

            // Strings is indexed by StringIndices values. The table loaded for the current
            // language must contain every index used below, or ArrayList throws
            // ArgumentOutOfRangeException.
            Strings = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);
            Menu_DisplayMode.Text = Strings[(int)StringIndices.Menu_DisplayMode].ToString();
            Menu_Settings.Text = Strings[(int)StringIndices.Menu_Settings].ToString();
            Menu_Tools.Text = Strings[(int)StringIndices.Menu_Tools].ToString();
            Menu_Help.Text = Strings[(int)StringIndices.Menu_Help].ToString();

            SubMenu_Detection.Text = Strings[(int)StringIndices.SubMenu_Detection].ToString();
            SubMenu_System.Text = Strings[(int)StringIndices.SubMenu_System].ToString();
            SubMenu_Preferences.Text = Strings[(int)StringIndices.SubMenu_Preferences].ToString();
            SubMenu_Relations.Text = Strings[(int)StringIndices.SubMenu_Relations].ToString();
            SubMenu_DetectionAreas.Text = Strings[(int)StringIndices.SubMenu_DetectionAreas].ToString();
            SubMenu_DetectionObject.Text = Strings[(int)StringIndices.SubMenu_DetectionObject].ToString();
            SubMenu_PrivacyMask.Text = Strings[(int)StringIndices.SubMenu_PrivacyMask].ToString();
            SubMenu_DIO_Settings.Text = Strings[(int)StringIndices.SubMenu_DIO_Settings].ToString();
            SubMenu_Video_Audio.Text = Strings[(int)StringIndices.SubMenu_Video_Audio].ToString();
            SubMenu_Ext_Video_settings.Text = Strings[(int)StringIndices.SubMenu_Ext_Video_settings].ToString();
            SubMenu_Internet_Settings.Text = Strings[(int)StringIndices.SubMenu_Internet_Settings].ToString();
            SubMenu_OSOptions.Text = Strings[(int)StringIndices.SubMenu_OSOptions].ToString();
            SubMenu_Users.Text = Strings[(int)StringIndices.SubMenu_Users].ToString();
            SubMenu_EmailSMS.Text = Strings[(int)StringIndices.SubMenu_EmailSMS].ToString();
            SubMenu_Recordings.Text = Strings[(int)StringIndices.SubMenu_Recordings].ToString();
            SubMenu_DVP.Text = Strings[(int)StringIndices.SubMenu_DVP].ToString();
            SubMenu_Keyboard.Text = Strings[(int)StringIndices.SubMenu_Keyboard].ToString();
            SubMenu_DomePTZ.Text = Strings[(int)StringIndices.SubMenu_DomePTZ].ToString();
            SubMenu_LogViewer.Text = Strings[(int)StringIndices.SubMenu_LogViewer].ToString();
            SubMenu_Help.Text = Strings[(int)StringIndices.SubMenu_Help].ToString();
            SubMenu_About.Text = Strings[(int)StringIndices.SubMenu_About].ToString();
            SubMenu_Registration.Text = Strings[(int)StringIndices.SubMenu_Registration].ToString();

            // These reuse captions assigned just above, so they must stay after the SubMenu
            // assignments.
            ContMenu_Video_Audio.Text = SubMenu_Video_Audio.Text;
            ContMenu_Keyboard.Text = SubMenu_Keyboard.Text;
            ContMenu_LogIn.Text = Strings[(int)StringIndices.LogIN].ToString();
            ContMenu_LogOut.Text = Strings[(int)StringIndices.LogOUT].ToString();
            ContMenu_AlarmOFF.Text = Strings[(int)StringIndices.AlarmOFF].ToString();
            ContMenu_AlarmON.Text = Strings[(int)StringIndices.AlarmON].ToString();
            ContMenu_Users_Conn.Text = Strings[(int)StringIndices.Clients].ToString();
            // The alarm drop-down's text was copied from the AlarmON or AlarmOFF caption that was
            // just replaced, so it is copied again here.
            if (AlarmState == 1)
            {
                ContMenu_Alarm.Image = ContMenu_AlarmON.Image;
                ContMenu_Alarm.Text = ContMenu_AlarmON.Text;
            }
            else
            {
                ContMenu_Alarm.Image = ContMenu_AlarmOFF.Image;
                ContMenu_Alarm.Text = ContMenu_AlarmOFF.Text;
            }

            SetLanguageLabel();
        }

        /// <summary>
        /// Performs the heavy part of startup: duplicate-instance exit, styling, database,
        /// language, images, log viewer, video format, recordings form, capture cards, other forms,
        /// settings, sound, the saved grid layout and StartSystem. Each stage is reported to both
        /// the loading screen and the log.
        /// </summary>
        private void Sent_Start(bool check_instance)
        {
            // When another instance is running, the process exits only if check_instance is true;
            // with false, startup simply continues.
            if (Main_Parent.isApplicationAlreadyRunning())
            {
                if (check_instance)
                {
                    // Application.Exit only asks the message loops to close. Environment.Exit(0)
                    // then ends the process at once with exit code 0.
                    System.Windows.Forms.Application.Exit();
                    Environment.Exit(0);
                }
            }

            Main_Parent.setFormStyle(this);
            Main_Parent.initDB();
            setFormLanguage();

            #region Images_Loading
            logoToolStrip.Image = Main_Parent.LogoApp;

            // DemoString defaults to "DEMO_" and is replaced by the first line of
            // Resources\demo.txt when that file can be read. A missing file, or an empty one
            // (where demoMode[0] is out of range), is caught and logged, and the default stays.
            string[] demoMode = null;
            Services.DemoString = "DEMO_";
            try
            {
                demoMode = File.ReadAllLines(Path.Combine(System.Windows.Forms.Application.StartupPath, "Resources") + "\\demo.txt");
                Services.DemoString = demoMode[0];
            }
            catch (Exception ex)
            {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }

            // The camera-state bitmaps come from an Images subfolder named after AppName, so each
            // application name needs its own set of those files.
            camIco = new Bitmap(Services.getResource("Images\\Icons\\cam2.ico"));
            redOn = new Bitmap(Services.getResource("Images\\Icons\\red_on.bmp"));
            bluOn = new Bitmap(Services.getResource("Images\\Icons\\blu_on.bmp"));
            yelOn = new Bitmap(Services.getResource("Images\\Icons\\yel_on.bmp"));
            audOn = new Bitmap(Services.getResource("Images\\Icons\\aud_on.bmp"));
            smsOn = new Bitmap(Services.getResource("Images\\Icons\\sms_on.bmp"));
            cam_disc = new Bitmap(Services.getResource("Images\\" + Main_Parent.AppName + "\\disconnected.bmp"));
            cam_unkn = new Bitmap(Services.getResource("Images\\" + Main_Parent.AppName + "\\unknown.bmp"));
            cam_hidd = new Bitmap(Services.getResource("Images\\" + Main_Parent.AppName + "\\hidden.bmp"));
            buttonFace= new Bitmap(Services.getResource("Images\\" + Main_Parent.AppName + "\\Button.bmp"));
            #endregion

            // The log viewer is created first and kept hidden so that every later stage can append
            // to the log.
            S_LogViewer = new LogView_Form();
            S_LogViewer.setFormLanguage();

            S_LogViewer.Hide();
            S_LogViewer.AddToLog("**********************************************************");
            Main_Parent.S_Loading.writeInLoading(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.System_Starting].ToString());
            S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.System_Starting].ToString());

            Main_Parent.S_Loading.writeInLoading(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Database_Initialized].ToString());
            S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Database_Initialized].ToString());

            // The video format must be read before initCards, which receives
            // Settings_Video_Audio_Form.VideoFormat.
            Settings_Video_Audio_Form.readVideoFormat();
            // The camPicture window handle is stored statically because initCards passes it to
            // CaptureCards.SetupSystem. This line must therefore precede initCards.
            CamHandle = camPicture.Handle;

            Main_Parent.S_Loading.writeInLoading(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Video_Format_Initialized].ToString());
            S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Video_Format_Initialized].ToString());

            S_Recordings = new Recordings_Form();

            Main_Parent.S_Loading.writeInLoading(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Recordings_Initialized].ToString());
            S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Recordings_Initialized].ToString());

            initCards(Settings_Video_Audio_Form.VideoFormat);

            initForms();

            // The result of initSettings is only stored. A false result does not stop startup
            // here.
            Main_Parent.isInitialized_ = initSettings();

            SoundPlayer.initialize(this);

            // The saved grid is applied only if all three values are non-empty and each parses to
            // a positive number. For example, X=3, Y=2 and mode 6 are applied, while a zero in any
            // of them keeps the 2 by 2 default. int.Parse throws on a non-numeric stored value.
            String str1 = DataBase.getParameter("application", "X_Sectors");
            String str2 = DataBase.getParameter("application", "Y_Sectors");
            String str3 = DataBase.getParameter("application", "DisplayMode_");

            if ((str1 != "") && (str2 != "") && (str3 != ""))
            {
                int X_S = int.Parse(str1);
                int Y_S = int.Parse(str2);
                int d_M = int.Parse(str3);

                if ((X_S > 0) && (Y_S > 0) && (d_M > 0))
                {
                    Sent_Main.DisplayMode_ = d_M;
                    X_Sectors = X_S;
                    Y_Sectors = Y_S;
                }
            }

            // StartSystem runs after the saved grid dimensions and display mode have been
            // restored.
            StartSystem();

            Main_Parent.S_Loading.writeInLoading(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Structures_Initialized].ToString());
            S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Structures_Initialized].ToString());

            Main_Parent.S_Loading.Hide();
            Main_Parent.S_Loading.Refresh();

            // Menu privileges are applied after StartSystem and after the loading screen is
            // hidden.
            setMenuPrivileges();
        }
        #endregion        
        #region Checks
        /// <summary>
        /// Prefixing "0" makes an empty or null string parse as 0 and leaves "42" as 042 = 42.
        /// Anything that still fails returns 0, such as "-5" (which becomes "0-5"), "abc", or a
        /// number too large for Int32.
        /// </summary>
        public static int ToInt(string inString)
        {
            try
            {
                return System.Int32.Parse("0" + inString);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Walks the rows with a candidate starting at 1 and returns the first candidate that is
        /// smaller than the row's id, which is the first gap if the ids in column nField are in
        /// ascending order. For example, ids 1, 2, 4 return 3 at the third row, and ids 1, 2, 3
        /// return 4. Null or empty cells still advance the candidate, and a non-numeric cell makes
        /// Int32.Parse throw.
        /// </summary>
        public static int findFreeID(DataGridView DataGrid, int nField)
        {
            int NewID;

            NewID = 1;
            // RowCount - 1 leaves out the last row, which in a DataGridView that allows adding
            // rows is the empty new-row entry.
            for (int jj = 0; jj < DataGrid.RowCount - 1; jj++)
            {
                if ((DataGrid[nField, jj].Value != null) && (DataGrid[nField, jj].Value.ToString() != ""))
                {
                    if (System.Int32.Parse(DataGrid[nField, jj].Value.ToString()) > NewID)
                    {
                        return NewID;
                    }
                }
                NewID += 1;
            }
            return NewID;
        }

        /// <summary>
        /// Keeps only the ASCII digits 0 to 9 in their original order. For example, "12-a3" gives
        /// "123". Other Unicode digits are dropped, and an empty input gives an empty string.
        /// </summary>
        public static string OnlyNumbers(string inString)
        {
            string TMP;

            TMP = "";
            for (int i = 0; i < inString.Length; i++)
            {
                bool is_Number = false;
                string CHAR = inString.Substring(i, 1);
                if (CHAR == "0") is_Number = true;
                if (CHAR == "1") is_Number = true;
                if (CHAR == "2") is_Number = true;
                if (CHAR == "3") is_Number = true;
                if (CHAR == "4") is_Number = true;
                if (CHAR == "5") is_Number = true;
                if (CHAR == "6") is_Number = true;
                if (CHAR == "7") is_Number = true;
                if (CHAR == "8") is_Number = true;
                if (CHAR == "9") is_Number = true;

                if (is_Number == true)
                {
                    TMP += CHAR;
                }
            }
            return TMP;
        }

        /// <summary>
        /// Accepts only printable ASCII, codes 32 (space) through 126 (~). Tabs, newlines and any
        /// non-ASCII character give false, and an empty string gives true.
        /// </summary>
        public static bool ValidChars(string inString)
        {

            foreach (Char c in inString.ToCharArray())
            {
                //Convert char to its code  

                int b = c;

                //See if code is outside valid char range and return false  

                if ((b < 32) || (b > 126))
                    return false;
            }

            //All chars valid  

            return true;
        }

        /// <summary>
        /// Right-aligns dataSTR into a pattern by appending it and keeping the last
        /// formatSTR.Length characters. For example, ("0000", "42") goes "000042" to "0042". Data
        /// longer than the pattern is cut on the left: ("00", "123") gives "23".
        /// </summary>
        public static string MyFormatString(string formatSTR, string dataSTR)
        {
            string tmp = formatSTR + dataSTR;
            return tmp.Substring(tmp.Length - formatSTR.Length, formatSTR.Length);
        }

        #endregion

        #region Conf

        /// <summary>
        /// Creates the Communication object on Main_Parent, then loads the internet, e-mail and,
        /// for registered software, registration settings. It returns false at the first step that
        /// fails. If the communication object reports it is not initialised, an error box is shown
        /// before returning false.
        /// </summary>
        public bool initSettings()
        {
            Main_Parent.communication = new Communication();

            bool retval = Main_Parent.loadInternetConnectionSettings(false, false);
            if (!retval)
            {
                return false;
            }

            retval = Main_Parent.loadEmailSettings();
            if (!retval)
            {
                return false;
            }

            if (!Main_Parent.communication.getInitialized())
            {
                System.Windows.Forms.MessageBox.Show(Main_Parent.Main_Language.Messages.errInitCommunication + "\n" + Main_Parent.Main_Language.Messages.appInitFailed, Main_Parent.Main_Language.Messages.applicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, Main_Parent.Main_Language.MyMsgBoxOptions());
                return false;
            }

            // Registration settings are loaded only for registered software; an unregistered
            // install goes straight to returning true.
            if (Main_Parent.isSoftwareRegistered())
            {
                retval = Main_Parent.loadRegistrationSettings();
                if (!retval)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// For each USB device the capture library reports, reads its USB#i_Active setting and
        /// passes that number as the device status. A null, blank or non-numeric value becomes 0.
        /// </summary>
        private static void InitUSBUnits()
        {
            CaptureCards.USB_DEVICE_INFO T;

            int NUM = CaptureCards.GetUSBDevicesNum();
            for (int i = 0; i < NUM; i++)
            {
                CaptureCards.GetUSBDeviceInfo(i, out T);

                string AA = DataBase.getParameter("VideoAudioSettings", "USB#" + i + "_Active");
                if (AA == null ||AA.Trim() =="")
                {
                    AA = "0";
                }

                int Active = 0;
                if (!Int32.TryParse(AA, out Active))
                {
                    Active = 0;
                }

                CaptureCards.SetUSBDeviceStatus(i, Active);
            }
        }

        /// <summary>
        /// Reads the NVE_TOT# count and, for each index, adds the unit at Addr:Port with the
        /// machine id and password. Entries missing either value are skipped. A non-numeric or
        /// non-positive count adds nothing.
        /// </summary>
        public static void initNVEUnits(int VideoFormat, string machineID, string machinePWD)
        {

            string NUM = DataBase.getParameter("VideoAudioSettings", "NVE_TOT#");
            int NN = 0;
            int ret = 0;

            if (Int32.TryParse(NUM, out NN))
            {
                if (NN > 0)
                {
                    for (int i = 0; i < NN; i++)
                    {
                        string Addr = DataBase.getParameter("VideoAudioSettings", "NVE_#" + i + "_Addr");
                        string Port = DataBase.getParameter("VideoAudioSettings", "NVE_#" + i + "_Port");
                        if (Port != "" && Addr != "")
                        {
                            ret = CaptureCards.SetupAddNVE(Addr + ":" + Port, machineID, machinePWD, VideoFormat);
                            // A negative result only shows a not-found box. A zero result sets
                            // invalidCards, which makes initCards end the process at its final
                            // check.
                            if (ret < 0)
                            {
                                System.Windows.Forms.MessageBox.Show("NVE not Found @:" + Addr + ":" + Port);
                            }
                            // The |= keeps the flag set once any earlier step has set it; a later
                            // success does not clear it.
                            invalidCards |= (ret == 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads an icon, flips it top to bottom (Rotate180FlipX is a vertical flip), locks its
        /// pixels, and hands the raw buffer with its size and the icon id to the capture library.
        /// It then unlocks and disposes the bitmap. The Scan0 pointer is valid only while the bits
        /// are locked.
        /// </summary>
        private static void setCamIcons(string iconName, CaptureCards.IconIds iconId)
        {
            Bitmap MyBMP = new Bitmap(Services.getResource(iconName));
            MyBMP.RotateFlip(RotateFlipType.Rotate180FlipX);
            BitmapData bmd = MyBMP.LockBits(new Rectangle(0, 0, MyBMP.Width, MyBMP.Height), ImageLockMode.ReadOnly, MyBMP.PixelFormat);
            CaptureCards.SetCameraIcon((int)iconId, MyBMP.Width, MyBMP.Height, bmd.Scan0);
            MyBMP.UnlockBits(bmd);
            MyBMP.Dispose();
        }

        /// <summary>
        /// Initialises the webcam controller. When firstUSB is zero or more, it marks each camera
        /// up to MaxCamerasFun that reports being a USB camera with isSellavex and isUSB. Otherwise
        /// it only logs a message.
        /// </summary>
        public static void InitSellavexUSB()
        {
            WebcamController.initialize();

            if (firstUSB > -1)
            {
                for (int k = 0; k < Main_Parent.MaxCamerasFun; k++)
                {
                    if (Main_Parent.Cameras[k].isUSBCamera())
                    {
                        Main_Parent.Cameras[k].isSellavex = true;
                        Main_Parent.Cameras[k].isUSB = true;
                    }
                }
            }
            else
            {
                Main_Parent.MyConsoleWriteLine("No Camera to control!");
            }
        }

        /// <summary>
        /// Drives the capture library in a fixed order: USB units, system setup, state icons, grid,
        /// virtual or network units, board properties, webcams, camera attributes and the icon
        /// background. It ends the whole process with an error box if any step set invalidCards.
        /// </summary>
        public static void initCards(int VideoFormat)
        {
            int VEExec;

            // invalidCards is cleared here, so the check at the end of initCards sees what this
            // start's steps set.
            invalidCards = false;
            InitUSBUnits();

            {
                VEExec = 0;

                int max_payload_size = 0;

                // max_payload_size becomes 1 when VersionLimit exceeds 25 and is 0 otherwise;
                // SetupSystem receives it.
                if (Main_Parent.VersionLimit > 25)
                {
                    max_payload_size = 1;
                }

                // Prefixing "0" makes an empty setting parse as 0 ("02" parses as 2). Only an
                // AutoStart value of exactly 2 adds a wait of 5000 * 4 = 20000 ms, which is 20
                // seconds, before the system setup.
                string chk = "0" + DataBase.getParameter("Settings_OS", "AutoStart");
                int to = 0;
                if (!Int32.TryParse(chk, out to))
                {
                    to = 0;
                }
                if (to == 2)
                {
                    Thread.Sleep(5000 * 4);
                }


                // Uses the camPicture handle that Sent_Start stored; a 0 result marks the cards as
                // invalid.
                VEExec = CaptureCards.SetupSystem(Sent_Main.CamHandle, VideoFormat, max_payload_size);

                // The watchdog gets -1 during setup; start applies the configured value once
                // initialisation is complete.
                CaptureCards.SetWatchdog(-1);

                invalidCards |= (VEExec == 0);
            }

            //set camera icons
            string iconName = "Images\\" + Main_Parent.AppName + "\\disconnected.bmp";
            // Registers the disconnected, unknown and hidden images for the capture library's
            // camera states. These are the same files Sent_Start loads as cam_disc, cam_unkn and
            // cam_hidd.
            setCamIcons(iconName, CaptureCards.IconIds.Disconnected);

            iconName = "Images\\" + Main_Parent.AppName + "\\unknown.bmp";
            setCamIcons(iconName, CaptureCards.IconIds.Unknown);

            iconName = "Images\\" + Main_Parent.AppName + "\\hidden.bmp";
            setCamIcons(iconName, CaptureCards.IconIds.Hidden);

            string MachineID = DataBase.getMachineId();
            string password = DataBase.getPasswordAndKey();

            // The grid colour 0xC0C0C0 is RGB 192, 192, 192, a light grey, and the line width
            // comes from BorderWidth.
            VEExec = CaptureCards.SetGrid(BorderWidth, 0xC0C0C0);

            // AppType 5 adds a virtual unit in place of network units, so stored NVE entries are
            // not read in that mode.
            if (Main_Parent.AppType == 5)
            {
                CaptureCards.SetupAddVIRT(16, 32, 32, 0);
            }
            else
            {
                initNVEUnits(VideoFormat, MachineID, password);
            }

            SetBoardProperties();

            InitSellavexUSB();

            updateCameraAttributes();

            // Packs the background colour as 0xRRGGBB. For example, R=16, G=32, B=48 gives
            // 0x102030.
            int BackColor = Main_Parent.MainColor_BackCamScreen.R << 16 | Main_Parent.MainColor_BackCamScreen.G << 8 | Main_Parent.MainColor_BackCamScreen.B;
            CaptureCards.SetCameraIconBackground(BackColor);

            // If any step set invalidCards, the loading screen is hidden and repainted and pending
            // events are processed. The error box is then shown and the process exits with code 0.
            if (invalidCards == true)
            {
                Main_Parent.S_Loading.Hide();
                Main_Parent.S_Loading.Refresh();
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.MessageBox.Show(Main_Parent.Main_Language.Messages.invalidCardsFound + "\n" + Main_Parent.Main_Language.Messages.appInitFailed, Main_Parent.AppName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, Main_Parent.Main_Language.MyMsgBoxOptions());
                System.Windows.Forms.Application.Exit();
                System.Environment.Exit(0);
            }
        }
        #endregion
    }
}

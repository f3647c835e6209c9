/*
 * Holds the main form's shared static state: lock objects, two fixed 500-slot thread arrays,
 * volatile exit and alive flags with periods for two worker threads, millisecond baselines taken
 * from Environment.TickCount, cached images, and value structs for privileges, background sectors,
 * client records, digital I/O counts and relations. An enum lists string indices for the interface
 * text.
 */
namespace MainExe
{
	using System;
	using System.Drawing;
	using System.Text.RegularExpressions;


	public partial class Sent_Main : System.Windows.Forms.Form
	{
		static Object ThreadListLock = new Object();
		public static Object InterfaceLock = new Object();

		/// <summary>
		/// Both arrays have exactly 500 slots, so any index above 499 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static int[] threadID = new int[500];
		public static int[] threadTime = new int[500];

		static bool showedServerNeeded = false;
		static bool showedDaysElapsed = false;
		//Leds_Thread_ Thread Exit flag	
		static volatile private bool Leds_Thread_Exit = false;
		//Leds_Thread_ Thread Alive flag
		static volatile private bool Leds_Thread_Alive = false;
		//Thread period
		static private int Leds_Thread_PERIOD = 500;

		//Perf_Thread_ Thread Exit flag	
		static volatile private bool Perf_Thread_Exit = false;
		//Perf_Thread_ Thread Alive flag
		static volatile private bool Perf_Thread_Alive = false;
		//Thread period
		static private int Perf_Thread_PERIOD = 100;


		public static int currentCameraShowed = 0;

		public struct PrivilegeToken
		{
			public String ID;
			public String Description;
			/// <summary>
			/// Only Description is returned, so anything that shows this struct through ToString,
			/// such as a default list box entry, shows the description and never the ID.
			/// </summary>
			public override string ToString()
			{
				return Description;
			}
		}

		/// <summary>
		/// This is a value type, so assigning it copies every field; setting visible on a copy
		/// leaves the stored sector unchanged.
		/// </summary>
		public struct BG_Sector
		{
			public int width;
			public int height;
			public int camera;
			public int X;
			public int Y;
			public bool visible;
		}

		public static bool invalidCards = false;

		// Password requirements (letters, numbers, space, underscore, comma and dot; 6 to 32 characters)



		public static readonly Regex passwordRegex = new Regex(@"^([\x20\x30-\x39\x41-\x5A\x5F\x61-\x7A\x2C\x2E]){6,32}$");

		public static bool autoResetCheck = false;
		public static bool shutdownOnExitCheck = false;
		public static bool lockInterfaceCheck = false;
		public static bool Moveable = false;
		public static bool RecordingHandlingFlag = false;



		public static int BorderWidth = 2;

		private static int CHECKUPDATES = 4320000;

		private static int MINIMUM_TIME_DISK_CHECK = 10000;  //  10 seconds
		private static int MINIMUM_TIME_LOG_TRASH = 5000;  //  5 seconds
		private static int MINIMUM_TIME_CREATE_AVI = 60000;  //  1 minute

		/// <summary>
		/// Environment.TickCount wraps to negative after about 24.9 days, but unchecked int
		/// subtraction of two tick values still yields the correct elapsed milliseconds.
		/// </summary>
		private static int exTimeObjectReport = Environment.TickCount;
		private static int exTimeLogTrash = Environment.TickCount;
		private static int exTimeDiskCheck = Environment.TickCount;
		/// <summary>
		/// Starting the baseline one full interval in the past means TickCount minus this value
		/// already equals 60000 at load; for example, a TickCount of 100000 gives a baseline of
		/// 40000.
		/// </summary>
		private static int exTimeCreateAvi = Environment.TickCount - MINIMUM_TIME_CREATE_AVI;
		private static int exTimeCheckUpdate = Environment.TickCount - CHECKUPDATES;
		/// <summary>
		/// The index starts at 100.0f before any measurement is taken.
		/// </summary>
		private static float TotPerformanceIndex = 100.0f;
		private static int ExPerformanceTimer = 0;

		private static int firstCameraFactor = 1;

		// DISPLAY MODE
		public static int DisplayMode_ = 4;
		/// <summary>
		/// It starts at 0 while DisplayMode_ starts at 4, so the two values differ from the outset.
		/// </summary>
		public static int exDisplayMode_ = 0;


		//SYSTEM AND GRAPHIC ITEM
		public static int NumCards = 0;
		public static int firstUSB = 0;
		public static int firstVIRT = 0;
		public static int firstAvail = 0;
		public static int lastUSB = 0;
		public static int lastVIRT = 0;

		public static Bitmap camIco = null;
		public static Image redOn = null;
		public static Image bluOn = null;
		public static Image yelOn = null;
		public static Image audOn = null;
		public static Image smsOn = null;
		public static Image buttonFace = null;

		public static Bitmap cam_disc = null;
		public static Bitmap cam_unkn = null;
		public static Bitmap cam_hidd = null;

		public static object lockCamDisc = new object();

		/// <summary>
		/// Every field is a string, so a default-constructed ClientItem has null in all of them,
		/// RegDate included, and callers must handle null rather than empty text.
		/// </summary>
		public struct ClientItem
		{
			public string ID;
			public string FirstName;
			public string LastName;
			public string State;
			public string City;
			public string Street;
			public string ZipCode;
			public string Email;
			public string Phone_01;
			public string Phone_02;
			public string Notes;
			public string BoxCode;
			public string Product;
			public string MachineID;
			public string MachinePWD;
			public string RegDate;
		}

		/// <summary>
		/// ClientData is embedded by value, so copying this struct also copies the whole client
		/// record.
		/// </summary>
		public struct ClientItemComplete
		{
			public ClientItem ClientData;
			public string NameVersion;
			public string Status;
			public string DateTime;
		}

		public struct DIOinfo
		{
			public int realDI;
			public int realDO;
			public int maxDI;
			public int maxDO;
		}

		public struct Relations
		{
			public string Name;
			public string Options;
			/// <summary>
			/// Volatile applies only to reading and writing the string reference; copying the
			/// struct still copies the field like any other field.
			/// </summary>
			public volatile string Elements;
		}

		#region Controls

		#region Text Properties

		/// <summary>
		/// Members take the values 0, 1, 2 and so on in declaration order, so Title is 0; inserting
		/// a member shifts the index of every member after it.
		/// </summary>
		private enum StringIndices
		{
			Title,
			Menu_DisplayMode,
			Menu_Settings,
			Menu_Tools,
			Menu_Help,
			SubMenu_Detection,
			SubMenu_System,
			SubMenu_Preferences,
			SubMenu_Relations,
			SubMenu_DetectionAreas,
			SubMenu_DetectionObject,
			SubMenu_PrivacyMask,
			SubMenu_DIO_Settings,
			SubMenu_Video_Audio,
			SubMenu_Ext_Video_settings,
			SubMenu_Internet_Settings,
			SubMenu_OSOptions,
			SubMenu_Users,
			SubMenu_EmailSMS,
			SubMenu_Recordings,
			SubMenu_DVP,
			SubMenu_Keyboard,
			SubMenu_DomePTZ,
			SubMenu_LogViewer,
			SubMenu_Help,
			SubMenu_About,
			SubMenu_Registration,
			LogIN,
			LogOUT,
			AlarmON,
			AlarmOFF,
			None,
			Clients,
			Connected,
			NotConnected,
			Empty_4,
			Empty_5,
			Empty_6,
			Empty_7,
			Languages,
			English,
			Italiano,
			Francais
		};
		#endregion
		#endregion
	}
}

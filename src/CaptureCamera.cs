using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections;

namespace MainExe
{
	/// <summary>
	/// Classe responsável por efetuar a captura dos videos
	/// </summary>
	/// 
	public class CaptureCamera
	{
		#region Variables

		public string Title;			//Name of the Camera
		public int Sector;				//Sector where the camera is to be seen
		public int Brightness;			//Brightness of the Camera
		public int Contrast;			//Contrast of the Camera
		public int Address;

		public int AudioGain;
		public int Resolution;			//Resolucao do video: 176 x 144,320 x 240 ou 640 x 480
		public int RecQuality;			// Qualidade do Video no Arquivo
		public int DateRec;				//1: grava a data; 2: grava a data e a hora
		public long Ftp_Time = 0;

		public bool ParticlesFilter;	// faz o filtro de particulas
		public bool Hidden;				// escondida?

		public int boardIndex;   //used only for the log

		public bool ExtVideoEnable;//enable storing of external videos
		public int ExtVideoTime;//how far a camera is running after motion
		public bool ExtVideoOnAlarm;//true - external video will be stored both one alarm and in idle modes
		public int ExtVideoOnAlarmTime;//if ExtVideoOnAlarm is true

		public int Width;
		public int Height;

		public bool isRecording;
		public bool isRecordingFTP;
		public bool isMotionDet;
		public bool isObjectDet;
		public bool isAudCapturing;
		public bool isInRecPlaying;
		public int isCameraConnected;      // 1: connected   0: not connected   -1: disabled


		// Speed Dome Variabels
		public int LastTrackPreset;
		public PTZ.Preset[] CamPreset;
		public int TrackPresetTime = Environment.TickCount;

		public int PresetsLoopCount = 0;
		public bool PresetsLoopFlag;
		public int PresetsLoopTime = 1;
		public int loopIndex;
		public PTZ.Pattern[] CamPattern;
		public PTZ.AutoScan[] CamAutoScan;
		public PTZ.Tour[] CamTour;

		public bool isInitialized;

		public int cameraIndex;   // camera para teleassist/teleview

		public int Frame_4_Motion_PERIOD = 1000;

		public struct AreaSensStruct
		{
			public int x1;
			public int y1;
			public int x2;
			public int y2;
			public int smin;
			public int smax;
			public Int64 wayflag;
		}

		public struct AreaGroupStruct
		{
			public ArrayList Area;
			public int Ordered;
		}

		public struct AreaCamsStruct
		{
			public ArrayList AreaGroups;
		}
		public AreaCamsStruct CamAreaSens;
		public AreaCamsStruct CamAreaPriv;

		public struct ObjGroupStruct
		{
			public ArrayList Area;
			public int Period;
			public int Sensibility;
		}

		public struct ObjCamsStruct
		{
			public ArrayList ObjGroups;
		}
		public ObjCamsStruct CamObjDetect;

		public struct PrivAreaStruct
		{
			public ArrayList AreaGroups;
		}

		public enum IdProtocol : int
		{
			NoProtocol	= 0,
			PelcoD		= 1,
			PelcoP		= 2,
			Fastrax		= 3,
		}

		public struct SpeedDomeProtocol
		{
			public IdProtocol ID;

			public override string ToString()
			{
				if(ID == IdProtocol.NoProtocol)
					return "---";
				return ID.ToString();
			}
		}

		public enum Resolutions : int
		{
			LOW		= 0,
			HIGH	= 1,
		}

		public struct GetCameraResolution
		{
			public Resolutions RES_ID;

			public override string ToString()
			{
				return RES_ID.ToString();
			}
		}

		[ComVisible(false)]
		private struct DsRECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 2), ComVisible(false)]
		private struct DsBITMAPINFOHEADER
		{
			public int Size;
			public int Width;
			public int Height;
			public short Planes;
			public short BitCount;
			public int Compression;
			public int ImageSize;
			public int XPelsPerMeter;
			public int YPelsPerMeter;
			public int ClrUsed;
			public int ClrImportant;
		}

		[StructLayout(LayoutKind.Sequential), ComVisible(false)]
		private class MwVideoInfoHeader
		{
			public DsRECT SrcRect;
			public DsRECT TagRect;
			public int BitRate;
			public int BitErrorRate;
			public long AvgTimePerFrame;
			public DsBITMAPINFOHEADER BmiHeader;
		}

		[DllImport("olepro32.dll", EntryPoint = "OleCreatePropertyFrame")]
		private static extern int OleCreatePropertyFrame(IntPtr hwnd, int x, int y,
			[MarshalAs(UnmanagedType.LPWStr)] string lpszCaption, int cObjects,
			[MarshalAs(UnmanagedType.Interface)] ref object ppUnk, int cPages,
			IntPtr lpPageClsID, int lcid, int dwReserved, IntPtr lpvReserved);

		public bool viewComputing;  //True if it is beeing computed 
		public bool isTrackingOn;   //True if we are trackin something

		public bool isViro;
		public bool isUSB;
		public bool isNVE;
		public bool isSellavex;

		public Language.ErrorMessages ErrMessages_;

		Services.ImageBuffer frameBuffer_;
		Services.ImageBuffer auxframeBuffer_; // atualizado somente pelo bluethoot

		const int WM_GRAPHNOTIFY = 0x8000 + 1;  // WM_GRAPHNOTIFY message
		const int WS_CHILD = 0x40000000;		// attributes for video window
		const int WS_CLIPCHILDREN = 0x02000000;
		const int WS_CLIPSIBLINGS = 0x04000000;

		public const int	IMAGE_DEPTH				= 3;

		public const int PAL	= 0;     //Constants to indicate
		public const int NTSC = 1;     //which is the tuning formate to be used

		public const int RES_320X240 = 0;
		public const int RES_640X480 = 1;


		public int manualControlTime = 0;

		private int frameTimeStamp_			= Environment.TickCount;
		private object videoBufferLock = new object();

		public MotionDetector motionDetector_;

		public Recorder recorder_;
		#endregion

		public SoundDevice soundDevice;

		/// <summary>
		/// Construtor da Classe. Executa todas as variaveis necessarias.
		/// </summary>
		public CaptureCamera (int camIndex, int wx, int wy)
		{
			// Order matters: setResolution allocates frameBuffer_.Buffer, which
			// initializeFrameBuffer then fills with the first capture. The camera counts as
			// initialized only if both the setup and that first capture succeed.
			bool				bCamOK			= initialize(camIndex);
			setResolution(wx,wy);

			isInitialized						= initializeFrameBuffer() && bCamOK;
			if(!isInitialized){
				Main_Parent.MyConsoleWriteLine("Error initializing FrameBuffer "+cameraIndex);
			}
		}


		/// <summary>
		/// True only when the board's model id equals this exact string.
		/// </summary>
		public bool isUSBCamera ()
		{

			int b = CaptureCards.GetCameraBoard(cameraIndex);
			CaptureCards.BoardInfo bi;
			CaptureCards.GetBoardInfo(b, out bi);

			return (bi.modelId == "BOARD_SERIES_WCAM");

		}



		private bool initialize(int camIndex)
		{
			cameraIndex = camIndex;

			ErrMessages_ = Main_Parent.Main_Language.Messages;

			//Add a new SoundDevice
			soundDevice = new SoundDevice();
			if(soundDevice.InitSoundDevice(cameraIndex, 1))
				Main_Parent.MyConsoleWriteLine("soundDevice cam:" + cameraIndex +" - successful");
			else
			{
				// Callers must treat a null soundDevice as no audio for this camera.
				soundDevice	= null;
				Main_Parent.MyConsoleWriteLine("soundDevice cam:" + cameraIndex +" - failed");
			}

			recorder_									= new Recorder(cameraIndex);

			try
			{
				initAreas();
			}
			catch (Exception e)
			{
				Main_Parent.MyConsoleWriteLine("initAreas exception: " + e);
				// motionDetector_ is created last in initAreas, so after this failure it may be
				// null and the detector methods would throw.
				return false;
			}

			isRecording									= false;
			isRecordingFTP								= false;
			isMotionDet									= false;
			isAudCapturing								= false;
			isObjectDet									= false;
			isInRecPlaying								= false;

			return true;
		}

		private bool initializeFrameBuffer()
		{
			// Fills the buffer setResolution just allocated; a result below 1 counts as failure.
			int retorno								= CaptureCards.GetFrame(cameraIndex, frameBuffer_.Buffer, 1);
			// From here auxframeBuffer_ and frameBuffer_ refer to the same byte array, until
			// setResolution replaces frameBuffer_.Buffer.
			auxframeBuffer_ = frameBuffer_;

			if(retorno < 1){
				return false;
			}

			frameTimeStamp_							= Environment.TickCount;

			return true;
		}

		public void setMotionDetection(MotionDetector.DetectionTypes status)
		{
			motionDetector_.detectionType = status;

			// Off does not stop the detector thread; it only stretches its period to 1000000.
			// Types not named in this method keep their previous period.
			if(status == MotionDetector.DetectionTypes.Off)
			{
				motionDetector_.Mot_Det_Thread_PERIOD = 1000000;
			}
			if((status == MotionDetector.DetectionTypes.MotionDetection) ||
				(status == MotionDetector.DetectionTypes.AreaDetection) ||
				(status == MotionDetector.DetectionTypes.ObjectDetection))
			{
				motionDetector_.Mot_Det_Thread_PERIOD = 250;
			}
			if(status == MotionDetector.DetectionTypes.Tracking)
			{
				motionDetector_.Mot_Det_Thread_PERIOD = 25;
			}
			// Set on every call, whatever the new detection type.
			motionDetector_.wasMotionDetectionDisabled_ = true;
		}

		public void setResolution(int width, int height)
		{
			Width								= width;
			Height								= height;

			frameBuffer_.Width					= width;
			frameBuffer_.Height					= height;
			lock(videoBufferLock)
			{
				frameBuffer_.Buffer				= null;
				// Holds width*height*IMAGE_DEPTH bytes, e.g. 320x240 gives 230400, and starts
				// zeroed. It is swapped under videoBufferLock so the locked copies in getFrame see
				// either the old or the new array.
				frameBuffer_.Buffer				= new byte[width*height*IMAGE_DEPTH];
				// the capture goes on into the new array, as initializeFrameBuffer set it up
				auxframeBuffer_					= frameBuffer_;
			}
		}
		public Size getSize()
		{
			return new Size(frameBuffer_.Width,frameBuffer_.Height);
		}

		public MotionDetector.DetectionTypes getDetectionType()
		{
			return motionDetector_.detectionType;
		}

		private void initAreas()
		{
			CamAreaSens = new AreaCamsStruct();
			CamAreaSens.AreaGroups = new ArrayList();

			CamAreaPriv = new AreaCamsStruct();
			CamAreaPriv.AreaGroups = new ArrayList();

			CamObjDetect = new ObjCamsStruct();
			CamObjDetect.ObjGroups = new ArrayList();

			motionDetector_ = new MotionDetector(this);
		}

		#region MANAGE IMAGEBUFFERS

		public bool getFrame(ref Services.ImageBuffer imageBuffer, ref int timeStamp, int precision, int in_correctInter)
		{
			// Returns false when nothing was copied. Returns true after a copy, or at once when
			// the buffer size is not yet positive.
			if(Main_Parent.SystemStopping)
				return false;

			if(Main_Parent.Interface_Sent == null)
				return false;

			if(Main_Parent.Interface_Sent.camLabel == null)
				return false;

			if((frameBuffer_.Width <= 0) || (frameBuffer_.Height <= 0))
				return true;

			// TickCount differences stay correct across its wraparound because int subtraction is
			// unchecked by default.
			int timeStampOut			= Environment.TickCount;
			// Per-caller throttle: asking again within precision ms of its last frame returns
			// false and leaves the caller's buffer untouched.
			if((timeStampOut - timeStamp) < precision)
				return false;

			// The device is read at most once per precision ms across all callers. Callers in
			// between get a copy of the last captured frame. The capture holds videoBufferLock, as
			// it writes the frame that the copies read.
			lock(videoBufferLock)
			if((timeStampOut - frameTimeStamp_) >= precision){
				int correctInter		= in_correctInter;
				// When the sector's label is more than 1.5 times wider than the frame, e.g. over
				// 480 pixels for a 320-wide frame, the third GetFrame argument is forced to 1.
				if(	(Main_Parent.Interface_Sent != null) && (Main_Parent.Interface_Sent.camLabel.Length > Sector) && 
					(Main_Parent.Interface_Sent.Sector[Sector].visible) &&
					(Main_Parent.Interface_Sent.camLabel != null) && (Main_Parent.Interface_Sent.camLabel[Sector] != null) && 
					(Main_Parent.Interface_Sent.camLabel[Sector].Width > auxframeBuffer_.Width * 1.5))
				{
					correctInter		= 1;
				}

				int retorno				= CaptureCards.GetFrame(cameraIndex, auxframeBuffer_.Buffer, correctInter);
				if(retorno >= 1)
				{
					// On a failed capture the previous frame is kept.
					Array.Copy(auxframeBuffer_.Buffer, frameBuffer_.Buffer, auxframeBuffer_.Buffer.Length); 
				}
				// The timestamp advances even when the capture fails, so the next attempt waits
				// another full precision interval.
				frameTimeStamp_			= timeStampOut;
			}

			lock(videoBufferLock)
			{
				// The caller's buffer is reallocated only when its length differs, and Width and
				// Height are updated only then.
				if(imageBuffer.Buffer == null || imageBuffer.Buffer.Length != frameBuffer_.Buffer.Length)
				{
					imageBuffer.Buffer	= new byte[frameBuffer_.Buffer.Length];
					imageBuffer.Width	= frameBuffer_.Width;
					imageBuffer.Height	= frameBuffer_.Height;
				}
				Array.Copy(frameBuffer_.Buffer, imageBuffer.Buffer, frameBuffer_.Buffer.Length); 
			}
			// Reports the capture time, not the call time, so the caller's throttle counts from
			// when the frame was taken.
			timeStamp					= frameTimeStamp_;
			return true;
		}



		public void getFrame(ref Services.ImageBuffer imageBuffer)
		{
			// Unlike the throttled overload, this copies the current frame every time and always
			// updates Width and Height, all under videoBufferLock as setResolution swaps the frame.
			lock(videoBufferLock)
			{
			if(imageBuffer.Buffer == null || imageBuffer.Buffer.Length != frameBuffer_.Buffer.Length)
			{
				imageBuffer.Buffer	= new byte[frameBuffer_.Buffer.Length];
			}


			imageBuffer.Width		= frameBuffer_.Width;
			imageBuffer.Height		= frameBuffer_.Height;

				Array.Copy(frameBuffer_.Buffer, imageBuffer.Buffer, frameBuffer_.Buffer.Length); 
			}
		}

		#endregion

		public void exitMotionDetector()
		{
			recorder_.Rec_Thread_Stop();
			motionDetector_.Mot_Det_Thread_Stop();
		}
	}
}

/*
 * Runs motion detection for one camera on a background thread. Each period it pulls the latest RGB
 * frame from the CaptureCamera into motionBuffer_, then dispatches on detectionType to area
 * checks, object detection or tracking. Changes of motionDetected_ are published to the camera
 * list and to the relations event. The detectors share the working buffers diffBuffer and
 * prevVideoBuffer_ and the cell grids Motion and Marked; setting wasMotionDetectionDisabled_ makes
 * the next pass only reload these from the current frame instead of comparing. Frames are compared
 * block by block with detectAreaMotion, reference images are built with the running average
 * mixFrame, and changed cells are joined into regions by the flood fill searchObjConv.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Drawing.Imaging;



namespace MainExe
{
	/// <summary>
	/// Motion detection class
	/// </summary>

	public class MotionDetector
	{
		/// <summary>
		/// Detection
		/// </summary>
		/// 
		public enum DetectionTypes
		{
			MotionDetection = 0,
			AreaDetection = 1,
			ObjectDetection = 2,
			Tracking = 3,
			/// <summary>
			/// doMotionDetection has no case for Off, so nothing is evaluated, but the last
			/// motionDetected_ value is still published on each pass.
			/// </summary>
			Off = -1
		}

		/// <summary>
		/// Milliseconds; detectMotionAreas skips a pass, reporting no motion, when less than this
		/// has elapsed since LastDetectTime.
		/// </summary>
		private long MINIMUM_RECORDING_PERIOD = 250;

		

		/// <summary>
		/// Re-entry guards: each detector sets its flag on entry and clears it before it returns,
		/// and returns at once if the flag is already set.
		/// </summary>
		public bool detectObjectElaboration_inProgress=false;
		public bool detectAreasElaboration_inProgress=false;
		public bool detectTrackElaboration_inProgress=false;

		/// <summary>
		/// Number of further group evaluations in detectMotionAreas whose motion is suppressed; set
		/// to 5 when any area exceeds its smax and decremented once per group.
		/// </summary>
		public int detectAreasBlackOut;

		/// <summary>
		/// Identifier from Sent_Main.registerToListThread, used to report that the thread is alive
		/// and to unregister it on stop.
		/// </summary>
		private int AliveTimeID;
		private Thread Mot_Det_Thread=null;

		/// <summary>
		/// Both flags are volatile because the worker thread and the caller of Start/Stop read and
		/// write them.
		/// </summary>
		private volatile bool Mot_Det_Thread_Alive = false;
		private volatile bool Mot_Det_Thread_Exit = true;
		/// <summary>
		/// When true, the next detection pass only reallocates and refills the history buffers from
		/// the current frame and reports nothing.
		/// </summary>
		public volatile bool wasMotionDetectionDisabled_=true;

		/// <summary>
		/// Milliseconds between detection passes; also passed to getFrame.
		/// </summary>
		public int Mot_Det_Thread_PERIOD=250;

		private CaptureCamera captureObject_;
		private ImageCodecInfo JpegCodec_;

		/// <summary>
		/// Percentage from 1 to 100 for the area or cell evaluated last.
		/// </summary>
		public int motionResult=0;

		private AutoResetEvent waitForDetectionEvent_ = new AutoResetEvent(false);
		public bool motionDetected_=false;
		/// <summary>
		/// diffBuffer holds the filtered current frame and is also the image that markers and boxes
		/// are drawn into; prevVideoBuffer_ holds reference frames, one for area checks, two for
		/// tracking and nFrames for object detection.
		/// </summary>
		private byte[] diffBuffer=null;
		private byte[] detObjBuffer=null;
		private byte[][] prevVideoBuffer_;
		/// <summary>
		/// Length of the object detection history ring; it also sets the mixing weight (nFrames *
		/// 3) and divides the detection period.
		/// </summary>
		private int nFrames=20;

		/// <summary>
		/// Latest frame, 3 bytes per pixel, rows of Width * 3 bytes.
		/// </summary>
		public Services.ImageBuffer motionBuffer_=new Services.ImageBuffer();

		/// <summary>
		/// The two images shown alternately while an object detection is reported.
		/// </summary>
		public Services.ImageBuffer imageBuffer1 = new Services.ImageBuffer();
		public Services.ImageBuffer imageBuffer2 = new Services.ImageBuffer();

		private CaptureCamera.ObjCamsStruct currCam;
		private CaptureCamera.ObjGroupStruct currGroup;
		private CaptureCamera.AreaSensStruct currArea;

		/// <summary>
		/// Slot of prevVideoBuffer_ that object detection mixes into on the current pass.
		/// </summary>
		private int CurrentFrame=0;
		/// <summary>
		/// Minimum milliseconds between object detection passes; exdetectPeriod is the value in
		/// force when the buffers were last initialised, and a difference forces reinitialisation.
		/// </summary>
		private int detectPeriod;
		private int detectAccuracy;
		private int exdetectPeriod;
		/// <summary>
		/// Passed by reference to getFrame.
		/// </summary>
		private int motionTimeStamp_=Environment.TickCount;

		public DetectionTypes detectionType = DetectionTypes.Off;
		//For Flashing motion

		private Bitmap localBMP=null;
		private bool flashDet = true;

		/// <summary>
		/// Remaining object detection passes during which the report stays visible.
		/// </summary>
		public int TimeToShow = 15;
		/// <summary>
		/// Tick of the last accepted detection pass; set to 0 when the worker thread ends.
		/// </summary>
		public int LastDetectTime = Environment.TickCount;

		/// <summary>
		/// Pixel area of the cells kept by the last diffFrame call.
		/// </summary>
		private int Per;

		
		/// <summary>

		/// Constructor

		/// </summary>

		/// <param name="captureObject"></param>

		public MotionDetector(CaptureCamera captureObject)
		{
			this.captureObject_ = captureObject;
			JpegCodec_ = getImageEncoder(ImageFormat.Jpeg);
			// The constructor fails when no JPEG encoder is installed.
			if (this.JpegCodec_ == null)
			{
				throw new Exception(Main_Parent.Main_Language.Messages.jpegCodecError);
			}
			// Every tracked object gets a 100-entry history of box centres; the elements are
			// written through the array index so the stored structs are changed.
			for (int i = 0; i < ObjectToTrack.Length; i++) {
				ObjectToTrack[i].sx = new int[100];
				ObjectToTrack[i].sy = new int[100];
			}
		}

		public void Mot_Det_Thread_Start()
		{
			// Alive is set by the thread body itself, not here.
			if (Mot_Det_Thread_Alive) return;
			this.Mot_Det_Thread = new Thread(new ThreadStart(Mot_Det_Thread_Tick));
			this.Mot_Det_Thread.Name = "Mot_Thread Cam#" + this.captureObject_.cameraIndex;
			this.Mot_Det_Thread.Priority = ThreadPriority.BelowNormal;
			this.Mot_Det_Thread.Start();
			this.AliveTimeID = Sent_Main.registerToListThread();
		}

		public void Mot_Det_Thread_Stop()
		{
			// Returns when no thread was started or it has already ended.
			if ((this.Mot_Det_Thread == null) || !Mot_Det_Thread_Alive) return;
			Mot_Det_Thread_Exit = true;
			Sent_Main.removeFromListThread(this.AliveTimeID);
			int count=0;
			// Polls for up to about two seconds; any state other than Running counts as finished,
			// and because the thread mostly sits in Thread.Sleep (WaitSleepJoin) this often ends
			// the loop on the first pass. After 20 polls the thread is aborted.
			while (Mot_Det_Thread_Alive && count <= 20)
			{
				if (this.Mot_Det_Thread.ThreadState != ThreadState.Running) Mot_Det_Thread_Alive = false;
				count++;
				Thread.Sleep(100);
				if (count >= 20) {
					this.Mot_Det_Thread.Abort();
					Mot_Det_Thread_Alive = false;
				}
			}
		}

		private void Mot_Det_Thread_Tick()
		{
			Mot_Det_Thread_Alive=true;
			Mot_Det_Thread_Exit = false;
			int now=Environment.TickCount;
			int last = Environment.TickCount;
			// The wait is cut into 50 ms sleeps, each reporting liveness, so an exit request is
			// noticed within about 50 ms; last is taken after the pass, so the period is counted
			// from the end of the previous pass.
			while (!Mot_Det_Thread_Exit)
			{
				now=Environment.TickCount;
				while ((now - last < Mot_Det_Thread_PERIOD)&&(!Mot_Det_Thread_Exit))
				{
					now = Environment.TickCount;
					Sent_Main.updateListThread(AliveTimeID);
					Thread.Sleep(50);
				}
				if (!this.Mot_Det_Thread_Exit) Mot_Det_Thread_Run();
				last = Environment.TickCount;
			}
			this.LastDetectTime = 0;
			Mot_Det_Thread_Alive = false;
		}

		private void Mot_Det_Thread_Run()
		{
			int now = Environment.TickCount;
			// No detection while the application-wide start-up blackout has not elapsed.
			if ((now - Main_Parent.StartAppTime) < Main_Parent.BlackOutTime) 
				return;
			// A pass only runs when getFrame returned true.
			if (this.updateBuffer())
				doMotionDetection();
		}

		private void doMotionDetection()
		{
			int now = Environment.TickCount;
			switch (this.detectionType)
			{

				case DetectionTypes.AreaDetection:
					detectMotionAreas();
					break;

				case DetectionTypes.ObjectDetection:
					detectObject();
					break;

				case DetectionTypes.Tracking:
					detectObjectTrack();
					break;

				case DetectionTypes.MotionDetection:
					break;
			}
			// Only a change of state is written to the camera entry and raised as a Cam_Motion
			// event.
			if (Main_Parent.Cameras[this.captureObject_.cameraIndex].isMotionDet != motionDetected_)
			{
				Main_Parent.Cameras[this.captureObject_.cameraIndex].isMotionDet = motionDetected_;
				Sent_Main.S_Relations.SetEventState(Relations_Form.EventsIndices.Cam_Motion, this.captureObject_.cameraIndex, 0, motionDetected_);
			}



		}

		/// <summary>
		/// Returns the absolute average signed difference of one colour channel over the 3x3 pixel
		/// block whose top-left is (x, y); offsets +3 and +6 are the next two pixels and += stride
		/// the next row. Brighter and darker pixels cancel: all nine 10 brighter gives 90 / 9 = 10.
		/// The block must lie inside both arrays.
		/// </summary>
		public static int calculateDifference(byte[] imageArray1, byte[] imageArray2,int stride, int x, int y, int colorOffset)
		{
			int position = x*3 + y * stride + colorOffset;
			int res = 0;
			for (int i = 0; i < 3; i++)
			{
				res += imageArray1[position] + imageArray1[position + 3] + imageArray1[position + 6] 
				- imageArray2[position] - imageArray2[position + 3] - imageArray2[position + 6];
				position += stride;
			}
			return Math.Abs(res / 9);
		}
		/// <summary>
		/// Samples the rectangle on a 3-pixel step for each channel, each channel's grid shifted
		/// one pixel further, and sums the block differences. The sum, less one per pixel of area
		/// as a noise floor, is divided by area / 40 + 1. Example: a 30x30 area has 9x9 blocks per
		/// channel; if each differs by 10 the sum is 2430, (2430 - 900) / 23 = 66. The result is at
		/// least 1, and at least threshold + 1 when any single block exceeded threshold.
		/// </summary>
		public static int detectAreaMotion(byte[] imageArray1, byte[] imageArray2, int imageArrayWidth, int imageArrayHeight, 
			int x0, int y0, int x1, int y1, int threshold)
		{
			int stride = imageArrayWidth * 3;
			// area uses the unclamped corners.
			int area = ((x1 - x0) * (y1- y0));
			long deltaRed = 0;
			long deltaGreen = 0;
			long deltaBlue = 0;
			long delta = 0;
			long motionDensity = 0;
			bool isPunctualMotion = false;
			if (x1 > imageArrayWidth - 1) x1 = imageArrayWidth - 1;
			if (y1 > imageArrayHeight - 1) y1 = imageArrayHeight - 1;
			// Stopping four pixels short keeps each 3x3 block inside the rectangle.
			for (int y = y0; y < y1 - 4 ; y += 3)
			{
				for (int x = x0; x < x1 - 4; x += 3)
				{
					delta = calculateDifference(imageArray1, imageArray2, stride, x, y, 0);
					deltaRed += delta;
					if (delta > threshold) isPunctualMotion = true;
				}
			}
			for (int y = y0 + 1; y < y1 - 4; y += 3)
			{
				for (int x = x0 + 1; x < x1 - 4; x += 3)
				{
					delta = calculateDifference(imageArray1, imageArray2, stride, x, y, 1);
					deltaGreen += delta;
					if (delta > threshold) isPunctualMotion = true;
				}
			}
			for (int y = y0 + 2; y < y1 - 4; y += 3)
			{
				for (int x = x0 + 2; x < x1 - 4; x += 3)
				{
					delta = calculateDifference(imageArray1, imageArray2, stride, x, y, 2);
					deltaBlue += delta;
					if (delta > threshold) isPunctualMotion = true;
				}
			}
			motionDensity = (deltaRed + deltaBlue + deltaGreen - area);
			motionDensity = motionDensity / ((area / 40)+1);
			if (motionDensity < 1) motionDensity = 1;
			if ((isPunctualMotion) && (motionDensity < threshold)) motionDensity = threshold+1;
			return (int)motionDensity;
		}



		/// <summary>
		/// Compares each configured sensitive area with a one-frame reference and sets
		/// motionDetected_; after the scan the filtered frame becomes the new reference.
		/// </summary>
		private void detectMotionAreas()
		{
			int now = Environment.TickCount;
			int deltaTime=now-this.LastDetectTime;
			if (deltaTime < MINIMUM_RECORDING_PERIOD)
			{
				motionDetected_ = false;
				return;
			}
			if (detectAreasElaboration_inProgress) return;
			this.detectAreasElaboration_inProgress = true;

			this.LastDetectTime = now;
			// First pass after a reset only stores the current frame as reference.
			if (this.wasMotionDetectionDisabled_)
			{
				this.initBuffers(1);
				wasMotionDetectionDisabled_ = false;
				this.detectAreasElaboration_inProgress = false;
				return;
			}
			bool detectareablackout = false;
			// When this is zero nothing is evaluated and the reference is not updated.
			if (Main_Parent.MaxCamerasFun > 0)
			{
				CaptureCamera.AreaCamsStruct currAreaCam = this.captureObject_.CamAreaSens;

				if (this.captureObject_.ParticlesFilter == true)
				{
					// With the particles filter the new frame is averaged half and half into
					// diffBuffer, which damps single-frame changes.
					this.mixFrame(this.motionBuffer_.Buffer, this.diffBuffer, 2, true);
				}
				else
					this.motionBuffer_.Buffer.CopyTo(this.diffBuffer, 0);
				this.motionDetected_ = false;
				{
					for (int i = 0; i < currAreaCam.AreaGroups.Count; i++)
					{
						CaptureCamera.AreaSensStruct currArea;
						CaptureCamera.AreaGroupStruct currAreaGroup = (CaptureCamera.AreaGroupStruct)(currAreaCam.AreaGroups[i]);
						for (int j = 0; j < currAreaGroup.Area.Count; j++)
						{
							currArea = (CaptureCamera.AreaSensStruct)(currAreaGroup.Area[j]);
							int x1 = currArea.x1;
							int y1 = currArea.y1;
							int x2 = currArea.x2;
							int y2 = currArea.y2;
							int min = currArea.smin;
							int max = currArea.smax;
							// An smin below 2 reports motion at once and returns before the
							// reference is updated.
							if (min < 2)
							{
								this.motionDetected_ = true;
								this.detectAreasElaboration_inProgress = false;
								return;
							}
							// smin and smax are percentages; the threshold is scaled to 0-255
							// (smin 20 gives 51) and the result scaled back to a percentage.
							motionResult = detectAreaMotion(this.diffBuffer, this.prevVideoBuffer_[0], this.motionBuffer_.Width, this.motionBuffer_.Height,
								x1, y1, x2, y2, (min * 255)/100);
							motionResult = (100 * motionResult) / 255;
							if (this.captureObject_.ParticlesFilter)
							{
								// Averaging with weight 2 roughly halves a change in diffBuffer,
								// so the result is doubled.
								motionResult *= 2;
							}
							if (motionResult > 100)
								motionResult = 100;
							if (motionResult < 1)
								motionResult = 1;
							// A result above smax suppresses area motion for the next five group
							// evaluations, see detectAreasBlackOut.
							if (motionResult > max) detectareablackout = true;

							//Group Ordered
							if (currAreaGroup.Ordered > 0)
							{
								Main_Parent.MyConsoleWriteLine("Group Ordered");
								bool prevflag = false;
								bool nextflag = false;
								if ((motionResult >= min) && (motionResult < max))
								{
									if (j > 0)
									{
										CaptureCamera.AreaSensStruct prevArea = (CaptureCamera.AreaSensStruct)(currAreaGroup.Area[j - 1]);
										prevflag = prevArea.wayflag > 0;
									}
									if (j < currAreaGroup.Area.Count - 1)
									{
										CaptureCamera.AreaSensStruct nextArea = (CaptureCamera.AreaSensStruct)(currAreaGroup.Area[j + 1]);
										nextflag = nextArea.wayflag > 0;
									}


									if (prevflag || ((j == 0) && (!nextflag)))
									{
										currArea.wayflag = currArea.wayflag + (deltaTime * (j + 1) / currAreaGroup.Area.Count);
										if (currArea.wayflag > 1000) currArea.wayflag = 1000;
									}

									if (nextflag) currArea.wayflag = 0;
									if (j == currAreaGroup.Area.Count - 1)
									{
										this.motionDetected_ = (currArea.wayflag > 0);
										System.Console.WriteLine("time:" + deltaTime + " C:" + this.captureObject_.cameraIndex + " G:" + i + " A:" + j + " :" + currArea.wayflag);
									}
								}
								else
								{
									currArea.wayflag = currArea.wayflag - deltaTime;
									if (currArea.wayflag < 0) currArea.wayflag = 0;
								}
								// The updated copy is stored back in the list so wayflag carries
								// over to the next pass.
								currAreaGroup.Area[j] = currArea;
							}
							else
							{
								if ((motionResult >= min) && (motionResult < max))
								{
									this.motionDetected_ = true;
									System.Console.WriteLine("time:" + deltaTime + " C:" + this.captureObject_.cameraIndex + " G:" + i + " A:" + j + " :" + currArea.wayflag);
								}
							}
						}
						// The blackout is applied per group, after its areas have been evaluated.
						if (this.detectAreasBlackOut > 0)
						{
							detectAreasBlackOut--;
							this.motionDetected_ = false;
						}
						if (this.motionDetected_)
						{
							System.Console.WriteLine("MOTION ************* " + this.captureObject_.cameraIndex);
							// The first group that reports motion ends the scan.
							i = currAreaCam.AreaGroups.Count;
						}
					}
				}
				this.diffBuffer.CopyTo(this.prevVideoBuffer_[0], 0);
			}
			if (detectareablackout) this.detectAreasBlackOut = 5;
			this.detectAreasElaboration_inProgress = false;
		}

		/// <summary>
		/// Every history slot and diffBuffer start as copies of the current frame, so the first
		/// comparison after a reset sees no change.
		/// </summary>
		private void initBuffers(int nFrames)
		{
			this.diffBuffer = new byte[this.motionBuffer_.Buffer.Length];
			this.motionBuffer_.Buffer.CopyTo(this.diffBuffer, 0);
			this.prevVideoBuffer_ = null;
			this.prevVideoBuffer_ = new byte[nFrames][];
			for (int i = 0; i < nFrames; i++)
			{
				
				this.prevVideoBuffer_[i] = new byte[this.motionBuffer_.Buffer.Length];
				this.motionBuffer_.Buffer.CopyTo(this.prevVideoBuffer_[i], 0);
			}
		}
		public bool updateBuffer()
		{
			bool res = captureObject_.getFrame(ref this.motionBuffer_, ref this.motionTimeStamp_, this.Mot_Det_Thread_PERIOD, 0);
			return res;
		}

		/// <summary>
		/// Hands out diffBuffer itself, so the caller sees later writes made by the detection
		/// thread.
		/// </summary>
		public bool getDetectObjectBuffer(ref Services.ImageBuffer imageBuffer)
		{
			if (this.diffBuffer == null) return false;
			imageBuffer.Width = this.motionBuffer_.Width;
			imageBuffer.Height = this.motionBuffer_.Height;
			imageBuffer.Buffer = this.diffBuffer;
			return true;
		}

		/// <summary>
		/// One tracked box in pixels: vx and vy are the shift of the top-left corner since the
		/// previous lock of the same index, and rc is the next write position in the sx/sy history
		/// of box centres.
		/// </summary>
		public struct TrackObj {
			public int x1;
			public int y1;
			public int x2;
			public int y2;
			public int vx;
			public int vy;
			public int rc;
			public bool lockObj;
			public int[] sx;
			public int[] sy;
		}
		
		TrackObj[] ObjectToTrack = new TrackObj[50];
		private int currObj = 0;

		/// <summary>
		/// Cell grids of (M + 1) x (N + 1) indexed x + y * (M + 1): Motion holds 1 for a changed
		/// cell and 2 for a cell of a region within the size range; Marked flags cells already
		/// visited by searchObjConv.
		/// </summary>
		private byte[] Marked = null;
		private byte[] Motion = null;

		private void detectObjectTrack()
		{
			int now = Environment.TickCount;
			this.detectTrackElaboration_inProgress = true;
			//find best granularity
			int gX = 4 * (this.motionBuffer_.Width / 320 + 1);
			int gY = 4 * (this.motionBuffer_.Height / 240 + 1);
			//compute MxN regions
			int M = this.motionBuffer_.Width / gX + 1;
			int N = this.motionBuffer_.Height / gY + 1;
			//allocate variables
			this.Marked = new byte[(M + 1) * (N + 1)];
			this.Motion = new byte[(M + 1) * (N + 1)];

			

			if (this.wasMotionDetectionDisabled_)
			{
				this.initBuffers(2);
				wasMotionDetectionDisabled_ = false;
				this.detectTrackElaboration_inProgress = false;
				return;
			}
			// The background blends in each frame with weight 1/150; a copy of it is the image the
			// boxes are drawn on.
			this.mixFrame(this.motionBuffer_.Buffer, this.prevVideoBuffer_[0],150, true);
			this.prevVideoBuffer_[0].CopyTo(this.diffBuffer, 0);
			//compare regions

			for (int y=0;y<N;y++) {
				for (int x = 0; x < M; x++)
				{
					int x0 = x * gX;
					int y0 = y * gY;
					int x1 = x0 + gX;
					int y1 = y0 + gY;
					if (x1 > this.motionBuffer_.Width) x1 = this.motionBuffer_.Width;
					if (y1 > this.motionBuffer_.Height) y1 = this.motionBuffer_.Height;
					motionResult = detectAreaMotion(this.motionBuffer_.Buffer, this.prevVideoBuffer_[0], this.motionBuffer_.Width,
						this.motionBuffer_.Height, x0, y0, x1, y1, 127);
					motionResult = (100 * motionResult) / 255;

					if (motionResult > 100) motionResult = 100;
					if (motionResult < 1) motionResult = 1;
					// A cell counts as changed at 10 percent or more against the background.
					if (motionResult >= 10) 
						this.Motion[x + y * (M + 1)] = 1;
				}
			}
			byte rval = 0;
			byte gval = 0;
			byte bval = 0;

			// Object indices restart every pass, so index i is the i-th region found in row-major
			// order, not necessarily the same object as on the previous pass.
			this.currObj = 0;
			for (int y = 0; y <= N; y++)
			{
				for (int x = 0; x <= M; x++)
				{
					this.searchObj_minX = M;
					this.searchObj_minY = N;
					this.searchObj_maxX = 0;
					this.searchObj_maxY = 0;
					int area = 0;
					// Cells already taken by an earlier region return area 0. A region one cell
					// wide or high is widened by one cell, and the box is kept at most at cell
					// M-2/N-2 before converting to pixels.
					this.searchObjConv(M, N, x, y, ref area, 4,1000);
					if (area > 0)
					{
						if ((searchObj_maxX == searchObj_minX)&&(searchObj_maxX<M-1)) searchObj_maxX++;
						if ((searchObj_maxY == searchObj_minY) && (searchObj_maxY < N - 1)) searchObj_maxY++;
						if (searchObj_maxX > M - 2) searchObj_maxX = M - 2;
						if (searchObj_maxY > N - 2) searchObj_maxY = N - 2;
						LockObject(this.currObj, this.searchObj_minX * gX, this.searchObj_minY * gY, 
							this.searchObj_maxX * gX, this.searchObj_maxY * gY);
						this.currObj++;
						// Indices past the array are ignored by LockObject.
						if (this.currObj > ObjectToTrack.Length) this.currObj = ObjectToTrack.Length;
					}
				}
			}
			for (int i = 0; i < this.currObj; i++)
			{
				if (this.ObjectToTrack[i].lockObj)
				{
					// The first three objects are drawn red, green and blue; later ones keep the
					// last colour set, blue.
					if (i == 0)
					{
						rval = 255;
						gval = 0;
						bval = 0;
					}
					if (i == 1)
					{
						rval = 0;
						gval = 255;
						bval = 0;
					}
					if (i == 2)
					{
						rval = 0;
						gval = 0;
						bval = 255;
					}
					for (int iy = this.ObjectToTrack[i].y1; iy < this.ObjectToTrack[i].y2; iy++)
					{
						writePixel(this.diffBuffer, this.ObjectToTrack[i].x1, iy, this.motionBuffer_.Width, rval, gval, bval);
						writePixel(this.diffBuffer, this.ObjectToTrack[i].x2, iy, this.motionBuffer_.Width, rval, gval, bval);
					}
					for (int ix = this.ObjectToTrack[i].x1; ix < this.ObjectToTrack[i].x2; ix++)
					{
						writePixel(this.diffBuffer, ix, this.ObjectToTrack[i].y1, this.motionBuffer_.Width, rval, gval, bval);
						writePixel(this.diffBuffer, ix, this.ObjectToTrack[i].y2, this.motionBuffer_.Width, rval, gval, bval);
					}
					for (int j = 0; j < this.ObjectToTrack[i].sx.Length; j++)
					{
						writePixel(this.diffBuffer, this.ObjectToTrack[i].sx[j], this.ObjectToTrack[i].sy[j], 
							this.motionBuffer_.Width, rval, gval, bval);
					}
				}
			}
			this.detectTrackElaboration_inProgress = false;
		}

		/// <summary>
		/// Stores the centre of the new box in the history, derives vx/vy from the previous box of
		/// this index, replaces the box and advances rc, which wraps to 0 after 98.
		/// </summary>
		public void LockObject(int currObj,int x1, int y1, int x2, int y2)
		{
			if (currObj > this.ObjectToTrack.Length - 1) return;
			this.ObjectToTrack[currObj].sx[ObjectToTrack[currObj].rc] = (x1 + x2) / 2;
			this.ObjectToTrack[currObj].sy[ObjectToTrack[currObj].rc] = (y1 + y2) / 2;
			ObjectToTrack[currObj].vx = x1 - ObjectToTrack[currObj].x1;
			ObjectToTrack[currObj].vy = y1 - ObjectToTrack[currObj].y1;
			ObjectToTrack[currObj].x1 = x1;
			ObjectToTrack[currObj].y1 = y1;
			ObjectToTrack[currObj].x2 = x2;
			ObjectToTrack[currObj].y2 = y2;
			ObjectToTrack[currObj].rc++;
			if (ObjectToTrack[currObj].rc > ObjectToTrack[currObj].sx.Length - 2) ObjectToTrack[currObj].rc = 0;
			ObjectToTrack[currObj].lockObj = true;
		}
		private void writePixel(byte[] buffer, int inx, int iny, int width, byte rval, byte gval, byte bval)
		{
			// Writes one RGB pixel without range checks.
			int i = (inx + iny * width) * 3;
			buffer[i++] = rval;
			buffer[i++] = gval;
			buffer[i++] = bval;
		}
		/// <summary>
		/// Keeps a ring of nFrames slowly averaged models of the detection area. Each pass mixes
		/// the new frame into the current slot and compares it with the next slot, which holds the
		/// model as it stood nFrames passes earlier because every pass copies its slot one place
		/// forward. While a detection is being reported, passes only drive the report display.
		/// </summary>
		private void detectObject()
		{

			
			int now = Environment.TickCount;
			int deltaTime=now-this.LastDetectTime;
			// A changed period reinitialises the history so all slots are spaced by the same
			// interval.
			if (exdetectPeriod != detectPeriod) this.wasMotionDetectionDisabled_ = true;
			if (this.captureObject_.isInRecPlaying) return;
			if (detectObjectElaboration_inProgress) return;
			detectObjectElaboration_inProgress = true;
			if (this.wasMotionDetectionDisabled_ || (this.diffBuffer==null))
			{
				this.exdetectPeriod = detectPeriod;
				this.updateBuffer();
				this.initBuffers(nFrames);
				wasMotionDetectionDisabled_ = false;
				detectObjectElaboration_inProgress = false;
				return;
			}
			int c = this.captureObject_.cameraIndex;
			// While a detection is reported, each pass swaps between the two report images and
			// counts TimeToShow down; at zero the report is hidden, the detection flag cleared and
			// the history reset.
			if (this.captureObject_.isObjectDet)
			{
				this.flashDet = !this.flashDet;

				
				if (Main_Parent.Cameras[c].motionDetector_.TimeToShow > 0)
				{
					Main_Parent.Cameras[c].motionDetector_.TimeToShow--;
					if (Main_Parent.Interface_Sent.Sector[Main_Parent.Cameras[c].Sector].visible)
					{
						this.localBMP = null;
						
						if (this.flashDet)
						{
							Services.ConvertBufferToBMP(Main_Parent.Cameras[c].motionDetector_.imageBuffer1.Buffer,
								ref this.localBMP,
								Main_Parent.Cameras[c].motionDetector_.imageBuffer2.Width, Main_Parent.Cameras[c].motionDetector_.imageBuffer2.Height);
						}
						else
						{
							Services.ConvertBufferToBMP(Main_Parent.Cameras[c].motionDetector_.imageBuffer2.Buffer,
								ref this.localBMP,
								Main_Parent.Cameras[c].motionDetector_.imageBuffer1.Width, Main_Parent.Cameras[c].motionDetector_.imageBuffer1.Height);
						}

						// Interface errors are only logged, so the countdown below still runs.
						try
						{
							if (!Main_Parent.Interface_Sent.DetectionObjReportPic_Visible[c]) Main_Parent.Interface_Sent.ShowDetectionReport(c);
							Image shownBMP = Main_Parent.Interface_Sent.DetectionObjReportPic[c].Image;
							Main_Parent.Interface_Sent.DetectionObjReportPic[c].Image = localBMP;
							// the report shown before is released on the window's thread, which paints it
							if (shownBMP != null) Main_Parent.Interface_Sent.BeginInvoke((System.Windows.Forms.MethodInvoker)shownBMP.Dispose);
						}
						catch (Exception ex) { Main_Parent.MyConsoleWriteLine(ex.Message); }
					}
					if (Main_Parent.Cameras[c].motionDetector_.TimeToShow == 0)
					{
						Main_Parent.Interface_Sent.HideDetectionReport(c);
						Main_Parent.Cameras[c].isObjectDet = false;
						Main_Parent.Cameras[c].motionDetector_.wasMotionDetectionDisabled_ = true;
					}
				}
				else
				{
					if (Main_Parent.Cameras[c].isObjectDet && (Main_Parent.Cameras[c].motionDetector_.detectionType == MotionDetector.DetectionTypes.ObjectDetection) &&
					(Main_Parent.Cameras[c].motionDetector_.TimeToShow==0))
					{
						Main_Parent.Cameras[c].motionDetector_.TimeToShow = 15;
						Main_Parent.Interface_Sent.HideDetectionReport(c);
					}
				}
				detectObjectElaboration_inProgress = false;
				return;
			}
			Main_Parent.Interface_Sent.HideDetectionReport(c);
			if (deltaTime < detectPeriod)
			{
				this.motionDetected_ = false;
				detectObjectElaboration_inProgress = false;
				return;
			}
			this.motionBuffer_.Buffer.CopyTo(this.diffBuffer, 0);
			this.LastDetectTime = now;
			currCam = this.captureObject_.CamObjDetect;
			
			if ( currCam.ObjGroups.Count == 0)
			{
				detectObjectElaboration_inProgress = false;
				return;
			}
			currGroup = (CaptureCamera.ObjGroupStruct) (currCam.ObjGroups[0]);
			//Accuracy depending on the resolution of the camera
			this.detectAccuracy=(100+currGroup.Sensibility*2)*this.captureObject_.Width/320;
			this.detectPeriod=(30+currGroup.Period*2)*1000/nFrames;
			if (currGroup.Area == null)
			{
				detectObjectElaboration_inProgress = false;
				return;
			}
			// Area[0] and Area[1] give the smallest and largest accepted object size as their
			// rectangle areas.
			currArea=(CaptureCamera.AreaSensStruct)(currGroup.Area[2]);//the detection area is in the third position
			// Only the detection area is mixed, with weight 1 / 60.
			this.mixFrame(this.motionBuffer_.Buffer, this.prevVideoBuffer_[this.CurrentFrame], this.nFrames * 3, false);
			int otherFrame=(CurrentFrame+1)%nFrames;
			if (!this.captureObject_.isObjectDet) {
				currArea = (CaptureCamera.AreaSensStruct)(currGroup.Area[0]);
				int area0 = (currArea.x2 - currArea.x1) * (currArea.y2 - currArea.y1);
				currArea = (CaptureCamera.AreaSensStruct)(currGroup.Area[1]);
				int area1 = (currArea.x2 - currArea.x1) * (currArea.y2 - currArea.y1);
				this.diffFrame(this.prevVideoBuffer_[this.CurrentFrame], this.prevVideoBuffer_[otherFrame], this.diffBuffer,
				currGroup.Sensibility,area0,area1);
				// A marked area above three times the largest size counts as a scene change and
				// resets the history.
				if (this.Per > area1*3) this.wasMotionDetectionDisabled_ = true;
				// A detection captures the model slot and diffBuffer with its markers for the
				// report, and detObjBuffer keeps a separate copy. The reset forced here makes
				// initBuffers allocate new arrays, so the next passes do not write into the
				// captured ones.
				if ((this.Per > area0) && (this.Per < area1))
				{
					this.Per = 0;
					this.motionDetected_ = true;
					this.captureObject_.isObjectDet = true;
					this.imageBuffer1.Width = this.motionBuffer_.Width;
					this.imageBuffer1.Height = this.motionBuffer_.Height;
					
					this.imageBuffer1.Buffer = this.prevVideoBuffer_[otherFrame];

						

					this.imageBuffer2.Width = this.motionBuffer_.Width;
					this.imageBuffer2.Height = this.motionBuffer_.Height;
					imageBuffer2.Buffer = diffBuffer;
					this.wasMotionDetectionDisabled_ = true;
					this.detObjBuffer = new byte[this.diffBuffer.Length];
					this.diffBuffer.CopyTo(detObjBuffer, 0);
				}
			}
			this.prevVideoBuffer_[CurrentFrame].CopyTo(this.prevVideoBuffer_[otherFrame], 0);

			CurrentFrame++;
			CurrentFrame %= nFrames;
			detectObjectElaboration_inProgress = false;
			return;
		}

		/// <summary>
		/// Running average per byte: new = (old * (nFrames - 1) + src) / nFrames, then one step
		/// toward src. The step keeps small differences converging where integer division stalls:
		/// weight 60, old 100, src 101 gives 6001 / 60 = 100, and the step makes it 101. A Sign of
		/// -1 becomes byte 255, and the wrapping byte addition subtracts one.
		/// </summary>
		private void mixFrame(byte[] SourceBuffer, byte[] DestBuffer,int nFrames, bool force)
		{
			int prev = nFrames - 1;
			int curr = nFrames;
			
			int x1, x2, y1, y2;
			int pos = 0;

			if (!force)
			{
				// Without force only the current sensitive area is mixed; loops exclude the last
				// row and column of the range.
				if (this.currGroup.Area == null) return;
				y1 = currArea.y1;
				y2 = currArea.y2;
				x1 = currArea.x1;
				x2 = currArea.x2;
			}
			else
			{
				y1 = 0;
				y2 = this.motionBuffer_.Height - 1;
				x1 = 0;
				x2 = this.motionBuffer_.Width - 1;
			}
			if (y1 < 0) y1 = 0;
			if (y2 > this.motionBuffer_.Height - 1) y2 = this.motionBuffer_.Height - 1;
			if (x1 < 0) x1 = 0;
			if (x2 > this.motionBuffer_.Width - 1) x2 = this.motionBuffer_.Width - 1;


			for (int y = y1; y < y2; y++)
			{
				pos = (y * this.motionBuffer_.Width + x1) * 3;
				for (int x = x1; x < x2; x++)
				{
					DestBuffer[pos] = (byte)((DestBuffer[pos] * prev + SourceBuffer[pos]) / curr);
					DestBuffer[pos] += (byte)Math.Sign(SourceBuffer[pos] - DestBuffer[pos]);
					pos++;
					DestBuffer[pos] = (byte)((DestBuffer[pos] * prev + SourceBuffer[pos]) / curr);
					DestBuffer[pos] += (byte)Math.Sign(SourceBuffer[pos] - DestBuffer[pos]);
					pos++;
					DestBuffer[pos] = (byte)((DestBuffer[pos] * prev + SourceBuffer[pos]) / curr);
					DestBuffer[pos] += (byte)Math.Sign(SourceBuffer[pos] - DestBuffer[pos]);
					pos++;
				}
			}
		}

		private int searchObj_minX;
		private int searchObj_minY;
		private int searchObj_maxX;
		private int searchObj_maxY;

		/// <summary>
		/// Recursive 8-connected flood fill over cells with Motion 1 that are not yet marked;
		/// result counts the region's cells. After its neighbours, each cell gets Motion 0 if the
		/// running count is still 1, so an isolated cell is dropped, 1 otherwise, and 2 when the
		/// count is within MinArea..MaxArea and the camera's isObjectDet is set. The searchObj_
		/// fields collect the bounding box and must be reset by the caller. Recursion depth can
		/// reach the size of a region.
		/// </summary>
		public int searchObjConv(int sectX,int sectY,int isectX,int isectY,ref int result,int MinArea, int MaxArea)
		{
			
			if ((this.Motion[(isectX) + (isectY) * (sectX + 1)] == 1) && (this.Marked[(isectX) + (isectY) * (sectX + 1)] == 0))
			{
				this.Marked[(isectX) + (isectY) * (sectX + 1)] = 1;
				result++;
				if (isectX + 1 <= sectX) searchObjConv(sectX, sectY, isectX + 1, isectY, ref result, MinArea, MaxArea);
				if (isectX - 1 >= 0) searchObjConv(sectX, sectY, isectX - 1, isectY, ref result, MinArea, MaxArea);
				if (isectY + 1 <= sectY) searchObjConv(sectX, sectY, isectX, isectY + 1, ref result, MinArea, MaxArea);
				if (isectY - 1 >= 0) searchObjConv(sectX, sectY, isectX, isectY - 1, ref result, MinArea, MaxArea);

				if ((isectX + 1 <= sectX)&&(isectY+1<=sectY)) searchObjConv(sectX, sectY, isectX + 1, isectY + 1, ref result, MinArea, MaxArea);
				if ((isectX - 1 >= 0) && (isectY + 1 <= sectY)) searchObjConv(sectX, sectY, isectX - 1, isectY + 1, ref result, MinArea, MaxArea);
				if ((isectX + 1 <= sectX) && (isectY - 1 >= 0)) searchObjConv(sectX, sectY, isectX + 1, isectY - 1, ref result, MinArea, MaxArea);
				if ((isectX - 1 >= 0) && (isectY - 1 >= 0)) searchObjConv(sectX, sectY, isectX - 1, isectY - 1, ref result, MinArea, MaxArea);

				this.Motion[(isectX) + (isectY) * (sectX + 1)] = 0;
				if (result > 1) this.Motion[(isectX) + (isectY) * (sectX + 1)] = 1;
				if ((result >= MinArea) && (result <= MaxArea) && (this.captureObject_.isObjectDet)) this.Motion[(isectX) + (isectY) * (sectX + 1)] = 2;
				if (isectX < searchObj_minX) this.searchObj_minX = isectX;
				if (isectX > searchObj_maxX) this.searchObj_maxX = isectX;
				if (isectY < searchObj_minY) this.searchObj_minY = isectY;
				if (isectY > searchObj_maxY) this.searchObj_maxY = isectY;
			}
			return result;
			 
		}
		/// <summary>
		/// Marks grid cells whose top-left lies in the detection area when detectAreaMotion between
		/// the two buffers exceeds 100 - threshold. It then flood-fills them and sums the kept
		/// cells into Per. Kept cells are painted into DestBuffer on every other pixel and row, red
		/// for Motion 1 and blue for Motion 2. Example: Resolution 0 gives 8x8 cells, so Per is 64
		/// per kept cell, and Sensibility 70 gives a per-block threshold of 30 * 255 / 100 = 76.
		/// </summary>
		private void diffFrame(byte[] Buffer1, byte[] Buffer2, byte[] DestBuffer,int threshold , int MinArea , int MaxArea)
		{
			int result = 0;
			int x1, y1, x2, y2;
			int pos = 0;
			int x, y;
			int gX, gY;
			gX = 8 * (this.captureObject_.Resolution + 1);
			gY = 8 * (this.captureObject_.Resolution + 1);
			int M = this.captureObject_.Width / gX + 1;
			int N = this.captureObject_.Height / gY + 1;
			if (this.currGroup.Area == null) return;
			this.currArea = (CaptureCamera.AreaSensStruct)(currGroup.Area[2]);
			y1 = currArea.y1;
			y2 = currArea.y2;
			if (y1 < 0) y1 = 0;
			// The limits are pulled in by one cell so a full cell fits inside the image.
			if (y2 > this.motionBuffer_.Height - gY) y2 = this.motionBuffer_.Height - gY;
			int percent = (100 - threshold);
			x1 = currArea.x1;
			x2 = currArea.x2;
			if (x1 < 0) x1 = 0;
			if (x2 > this.motionBuffer_.Width - gX) x2 = this.motionBuffer_.Width - gX;
			this.Marked = new byte[(M + 1) * (N + 1)];
			this.Motion = new byte[(M + 1) * (N + 1)];
			for (y = 0; y <= N; y++)
			{
				for (x = 0; x <= M; x++)
				{
					int xx1, yy1, xx2, yy2;
					xx1 = x * gX;
					xx2 = xx1 + gX;
					yy1 = y * gY;
					yy2 = yy1 + gY;
					if ((xx1 >= x1) && (yy1 >= y1) && (xx1 <= x2) && (yy1 <= y2))
					{
						result = detectAreaMotion(Buffer1, Buffer2,
						this.motionBuffer_.Width, this.motionBuffer_.Height,
						xx1, yy1, xx2, yy2, (percent * 255) / 100);
						if (result > percent)
						Motion[x + y * (M + 1)] = 1;
					}
				}
			}
			
			
			int gridArea = gX * gY;

			for (y = 0; y <= N; y++)
			{
				for (x = 0; x <= M; x++)
				{
					int i=0;
					// Sizes are converted from pixels to cell counts.
					searchObjConv(M, N,x, y,ref i,MinArea/gridArea,MaxArea/gridArea);
				}
			}
			this.Per = 0;

			for (int sy = 0; sy <= N; sy++)
			{
				for (int sx = 0; sx <= M; sx++)
				{
					if (this.Marked[sx + sy * (M + 1)] > 0)
					{
						int xx1, yy1, xx2, yy2;
						xx1 = sx * gX;
						yy1 = sy * gY;
						xx2 = xx1 + gX;
						yy2 = yy1 + gY;
						if (xx2 > this.motionBuffer_.Width) xx2 = this.motionBuffer_.Width;
						if (yy2 > this.motionBuffer_.Height) yy2 = this.motionBuffer_.Height;
						byte rval = 0;
						byte gval = 0;
						byte bval = 0;
						if (this.Motion[sx + sy * (M + 1)] > 0)
						{
							
							this.Per += gridArea;
							if (this.Motion[sx + sy * (M + 1)] == 1)
							{
								rval = 255;
								gval = 0;
								bval = 0;
							}
							else
							{
								rval = 0;
								gval = 0;
								bval = 255;
							}
							for (int yyy = yy1; yyy < yy2; yyy=yyy+2)
							{
								pos = (yyy * this.motionBuffer_.Width + xx1) * 3;
								for (int xxx = xx1; xxx < xx2; xxx=xxx+2)
								{
									// Bytes are written in blue, green, red order.
									DestBuffer[pos] = bval;
									DestBuffer[pos + 1] = gval;
									DestBuffer[pos + 2] = rval;
									pos += 2 + 2 + 2;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear search of the installed GDI+ encoders by format Guid; returns null when none
		/// matches.
		/// </summary>
		public static ImageCodecInfo getImageEncoder(ImageFormat imageFormat)
		{
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			for (int i = 0; i < encoders.Length; i++)
			{
				if (encoders[i].FormatID.Equals(imageFormat.Guid))
				{
					return encoders[i];
				}
			}
			return null;
		}
	}
}

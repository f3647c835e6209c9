/*
 * Records one camera's compressed video, its audio and SAMI subtitle timestamps into per-day
 * folders, and manages those folders for the whole program through static members. start launches
 * a thread that runs Rec_Thread_Tick about once a second; each tick pulls the card's stream into a
 * small pre-buffer. While signal has marked a detection within the last minute, checkHourChange
 * opens or rotates the files and the pre-buffers are flushed into them. The static side shares the
 * folder list and current folder, moves to folders with free space, deletes old days or hours,
 * lists recordings for clients, and converts finished .m4v files to .avi with an external
 * converter. Subtitle files start with a header line whose fixed character positions are read back
 * by findFrameRate and isMPJVFile.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

using System.Threading;

namespace MainExe
{
	public class Recorder
	{
		/// <summary>
		/// Passed to Services.isFreeSpaceEnough as the threshold for the current folder in
		/// goToNextFreeFolder and cleanTempFiles_Tick.
		/// </summary>
		public const long MINIMUM_FREE_SPACE = 5120;           // en Mb
		
		/// <summary>
		/// Also used in updateVideoStream as the multiplier that turns milliseconds into TimeSpan
		/// ticks, because 1 ms is 10000 ticks.
		/// </summary>
		private const int PRE_RECORDING_BUFFER = 10000;        // en milisegundos
		/// <summary>
		/// Recording continues for this long after the last signal call; once the gap is larger,
		/// Rec_Thread_Run closes the files and clears the recording flags.
		/// </summary>
		private const int POST_RECORDING_INTERVAL = 60000;     // en milisegundos
		
		/// <summary>
		/// Day folder names: four, two and two characters separated by dashes, which createDate
		/// parses at offsets 0, 5 and 8.
		/// </summary>
		public const string DIR_PATTERN = "????-??-??";
		/// <summary>
		/// Base file names as built by createBaseFileName, hour, file index and camera number, for
		/// example "07-0003-Cam01".
		/// </summary>
		public const string FILE_PATTERN = "??-????-Cam??";
		public const string VIDEO_FILE_EXTENSION_M4V = ".m4v";
		public const string VIDEO_FILE_EXTENSION_AVI = ".avi";
		private const string AUDIO_FILE_EXTENSION = ".snd";
		private const string COMPRESSED_AUDIO_FILE_EXTENSION = ".mp2";
		private const string SUBTITLES_FILE_EXTENSION = ".smi";
		
		/// <summary>
		/// Cleared by updateRecordingFolders when none of the recording folders exists.
		/// </summary>
		private static bool wasDiskSpaceSufficient_ = true;
		
		/// <summary>
		/// Folder shared by all recorders; new day folders are created under it and it is advanced
		/// round-robin through recordingFolders_.
		/// </summary>
		public static string currentFolder_;

		/// <summary>
		/// One read from the capture card: the raw stream bytes, how many frames they hold, and the
		/// estimated time of the first frame.
		/// </summary>
		private struct VideoChunk
		{
			public byte[] buffer;
			public int nFrames;
			public DateTime dateTime;
		}
      	/// <summary>
      	/// Maximum file length in milliseconds before checkHourChange rotates the file;
      	/// openVideoFiles resets it to 300000 per camera of Main_Parent.MaxCamerasFun.
      	/// </summary>
      	public int MAX_REC_LENGTH = 600000;

		/// <summary>
		/// Shared by every recorder; addFolder keeps entries unique, and goToNextFolder needs at
		/// least one entry because it takes the index modulo Count.
		/// </summary>
		public static System.Collections.ArrayList recordingFolders_ = new System.Collections.ArrayList();
		public static string DEFAULT_FOLDER = ".";
		public static bool RecordingSuspended = false;
		
		/// <summary>
		/// Set while cleanTempFiles_Tick runs so an overlapping call returns at once.
		/// </summary>
		public static volatile bool isCleaning_ = false;
		
		// this variable used to set is the aborting of cleaning temp files
		public static volatile bool AbortProcess_ = false;

		private int cameraIndex_;
		
		private CaptureCamera captureObject_;               
		public bool closeFileCMD = false;

		/// <summary>
		/// Handle from Sent_Main.registerToListThread, refreshed every 100 ms by the recording
		/// thread and removed in Rec_Thread_Stop.
		/// </summary>
		private int AliveTimeID;

		/// <summary>
		/// Tick at which the current video file was opened; compared with MAX_REC_LENGTH in
		/// checkHourChange.
		/// </summary>
		private int startRecTime = System.Environment.TickCount;

		private Thread Rec_Thread;    	                // thread for recording
		/// <summary>
		/// Set by Rec_Thread_Stop; the thread checks it every 100 ms and, after leaving its loop,
		/// closes the files and stops the stream.
		/// </summary>
		private volatile bool Rec_Thread_Exit = false;  // tell us when exit recording thread
		private int Rec_Thread_PERIOD = 1000;       		// time period between recording threads (ms)
		/// <summary>
		/// Set to true only inside Rec_Thread_Tick, so it stays false until the new thread has
		/// actually started running.
		/// </summary>
		private volatile bool Rec_Thread_Alive = false; // thread is alive or not

		/// <summary>
		/// Request flags set by signal and cleared only when the post-recording interval runs out;
		/// the ex* copies remember the previous tick's value so the start is logged once per
		/// transition.
		/// </summary>
		public bool normalRec_ = false, ftpRec_ = false;
		public bool exftpRec_ = false, exnormalRec_ = false;
		/// <summary>
		/// Tick of the last signal while the camera was connected; volatile because signal runs on
		/// another thread than Rec_Thread_Run.
		/// </summary>
		private volatile int detectionTime_ = System.Environment.TickCount;     
		private string TokenDesc_ = "";

		/// <summary>
		/// Reused scratch buffer for every card read; updateVideoStream copies the filled part into
		/// each chunk.
		/// </summary>
		private byte[] streamBuffer_ = new byte[2000000];
		private int mpegHeaderLength_;
		/// <summary>
		/// Header bytes fetched once from the card and written at the start of every new video file
		/// while needMpegHeader_ holds; firstHeader_ becomes false after the first successful
		/// fetch.
		/// </summary>
		private byte[] mpegHeader_ = new byte[10000];
		private bool needMpegHeader_ = true, firstHeader_ = true;
		
		/// <summary>
		/// Both pre-buffers drop their oldest entry once Count reaches the capacity fixed in the
		/// constructor, so they hold at most 20 entries.
		/// </summary>
		private ArrayList videoPreBuffer_;
		private ArrayList audioPreBuffer_;  
		
		private FileStream videoFileStream_;
		public string videoFileName;
		public string videoFilePath;
		private BinaryWriter videoWriter_; 
		private FileStream audioFileStream_;
		private BinaryWriter audioWriter_;
		private StreamWriter subtitlesWriter_;
		/// <summary>
		/// Milliseconds of video already written into the current file; it gives the SYNC Start
		/// offsets and is reset by initializeSubtitles.
		/// </summary>
		private int subtitlesTime_;
		
		private int minimumRecordingPeriod_ = 40;
		
		private object audioBufferLock_ = new object();
		private object ClosingVideoFilesLock = new Object();
		
		/// <summary>
		/// Index part of the base file name; openVideoFiles moves it past files that already exist
		/// for the current hour.
		/// </summary>
		private int fileIndex_;
		private bool wasAlarm_;
      
		private static Process converterProcess_;
		
		/// <summary>
		/// Card frame rate by video standard: 25 for PAL, 30 otherwise.
		/// </summary>
		private static int videoFormatFps_ = (Settings_Video_Audio_Form.VideoFormat == CaptureCamera.PAL ? 25 : 30);

		/// <summary>
		/// Number of frames dropped after each kept one; the effective frame time is (frameSkip_ +
		/// 1) * 1000 / videoFormatFps_ ms.
		/// </summary>
		private int frameSkip_;

		private static string TempFileNameAux = "";

		public Recorder(int cameraIndex)
		{
			cameraIndex_ = cameraIndex;
			// Math.Max(20, 10 + 10000 / 1000) gives 20, and since the buffers drop their oldest
			// item at Capacity, the capacity never grows beyond this.
			videoPreBuffer_ = new ArrayList(Math.Max(20, 10 + PRE_RECORDING_BUFFER / Rec_Thread_PERIOD));
			audioPreBuffer_ = new ArrayList(Math.Max(20, 10 + PRE_RECORDING_BUFFER / Rec_Thread_PERIOD));
		}		

		public bool start(int quality)
		{
      	// Only a result of exactly 1 counts as supported; any other value leaves the recorder
      	// idle.
      	if (CaptureCards.isVideoStreamQualitySupported(cameraIndex_, quality) != 1)
         	return false;
      
      	// Quality 1 to 5 maps to frame skips 9, 4, 2, 1 and 0; any other quality keeps the
      	// previous frameSkip_.
      	switch (quality)
      	{
      		case 1:
      			frameSkip_ = 9;
      			break;
      			
      		case 2:
      			frameSkip_ = 4;
      			break;
      			
      		case 3:
      			frameSkip_ = 2;
      			break;
      		
      		case 4:
      			frameSkip_ = 1;
      			break;
      			
      		case 5:
      			frameSkip_ = 0;
      			break;
      	}
      
      	CaptureCards.SetVideoStream(cameraIndex_, quality);
      	if (Main_Parent.Cameras[cameraIndex_].soundDevice != null) 
      		Main_Parent.Cameras[cameraIndex_].soundDevice.startRecording();
      	
      	if (captureObject_ == null)
         	captureObject_ = Main_Parent.Cameras[cameraIndex_];
         
      	// this method is called after the receiving frames
      	// from this camera has been started
      	this.Rec_Thread_Start();
			return true;			
		}

		public void Rec_Thread_Start()
		{
			if (Rec_Thread_Alive)  // thread is active
				return;

			// Priority is set just after Start; Rec_Thread_Start returns at once if the thread is
			// already marked alive.
			Rec_Thread = new Thread(new ThreadStart(this.Rec_Thread_Tick));
			Rec_Thread.Name = "Rec_Thread Cam#" + this.captureObject_.cameraIndex;
			Rec_Thread.Start();
			Rec_Thread.Priority = ThreadPriority.Normal;
			this.AliveTimeID = Sent_Main.registerToListThread();
		}

		public void Rec_Thread_Stop()
		{
			if ((Rec_Thread != null) && (Rec_Thread_Alive))
			{
				Rec_Thread_Exit = true;
				Sent_Main.removeFromListThread(this.AliveTimeID);
				
				// Polls every 100 ms for up to about two seconds; if the thread has not ended by
				// the 20th poll it is aborted and marked dead.
				int i = 0;
				while (Rec_Thread_Alive && i <= 20)
				{
					if (!Rec_Thread.IsAlive)
					{
						Rec_Thread_Alive = false;
					}
					
					i++;
					Thread.Sleep(100); // wait 100 ms
					
					if (i >= 20)  // thread is deadlock, abort it
					{
						Rec_Thread.Abort();
						Rec_Thread_Alive = false;
					}
				}
			}
		}
      
		public static int addFolder(string folderPath)
		{
			// Returns -1 for a duplicate and 0 otherwise; the first folder added becomes the
			// current folder.
			if (recordingFolders_.Contains(folderPath))
				return -1;
			
			recordingFolders_.Add(folderPath);
			if (recordingFolders_.Count == 1)
				currentFolder_ = folderPath;
			return 0;
		}

		public static void removeFolder(string folderPath)
		{
			// The current folder is moved on before removal so it never points at a removed entry;
			// an emptied list falls back to DEFAULT_FOLDER.
			if (currentFolder_ == folderPath)
				goToNextFolder();
			
			recordingFolders_.Remove(folderPath);
			if (recordingFolders_.Count == 0)
				currentFolder_ = DEFAULT_FOLDER;
		}

		public static bool goToNextFreeFolder()
		{
			// Moves at most Count times, stopping at the first folder with enough space; the
			// result reports whether the folder finally chosen has enough space.
			for (int i = 0; !Services.isFreeSpaceEnough(currentFolder_, MINIMUM_FREE_SPACE) && i < recordingFolders_.Count; i++)
				goToNextFolder();
			return Services.isFreeSpaceEnough(currentFolder_, MINIMUM_FREE_SPACE);
		}
		
		private static void goToNextFolder()
		{
			// With folders A, B, C and C current, (2 + 1) % 3 = 0 selects A; a current folder not
			// in the list gives IndexOf -1 and so selects the first folder.
			int index = (recordingFolders_.IndexOf(currentFolder_) + 1) % recordingFolders_.Count;
			currentFolder_ = (string)recordingFolders_[index];
		}

		public void setMaxRecordingFramerate(int maximumFramerate)
		{ 
			if (maximumFramerate < 1)
				maximumFramerate = 1;
			else if (maximumFramerate > 30)
				maximumFramerate = 30;
			// Clamped to 1..30 frames per second before rounding, so 30 gives a period of 33 ms
			// and 1 gives 1000 ms.
			minimumRecordingPeriod_ = (int)Math.Round((double)1000/maximumFramerate);
		}

		public void RecordOnFTP(long Now_Tick)
		{
			string year = Services.toZeroPrefixString(System.DateTime.Now.Year, 4);
			string month = Services.toZeroPrefixString(System.DateTime.Now.Month, 2);
			string day = Services.toZeroPrefixString(System.DateTime.Now.Day, 2);
			string hour = Services.toZeroPrefixString(System.DateTime.Now.Hour, 2);
			string minute = Services.toZeroPrefixString(System.DateTime.Now.Minute, 2);
			string second = Services.toZeroPrefixString(System.DateTime.Now.Second, 2);
			string CameraIndex = Services.toZeroPrefixString(this.captureObject_.cameraIndex + 1, 3);
			// The snapshot name is "CAM", the three-digit 1-based camera number, and
			// underscore-separated year, month, day, hour, minute and second, with .jpg; the
			// remote directory groups it by day and then by hour.
			string FTPFile = "CAM" + CameraIndex + "_" + year + "_" + month + "_" + day + "_" + hour + "_" + minute + "_" + second + ".jpg";
		
			string FTPDir = year + "_" + month + "_" + day + "/" + hour;
		
			// Stamped before sending, so a failed or skipped send also waits for the next
			// one-second slot in Rec_Thread_Run.
			captureObject_.Ftp_Time = Now_Tick;
		
			// Initial value
			int status = 0;

			if ((captureObject_.motionDetector_.motionBuffer_.Width > 0) && (captureObject_.motionDetector_.motionBuffer_.Height > 0))
			{
				MemoryStream fileContent = Services.encodeFrame(captureObject_.motionDetector_.motionBuffer_);
				// GetBuffer returns the whole backing array, which can be longer than the encoded
				// image, so only the first Length bytes are copied.
				int fileLength = (int)fileContent.Length;
				byte[] buffer = fileContent.GetBuffer();
				byte[] buffer_ = new byte[fileLength];
				for (int i = 0; i < fileLength; i++)
					buffer_[i] = buffer[i];
				
				status = Main_Parent.communication.SendFTP(FTPFile, FTPDir, buffer_);
			}
		
			// A status of 1 marks the FTP recording as active; an empty motion buffer leaves
			// status at 0.
			captureObject_.isRecordingFTP = (status == 1);
		}
		
		private void Rec_Thread_Run()
		{						
				int Now_Tick = System.Environment.TickCount;
			
				// A close request takes priority over everything else in this tick: the files are
				// closed and the tick ends without reading the stream.
				if (this.closeFileCMD)
				{
					this.closeFileCMD = false;	//	reset flag
					closeVideoAudioFileSafe();
					captureObject_.isMotionDet = false;		//	reset flag is motion detection
					captureObject_.isObjectDet = false;		//	reset flag is object detection
					return;
				}
				
				// The stream is read on every tick, even when nothing is being recorded, so the
				// pre-buffer always holds the last seconds before a detection.
				this.updateVideoStream();
			
				captureObject_.isRecording = false;		//	reset flag of recording
				captureObject_.isRecordingFTP = false;
			
				// Recording continues while fewer than POST_RECORDING_INTERVAL ms have passed
				// since the last signal; the tick difference stays correct when TickCount wraps.
				if ((!RecordingSuspended) && (Now_Tick - this.detectionTime_ < POST_RECORDING_INTERVAL))
				{
					if (normalRec_)
					{
						if (this.exnormalRec_ != this.normalRec_)
							Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Start_Rec] + this.TokenDesc_); 
					
						this.exnormalRec_ = this.normalRec_;
						// Data is written only when checkHourChange has valid files open;
						// otherwise the pre-buffers keep filling and dropping their oldest
						// entries.
						if (checkHourChange()) 
						{  	
							captureObject_.isRecording = true;			
							this.saveVideoStream();
							this.saveAudioStream();
						}
					}
				
					if (ftpRec_)
					{ 					
						if (this.exftpRec_ != this.ftpRec_)
							Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Start_Rec_FTP] + this.TokenDesc_); 
						
						this.exftpRec_ = this.ftpRec_;

						// An FTP snapshot is sent at most once per second (the tick difference taken
						// as int, which stays right when TickCount wraps).
						if ((Main_Parent.ftpSettings.Enabled) && ((int)(Now_Tick - captureObject_.Ftp_Time) > 1000)) 
							this.RecordOnFTP(Now_Tick);
					}
				}
				else
				{
					// When the window has expired or recording is suspended, files are closed and
					// every flag is cleared, so the next signal logs a new start.
					captureObject_.isMotionDet = false;
					closeVideoAudioFileSafe();
					normalRec_ = exnormalRec_ = false;
					ftpRec_ = exftpRec_ = false;
				}				
		}

		private void Rec_Thread_Tick()
		{
			this.Rec_Thread_Exit = false;
			Rec_Thread_Alive = true;

			// Each outer pass waits in 100 ms sleeps until Rec_Thread_PERIOD has passed,
			// refreshing the alive registration meanwhile, then runs one recording tick.
			int Last_Tick = System.Environment.TickCount;
			int Temp_Tick = System.Environment.TickCount;

			while (!Rec_Thread_Exit)
			{
				Temp_Tick = System.Environment.TickCount;

				while (Temp_Tick - Last_Tick < Rec_Thread_PERIOD)
				{
					if (Rec_Thread_Exit)
						break;
					
					Temp_Tick = System.Environment.TickCount;
					Sent_Main.updateListThread(AliveTimeID);
					Thread.Sleep(100);
				}
				
				Last_Tick = System.Environment.TickCount;
            
				if (!Rec_Thread_Exit)
					Rec_Thread_Run();
			}
			// Cleanup after the loop: files are closed, the card stream is set to 0 and sound
			// recording stops before the thread is marked dead.
			closeVideoAudioFileSafe();
			CaptureCards.SetVideoStream(cameraIndex_, 0);
			
			if (Main_Parent.Cameras[cameraIndex_].soundDevice != null)
				Main_Parent.Cameras[cameraIndex_].soundDevice.stopRecording();
         	
         	Rec_Thread_Alive = false;
		}
		
		private void updateVideoStream()
		{
			int nFrames;
			// Returns the number of bytes copied into streamBuffer_ and how many frames they
			// contain; nothing is buffered when it returns 0 or less.
			int length = CaptureCards.GetVideoStreamBuff(cameraIndex_, streamBuffer_, out nFrames);
			if (length > 0)
			{
				VideoChunk item = new VideoChunk();
				item.buffer = new byte[length];
				Array.Copy(streamBuffer_, item.buffer, length);
				item.nFrames = nFrames;
				// NTSC with frameSkip_ 2 gives 3 * 1000 / 30 = 100 ms per frame; 10 frames then
				// date the chunk 10 * 100 * 10000 = 10,000,000 ticks, one second, before now.
				int frameTimeMs = (frameSkip_ + 1) * 1000 / videoFormatFps_;
				item.dateTime = DateTime.Now.Subtract(new TimeSpan(nFrames * frameTimeMs * PRE_RECORDING_BUFFER));
				// At capacity the oldest chunk is dropped first, so only the latest 20 reads are
				// kept.
				if (videoPreBuffer_.Count == videoPreBuffer_.Capacity)
					videoPreBuffer_.RemoveAt(0);
				videoPreBuffer_.Add(item);
			}
		}		
		
		public void addAudioData(byte[] audioData)
		{
			// The lock is shared with saveAudioStream, which drains this buffer from the recording
			// thread.
			lock (audioBufferLock_)
			{
				if (audioPreBuffer_.Count == audioPreBuffer_.Capacity)
					audioPreBuffer_.RemoveAt(0);
				audioPreBuffer_.Add(audioData);
			}
		}
		
		/// <summary>
		/// The three subtitle helpers do nothing while no subtitle file is open.
		/// </summary>
		private void mySubTitleWrite(string inText)
		{
			if (subtitlesWriter_ != null)
				subtitlesWriter_.Write(inText);
		}
		
		private void mySubTitleWriteLine(string inText)
		{
			if (subtitlesWriter_ != null)
				subtitlesWriter_.WriteLine(inText);
		}
		
		private void mySubTitleFlush()
		{
			if (subtitlesWriter_ != null)
				subtitlesWriter_.Flush();
		}
		
		/// <summary>
		/// Writes every buffered chunk to the video file and, for each chunk, one SYNC line per
		/// second of its playing time, then empties the pre-buffer.
		/// </summary>
		private void saveVideoStream()
		{
			if (videoPreBuffer_.Count < 1)
				return;
			
			for (int i = 0; i < videoPreBuffer_.Count; i++)
			{
				VideoChunk item = (VideoChunk)videoPreBuffer_[i];
				try
				{
					videoWriter_.Write(item.buffer);
				}
				catch {}

				// PAL with frameSkip_ 1 gives 80 ms per frame, so a 50-frame chunk lasts 4000 ms
				// and gets lines at offsets 0, 1000, 2000 and 3000 after subtitlesTime_.
				int videoChunkLength = item.nFrames * ((frameSkip_ + 1) * 1000 / videoFormatFps_);
				for (int time = 0; time < videoChunkLength; time += 1000)
				{	
					DateTime dateTime = item.dateTime.AddMilliseconds(time);
					
					// Synchro time in subtitles
					string date = "";
					string hour = "";
					Services.DateTimeToString(dateTime, ref date, ref hour);
					string cameraIndexStr = Services.toZeroPrefixString(cameraIndex_ + 1, 2);
					// getRecordingTimes reads this line back, taking the offset between "<SYNC
					// Start=" and the first '>' and the time of day from the last eight
					// characters.
					string stringWrite = "<SYNC Start=" + (subtitlesTime_ + time) + "><P Class=\"ENUSCC\"><br>Cam" + cameraIndexStr + " - " + date + " " + hour;
					mySubTitleWriteLine(stringWrite);
				}
				subtitlesTime_ += videoChunkLength;
			}
			
			mySubTitleFlush();
			videoPreBuffer_.Clear();
			wasAlarm_ = false;
		}
		
		/// <summary>
		/// The queued audio is cleared even when no audio file is open, so it is then discarded.
		/// </summary>
		private void saveAudioStream()
		{	
			lock (audioBufferLock_)
			{			
				foreach (byte[] item in audioPreBuffer_)
				{
					if (this.audioWriter_ != null)
						audioWriter_.Write(item);
				}
				audioPreBuffer_.Clear();
			}
		}
		
		private bool checkHourChange()
		{
			// se cambia a nueva hora o se puede crear un nuevo archivo
			DateTime time = System.DateTime.Now;
			// Built from the current hour and fileIndex_, so it differs from the open file's name
			// once the hour changes.
			string baseFileName = createBaseFileName(time);
			if (this.videoFileStream_ != null)
			{
				int Tick_Value = System.Environment.TickCount;
								
				// The video file is rotated on a new hour, when it exceeds MAX_REC_LENGTH ms, or
				// when the camera is disconnected; a failed reopen stops this tick's writing.
				if ((baseFileName != Path.GetFileNameWithoutExtension(this.videoFileStream_.Name)) ||
					((Tick_Value - this.startRecTime) > this.MAX_REC_LENGTH) ||
					(captureObject_.isCameraConnected == 0))
				{
					closeVideoFiles();
					if (!openVideoFiles(time))
						return false;
				}
			}
			else
			{
				if (!openVideoFiles(time))
					return false;
			}
			
			if (Main_Parent.Cameras[cameraIndex_].soundDevice != null)
			{
				if (this.audioFileStream_ != null)
				{
					// baseFileName was computed before openVideoFiles could raise fileIndex_, so
					// after a rotation the audio file may follow the video file's new name one
					// tick later.
					if (baseFileName != Path.GetFileNameWithoutExtension(this.audioFileStream_.Name))
					{
						this.closeAudioFile();
						if (!this.openAudioFile(time))
							return false;
					}
				}
				else
				{
					if (!this.openAudioFile(time))
						return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Always returns true; the audio file is closed only for cameras with a sound device.
		/// </summary>
		private bool closeVideoAudioFileSafe()
		{			
			closeVideoFiles();
		
			if (Main_Parent.Cameras[cameraIndex_].soundDevice != null)
				closeAudioFile();
			
			return true;
		}
		
		private static string createRecordingDayPath(DateTime time)
		{	
			string date = "";
			string hour = "";
			Services.DateTimeToString(time, ref date, ref hour);
			// Slashes become dashes so the folder name can match DIR_PATTERN and createDate.
			date = Services.SubstChars(date, '/', '-');
			return Path.Combine(currentFolder_, date);
		}

		private static string createRecordingDayPath(byte[] date)
		{
			// Each byte is appended as its decimal text, so the layout below holds only for
			// single-digit values: eight bytes "abcdefgh" become "abcd-ef-gh".
			StringBuilder recordingDayPath = new StringBuilder(date.Length + 2);
			foreach (byte aux in date)
				recordingDayPath.Append(aux);
			// The dash at 6 is inserted first so that position 4 still refers to the original
			// text.
			recordingDayPath.Insert(6, '-');
			recordingDayPath.Insert(4, '-');
			return Path.Combine(currentFolder_, recordingDayPath.ToString());
		}
		
		private static string createBaseFileName(int cameraIndex, int hour, int fileIndex)
		{
			// Hour 7, index 3 and camera index 0 give "07-0003-Cam01"; the camera number is
			// 1-based and two digits.
			return Services.toZeroPrefixString(hour, 2) + "-" +
					Services.toZeroPrefixString(fileIndex, 4) + "-" + 
					"Cam" + Services.toZeroPrefixString(cameraIndex + 1, 2);
		}
		
		private static string createBaseFileName(int cameraIndex, DateTime time, int fileIndex)
		{
			return createBaseFileName(cameraIndex, time.Hour, fileIndex);
		}
		
		private string createBaseFileName(DateTime time)
		{
			return createBaseFileName(cameraIndex_, time.Hour, fileIndex_);
		}

		public static string createRecordingFilePath(byte[] date, int hour, int cameraIndex, int fileIndex)
		{
			string recordingDayPath = createRecordingDayPath(date);
			string fileNameWithoutExt = createBaseFileName(cameraIndex, hour, fileIndex);
			
			// The .avi path is returned when it exists; otherwise the .m4v path is returned
			// whether or not it exists.
			string fileName = fileNameWithoutExt + VIDEO_FILE_EXTENSION_AVI;
			string filePath = Path.Combine(recordingDayPath, fileName);
			if (!File.Exists(filePath))
			{
				fileName = fileNameWithoutExt + VIDEO_FILE_EXTENSION_M4V;
				filePath = Path.Combine(recordingDayPath, fileName);
			}
			return filePath;
		}

		private bool openVideoFiles(DateTime time)
		{
			try
			{
				// Do not record if no camera connected
				if (captureObject_.isCameraConnected == 0)  
					return false;

				// With 4 cameras this is 1,200,000 ms, so each file is rotated after twenty
				// minutes at most.
				MAX_REC_LENGTH = 300000 * Main_Parent.MaxCamerasFun;
         	
				// check if a new directory is necessary
				string recordingDayPath = createRecordingDayPath(time);
				Directory.CreateDirectory(recordingDayPath);

				// check if a new file name is necesary	
				string fileName = createBaseFileName(time) + VIDEO_FILE_EXTENSION_M4V;      
				string filePath = Path.Combine(recordingDayPath, fileName);

				string fileName2;
				fileName2 = createBaseFileName(time) + VIDEO_FILE_EXTENSION_AVI;
				string filePath2 = Path.Combine(recordingDayPath, fileName2);
      
				// When the current index is free for this hour the search restarts from 0, so a
				// new file takes the first index with neither an .m4v nor an .avi file.
				if (!File.Exists(filePath) && !File.Exists(filePath2))
				{
					this.fileIndex_ = 0;
					fileName = createBaseFileName(time) + VIDEO_FILE_EXTENSION_M4V;
					filePath = Path.Combine(recordingDayPath, fileName);

					fileName2 = createBaseFileName(time) + VIDEO_FILE_EXTENSION_AVI;
					filePath2 = Path.Combine(recordingDayPath, fileName2);
				}

				// get the most recent index for these files
				while (File.Exists(filePath) || File.Exists(filePath2))
				{
					this.fileIndex_++;
					fileName = createBaseFileName(time) + VIDEO_FILE_EXTENSION_M4V;
					filePath = Path.Combine(recordingDayPath, fileName);

					fileName2 = createBaseFileName(time) + VIDEO_FILE_EXTENSION_AVI;
					filePath2 = Path.Combine(recordingDayPath, fileName2);
				}
				// After the loop neither path exists, so the header is requested only on the first
				// call while needMpegHeader_ is set; later files reuse the stored bytes.
				if (needMpegHeader_ && !File.Exists(filePath) && !File.Exists(filePath2) && firstHeader_)
				{
					int result = CaptureCards.GetVideoHeader(cameraIndex_, mpegHeader_); 
					if (result > 0)
					{
						this.mpegHeaderLength_ = result;
						this.firstHeader_ = false;
					}
					else
					{
						// A result of 0 fails only while no header length is stored; -3 stops
						// header writing and any other negative value falls through and opens the
						// file.
						if (result == 0)
						{
							if (this.mpegHeaderLength_ == 0)
								return false;
						}
						else
						{		
							if (result == -1) 
							{
								Main_Parent.MyConsoleWriteLine("GetVideoHeader error " + result + ": mutex timeout");
								return false;
							}
							if (result == -2) 
							{
								Main_Parent.MyConsoleWriteLine("GetVideoHeader error " + result + ": check SetupSystem"); 
								return false;
							}
							if (result == -3)
							{
								needMpegHeader_ = false;
							}
						}
					}
				}
         		
				this.videoFileName = fileName;
				this.videoFilePath = recordingDayPath;
				// Append mode creates the file, since the index search ensured that no file with
				// this name exists.
				this.videoFileStream_ = new FileStream(Path.Combine(this.videoFilePath, this.videoFileName), FileMode.Append, FileAccess.Write);
				this.videoWriter_ = new BinaryWriter(this.videoFileStream_);

				if (this.needMpegHeader_)
				{
					this.videoFileStream_.Write(this.mpegHeader_, 0, this.mpegHeaderLength_);
				}
         
				string subtitleFileName = createBaseFileName(time) + SUBTITLES_FILE_EXTENSION;
				string subtitleFilePath = Path.Combine(recordingDayPath, subtitleFileName);
				
				// Delete old smi file if exist
				if (File.Exists(subtitleFilePath))
					File.Delete(subtitleFilePath);
				
				// The subtitle file is recreated for every new video file and starts with the
				// header from initializeSubtitles.
				subtitlesWriter_ = new System.IO.StreamWriter(subtitleFilePath);
				initializeSubtitles();				

				// Restarts the MAX_REC_LENGTH clock for the new file; any exception in this method
				// makes it return false without logging.
				this.startRecTime = System.Environment.TickCount;
				return true;
			}
			catch 
			{
				return false;
			}
		}

		private bool openAudioFile(DateTime time)
		{
			try
			{
				if (Main_Parent.Cameras[cameraIndex_].soundDevice == null)
					return false;
				
				// check if a new directory is necessary
				string recordingDayPath = createRecordingDayPath(time);
				Directory.CreateDirectory(recordingDayPath);
				string fileName;
            
				// Compressed audio goes to .mp2 and raw audio to .snd; both are opened in append
				// mode, so an existing file of the same name is extended.
				if (Main_Parent.Cameras[cameraIndex_].soundDevice.isCompressionSupported_)
					fileName = createBaseFileName(time) + COMPRESSED_AUDIO_FILE_EXTENSION;
				else
					fileName = createBaseFileName(time) + AUDIO_FILE_EXTENSION;
           
				string filePath = Path.Combine(recordingDayPath, fileName);
				this.audioFileStream_ = new FileStream(filePath, FileMode.Append, FileAccess.Write);
				this.audioWriter_ = new BinaryWriter(this.audioFileStream_);
				return true;
			}
			catch(Exception e)
			{
				Main_Parent.MyConsoleWriteLine("openAudioFile exception: " + e);
				return false;
			}
		}

		private void closeVideoFiles()
		{
			// The closing SAMI tags are written before the subtitle writer is closed, so every
			// finished subtitle file ends its BODY and SAMI blocks.
			lock (ClosingVideoFilesLock)
			{
				if (this.videoWriter_ != null)
				{
					this.videoWriter_.Close();
					this.videoWriter_ = null;
				}
				if (this.videoFileStream_ != null)
				{
					this.videoFileStream_.Close();
					this.videoFileStream_ = null;
				}           
				if (this.subtitlesWriter_ != null)
				{
					this.mySubTitleWriteLine("</BODY>");
					this.mySubTitleWriteLine("</SAMI>");
					this.mySubTitleFlush();
					this.subtitlesWriter_.Close();
					this.subtitlesWriter_ = null;
				}
			}
		}
		
		private void closeAudioFile()
		{
			if (this.audioWriter_ != null)
			{
				this.audioWriter_.Close();
				this.audioWriter_ = null;
			}
			if (this.audioFileStream_ != null)
			{
				this.audioFileStream_.Close();
				this.audioFileStream_ = null;
			}
		}
		
		public bool isMPJVCard()
		{
			int card = CaptureCards.GetCameraBoard(cameraIndex_);
			CaptureCards.BoardInfo bi;
			CaptureCards.GetBoardInfo(card, out bi);
			// Decides the M or N flag written into the subtitle header.
			return bi.modelId == "BOARD_SERIES_MPJV";
		}

		private void initializeSubtitles()
		{
			subtitlesTime_ = 0;
			String frameSkip = Services.toZeroPrefixString(this.frameSkip_,2);
			String strVideoFormat = Settings_Video_Audio_Form.VideoFormat == CaptureCamera.PAL ? "P" : "N";
			String strMPGType = isMPJVCard() ? "M" : "N";
			String header = "";
	
			// With frameSkip_ 2, NTSC and a non-MPJV card the line is "<!--F02NN-->": the skip
			// sits at characters 5 and 6, the standard at 7 and the card type at 8.
			String strFormatOption = "<!--F" + frameSkip + strVideoFormat + strMPGType + "-->" + System.Environment.NewLine;
			String title = "<!--" + captureObject_.Title + "-->" + System.Environment.NewLine;
			header = strFormatOption + title;
			
			header = header + "<SAMI>" + System.Environment.NewLine;
			header = header + "<BODY>" + System.Environment.NewLine;
			mySubTitleWriteLine(header);
			mySubTitleFlush();
		}
		
		public static void updateRecordingFolders()
		{
			// With no folders configured, recording falls back to DEFAULT_FOLDER.
			if (Recorder.recordingFolders_.Count == 0)
			{
				Recorder.currentFolder_ = Recorder.DEFAULT_FOLDER;
				return;
			}
         
			// Stops at the first existing folder; after Count moves without finding one, the
			// current folder has cycled back to where it started.
			for (int i = 0; i < Recorder.recordingFolders_.Count; i++)
			{	
				if (Directory.Exists(Recorder.currentFolder_))
					return;
				Recorder.goToNextFolder();
			}
         
			if (Recorder.wasDiskSpaceSufficient_)
				Recorder.wasDiskSpaceSufficient_ = false;
		}
      
      public static bool deleteEarliestDay()
      {
         // Deletes the single oldest dated day folder found in any recording folder and returns
         // true, or false if nothing could be deleted.
         bool resul;
         ArrayList directories = new ArrayList();
         for (int i = 0; i < Recorder.recordingFolders_.Count; i++)
         {
            DirectoryInfo recordingPath;
            try
            {
               // If any recording folder path fails here, the whole call returns false.
               recordingPath = new DirectoryInfo(Recorder.recordingFolders_[i].ToString());
            }
            catch (Exception exception)
            {
            	Main_Parent.MyConsoleWriteLine("DeleteEarliestDay exception: " + exception);
            	return false;
            }
            ArrayList aux = ArrayList.Adapter(recordingPath.GetDirectories(Recorder.DIR_PATTERN));
            for (int j = 0; j < aux.Count; j++)
            {
               directories.Add((DirectoryInfo)aux[j]);
            }
         }
         DateTime earliestDate;
         DirectoryInfo earliestDay;
         DateTime auxTime;
         // Folders whose names do not form a valid date are dropped first, so the search below
         // only compares real dates.
         for (int j = directories.Count -1; j >= 0; j--)
         {
            DirectoryInfo directory = (DirectoryInfo) directories[j];
            if (!Recorder.createDate(directory.Name, out auxTime))
               directories.RemoveAt(j);
         }
         while (directories.Count > 0)
         {
            // A folder is picked only if its date is before the current moment; today's folder,
            // dated at midnight, still qualifies.
            earliestDate = DateTime.Now;
            earliestDay = null;
            DirectoryInfo directory;
         	foreach (DirectoryInfo tmp in directories)
            {
               directory = tmp;
               Recorder.createDate(directory.Name, out auxTime);
               if (auxTime < earliestDate)
               {
                  earliestDate = auxTime;
                  earliestDay = directory;
               }
            }
         
            if (earliestDay != null)
            {
            	try
            	{
            		earliestDay.Delete(true);
            		resul = true;
            	}
            	catch
            	{
            		// A folder that cannot be deleted is removed from the candidates and the next
            		// earliest one is tried.
            		directories.Remove(earliestDay);
            		continue;
            	}
            	return resul;
            }
            else
            	return false;
         }
         return false;
      }
      
      public static void deleteRecordingHours(TimeSpan preservedTimeSpan)
      {
         for (int i = 0; i < Recorder.recordingFolders_.Count; i++)
         {
            deleteRecordingHours(Recorder.recordingFolders_[i].ToString(), preservedTimeSpan);
         }
      }
      
      public static void deleteRecordingHours(string recordingPath, TimeSpan preservedTimeSpan)
      {
      	// At least one hour is always preserved.
      	if (preservedTimeSpan.TotalHours < 1)
      		preservedTimeSpan = new TimeSpan(1, 0, 0);
      	
      	DateTime actualTime = DateTime.Now;
         DirectoryInfo rootDirectory;
         try
         {
             rootDirectory = new DirectoryInfo(recordingPath);
         }
         catch(Exception exception)
         {
         	Main_Parent.MyConsoleWriteLine("DeleteRecordingHours exception: " + exception);
         	return;
         }
         
         foreach (DirectoryInfo dayDirectory in rootDirectory.GetDirectories(Recorder.DIR_PATTERN))
         {
            DateTime date;
            if (Recorder.createDate(dayDirectory.Name, out date))
            {
               // A preserved span of 6 hours and a time of 14:30 give 30 hours, so yesterday's
               // folder, 38.5 hours past its midnight, is deleted as a whole.
               if (actualTime.Subtract(date) >= preservedTimeSpan.Add(new TimeSpan(1,0,0,0)))
               {
                  try
                  {
                     dayDirectory.Delete(true);
                  }
                  catch {}
               }
               else
               {
                  if (actualTime.Subtract(date) >= preservedTimeSpan)
                  {	
                     // Inside a partly expired day each file is dated by its two-digit hour
                     // prefix: at 14:30 an "07-" file (7.5 h old) is deleted and an "09-" file
                     // (5.5 h old) is kept.
                     foreach (FileInfo file in dayDirectory.GetFiles(Recorder.FILE_PATTERN + ".???"))
                     {
                        try
                        {
                           DateTime dateAdjusted = date.AddHours(Convert.ToDouble(file.Name.Substring(0, 2)));
                           if (actualTime.Subtract(dateAdjusted) > preservedTimeSpan)
                           {
                              file.Delete();
                           }
                        }
                        catch {}
                     }
                  }
               }
            }
         }
      }

      private static bool createDate(string dateString, out DateTime date)
      {					
			try
			{
				// Only names that match Services.DateRegex are parsed, at offsets 0, 5 and 8.
				if (!Services.DateRegex.IsMatch(dateString))
				{
					date = new DateTime();
					return false;
				}
            
				int year = Convert.ToInt32(dateString.Substring(0, 4));
				int month = Convert.ToInt32(dateString.Substring(5, 2));
				int day = Convert.ToInt32(dateString.Substring(8, 2));
				date = new DateTime(year, month, day);
				return true;
			}
			catch
			{
				// An out-of-range value such as month 13 also ends here, returning false with a
				// default DateTime.
				date = new DateTime();
				return false;
			}
		}

		public void signal(bool isAlarm, bool normalRec, bool ftpRec, string TokenDesc)
		{
			// Signals from a disconnected camera are ignored; otherwise they restart the
			// post-recording window.
			if (captureObject_.isCameraConnected == 1)
			{
    			this.detectionTime_ = System.Environment.TickCount;		
				this.TokenDesc_ = TokenDesc;
				// The flags are only ever set to true here; Rec_Thread_Run clears them when the
				// window expires.
				if (normalRec)
					this.normalRec_ = normalRec;
				if (ftpRec)
					this.ftpRec_ = ftpRec;
				wasAlarm_ = isAlarm;				
			}
		}
		
      public static string[] getRecordingDays()
      {
         DirectoryInfo recordingDirectory;
         try 
      	{
         	recordingDirectory = new DirectoryInfo(Recorder.currentFolder_);
      	}
      	catch
      	{
      		return new string[0];
      	}
         ArrayList recordingDays = new ArrayList();
         DateTime date;
         foreach (DirectoryInfo day in recordingDirectory.GetDirectories(Recorder.DIR_PATTERN))
         {
            // Only the current folder is listed; valid names are returned without dashes, and at
            // most the last 100 in GetDirectories order are kept.
            if (createDate(day.Name, out date))
            	recordingDays.Add(day.Name.Replace("-", (null)));
         }
         if (recordingDays.Count > 100)
         	recordingDays.RemoveRange(0, recordingDays.Count - 100);
         return (string[])recordingDays.ToArray(typeof(System.String));
      }
      
      public static MemoryStream getRecordingHours(byte[] date, string username)
      {
         DirectoryInfo recordingDayDirectory;
         try 
      	{
         	recordingDayDirectory = new DirectoryInfo(Recorder.createRecordingDayPath(date));
      	}
      	catch(Exception e)
      	{
      		Main_Parent.MyConsoleWriteLine("getRecordingHours exception: " + e);
      		return new MemoryStream();
      	}
         
         MemoryStream memoryStream = new MemoryStream();
         
         // Produces two bytes per subtitle file, a 0-based camera index and the hour, for cameras
         // this user may read; several files in the same hour give repeated pairs.
         foreach (FileInfo file in recordingDayDirectory.GetFiles(Recorder.FILE_PATTERN + SUBTITLES_FILE_EXTENSION))
         {
            byte hour = byte.Parse(file.Name.Substring(0, 2));
            // In "07-0003-Cam01" the camera number is at characters 11 and 12, so this gives index
            // 0 and permission option "#C_0_R#".
            byte cameraIndex = (byte)(int.Parse(file.Name.Substring(11, 2)) - 1);
            string option = "#C_" + cameraIndex + "_R#";
            if (Sent_Main.S_Settings_Users.GetUserPermission(username, option))
            {
               memoryStream.WriteByte(cameraIndex);
               memoryStream.WriteByte(hour);
            }
         }
         return memoryStream;
      }
		
		/// <summary>
		/// Maps each SYNC offset in ms to the wall-clock time on the given day; returns null, with
		/// a frame rate of 25, when the subtitle file is missing.
		/// </summary>
		public static Hashtable getRecordingTimes(int cameraIndex, DateTime dateTime, int fileIndex, out int duration, out float frameRate)
		{
			duration = 0;
			frameRate = 25;
			string recordingDayPath = createRecordingDayPath(dateTime);
			string fileName = createBaseFileName(cameraIndex, dateTime, fileIndex) + SUBTITLES_FILE_EXTENSION;
			string filePath = Path.Combine(recordingDayPath, fileName);
			
			if (!File.Exists(filePath))
				return null;
			
			frameRate = findFrameRate(filePath);
			
			Hashtable ht = new Hashtable();
			
			DateTime end = new DateTime(1900, 1, 1);
			try 
			{
				using(StreamReader sw = new StreamReader(filePath))
				{
					string line = sw.ReadLine();
					while (line != null)
					{
						if (line.StartsWith("<SYNC Start="))
						{
							try
							{
								int hour = int.Parse(line.Substring(line.Length - 8, 2));
								int minute = int.Parse(line.Substring(line.Length - 5, 2));
								int second = int.Parse(Services.rightSubstring(line, 2));
								int length = line.IndexOf(">");
								// "<SYNC Start=" is 12 characters long, so the offset lies between
								// it and the first '>'; lines that fail to parse are skipped.
								int time = int.Parse(line.Substring(12, length - 12));
								DateTime hourTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour, minute, second);
								ht[time] = hourTime;
								// duration is the offset of the latest wall-clock time seen, not
								// the largest offset.
								if (hourTime > end)
								{
									end = hourTime;
									duration = time;
								}
							} catch {}
						}
						line = sw.ReadLine();
					}
				}
			} catch {}
			
			return ht;
		}

      public static void cleanTempFiles_Tick()
      {
      	if (isCleaning_)
      		return;
      		
      	isCleaning_ = true;
      	DateTime actualDate = DateTime.Now;
      	try {
         // Conversion runs only while the current folder has at least MINIMUM_FREE_SPACE free.
         if (Services.isFreeSpaceEnough(currentFolder_, Recorder.MINIMUM_FREE_SPACE))
         {
            for (int i = 0; i < Recorder.recordingFolders_.Count; i++)
            {
               string recordingPath = (string)Recorder.recordingFolders_[i]; 
               if (Directory.Exists(recordingPath))
               {
                  DirectoryInfo recordingDir = new DirectoryInfo(recordingPath);
                  foreach (DirectoryInfo dayDir in recordingDir.GetDirectories(Recorder.DIR_PATTERN))
                  {
                     foreach (FileInfo file in dayDir.GetFiles(Recorder.FILE_PATTERN + Recorder.VIDEO_FILE_EXTENSION_M4V))
                     {
                        // Checked before each file; the flag is cleared and the scan ends, with
                        // the finally block still releasing isCleaning_.
                        if (AbortProcess_)
                        {
                           AbortProcess_ = false;
                           return;
                        }
   				
                        string baseFileName = Path.GetFileNameWithoutExtension(file.Name);
                        
                        DateTime date;
                        if (Recorder.createDate(dayDir.Name, out date))
                        {
                           bool isOpenedFile = false;
                           // A file still open by any recorder, matched by full path, is skipped
                           // so it is not converted while being written.
                           for (int c = 0; c < Main_Parent.MaxCamerasFun; c++)
                              if ((Main_Parent.Cameras[c] != null) && 
                                 (Main_Parent.Cameras[c].recorder_ != null) && 
                                 (Main_Parent.Cameras[c].recorder_.videoFileStream_ != null) &&
                                 (Main_Parent.Cameras[c].recorder_.videoFileStream_.Name == file.FullName))
                                 isOpenedFile = true;

                           if (!isOpenedFile)
                              Recorder.startCreateAvi(dayDir.FullName, baseFileName, file.FullName);
                        }
                     }
                  }
               }
            }
         }
         // a scan that fails (a day folder deleted meanwhile) or is aborted still ends the cleaning
      	} catch (Exception exc) {
      		Main_Parent.MyConsoleWriteLine("Cleaning temp files: " + exc.Message);
      	} finally {
         isCleaning_ = false;
      	}
      }
      
      private static void startCreateAvi(string dirName, string baseFileName, string completeFileName)
      {
         string aviFileName = Path.Combine(dirName, baseFileName + VIDEO_FILE_EXTENSION_AVI);
          
         string subtitleFileName = Path.Combine(dirName, baseFileName + SUBTITLES_FILE_EXTENSION);
         // Frame rate and card type come from the matching .smi header; audio prefers .mp2, then
         // .snd, else none.
         float frameRate = findFrameRate(subtitleFileName);
         bool MPJVFlag = isMPJVFile(subtitleFileName);
         
         string audioFileName = Path.Combine(dirName, baseFileName + COMPRESSED_AUDIO_FILE_EXTENSION);
         if (!File.Exists(audioFileName))
         {
				audioFileName = Path.Combine(dirName, baseFileName + AUDIO_FILE_EXTENSION);
				if (!File.Exists(audioFileName))
				{
         		audioFileName = null;
				}
         }
         
         DirectoryInfo directoryApp = new DirectoryInfo(Application.StartupPath);
         
         TempFileNameAux = Path.Combine(directoryApp.FullName, baseFileName + "_temp.m4v");
         
         // Called with delete set, so the .m4v and audio sources are removed after a successful
         // conversion while the .smi file stays.
         createAviFile(aviFileName, completeFileName, frameRate, audioFileName, MPJVFlag, true);
      }
      
      private static float findFrameRate(string subtitleFile)
      {
			// Falls back to the card rate without frame-skip division when the header cannot be
			// read.
			float frameRate = videoFormatFps_;
			 
			try
			{
				using (StreamReader subtitlesStream = new StreamReader(subtitleFile))
				{
					string firstLine = subtitlesStream.ReadLine();
					int frameSkip = int.Parse(firstLine.Substring(5, 2));
					string videoFormat = firstLine.Substring(7, 1).ToUpper();
					if (videoFormat == "P")
						frameRate = 25;
					else if (videoFormat == "N")
						frameRate = 30;
					// "<!--F04PN-->" gives 25 / (4 + 1) = 5 frames per second; a letter other than
					// P or N keeps videoFormatFps_ before the division.
					frameRate /= frameSkip + 1;
				}
			}
			catch(Exception e)
			{
				Main_Parent.MyConsoleWriteLine("findFrameRate Exception: " + e);
			}
			return frameRate;
		}
      
      private static bool isMPJVFile(string subtitleFile)
		{
			try
			 {
				using (StreamReader subtitlesStream = new StreamReader(subtitleFile))
				{
					string firstLine = subtitlesStream.ReadLine();
					// Character 8 of the header holds the card type; only 'M' counts as MPJV, and
					// a read failure returns false.
					string MPJVFlag = firstLine.Substring(8, 1).ToUpper();
					return MPJVFlag == "M";
				}
			}
			catch(Exception e)
			{
				Main_Parent.MyConsoleWriteLine("isMPJVFile Exception: " + e);
			}
			return false;
		}
      
      private static bool createAviFile(string aviFileName, string inputVideoFile, float frameRate, string inputAudioFile, bool MPJVFlag, bool delete)
      {			 
			string mp4FileName = inputVideoFile;
			
			// Create proccess
			converterProcess_ = new Process();
			converterProcess_.StartInfo.FileName = Path.Combine(Application.StartupPath, @"conv\conv.exe");

			// input audio pattern
			bool needAudioFile = false;
			if (inputAudioFile != null)
			{
				FileInfo fi = new FileInfo(inputAudioFile);
				// Audio is included only when the file exists and is not empty.
				if (fi.Length > 0)
					needAudioFile = true;
			}			
			
			// Cultures with a decimal comma would give "12,5", so commas become dots to keep the
			// argument as "12.5".
			string stringFrameRate = string.Format("{0}", frameRate).Replace(',', '.');		
			if (needAudioFile)
			{
				if (Services.rightSubstring(inputAudioFile, 4) == COMPRESSED_AUDIO_FILE_EXTENSION)
				{
					converterProcess_.StartInfo.Arguments = string.Format("-y -i \"{3}\" -r {2} -i \"{1}\" -vcodec copy -r {2} -shortest \"{0}\"", 
						aviFileName, inputVideoFile, stringFrameRate, inputAudioFile);
				}
				else
				{
       			   // Raw .snd input gets the extra options -ar 8000 -f u8 on input and -ar 44100
       			   // on output; .mp2 input is passed without them.
       			   converterProcess_.StartInfo.Arguments = string.Format("-y -ar 8000 -f u8 -i \"{3}\" -r {2} -i \"{1}\" -ar 44100 -vcodec copy -r {2} -shortest \"{0}\"", 
						aviFileName, inputVideoFile, stringFrameRate, inputAudioFile);
				}
			}
			else
			{
				converterProcess_.StartInfo.Arguments = string.Format("-y -r {2} -i \"{1}\" -vcodec copy -r {2} -shortest \"{0}\"", 
					aviFileName, inputVideoFile, stringFrameRate);
			}
			
			try
			{
				// executing
				converterProcess_.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
				converterProcess_.Start();
				converterProcess_.PriorityClass = ProcessPriorityClass.BelowNormal;
				converterProcess_.WaitForExit();
				
				// A non-zero exit code returns false and leaves every source file in place.
				if (converterProcess_.ExitCode != 0) 
					return false;

				if (delete)
				{
					if (File.Exists(inputVideoFile))
					{
						File.Delete(inputVideoFile);
					}
					
					// mp4FileName is the same path as inputVideoFile, so this second check finds
					// the file already deleted.
					if (File.Exists(mp4FileName))
					{
						File.Delete(mp4FileName);
					}
					
					if ((inputAudioFile != null))
					{
						if (File.Exists(inputAudioFile))
							File.Delete(inputAudioFile);
					}
				}
			}
			catch(Exception e)
			{
				Main_Parent.MyConsoleWriteLine("Converting process exception: " + e);
				return false;	
			}	
			return true;
      }
	}
}

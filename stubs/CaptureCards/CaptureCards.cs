// Stand-in for the capture boards' driver (CaptureCards), a vendor's hardware that is not here.
// It keeps the boards, cameras, digital lines and watchdog in a folder: CAPTURE_STUB_DIR, else
// "capture" beside the program (CaptureCards.StubFolder).
//  - boards.txt: one board a line, "<modelId> <cameras> <inputs> <outputs>", and USB capture
//    devices as "USB <cameras> <name>". Written with one board of four cameras (four inputs, four
//    outputs) and one inactive USB device when missing, together with the folders cam1..cam4.
//  - cam<N>/ (N counts every camera from 1): the camera's frames are the image files in it, in
//    name order, at the video format's frame rate; an empty folder gives a generated moving
//    picture (a box moving in the upper half, the lower half still). No folder: disconnected.
//  - io/board<B>_in<L> and io/board<B>_out<L> (from 0): "1" or "0", an input a run sets, an
//    output the program sets.
//  - watchdog.log: the watchdog's settings, each feed, and "reset" when it is armed and not fed in time.
// The layout given by SetOutputSize / SetCameraOutput is painted into the window handed to
// SetupSystem; the recording stream is each camera's frames as JPEG (MJPEG).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace MainExe
{
	public static class CaptureCards
	{
		public struct BoardInfo
		{
			public string modelId;
			public int maxChannel;
			public int maxDI;
			public int maxDO;
		}

		public struct USB_DEVICE_INFO
		{
			public string name;
			public int cameras;
			public int status;
		}

		public enum IconIds { Disconnected = 0, Unknown = 1, Hidden = 2 }

		class Board
		{
			public BoardInfo info;
			public int firstCamera;
			public TcpClient link;       // NVE units: the connection that carries their serial line
			public int baudRate;
			public int usbDevice = -1;
		}

		class Camera
		{
			public int board;
			public string folder;
			public int brightness = 127, contrast = 127, gain;
			public int resolution;
			public bool visible = true;
			public Rectangle output;     // in sectors; an empty one is not shown
			public List<float[]> masks = new List<float[]>();
			public int streamQuality;
			public long streamFrame;
			public byte[] virtImage;
			public Bitmap frame;         // the last frame made, and when
			public long frameNumber = -1;
			public string[] files;
			public int filesCheckTick;
		}

		public static string StubFolder = Environment.GetEnvironmentVariable("CAPTURE_STUB_DIR");

		static readonly object lock_ = new object();
		static List<Board> boards_ = new List<Board>();
		static List<Camera> cameras_ = new List<Camera>();
		static List<USB_DEVICE_INFO> usbDevices_ = new List<USB_DEVICE_INFO>();
		static int fps_ = 25;
		static int startTick_ = Environment.TickCount;
		static Control display_;
		static System.Windows.Forms.Timer displayTimer_;
		static int outWidth_, outHeight_, xSectors_ = 1, ySectors_ = 1;
		static int gridWidth_ = 2;
		static Color gridColor_ = Color.Silver;
		static Bitmap[] icons_ = new Bitmap[3];
		static Color iconBack_ = Color.Black;
		static int watchdogSeconds_ = -1;
		static int watchdogFed_;
		static System.Threading.Timer watchdogTimer_;
		static Form videoOutForm_;
		static int videoOutCamera_ = -1;

		public static string Folder
		{
			get
			{
				string dir = StubFolder;
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "capture");
				return dir;
			}
		}

		static string boardsFile { get { return Path.Combine(Folder, "boards.txt"); } }

		// ------------------------------------------------------------------ boards and setup

		/// <summary>Reads the boards; returns 0 when the settings are unreadable.</summary>
		public static int SetupSystem(IntPtr hWnd, int videoFormat, int maxPayloadSize)
		{
			lock (lock_)
			{
				fps_ = (videoFormat == 0) ? 25 : 30;
				foreach (Board b in boards_)
					if (b.link != null) b.link.Close();
				boards_.Clear();
				cameras_.Clear();
				usbDevices_.Clear();
				try
				{
					if (!File.Exists(boardsFile))
						writeDefaultSettings();
					foreach (string raw in File.ReadAllLines(boardsFile))
					{
						string line = raw.Trim();
						if (line == "" || line.StartsWith("#")) continue;
						string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
						if (f[0] == "USB")
						{
							USB_DEVICE_INFO d;
							d.cameras = int.Parse(f[1]);
							d.name = string.Join(" ", f, 2, f.Length - 2);
							d.status = 0;
							usbDevices_.Add(d);
							continue;
						}
						addBoard(f[0], int.Parse(f[1]), int.Parse(f[2]), int.Parse(f[3]));
					}
				}
				catch (Exception)
				{
					return 0;
				}
				// USB devices made active before the setup bring their cameras as a board
				for (int i = 0; i < usbDevices_.Count; i++)
				{
					if (pendingUsbStatus_.ContainsKey(i) && pendingUsbStatus_[i] != 0)
					{
						USB_DEVICE_INFO d = usbDevices_[i];
						d.status = 1;
						usbDevices_[i] = d;
						addBoard("BOARD_SERIES_WCAM", d.cameras, 0, 0).usbDevice = i;
					}
				}
			}
			display_ = Control.FromHandle(hWnd);
			return 1;
		}

		static void writeDefaultSettings()
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(boardsFile,
				"# <modelId> <cameras> <inputs> <outputs>; USB <cameras> <name>\n" +
				"BOARD_SERIES_MPJV 4 4 4\n" +
				"USB 1 Stand-in USB camera\n");
			for (int i = 1; i <= 4; i++)
				Directory.CreateDirectory(Path.Combine(Folder, "cam" + i));
		}

		static Board addBoard(string model, int cameras, int inputs, int outputs)
		{
			Board b = new Board();
			b.info.modelId = model;
			b.info.maxChannel = cameras;
			b.info.maxDI = inputs;
			b.info.maxDO = outputs;
			b.firstCamera = cameras_.Count;
			boards_.Add(b);
			for (int i = 0; i < cameras; i++)
			{
				Camera c = new Camera();
				c.board = boards_.Count - 1;
				c.folder = Path.Combine(Folder, "cam" + (cameras_.Count + 1));
				cameras_.Add(c);
			}
			return b;
		}

		/// <summary>
		/// Adds an NVE unit: a board of four cameras for an address:port that answers a TCP
		/// connection (the connection then carries its serial line). -1 when nothing answers, 0
		/// when the address is not address:port.
		/// </summary>
		public static int SetupAddNVE(string addressColonPort, string machineId, string machinePwd, int videoFormat)
		{
			int colon = addressColonPort.LastIndexOf(':');
			int port;
			if (colon <= 0 || !int.TryParse(addressColonPort.Substring(colon + 1), out port))
				return 0;
			TcpClient client = new TcpClient();
			try
			{
				IAsyncResult ar = client.BeginConnect(addressColonPort.Substring(0, colon), port, null, null);
				if (!ar.AsyncWaitHandle.WaitOne(2000) || !client.Connected)
				{
					client.Close();
					return -1;
				}
				client.EndConnect(ar);
			}
			catch (Exception)
			{
				client.Close();
				return -1;
			}
			lock (lock_)
			{
				Board b = addBoard("BOARD_SERIES_NVE", 4, 0, 0);
				b.link = client;
				return boards_.Count;
			}
		}

		public static void SetupAddVIRT(int cameras, int b, int c, int d)
		{
			lock (lock_)
			{
				addBoard("BOARD_SERIES_VIRT", cameras, 0, 0);
			}
		}

		public static void SetupSerialNVE(int board, int baudRate)
		{
			lock (lock_)
			{
				if (board >= 0 && board < boards_.Count)
					boards_[board].baudRate = baudRate;
			}
		}

		public static void SendSerialNVE(int board, byte[] buffer, int count)
		{
			TcpClient link = null;
			lock (lock_)
			{
				if (board >= 0 && board < boards_.Count)
					link = boards_[board].link;
			}
			if (link == null) return;
			try
			{
				link.GetStream().Write(buffer, 0, count);
			}
			catch (Exception) { }
		}

		public static int GetInstalledBoardNum()
		{
			lock (lock_) { return boards_.Count; }
		}

		public static void GetBoardInfo(int board, out BoardInfo info)
		{
			lock (lock_)
			{
				if (board >= 0 && board < boards_.Count)
					info = boards_[board].info;
				else
					info = new BoardInfo();
			}
		}

		public static int GetCameraBoard(int camera)
		{
			lock (lock_)
			{
				if (camera >= 0 && camera < cameras_.Count)
					return cameras_[camera].board;
				return -1;
			}
		}

		// ------------------------------------------------------------------ USB capture devices

		static Dictionary<int, int> pendingUsbStatus_ = new Dictionary<int, int>();

		public static int GetUSBDevicesNum()
		{
			lock (lock_)
			{
				if (usbDevices_.Count == 0 && boards_.Count == 0)
					readUsbDevicesOnly();
				return usbDevices_.Count;
			}
		}

		static void readUsbDevicesOnly()
		{
			try
			{
				if (!File.Exists(boardsFile))
					writeDefaultSettings();
				foreach (string raw in File.ReadAllLines(boardsFile))
				{
					string[] f = raw.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (f.Length >= 3 && f[0] == "USB")
					{
						USB_DEVICE_INFO d;
						d.cameras = int.Parse(f[1]);
						d.name = string.Join(" ", f, 2, f.Length - 2);
						d.status = 0;
						usbDevices_.Add(d);
					}
				}
			}
			catch (Exception) { }
		}

		public static void GetUSBDeviceInfo(int index, out USB_DEVICE_INFO info)
		{
			lock (lock_)
			{
				info = (index >= 0 && index < usbDevices_.Count) ? usbDevices_[index] : new USB_DEVICE_INFO();
			}
		}

		/// <summary>Takes effect at the next SetupSystem: an active device adds its cameras.</summary>
		public static void SetUSBDeviceStatus(int index, int status)
		{
			lock (lock_)
			{
				pendingUsbStatus_[index] = status;
			}
		}

		/// <summary>Shows the properties of the USB device that camera belongs to.</summary>
		public static void ShowUSBDialogProperty(int camera, IntPtr hWnd)
		{
			string text;
			lock (lock_)
			{
				if (camera < 0 || camera >= cameras_.Count || boards_[cameras_[camera].board].usbDevice < 0)
					return;
				USB_DEVICE_INFO d = usbDevices_[boards_[cameras_[camera].board].usbDevice];
				text = d.name + "\nCameras: " + d.cameras + "\nActive: " + (d.status != 0 ? "yes" : "no");
			}
			MessageBox.Show(Control.FromHandle(hWnd), text, "USB device properties");
		}

		// ------------------------------------------------------------------ cameras

		static Camera cam(int camera)
		{
			return (camera >= 0 && camera < cameras_.Count) ? cameras_[camera] : null;
		}

		public static void SetCameraResolution(int camera, int resolution)
		{
			lock (lock_) { Camera c = cam(camera); if (c != null) c.resolution = resolution; }
		}

		public static int GetCameraSurfWidth(int camera, int resolution)
		{
			lock (lock_) { return cam(camera) == null ? -1 : (resolution == 1 ? 640 : 320); }
		}

		public static int GetCameraSurfHeight(int camera, int resolution)
		{
			lock (lock_) { return cam(camera) == null ? -1 : (resolution == 1 ? 480 : 240); }
		}

		public static void SetBrightness(int camera, int value)
		{
			lock (lock_) { Camera c = cam(camera); if (c != null) { c.brightness = value; c.frameNumber = -1; } }
		}

		public static void SetContrast(int camera, int value)
		{
			lock (lock_) { Camera c = cam(camera); if (c != null) { c.contrast = value; c.frameNumber = -1; } }
		}

		public static void SetGain(int camera, int value)
		{
			lock (lock_) { Camera c = cam(camera); if (c != null) c.gain = value; }
		}

		public static void AddPrivacyMask(int camera, float x, float y, float width, float height, int intensity)
		{
			lock (lock_)
			{
				Camera c = cam(camera);
				if (c != null) { c.masks.Add(new float[] { x, y, width, height, intensity }); c.frameNumber = -1; }
			}
		}

		public static void RemovePrivacyMasks(int camera)
		{
			lock (lock_) { Camera c = cam(camera); if (c != null) { c.masks.Clear(); c.frameNumber = -1; } }
		}

		public static void UpdateImageVIRT(int camera, byte[] data, int length)
		{
			lock (lock_)
			{
				Camera c = cam(camera);
				if (c == null) return;
				c.virtImage = new byte[length];
				Array.Copy(data, c.virtImage, length);
				c.frameNumber = -1;
			}
		}

		/// <summary>1 while the camera's picture source (its folder) is there, else 0.</summary>
		public static int isCameraConnected(int camera)
		{
			Camera c;
			lock (lock_) { c = cam(camera); }
			if (c == null) return 0;
			if (boards_[c.board].info.modelId == "BOARD_SERIES_VIRT") return 1;
			return Directory.Exists(c.folder) ? 1 : 0;
		}

		/// <summary>Copies the camera's current picture (BGR, 3 bytes a pixel, top row first).</summary>
		public static int GetFrame(int camera, byte[] buffer, int correctInter)
		{
			Camera c;
			lock (lock_) { c = cam(camera); }
			if (c == null || buffer == null || isCameraConnected(camera) == 0) return 0;
			int w = GetCameraSurfWidth(camera, c.resolution), h = GetCameraSurfHeight(camera, c.resolution);
			lock (c)
			{
				Bitmap bmp = currentFrame(camera, c, w, h);
				BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
				int rows = Math.Min(h, buffer.Length / (w * 3));
				for (int y = 0; y < rows; y++)
					Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), buffer, y * w * 3, w * 3);
				bmp.UnlockBits(bd);
			}
			return 1;
		}

		static long frameNumberNow()
		{
			return (long)(Environment.TickCount - startTick_) * fps_ / 1000;
		}

		/// <summary>The camera's picture for the current frame time, made once a frame.</summary>
		static Bitmap currentFrame(int index, Camera c, int w, int h)
		{
			long n = frameNumberNow();
			if (c.frame == null || c.frame.Width != w || c.frame.Height != h || c.frameNumber != n)
			{
				Bitmap bmp = renderFrame(index, c, n, w, h);
				if (c.frame != null) c.frame.Dispose();
				c.frame = bmp;
				c.frameNumber = n;
			}
			return c.frame;
		}

		/// <summary>The frames are made one at a time.</summary>
		static readonly object renderLock_ = new object();

		static Bitmap renderFrame(int index, Camera c, long frameNo, int w, int h)
		{
			lock (renderLock_)
				return renderFrameLocked(index, c, frameNo, w, h);
		}

		static Bitmap renderFrameLocked(int index, Camera c, long frameNo, int w, int h)
		{
			Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				string[] files = imageFiles(c);
				if (c.virtImage != null)
				{
					using (MemoryStream ms = new MemoryStream(c.virtImage))
					using (Image img = Image.FromStream(ms))
						g.DrawImage(img, 0, 0, w, h);
				}
				else if (files.Length > 0)
				{
					try
					{
						using (Image img = Image.FromFile(files[frameNo % files.Length]))
							g.DrawImage(img, 0, 0, w, h);
					}
					catch (Exception) { g.Clear(Color.Black); }
				}
				else
				{
					drawGenerated(g, index, frameNo, w, h);
				}
				foreach (float[] m in c.masks)
				{
					int alpha = (int)Math.Min(255, Math.Max(0, m[4] * 255 / 101));
					using (SolidBrush b = new SolidBrush(Color.FromArgb(alpha, 0, 0, 0)))
						g.FillRectangle(b, m[0] * w, m[1] * h, m[2] * w, m[3] * h);
				}
			}
			if (c.brightness != 127 || c.contrast != 127)
				applyBrightnessContrast(bmp, c.brightness, c.contrast);
			return bmp;
		}

		static string[] imageFiles(Camera c)
		{
			if (c.files == null || Environment.TickCount - c.filesCheckTick > 2000)
			{
				c.filesCheckTick = Environment.TickCount;
				List<string> list = new List<string>();
				if (Directory.Exists(c.folder))
					foreach (string f in Directory.GetFiles(c.folder))
					{
						string ext = Path.GetExtension(f).ToLowerInvariant();
						if (ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".bmp" || ext == ".gif")
							list.Add(f);
					}
				list.Sort(StringComparer.Ordinal);
				c.files = list.ToArray();
			}
			return c.files;
		}

		/// <summary>
		/// A still background in the lower half; a box crossing the upper half moves. No text: the
		/// program measures and draws text on its UI thread, and libgdiplus does not on two at once.
		/// </summary>
		static void drawGenerated(Graphics g, int index, long frameNo, int w, int h)
		{
			Color[] tints = { Color.SteelBlue, Color.SeaGreen, Color.Peru, Color.SlateBlue, Color.IndianRed, Color.Teal };
			Color tint = tints[index % tints.Length];
			using (LinearGradientBrush back = new LinearGradientBrush(new Rectangle(0, 0, w, h), tint, Color.FromArgb(20, 20, 20), LinearGradientMode.Vertical))
				g.FillRectangle(back, 0, 0, w, h);
			int boxW = w / 8, boxH = h / 6;
			int span = w - boxW;
			int step = (int)(frameNo * w / 100 % (2 * span));
			int x = step < span ? step : 2 * span - step;
			g.FillRectangle(Brushes.White, x, h / 6, boxW, boxH);
			using (Pen p = new Pen(Color.Gray, 2))
				g.DrawRectangle(p, w / 2, h * 5 / 8, w / 4, h / 5);
		}

		static void applyBrightnessContrast(Bitmap bmp, int brightness, int contrast)
		{
			byte[] lut = new byte[256];
			for (int v = 0; v < 256; v++)
			{
				double o = (v - 128) * (contrast / 127.0) + 128 + (brightness - 127);
				lut[v] = (byte)Math.Max(0, Math.Min(255, (int)o));
			}
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			byte[] row = new byte[bmp.Width * 3];
			for (int y = 0; y < bmp.Height; y++)
			{
				IntPtr p = new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride);
				Marshal.Copy(p, row, 0, row.Length);
				for (int i = 0; i < row.Length; i++) row[i] = lut[row[i]];
				Marshal.Copy(row, 0, p, row.Length);
			}
			bmp.UnlockBits(bd);
		}

		// ------------------------------------------------------------------ recording stream

		public static int isVideoStreamQualitySupported(int camera, int quality)
		{
			lock (lock_) { return (cam(camera) != null && quality >= 1 && quality <= 5) ? 1 : 0; }
		}

		/// <summary>Quality 1 to 5 starts the camera's stream, 0 stops it.</summary>
		public static void SetVideoStream(int camera, int quality)
		{
			lock (lock_)
			{
				Camera c = cam(camera);
				if (c == null) return;
				c.streamQuality = quality;
				c.streamFrame = frameNumberNow();
			}
		}

		/// <summary>
		/// The JPEGs of the camera's frames since the last call, one every (skip + 1) frames as the
		/// quality asks (5: every frame ... 1: one in ten), back to back. Returns the byte count.
		/// </summary>
		public static int GetVideoStreamBuff(int camera, byte[] buffer, out int nFrames)
		{
			nFrames = 0;
			Camera c;
			lock (lock_) { c = cam(camera); }
			if (c == null || c.streamQuality < 1 || isCameraConnected(camera) == 0) return 0;
			int[] skips = { 9, 9, 4, 2, 1, 0 };
			int every = skips[Math.Min(5, c.streamQuality)] + 1;
			long now = frameNumberNow();
			long from = Math.Max(c.streamFrame, now - 2 * fps_);
			int length = 0;
			int w = GetCameraSurfWidth(camera, c.resolution), h = GetCameraSurfHeight(camera, c.resolution);
			ImageCodecInfo jpeg = null;
			foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders())
				if (ici.FormatID == ImageFormat.Jpeg.Guid) jpeg = ici;
			EncoderParameters ep = new EncoderParameters(1);
			ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 30L + 12L * c.streamQuality);
			for (long f = from + 1; f <= now; f++)
			{
				if (f % every != 0) continue;
				using (MemoryStream ms = new MemoryStream())
				{
					lock (c)
					{
						using (Bitmap bmp = renderFrame(camera, c, f, w, h))
							bmp.Save(ms, jpeg, ep);
					}
					if (length + ms.Length > buffer.Length) break;
					Array.Copy(ms.GetBuffer(), 0, buffer, length, (int)ms.Length);
					length += (int)ms.Length;
					nFrames++;
				}
			}
			c.streamFrame = now;
			return length;
		}

		/// <summary>MJPEG needs no stream header: -3.</summary>
		public static int GetVideoHeader(int camera, byte[] header)
		{
			return -3;
		}

		// ------------------------------------------------------------------ display

		/// <summary>The picture is painted into the window handed to SetupSystem, wherever it is.</summary>
		public static void SetOutputPosition(int x, int y)
		{
		}

		public static void SetOutputSize(int width, int height, int xSectors, int ySectors, int e)
		{
			lock (lock_)
			{
				outWidth_ = width;
				outHeight_ = height;
				xSectors_ = Math.Max(1, xSectors);
				ySectors_ = Math.Max(1, ySectors);
			}
			refresh();
		}

		static Dictionary<int, Rectangle> outputs_ = new Dictionary<int, Rectangle>();
		static Dictionary<int, bool> hidden_ = new Dictionary<int, bool>();

		/// <summary>Places a camera in the sectors given; a zero span takes it off.</summary>
		public static void SetCameraOutput(int camera, int col, int row, int colSpan, int rowSpan)
		{
			lock (lock_)
			{
				if (colSpan <= 0 || rowSpan <= 0)
					outputs_.Remove(camera);
				else
					outputs_[camera] = new Rectangle(col, row, colSpan, rowSpan);
			}
		}

		public static void SetCameraVisibilty(int camera, int visible)
		{
			lock (lock_) { hidden_[camera] = (visible == 0); }
		}

		public static int SetGrid(int borderWidth, int color)
		{
			lock (lock_)
			{
				gridWidth_ = borderWidth;
				gridColor_ = Color.FromArgb((color >> 16) & 0xff, (color >> 8) & 0xff, color & 0xff);
			}
			return 1;
		}

		/// <summary>Takes a 24-bit picture whose rows come bottom row first.</summary>
		public static void SetCameraIcon(int iconId, int width, int height, IntPtr scan0)
		{
			if (iconId < 0 || iconId >= icons_.Length) return;
			int stride = (width * 3 + 3) / 4 * 4;
			Bitmap icon = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			BitmapData bd = icon.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			byte[] row = new byte[stride];
			for (int y = 0; y < height; y++)
			{
				Marshal.Copy(new IntPtr(scan0.ToInt64() + (long)(height - 1 - y) * stride), row, 0, stride);
				Marshal.Copy(row, 0, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), width * 3);
			}
			icon.UnlockBits(bd);
			lock (lock_) { icons_[iconId] = icon; }
		}

		public static void SetCameraIconBackground(int rgb)
		{
			iconBack_ = Color.FromArgb((rgb >> 16) & 0xff, (rgb >> 8) & 0xff, rgb & 0xff);
		}

		/// <summary>Starts painting the layout into the window, some eight times a second.</summary>
		public static void StartUpdateCameras()
		{
			if (display_ == null || displayTimer_ != null) return;
			display_.Paint += paintDisplay;
			displayTimer_ = new System.Windows.Forms.Timer();
			displayTimer_.Interval = 125;
			displayTimer_.Tick += delegate { if (!display_.IsDisposed) display_.Invalidate(false); };
			displayTimer_.Start();
		}

		static void refresh()
		{
			if (display_ != null && display_.IsHandleCreated && !display_.IsDisposed)
				display_.BeginInvoke((MethodInvoker)delegate { display_.Invalidate(false); });
		}

		/// <summary>The cell of the window that a camera shows in, inside the grid lines.</summary>
		public static Rectangle GetCameraRectangle(int camera)
		{
			lock (lock_)
			{
				Rectangle o;
				if (!outputs_.TryGetValue(camera, out o)) return Rectangle.Empty;
				int x1 = o.X * outWidth_ / xSectors_, y1 = o.Y * outHeight_ / ySectors_;
				int x2 = o.Right * outWidth_ / xSectors_, y2 = o.Bottom * outHeight_ / ySectors_;
				return Rectangle.FromLTRB(x1 + gridWidth_, y1 + gridWidth_, x2 - gridWidth_, y2 - gridWidth_);
			}
		}

		static void paintDisplay(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The window's own labels stay on top of the pictures.
			foreach (Control child in display_.Controls)
				if (child.Visible)
					g.ExcludeClip(child.Bounds);
			List<KeyValuePair<int, Rectangle>> cells = new List<KeyValuePair<int, Rectangle>>();
			lock (lock_)
			{
				foreach (int camera in outputs_.Keys)
					cells.Add(new KeyValuePair<int, Rectangle>(camera, Rectangle.Empty));
			}
			using (Pen grid = new Pen(gridColor_, gridWidth_ * 2))
			{
				foreach (KeyValuePair<int, Rectangle> kv in cells)
				{
					int camera = kv.Key;
					Rectangle r = GetCameraRectangle(camera);
					if (r.Width <= 0 || r.Height <= 0) continue;
					g.DrawRectangle(grid, Rectangle.Inflate(r, gridWidth_, gridWidth_));
					Camera c;
					bool hidden;
					lock (lock_)
					{
						c = cam(camera);
						hidden_.TryGetValue(camera, out hidden);
					}
					int icon = -1;
					if (c == null) icon = (int)IconIds.Unknown;
					else if (isCameraConnected(camera) == 0) icon = (int)IconIds.Disconnected;
					else if (hidden) icon = (int)IconIds.Hidden;
					if (icon >= 0)
					{
						using (SolidBrush b = new SolidBrush(iconBack_))
							g.FillRectangle(b, r);
						Bitmap bmp = icons_[icon];
						if (bmp != null)
							g.DrawImage(bmp, r.X + (r.Width - bmp.Width) / 2, r.Y + (r.Height - bmp.Height) / 2, bmp.Width, bmp.Height);
						continue;
					}
					lock (c)
					{
						int w = GetCameraSurfWidth(camera, c.resolution), h = GetCameraSurfHeight(camera, c.resolution);
						g.DrawImage(currentFrame(camera, c, w, h), r);
					}
				}
			}
		}

		// ------------------------------------------------------------------ external video output

		/// <summary>Shows the camera on the spot monitor: a window of its own, "Video out".</summary>
		public static void SetVideoOut(int camera)
		{
			videoOutCamera_ = camera;
			if (display_ == null || display_.IsDisposed) return;
			display_.BeginInvoke((MethodInvoker)delegate
			{
				if (videoOutForm_ == null || videoOutForm_.IsDisposed)
				{
					videoOutForm_ = new Form();
					videoOutForm_.ClientSize = new Size(320, 240);
					videoOutForm_.BackColor = Color.Black;
					videoOutForm_.ShowInTaskbar = false;
					PictureBox pic = new PictureBox();
					pic.Dock = DockStyle.Fill;
					pic.SizeMode = PictureBoxSizeMode.StretchImage;
					videoOutForm_.Controls.Add(pic);
					System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
					t.Interval = 200;
					t.Tick += delegate
					{
						Camera c;
						lock (lock_) { c = cam(videoOutCamera_); }
						if (c == null || isCameraConnected(videoOutCamera_) == 0) { pic.Image = null; return; }
						lock (c)
						{
							int w = GetCameraSurfWidth(videoOutCamera_, c.resolution), h = GetCameraSurfHeight(videoOutCamera_, c.resolution);
							pic.Image = new Bitmap(currentFrame(videoOutCamera_, c, w, h));
						}
					};
					t.Start();
					videoOutForm_.Show();
				}
				videoOutForm_.Text = "Video out - camera " + (videoOutCamera_ + 1);
			});
		}

		public static int GetVideoOut()
		{
			return videoOutCamera_;
		}

		// ------------------------------------------------------------------ digital lines

		static string linePath(int board, string kind, int line)
		{
			return Path.Combine(Path.Combine(Folder, "io"), "board" + board + "_" + kind + line);
		}

		static int readLine(string path)
		{
			try { return File.ReadAllText(path).Trim() == "1" ? 1 : 0; }
			catch (Exception) { return 0; }
		}

		/// <summary>The state of an input line: 1 on, 0 off.</summary>
		public static int GetDigitalInput(int board, int line)
		{
			return readLine(linePath(board, "in", line));
		}

		public static int GetDigitalOutput(int board, int line)
		{
			return readLine(linePath(board, "out", line));
		}

		public static void SetDigitalOutput(int board, int line, int state)
		{
			string path = linePath(board, "out", line);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, state != 0 ? "1" : "0");
		}

		// ------------------------------------------------------------------ watchdog

		static void watchdogLog(string text)
		{
			try
			{
				Directory.CreateDirectory(Folder);
				File.AppendAllText(Path.Combine(Folder, "watchdog.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + "\n");
			}
			catch (IOException) { }
		}

		/// <summary>Arms the watchdog for that many seconds; -1 turns it off.</summary>
		public static void SetWatchdog(int seconds)
		{
			lock (lock_)
			{
				if (seconds == watchdogSeconds_) return;
				watchdogSeconds_ = seconds;
				watchdogFed_ = Environment.TickCount;
				if (watchdogTimer_ == null)
					watchdogTimer_ = new System.Threading.Timer(checkWatchdog, null, 1000, 1000);
			}
			watchdogLog(seconds > 0 ? "armed " + seconds + " s" : "off");
		}

		public static void UpdateWatchdog()
		{
			lock (lock_) { watchdogFed_ = Environment.TickCount; }
			watchdogLog("fed");
		}

		public static int GetWatchdogSeconds()
		{
			return watchdogSeconds_;
		}

		static void checkWatchdog(object state)
		{
			bool expired;
			lock (lock_)
			{
				expired = watchdogSeconds_ > 0 && Environment.TickCount - watchdogFed_ > watchdogSeconds_ * 1000;
				if (expired) watchdogSeconds_ = -1;
			}
			if (expired) watchdogLog("reset: not fed in time");
		}
	}
}

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace MainExe
{
	/// <summary>
	/// Helpers shared by every part: resources, patterns, strings and dates, files, frames.
	/// </summary>
	public static class Services
	{
		/// <summary>
		/// A camera frame: Width x Height pixels, 3 bytes (B, G, R) a pixel, top row first.
		/// </summary>
		public struct ImageBuffer
		{
			public byte[] Buffer;
			public int Width;
			public int Height;
		}

		public static string DemoString = "DEMO_";

		public static Regex DateRegex = new Regex(@"^\d{4}-\d{2}-\d{2}$");
		public static Regex DateRegexSlash = new Regex(@"^\d{4}/\d{2}/\d{2}$");
		public static Regex TimeRegex = new Regex(@"^\d{2}:\d{2}:\d{2}$");
		public static Regex EmailAddressRegex = new Regex(@"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$");
		/// <summary>A host name or an IPv4 address, with an optional ":port".</summary>
		public static Regex ServerNameRegex = new Regex(@"^[A-Za-z0-9]([A-Za-z0-9\-]*[A-Za-z0-9])?(\.[A-Za-z0-9]([A-Za-z0-9\-]*[A-Za-z0-9])?)*(:\d{1,5})?$");

		/// <summary>
		/// Opens Resources\&lt;relativePath&gt; beside the program ('\' separates folders); null when
		/// it is missing.
		/// </summary>
		public static Stream getResource(string relativePath)
		{
			string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"),
				relativePath.Replace('\\', Path.DirectorySeparatorChar));
			if (!File.Exists(path))
				return null;
			return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		/// <summary>The last count characters, or the whole string when it is shorter.</summary>
		public static string rightSubstring(string s, int count)
		{
			if (s.Length <= count)
				return s;
			return s.Substring(s.Length - count);
		}

		/// <summary>The value with leading zeros up to digits characters: (7, 3) gives "007".</summary>
		public static string toZeroPrefixString(int value, int digits)
		{
			return value.ToString().PadLeft(digits, '0');
		}

		public static string SubstChars(string s, char from, char to)
		{
			return s.Replace(from, to);
		}

		/// <summary>Date as "yyyy/MM/dd" and time as "HH:mm:ss".</summary>
		public static void DateTimeToString(DateTime dt, ref string date, ref string time)
		{
			date = dt.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
			time = dt.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>The file's length in bytes, 0 when it cannot be read.</summary>
		public static long FileSize(string path)
		{
			try
			{
				return new FileInfo(path).Length;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		/// <summary>
		/// True when the file system holding folder (or its nearest existing parent) has at least
		/// minFreeMB megabytes free.
		/// </summary>
		public static bool isFreeSpaceEnough(string folder, long minFreeMB)
		{
			string path = Path.GetFullPath(folder);
			while (!Directory.Exists(path) && Path.GetDirectoryName(path) != null)
				path = Path.GetDirectoryName(path);
			StatVfs stat;
			if (statvfs(path, out stat) != 0)
			{
				Main_Parent.MyConsoleWriteLine("isFreeSpaceEnough: no file system for " + folder);
				return false;
			}
			return (long)(stat.bavail * stat.frsize / (1024 * 1024)) >= minFreeMB;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct StatVfs
		{
			public ulong bsize, frsize, blocks, bfree, bavail, files, ffree, favail, fsid, flag, namemax;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public int[] spare;
		}

		[DllImport("libc", SetLastError = true)]
		static extern int statvfs(string path, out StatVfs buf);

		static ImageCodecInfo jpegCodec()
		{
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
				if (codec.FormatID == ImageFormat.Jpeg.Guid)
					return codec;
			return null;
		}

		static byte[] encodeJpeg(Bitmap bmp, long quality)
		{
			EncoderParameters parameters = new EncoderParameters(1);
			parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
			using (MemoryStream ms = new MemoryStream())
			{
				bmp.Save(ms, jpegCodec(), parameters);
				return ms.ToArray();
			}
		}

		/// <summary>The frame as a JPEG, at the start of the stream returned.</summary>
		public static MemoryStream encodeFrame(ImageBuffer buffer)
		{
			Bitmap bmp = null;
			ConvertBufferToBMP(buffer.Buffer, ref bmp, buffer.Width, buffer.Height);
			MemoryStream ms = new MemoryStream();
			bmp.Save(ms, ImageFormat.Jpeg);
			bmp.Dispose();
			ms.Seek(0, SeekOrigin.Begin);
			return ms;
		}

		/// <summary>Makes a 24-bit bitmap of a frame buffer (B, G, R, top row first).</summary>
		public static void ConvertBufferToBMP(byte[] buffer, ref Bitmap bmp, int width, int height)
		{
			bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			if (buffer == null)
				return;
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			int rows = Math.Min(height, buffer.Length / Math.Max(1, width * 3));
			for (int y = 0; y < rows; y++)
				Marshal.Copy(buffer, y * width * 3, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), width * 3);
			bmp.UnlockBits(bd);
		}

		/// <summary>Encodes the bitmap (JPEG) into buffer, which takes the encoded length.</summary>
		public static void ConvertBMPToBuffer(Bitmap bmp, ref byte[] buffer)
		{
			buffer = encodeJpeg(bmp, 90L);
		}

		/// <summary>
		/// Takes the newWidth x newHeight window at (panX, panY) of src and stretches it to
		/// stretchWidth x stretchHeight.
		/// </summary>
		public static void transform(Bitmap src, ref Bitmap dst, int stretchWidth, int stretchHeight, int newWidth, int newHeight, int panX, int panY)
		{
			dst = new Bitmap(stretchWidth, stretchHeight, PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(dst))
			{
				g.InterpolationMode = InterpolationMode.Bilinear;
				g.DrawImage(src, new Rectangle(0, 0, stretchWidth, stretchHeight),
					new Rectangle(panX, panY, newWidth, newHeight), GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// The frame sent to a remote client: the scaled picture as a JPEG of the quality given (a
		/// BMP when the client takes no JPEG). lastImage keeps the picture sent.
		/// </summary>
		public static void getFrameData(ref byte[] frameData, ref Bitmap lastImage, Bitmap scaled, int width, int height,
			bool isJpegSupported, bool isPartFrameSupported, int frameSended, long imageQuality,
			ref int dynamicLevel, DateTime recordingTime, byte[] cryptoKey)
		{
			if (isJpegSupported)
			{
				frameData = encodeJpeg(scaled, imageQuality);
			}
			else
			{
				using (MemoryStream ms = new MemoryStream())
				{
					scaled.Save(ms, ImageFormat.Bmp);
					frameData = ms.ToArray();
				}
			}
			lastImage = scaled;
		}

		/// <summary>
		/// Plays Resources\Sounds\alarm.wav (PCM) once; false when it cannot be played.
		/// </summary>
		public static bool playAlarm()
		{
			try
			{
				using (Stream wav = getResource("Sounds\\alarm.wav"))
				{
					if (wav == null)
						return false;
					BinaryReader r = new BinaryReader(wav);
					r.ReadBytes(22);
					int channels = r.ReadInt16();
					int samplesPerSecond = r.ReadInt32();
					r.ReadBytes(6);
					int bitsPerSample = r.ReadInt16();
					r.ReadBytes(4);
					int length = r.ReadInt32();
					SoundPlayer.playSound(bitsPerSample, samplesPerSecond, channels, r.ReadBytes(length));
					return true;
				}
			}
			catch (Exception ex)
			{
				Main_Parent.MyConsoleWriteLine("playAlarm: " + ex.Message);
				return false;
			}
		}
	}
}

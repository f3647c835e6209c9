// Stand-in for Managed DirectX 1.1 DirectSound (Windows only). Only the members the program calls.
// Playback: a SecondaryBuffer that plays writes the bytes it plays, in real time, to a WAV file
// <folder>/played-<n>.wav. Capture: device i gives the PCM of <folder>/capture<i>.wav when that
// file exists, else a generated tone of (i + 1) * 220 Hz, in real time. <folder> is the variable
// DIRECTX_STUB_DIR, else "sound" beside the program; DIRECTSOUND_CAPTURE_DEVICES sets how many
// capture devices there are (4 when unset).
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.DirectX
{
	public class DirectXException : Exception
	{
		public DirectXException(string message) : base(message) { }
	}
}

namespace Microsoft.DirectX.DirectSound
{
	public enum CooperativeLevel { Normal = 1, Priority = 2, WritePrimary = 3 }
	public enum LockFlag { None = 0, FromWriteCursor = 1, EntireBuffer = 2 }
	public enum BufferPlayFlags { Default = 0, Looping = 1 }
	public enum WaveFormatTag { Pcm = 1 }

	public struct WaveFormat
	{
		public WaveFormatTag FormatTag;
		public short Channels;
		public int SamplesPerSecond;
		public int AverageBytesPerSecond;
		public short BlockAlign;
		public short BitsPerSample;
	}

	public struct BufferCaps
	{
		public int BufferBytes;
	}

	public struct BufferStatus
	{
		public bool Playing;
		public bool Looping;
	}

	public class BufferDescription
	{
		public WaveFormat Format;
		public int BufferBytes;

		public BufferDescription() { }

		public BufferDescription(WaveFormat format)
		{
			Format = format;
		}
	}

	public static class StubFolder
	{
		public static string Path
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("DIRECTX_STUB_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sound");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}

	public class Device : IDisposable
	{
		public Control Owner;
		public CooperativeLevel Level;

		public void SetCooperativeLevel(Control owner, CooperativeLevel level)
		{
			Owner = owner;
			Level = level;
		}

		public void Dispose() { }
	}

	public class SecondaryBuffer : IDisposable
	{
		static int count_;
		readonly object lock_ = new object();
		byte[] data_;
		WaveFormat format_;
		int playCursor_;
		long playedFrom_;
		long played_;
		bool playing_, looping_;
		System.Threading.Timer timer_;
		FileStream wav_;
		public readonly string FileName;

		public SecondaryBuffer(BufferDescription description, Device device)
		{
			if (device == null)
				throw new ArgumentNullException("device");
			data_ = new byte[description.BufferBytes];
			format_ = description.Format;
			FileName = System.IO.Path.Combine(StubFolder.Path, "played-" + Interlocked.Increment(ref count_) + ".wav");
		}

		public BufferCaps Caps
		{
			get { BufferCaps caps; caps.BufferBytes = data_.Length; return caps; }
		}

		public BufferStatus Status
		{
			get { lock (lock_) { BufferStatus s; s.Playing = playing_; s.Looping = looping_; return s; } }
		}

		/// <summary>
		/// flags is ignored in this overload, so EntireBuffer still writes from
		/// bufferStartingLocation, unlike DirectSound, where that flag locks the whole buffer from
		/// its start.
		/// </summary>
		public void Write(int bufferStartingLocation, Stream data, int numberOfBytes, LockFlag flags)
		{
			lock (lock_)
			{
				for (int i = 0; i < numberOfBytes; i++)
				{
					int b = data.ReadByte();
					if (b < 0) break;
					data_[(bufferStartingLocation + i) % data_.Length] = (byte)b;
				}
			}
		}

		public void Write(int bufferStartingLocation, Array data, LockFlag flags)
		{
			byte[] bytes = new byte[Buffer.ByteLength(data)];
			Buffer.BlockCopy(data, 0, bytes, 0, bytes.Length);
			lock (lock_)
			{
				int start = (flags == LockFlag.EntireBuffer) ? 0 : bufferStartingLocation;
				for (int i = 0; i < bytes.Length && i < data_.Length; i++)
					data_[(start + i) % data_.Length] = bytes[i];
			}
		}

		public void Play(int priority, BufferPlayFlags flags)
		{
			lock (lock_)
			{
				if (playing_) return;
				playing_ = true;
				looping_ = (flags == BufferPlayFlags.Looping);
				playedFrom_ = Environment.TickCount;
				played_ = 0;
				if (timer_ == null)
					timer_ = new System.Threading.Timer(tick, null, 0, 50);
			}
		}

		/// <summary>Moves the play cursor on by the time elapsed and writes what it passed.</summary>
		void tick(object state)
		{
			lock (lock_)
			{
				if (!playing_ || format_.AverageBytesPerSecond <= 0) return;
				long due = (Environment.TickCount - playedFrom_) * format_.AverageBytesPerSecond / 1000;
				int align = Math.Max(1, (int)format_.BlockAlign);
				due -= due % align;
				if (!looping_ && due > data_.Length) due = data_.Length;
				int n = (int)(due - played_);
				if (n <= 0) return;
				byte[] chunk = new byte[n];
				for (int i = 0; i < n; i++)
					chunk[i] = data_[(playCursor_ + i) % data_.Length];
				playCursor_ = (playCursor_ + n) % data_.Length;
				played_ = due;
				appendToWav(chunk);
				if (!looping_ && played_ >= data_.Length)
					playing_ = false;
			}
		}

		void appendToWav(byte[] chunk)
		{
			if (wav_ == null)
			{
				wav_ = new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
				wav_.Write(new byte[44], 0, 44);
			}
			wav_.Seek(0, SeekOrigin.End);
			wav_.Write(chunk, 0, chunk.Length);
			int dataLength = (int)wav_.Length - 44;
			wav_.Seek(0, SeekOrigin.Begin);
			BinaryWriter w = new BinaryWriter(wav_);
			w.Write(new char[] { 'R', 'I', 'F', 'F' });
			w.Write(36 + dataLength);
			w.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
			w.Write(16);
			w.Write((short)format_.FormatTag);
			w.Write(format_.Channels);
			w.Write(format_.SamplesPerSecond);
			w.Write(format_.AverageBytesPerSecond);
			w.Write(format_.BlockAlign);
			w.Write(format_.BitsPerSample);
			w.Write(new char[] { 'd', 'a', 't', 'a' });
			w.Write(dataLength);
			w.Flush();
		}

		public void Stop()
		{
			lock (lock_)
			{
				playing_ = false;
			}
		}

		public void Dispose()
		{
			lock (lock_)
			{
				playing_ = false;
				if (timer_ != null) timer_.Dispose();
				timer_ = null;
				if (wav_ != null) wav_.Close();
				wav_ = null;
			}
		}
	}

	public class DeviceInformation
	{
		public Guid DriverGuid;
		public string Description;
		public string ModuleName;
	}

	public class CaptureDevicesCollection : IEnumerable
	{
		ArrayList devices_ = new ArrayList();

		public CaptureDevicesCollection()
		{
			int n;
			if (!int.TryParse(Environment.GetEnvironmentVariable("DIRECTSOUND_CAPTURE_DEVICES"), out n))
				n = 4;
			for (int i = 0; i < n; i++)
			{
				DeviceInformation info = new DeviceInformation();
				info.DriverGuid = new Guid(i + 1, 0, 0, new byte[8]);
				info.Description = "Stand-in capture " + (i + 1);
				info.ModuleName = "capture" + i;
				devices_.Add(info);
			}
		}

		public int Count { get { return devices_.Count; } }

		public DeviceInformation this[int index] { get { return (DeviceInformation)devices_[index]; } }

		public IEnumerator GetEnumerator() { return devices_.GetEnumerator(); }
	}

	public class Capture : IDisposable
	{
		internal int index_;

		public Capture(Guid driverGuid)
		{
			byte[] b = driverGuid.ToByteArray();
			index_ = BitConverter.ToInt32(b, 0) - 1;
			if (index_ < 0 || index_ >= new CaptureDevicesCollection().Count)
				throw new DirectXException("No such capture device");
		}

		public void Dispose() { }
	}

	public class CaptureBufferDescription
	{
		public WaveFormat Format;
		public int BufferBytes;
	}

	public class CaptureBuffer : IDisposable
	{
		readonly object lock_ = new object();
		byte[] ring_;
		WaveFormat format_;
		byte[] source_;
		int tone_;
		long startTick_;
		long produced_;
		bool capturing_;

		public CaptureBuffer(CaptureBufferDescription description, Capture capture)
		{
			ring_ = new byte[description.BufferBytes];
			format_ = description.Format;
			tone_ = (capture.index_ + 1) * 220;
			string file = System.IO.Path.Combine(StubFolder.Path, "capture" + capture.index_ + ".wav");
			if (File.Exists(file))
			{
				byte[] all = File.ReadAllBytes(file);
				if (all.Length > 44)
				{
					source_ = new byte[all.Length - 44];
					Array.Copy(all, 44, source_, 0, source_.Length);
				}
			}
		}

		public bool Capturing { get { return capturing_; } }

		/// <summary>
		/// looping is ignored and the ring always wraps in this stub; in DirectSound a capture
		/// started without looping stops once the buffer is full.
		/// </summary>
		public void Start(bool looping)
		{
			lock (lock_)
			{
				capturing_ = true;
				startTick_ = Environment.TickCount;
				produced_ = 0;
			}
		}

		public void Stop()
		{
			lock (lock_) { capturing_ = false; }
		}

		/// <summary>Fills the ring with what was "heard" since the start and gives its cursors.</summary>
		public void GetCurrentPosition(out int capturePosition, out int readPosition)
		{
			lock (lock_)
			{
				if (capturing_)
				{
					long due = (Environment.TickCount - startTick_) * format_.AverageBytesPerSecond / 1000;
					int align = Math.Max(1, (int)format_.BlockAlign);
					due -= due % align;
					for (long p = produced_; p < due; p++)
						ring_[p % ring_.Length] = sample(p);
					produced_ = due;
				}
				capturePosition = (int)(produced_ % ring_.Length);
				// The read cursor equals the capture cursor in this stub, whereas DirectSound
				// reports a read cursor that trails the capture cursor by the data not yet safe to
				// read.
				readPosition = capturePosition;
			}
		}

		byte sample(long position)
		{
			if (source_ != null)
				return source_[position % source_.Length];
			int align = Math.Max(1, (int)format_.BlockAlign);
			long frame = position / align;
			int byteInSample = (int)(position % align) % Math.Max(1, format_.BitsPerSample / 8);
			double v = Math.Sin(2 * Math.PI * tone_ * frame / Math.Max(1, format_.SamplesPerSecond));
			if (format_.BitsPerSample == 8)
				return (byte)(128 + 100 * v);
			short s = (short)(8000 * v);
			return byteInSample == 0 ? (byte)(s & 0xff) : (byte)((s >> 8) & 0xff);
		}

		/// <summary>
		/// returnedDataType is ignored and a byte array always comes back, where DirectSound
		/// returns an array of the requested type; ranks[0] counts bytes here.
		/// </summary>
		public Array Read(int bufferStartingLocation, Type returnedDataType, LockFlag flag, params int[] ranks)
		{
			int n = ranks.Length > 0 ? ranks[0] : ring_.Length;
			byte[] result = new byte[n];
			lock (lock_)
			{
				for (int i = 0; i < n; i++)
					result[i] = ring_[(bufferStartingLocation + i) % ring_.Length];
			}
			return result;
		}

		public void Dispose()
		{
			Stop();
		}
	}
}

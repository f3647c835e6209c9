using System;
using System.Threading;
using Microsoft.DirectX.DirectSound;

namespace MainExe
{
	/// <summary>
	/// A camera's sound: the DirectSound capture device of the same index, captured as PCM
	/// (8 kHz, unsigned 8 bits, the raw .snd the converter reads) while the camera captures, records or plays its sound. What it captures
	/// goes to the camera's recorder while recording and to SoundPlayer while playing.
	/// </summary>
	public class SoundDevice
	{
		public WaveFormat waveFormat;
		public bool isCompressionSupported_ = false;

		const int SAMPLES_PER_SECOND = 8000;
		const int POLL_PERIOD = 100;

		int cameraIndex_;
		Capture capture_;
		CaptureBuffer captureBuffer_;
		Thread thread_;
		volatile bool capturing_, recording_, playing_;
		int readPosition_;
		readonly object lock_ = new object();

		/// <summary>
		/// Opens the capture device of the camera's index with that many channels; false when there
		/// is none.
		/// </summary>
		public bool InitSoundDevice(int cameraIndex, int channels)
		{
			cameraIndex_ = cameraIndex;
			try
			{
				CaptureDevicesCollection devices = new CaptureDevicesCollection();
				if (cameraIndex >= devices.Count)
					return false;
				capture_ = new Capture(devices[cameraIndex].DriverGuid);
			}
			catch (Exception ex)
			{
				Main_Parent.MyConsoleWriteLine("SoundDevice: " + ex.Message);
				return false;
			}
			waveFormat = new WaveFormat();
			waveFormat.FormatTag = WaveFormatTag.Pcm;
			waveFormat.Channels = (short)channels;
			waveFormat.SamplesPerSecond = SAMPLES_PER_SECOND;
			waveFormat.BitsPerSample = 8;
			waveFormat.BlockAlign = (short)channels;
			waveFormat.AverageBytesPerSecond = waveFormat.BlockAlign * SAMPLES_PER_SECOND;
			return true;
		}

		public void startCapture() { capturing_ = true; update(); }
		public void stopCapture() { capturing_ = false; update(); }
		public void startRecording() { recording_ = true; update(); }
		public void stopRecording() { recording_ = false; update(); }
		public void startPlaying() { playing_ = true; update(); }
		public void stopPlaying() { playing_ = false; update(); }

		/// <summary>Runs the capture while any of capture, recording or playing asks for it.</summary>
		void update()
		{
			lock (lock_)
			{
				bool wanted = capturing_ || recording_ || playing_;
				if (wanted && captureBuffer_ == null)
				{
					CaptureBufferDescription description = new CaptureBufferDescription();
					description.Format = waveFormat;
					description.BufferBytes = waveFormat.AverageBytesPerSecond * 2;
					captureBuffer_ = new CaptureBuffer(description, capture_);
					captureBuffer_.Start(true);
					readPosition_ = 0;
					thread_ = new Thread(new ThreadStart(capture_Run));
					thread_.Name = "Sound_Thread Cam#" + cameraIndex_;
					thread_.IsBackground = true;
					thread_.Start();
				}
				else if (!wanted && captureBuffer_ != null)
				{
					captureBuffer_.Dispose();
					captureBuffer_ = null;
				}
				if (cameraIndex_ < Main_Parent.Cameras.Length && Main_Parent.Cameras[cameraIndex_] != null)
					Main_Parent.Cameras[cameraIndex_].isAudCapturing = wanted;
			}
		}

		void capture_Run()
		{
			while (true)
			{
				Thread.Sleep(POLL_PERIOD);
				byte[] data;
				lock (lock_)
				{
					if (captureBuffer_ == null)
						return;
					int capturePosition, readPosition;
					captureBuffer_.GetCurrentPosition(out capturePosition, out readPosition);
					int size = waveFormat.AverageBytesPerSecond * 2;
					int length = (readPosition - readPosition_ + size) % size;
					if (length == 0)
						continue;
					data = (byte[])captureBuffer_.Read(readPosition_, typeof(byte), LockFlag.None, length);
					readPosition_ = readPosition;
				}
				if (recording_)
					Main_Parent.Cameras[cameraIndex_].recorder_.addAudioData(data);
				if (playing_)
					SoundPlayer.addData(data);
			}
		}
	}
}

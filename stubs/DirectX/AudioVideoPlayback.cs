// Stand-in for Managed DirectX 1.1 AudioVideoPlayback (Windows only): a Video keeps the state and
// the position (in seconds, moving on in real time while it runs) that its caller drives.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.AudioVideoPlayback
{
	public enum StateFlags { Stopped = 0, Paused = 1, Running = 2 }

	public class Video : IDisposable
	{
		StateFlags state_ = StateFlags.Stopped;
		double position_;
		int runningSince_;

		public string FileName;
		public Control Owner;

		public Video(string fileName, bool autoRun)
		{
			Open(fileName, autoRun);
		}

		public void Open(string fileName, bool autoRun)
		{
			if (!File.Exists(fileName))
				throw new DirectXException("File not found: " + fileName);
			FileName = fileName;
			position_ = 0;
			state_ = StateFlags.Stopped;
			if (autoRun) Play();
		}

		public StateFlags State { get { return state_; } }

		public double CurrentPosition
		{
			get
			{
				if (state_ == StateFlags.Running)
					return position_ + (Environment.TickCount - runningSince_) / 1000.0;
				return position_;
			}
			set
			{
				position_ = value;
				runningSince_ = Environment.TickCount;
			}
		}

		public void Play()
		{
			if (state_ == StateFlags.Running) return;
			runningSince_ = Environment.TickCount;
			state_ = StateFlags.Running;
		}

		public void Pause()
		{
			position_ = CurrentPosition;
			state_ = StateFlags.Paused;
		}

		public void Stop()
		{
			position_ = 0;
			state_ = StateFlags.Stopped;
		}

		public void Dispose()
		{
			Stop();
		}
	}
}

using System.Threading;

namespace MainExe
{
	/// <summary>
	/// One digital output line of a capture board: a switch ("S") keeps the state set, a pulse
	/// ("P") turns itself off WorkingTime seconds after it is turned on.
	/// </summary>
	public class DO_Module
	{
		public string Name = "";
		public string Type = "S";
		public int WorkingTime;
		public int myBoard;
		public int myLine;
		public int globalIndex;
		public int exEventState;

		private Timer pulseTimer_;

		public DO_Module(int board, int line, int index)
		{
			myBoard = board;
			myLine = line;
			globalIndex = index;
		}

		public int GetRelayState()
		{
			return CaptureCards.GetDigitalOutput(myBoard, myLine);
		}

		public void SetRelayState(bool on)
		{
			CaptureCards.SetDigitalOutput(myBoard, myLine, on ? 1 : 0);
			if (pulseTimer_ != null)
			{
				pulseTimer_.Dispose();
				pulseTimer_ = null;
			}
			if (on && Type == "P" && WorkingTime > 0)
				pulseTimer_ = new Timer(delegate { SetRelayState(false); }, null, WorkingTime * 1000, Timeout.Infinite);
		}
	}
}

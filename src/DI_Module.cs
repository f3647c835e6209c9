
namespace MainExe
{
	/// <summary>
	/// One digital input line of a capture board.
	/// </summary>
	public class DI_Module
	{
		public string Name = "";
		public int myBoard;
		public int myLine;
		public int exEventState;

		public DI_Module(int board, int line)
		{
			myBoard = board;
			myLine = line;
		}

		/// <summary>The line's state read from its board: 1 on, 0 off.</summary>
		public int GetRelayState()
		{
			return CaptureCards.GetDigitalInput(myBoard, myLine);
		}
	}
}

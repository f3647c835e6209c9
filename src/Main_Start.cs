using System;
using System.IO;

namespace MainExe
{
	/// <summary>
	/// Summary description for Main.
	/// </summary>
	public class Main_Start
	{

		[STAThread]
			static void Main() 
		{

			// Only IOException is caught and logged; any other exception still escapes Main.
			try
			{
				Main_Parent.AppRun();
			}
			catch(IOException exc){
				Main_Parent.MyConsoleWriteLine(exc.ToString());
			}


		}
	}
}

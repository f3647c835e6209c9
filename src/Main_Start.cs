using System;
using System.IO;
using System.Windows.Forms;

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

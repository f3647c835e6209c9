using System.Security.Permissions;
using System.Windows.Forms;

// This class added for Issue#161322.
// We are overriding the "Application message loop event handler"
// to see which key events are sent to our application.
namespace MainExe
{
	[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
	public class TestMessageFilter : IMessageFilter
	{
		// Constants copied from spec
		private const int WM_KEYDOWN = 0x100;
		private const int WM_KEYUP = 0x101;
		TeleAss_Form parentForm_;

		public TestMessageFilter(ref TeleAss_Form parentForm)
		{
			parentForm_ = parentForm;
		}

		/// <summary>
		/// Only observes keys: returning false lets every message continue to normal dispatch.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if ( m.Msg == WM_KEYDOWN )
			{
				// For WM_KEYDOWN and WM_KEYUP, wParam carries the virtual-key code.
				int ASCII_Value = ( int ) m.WParam ;

				// 1 marks a key press, -1 a release.
				parentForm_.performKeyb ( ASCII_Value, 1);

			}
			else if ( m.Msg == WM_KEYUP )
			{
				int ASCII_Value = ( int ) m.WParam ;

				parentForm_.performKeyb ( ASCII_Value, -1);
			}
			return false;
		}
	}
}

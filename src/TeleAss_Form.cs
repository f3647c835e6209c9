using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// The tele-assistance of the AppType 5 edition (not this one): the form with the member the
	/// program calls. It installs TestMessageFilter, which hands it every key pressed and released.
	/// </summary>
	public class TeleAss_Form : Form
	{
		/// <summary>The keys held down now, by virtual-key code.</summary>
		public System.Collections.ArrayList keysDown = new System.Collections.ArrayList();

		public TeleAss_Form()
		{
			TeleAss_Form self = this;
			Application.AddMessageFilter(new TestMessageFilter(ref self));
			Name = "TeleAss_Form";
			Text = Main_Parent.AppName;
			Main_Parent.setFormStyle(this);
		}

		/// <summary>dir 1: the key went down; -1: it came up.</summary>
		public void performKeyb(int virtualKey, int dir)
		{
			if (dir > 0 && !keysDown.Contains(virtualKey))
				keysDown.Add(virtualKey);
			else if (dir < 0)
				keysDown.Remove(virtualKey);
		}
	}
}

using System;
using System.Windows.Forms;

namespace MainExe
{
	public class SmartDomeKeyboard_Form : Form
	{
		private ComboBox cameraCombo;

		public SmartDomeKeyboard_Form()
		{
			cameraCombo = new ComboBox();
			Controls.Add(cameraCombo);
			Name = "SmartDomeKeyboard_Form";
			Text = Main_Parent.AppName;
			Main_Parent.setFormStyle(this);
		}

		public void initCameraCombo()
		{
			Controller_Form.fillCameraCombo(cameraCombo);
		}
	}
}

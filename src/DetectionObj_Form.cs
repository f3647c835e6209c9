using System;
using System.Collections;
using System.Windows.Forms;

namespace MainExe
{
	public class DetectionObj_Form : Form
	{
		enum StringIndices { Title };
		private ComboBox Cam_ComboBox;

		public DetectionObj_Form()
		{
			Cam_ComboBox = new ComboBox();
			Controls.Add(Cam_ComboBox);
			Name = "DetectionObj_Form";
			setFormLanguage();
			InitData();
			Main_Parent.setFormStyle(this);
		}

		public void setFormLanguage()
		{
			ArrayList Strings = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);
			Text = Strings[(int)StringIndices.Title].ToString();
		}

		public void InitData()
		{
			Cam_ComboBox.Items.Clear();
			for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
				Cam_ComboBox.Items.Add(Main_Parent.Cameras[i].Title);
		}

		public void ResetMotionType()
		{
		}
	}
}

using System;
using System.Collections;
using System.Windows.Forms;

namespace MainExe
{
	public class Controller_Form : Form
	{
		enum StringIndices { Title };
		private ComboBox cameraCombo;

		public Controller_Form()
		{
			cameraCombo = new ComboBox();
			Controls.Add(cameraCombo);
			Name = "Controller_Form";
			setFormLanguage();
			Main_Parent.setFormStyle(this);
		}

		public void setFormLanguage()
		{
			ArrayList Strings = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);
			Text = Strings[(int)StringIndices.Title].ToString();
		}

		/// <summary>The cameras the logged user may control.</summary>
		public static void fillCameraCombo(ComboBox combo)
		{
			combo.Items.Clear();
			for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
				if (Sent_Main.S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#C_" + i + "_C#"))
					combo.Items.Add(Main_Parent.Cameras[i].Title);
		}

		public void initCameraCombo()
		{
			fillCameraCombo(cameraCombo);
		}

		public void goPreset(int camera, int preset)
		{
			PTZ.sendCommandToCamera(camera, PTZ.protocolSelected.ID, (byte)Main_Parent.Cameras[camera].Address,
				PTZ.Command.StartPreset, PTZ.speedSelected, (byte)preset, 0, 0, 0);
		}

		public void Dome_Preset_Thread_Stop()
		{
		}
	}
}

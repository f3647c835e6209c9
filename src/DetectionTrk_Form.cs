using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// Tracking detection: its menu item is hidden and nothing shows it. It keeps the tracking
	/// state that the other detection forms reset.
	/// </summary>
	public class DetectionTrk_Form : Form
	{
		public DetectionTrk_Form()
		{
			Name = "DetectionTrk_Form";
			Text = Main_Parent.AppName;
			Main_Parent.setFormStyle(this);
		}

		/// <summary>A camera no longer set to Tracking stops tracking.</summary>
		public void ResetMotionType()
		{
			for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
				if (Main_Parent.Cameras[i].getDetectionType() != MotionDetector.DetectionTypes.Tracking)
					Main_Parent.Cameras[i].isTrackingOn = false;
		}
	}
}

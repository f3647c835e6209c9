using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// The client list of the AppType 5 edition (not this one): the form with the members the
	/// program calls, listing the clients held in the main window's ClientListArray.
	/// </summary>
	public class ClientList_Form : Form
	{
		private ListBox clientList;

		public ClientList_Form()
		{
			clientList = new ListBox();
			clientList.Dock = DockStyle.Fill;
			Controls.Add(clientList);
			Name = "ClientList_Form";
			ClientSize = new System.Drawing.Size(400, 300);
			StartPosition = FormStartPosition.CenterScreen;
			VisibleChanged += delegate
			{
				clientList.Items.Clear();
				foreach (Sent_Main.ClientItemComplete client in Main_Parent.Interface_Sent.ClientListArray)
					clientList.Items.Add(client.ClientData.FirstName + " " + client.ClientData.LastName + " " + client.Status);
			};
			FormClosing += delegate (object sender, FormClosingEventArgs e) { e.Cancel = true; Hide(); };
			setFormLanguage();
			Main_Parent.setFormStyle(this);
		}

		public void setFormLanguage()
		{
			Text = Main_Parent.AppName;
		}
	}
}

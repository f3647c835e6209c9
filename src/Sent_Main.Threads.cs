using System;
using System.Drawing;
using System.Windows.Forms;

namespace MainExe
{
public partial class Sent_Main : Form
{
	private void Sent_Main_FormClosing(object sender, FormClosingEventArgs e)
	{
		// The form never closes here: closing goes through closeMainForm, or, when nobody is
		// logged in above the lowest tier, through the login dialog instead.
		e.Cancel = true; //ignore it
		if ((Main_Parent.LoggedUser != "" || Main_Parent.VersionLimit <= 25))
		{
			S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.System_Closing].ToString());
			closeMainForm();
		}
		else
		{
			ContMenu_LogIn_Click(null, null);
		}
	}
	private void SubMenu_Registration_Click(object sender, EventArgs e)
	{

		Main_Parent.ShowDialogON = true;
		S_Settings_Registration.ShowDialog();
		Main_Parent.ShowDialogON = false;

		S_LogIN.resetLogTimer();

	}
	private void SubMenu_DVP_Click(object sender, EventArgs e)
	{
		setMenuOff();
		Main_Parent.ShowDialogON = true;

		S_VideoPlayer = new VideoPlayer_Form();
		S_VideoPlayer.VideoPlayer_Thread_Start();
		S_VideoPlayer.UpdateDays();

		// Show returns at once, so the disabled menus and ShowDialogON stay as set here after this
		// handler returns.
		S_VideoPlayer.Show();
	}
	public void LaunchKeyBoard()
	{
		try 
		{	// Get the process by ID.
			// GetProcessById throws once the keyboard process has exited, and reading its window
			// handle throws too; either way, or when no process was started yet, the catch starts
			// a new osk.exe.
			System.Diagnostics.Process.GetProcessById(onScreenKeyBoard.Id);
			int hWnd = onScreenKeyBoard.MainWindowHandle.ToInt32();
			Main_Parent.ShowWindow(hWnd,0);
			Main_Parent.ShowWindow(hWnd,6);
			Main_Parent.ShowWindow(hWnd,9);
		}
		catch (System.Exception)
		{
			onScreenKeyBoard = new System.Diagnostics.Process();        
			onScreenKeyBoard.StartInfo.FileName = "osk.exe";
			onScreenKeyBoard.StartInfo.Arguments = "";
			onScreenKeyBoard.Start();
		}
	}
	private void SubMenu_Keyboard_Click(object sender, EventArgs e)
	{
		LaunchKeyBoard();
	}
	public void Perf_Thread_Start()
	{
		if (Perf_Thread_Alive) return;
		
		Perf_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(Perf_Thread_Tick));
		Perf_Thread.Name = "Perf_Thread";
		Perf_Thread.Priority = System.Threading.ThreadPriority.Lowest;
		Perf_Thread.Start();
		System.Threading.Thread.Sleep(500);
		AliveTimeID_Perf = registerToListThread();
	}
	public void Leds_Thread_Start()
	{
		if (Leds_Thread_Alive) return;
		
		Leds_Thread = new System.Threading.Thread(new System.Threading.ThreadStart(Leds_Thread_Tick));
		Leds_Thread.Name = "Leds_Thread";
		Leds_Thread.Priority = System.Threading.ThreadPriority.Normal;
		Leds_Thread.Start();
		System.Threading.Thread.Sleep(500);
		AliveTimeID_Leds = registerToListThread();
	}
	public void Perf_Thread_Stop()
	{
		// Sets the exit flag, then waits in 100 ms steps up to about 2 s for the thread to leave
		// its loop, and aborts it if it hasn't.
		if (Perf_Thread != null && Perf_Thread_Alive)
		{
			Perf_Thread_Exit = true;
			removeFromListThread(AliveTimeID_Perf);
			//wait for thread close
			int i = 0;
			while (Perf_Thread_Alive && i <= 20)
			{
				if (!Perf_Thread.IsAlive)
				{
					Perf_Thread_Alive = false;
				}
				i += 1;
				System.Threading.Thread.Sleep(100);
				//after 2 secs force abort
				if (i >= 20){
					Perf_Thread.Abort();
					Perf_Thread_Alive = false;
				}
			}
		}
	}
	public void Leds_Thread_Stop()
	{
		if (Leds_Thread != null && Leds_Thread_Alive)
		{
			Leds_Thread_Exit = true;
			removeFromListThread(AliveTimeID_Leds);
			//wait for thread close
			int i = 0;
			while (Leds_Thread_Alive && i <= 20)
			{
				if (!Leds_Thread.IsAlive)
				{
					Leds_Thread_Alive = false;
				}
				i += 1;
				System.Threading.Thread.Sleep(100);
				//after 2 secs force abort
				if (i >= 20){
					Leds_Thread.Abort();
					Leds_Thread_Alive = false;
				}
			}
		}
	}
	//Thread Leds Function
	public void Leds_Thread_Tick()
	{
		// Exit is cleared on entry, so the thread can be started again after a Stop.
		Leds_Thread_Exit = false;
		Leds_Thread_Alive = true;
		
		int nowTime = Environment.TickCount;
		int lastTime = Environment.TickCount;
		
		while (Leds_Thread_Exit == false)
		{
			nowTime = Environment.TickCount;
			// Subtracting TickCount values still gives the right interval after the counter wraps,
			// as int arithmetic here is unchecked. The wait is polled in 100 ms steps, so
			// Leds_Thread_Exit is seen within about that time.
			while (nowTime - lastTime < Leds_Thread_PERIOD && Leds_Thread_Exit == false){
				nowTime = Environment.TickCount;
				updateListThread(AliveTimeID_Leds);
				System.Threading.Thread.Sleep(100);
				System.Windows.Forms.Application.DoEvents();
			}
			lastTime = Environment.TickCount;
			
			// the LEDs are set on the thread that owns them, once its window exists
			if (Leds_Thread_Exit == false && IsHandleCreated){
				BeginInvoke((MethodInvoker)Leds_Run);
			}
		}
		Leds_Thread_Alive = false;
	}
	private void Leds_Run()
	{
		// Runs on the window's thread via BeginInvoke, once every Leds_Thread_PERIOD.
		if (Main_Parent.SystemStopping) return;

		//update leds
		if (motPicLabel!=null)
		{
		// The LED arrays and Sector can differ in length, so any LED past Sector's end, on an
		// out-of-range camera, on a hidden sector, or on a camera in playback is switched off.
		for (int i = 0;i < motPicLabel.Length;i++)
		{
			//check size mismatch (Max Sector and Max Camera can change)
			if (i <  Sector.Length)
			{
				int camera = Sector[i].camera;
				if (camera < Main_Parent.MaxCamerasFun && camera >= 0 && Sector[i].visible )
				{
					if (Main_Parent.Cameras[camera].isInRecPlaying == false)
					{
						//circ
						setAlarmLed(i,(Main_Parent.Cameras[camera].isMotionDet || Main_Parent.Cameras[camera].isObjectDet));
						setRecordLed(i,Main_Parent.Cameras[camera].isRecording);
						setFTPLed(i,Main_Parent.Cameras[camera].isRecordingFTP);
						setAudLed(i,Main_Parent.Cameras[camera].isAudCapturing);
					}
					else
					{
						//circ
						setAlarmLed(i,false);
						setRecordLed(i,false);
						setFTPLed(i,false);
						setAudLed(i,false);
					}
				}
				else
				{
					//circ
					setAlarmLed(i,false);
					setRecordLed(i,false);
					setFTPLed(i,false);
					setAudLed(i,false);
				}
			}
			else
			{
				//circ
				setAlarmLed(i,false);
				setRecordLed(i,false);
				setFTPLed(i,false);
				setAudLed(i,false);
			}
		}
		}

		if (Communication.isOnLine || Communication.isOnline_PublicIP) 
			ConnectedState_Label.Text = Strings[(int)StringIndices.Connected].ToString();
		else
			ConnectedState_Label.Text = Strings[(int)StringIndices.NotConnected].ToString();


		// An empty string means nothing pending; the text is shown and cleared on this thread.
		if (setInstantStatusSTR != "") {
			InstantStatus.Text = setInstantStatusSTR;
			setInstantStatusSTR = "";
		}



		// These run every Leds pass; each handler throttles itself with its own interval.
		DiskSpaceHandler();
		LogTrashHandler();
		CreateAviFileHandler();
		ExtVideoHandler();
		CheckUpdateHandler();
		
	}
	
	
	
	

	
	
	//Thread Performance Function
	public void Perf_Thread_Tick()
	{
		Perf_Thread_Exit = false;
		Perf_Thread_Alive = true;
		int nowTime = Environment.TickCount;
		int lastTime = Environment.TickCount;
		
		while (Perf_Thread_Exit == false)
		{
			nowTime = Environment.TickCount;
			while (nowTime - lastTime < Perf_Thread_PERIOD && Perf_Thread_Exit == false){
				nowTime = Environment.TickCount;
				updateListThread(AliveTimeID_Perf);
				System.Threading.Thread.Sleep(50);
			}
			lastTime = Environment.TickCount;
			
			if (Perf_Thread_Exit == false){
				Perf_Run();
			}
		}
		Perf_Thread_Alive = false;
	}
	//autologin from console or bck launch
	public void AutoLogin(string User, string PWD)
	{
		// Fills the login form's fields and runs its button handler as if it had been pressed.
		S_LogIN.User_Text.Text = User;
		S_LogIN.PWD_Text.Text = PWD;
		S_LogIN.LogIn_Button_Click(null, null);
	}
	public void VisoAutoLoginHandler()
	{
		Main_Parent.isSoftwareRegistered();
		// With the lowest tiers and nobody logged in, logs in automatically with the built-in
		// account.
		if(Main_Parent.VersionLimit <= 25 && Main_Parent.LoggedUser == ""){
			//at this little level autologIN with us, other levels use service
			AutoLogin("_ADMIN", "ADMIN");
		}
	}
	//detection report function***********************************
	public void HideDetectionReport(int iCam)
	{
		if (DetectionObjReportPic == null) return ;
		if (iCam >= DetectionObjReportPic.Length) return ;
		if (DetectionObjReportPic[iCam] == null) return ;
		
		if (DetectionObjReportPic_Visible[iCam])
		{
			// Hidden by moving it off-screen; DetectionObjReportPic_Visible records which panels
			// are shown.
			DetectionObjReportPic[iCam].Left = -2000;
			DetectionObjReportPic_Visible[iCam] = false;
		}
		
	}
	
	public void ShowDetectionReport(int iCam)
	{
		if (DetectionObjReportPic == null) return ;
		if (iCam >= DetectionObjReportPic.Length) return ;
		if (DetectionObjReportPic[iCam] == null) return ;
		
		
		if (iCam < Main_Parent.Cameras.Length)
		{
			int sec = Main_Parent.Cameras[iCam].Sector;
			int widths,heights,bordW;
			
			// Integer cell size: a 1280 px picture with 4 columns gives 320 px cells, so a sector
			// at X=1, width 2 gets Left 320 and Width 638.
			widths = camPicture.Size.Width / X_Sectors;
			heights = camPicture.Size.Height / Y_Sectors;
			bordW = BorderWidth;
			// The border is added only for sectors in the leftmost column.
			if (Sector[sec].X > 0) bordW = 0;
			
			if (DetectionObjReportPic != null && DetectionObjReportPic[iCam] != null)
			{
				DetectionObjReportPic[iCam].Left = Sector[sec].X * widths + bordW;
				// The panel starts 16 px below the sector's top and is 18 px shorter than it.
				DetectionObjReportPic[iCam].Top = Sector[sec].Y * heights + 16;
				DetectionObjReportPic[iCam].Width = Sector[sec].width * widths - bordW - 2;
				DetectionObjReportPic[iCam].Height = Sector[sec].height * heights - 18;
				DetectionObjReportPic[iCam].BringToFront();
				DetectionObjReportPic_Visible[iCam] = true;
			}
			
		}
	}
	//performance function*******************************************
	
	public void Perf_Run()
	{
		int nowTime = Environment.TickCount;
		// Ten points per millisecond since the previous pass, clamped to 0..100: a 4 ms gap gives
		// 40, and any gap of 10 ms or more gives 100.
		float currPerformanceIndex = (nowTime - ExPerformanceTimer) * 10;
		ExPerformanceTimer = nowTime;
		
		if (currPerformanceIndex < 0)
		currPerformanceIndex = 0;
		if (currPerformanceIndex > 100)
		currPerformanceIndex = 100;
		
		// Moving average that takes 1/100 of each new reading: from 50, a reading of 100 moves it
		// to 50.5.
		TotPerformanceIndex += (currPerformanceIndex - TotPerformanceIndex)/100;
		
		
		// Below 50 the bar is green (0,255,0), from 50 to 75 yellow (255,255,0), above 75 red
		// (255,0,0).
		int r = 255;
		int g = 255;
		if (TotPerformanceIndex < 50)
		{
			r = 0;
		}
		if (TotPerformanceIndex > 75)
		{
			g = 0;
		}
		if (Main_Parent.Interface_Sent != null && IsHandleCreated)
		{
			// the bar is set on the thread that owns it
			BeginInvoke((MethodInvoker)delegate {
			Main_Parent.Interface_Sent.PerformanceBar.ForeColor = Color.FromArgb(r, g, 0);
			Main_Parent.Interface_Sent.PerformanceBar.Value = (int)TotPerformanceIndex;
			ReposPerformanceBar();
			});
		}

		UpdateDisplayHandler();
	}

	public void UpdateDisplayHandler()
	{
		// The flag is cleared before queuing, so one request gives one updateDisplayMode; while
		// the window has no handle it stays set and is retried on the next pass.
		if (AskUpdateDisplayFlag == true && IsHandleCreated)
		{
			AskUpdateDisplayFlag = false;
			// The controls are moved on the thread that owns them (once its window exists): under
			// Mono moves made from this thread are lost.
			BeginInvoke((MethodInvoker)updateDisplayMode);
		}
	}

	public void ExtVideoHandler()
	{
		//sends to web shared memory
		S_EXT_Video.HandleExtVideoTimer();

	}




	public void CreateAviFileHandler()
	{
		if ((Environment.TickCount - exTimeCreateAvi) > MINIMUM_TIME_CREATE_AVI)
		{
			exTimeCreateAvi = Environment.TickCount;

			// Starts a new cleanup thread at most once per MINIMUM_TIME_CREATE_AVI, and none while
			// Recorder.isCleaning_ is set.
			if (Recorder.isCleaning_ == false)
			{
				// start Assync
				CreateAviFileThread = new System.Threading.Thread(new System.Threading.ThreadStart(Recorder.cleanTempFiles_Tick));
				CreateAviFileThread.Name = "CreateAvi_Thread";
				CreateAviFileThread.Priority = System.Threading.ThreadPriority.BelowNormal;
				CreateAviFileThread.Start();
			}
		}
	}

	public void closeAllVideoFiles()
	{
		// Only sets each recorder's closeFileCMD for the first MaxCamerasFun cameras; nothing here
		// waits for the files to close.
		for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
		{
			Main_Parent.Cameras[i].recorder_.closeFileCMD = true;
		}
	}
	


	public void LogTrashHandler()
	{
		if ((Environment.TickCount - exTimeLogTrash) > MINIMUM_TIME_LOG_TRASH)
		{
			exTimeLogTrash = Environment.TickCount;
			// Add then trim keeps the buffer at 99 entries at most: at 99 the add makes 100 and
			// the oldest is dropped.
			Relations_Form.InstantStatusBuffer.Add("Dummy");
			if (Relations_Form.InstantStatusBuffer.Count > 99) Relations_Form.InstantStatusBuffer.RemoveAt(0);
		}
	}


	public void CheckUpdateHandler()
	{
		if ((Environment.TickCount - exTimeCheckUpdate) > CHECKUPDATES)
		{
			exTimeCheckUpdate = Environment.TickCount;
		}
	}


	public void DiskSpaceHandler()
	{

		// Re-entry guard: a pass that starts while another is running does nothing.
		if (RecordingHandlingFlag == false)
		{
			RecordingHandlingFlag = true;
			if ((Environment.TickCount - exTimeDiskCheck) > MINIMUM_TIME_DISK_CHECK)
			{
				exTimeDiskCheck = Environment.TickCount;


				// Suspension is lifted first, so a later pass that finds room again resumes
				// recording.
				if (Recorder.RecordingSuspended == true && Services.isFreeSpaceEnough(Recorder.currentFolder_, Recorder.MINIMUM_FREE_SPACE) == true)
				{
					Recorder.RecordingSuspended = false;
				}

				if (Services.isFreeSpaceEnough(Recorder.currentFolder_, Recorder.MINIMUM_FREE_SPACE) == false)
				{
					closeAllVideoFiles();

					//------------suspend rec
					if (S_Recordings.suspRecFlag)
					{
						Recorder.goToNextFreeFolder();
					}
					if (S_Recordings.autoDelFlag)
					{
						// At most recordingFolders_.Count days are deleted while no free folder is
						// found; after that it stops even if space is still short.
						int k = 0;
						while (Recorder.goToNextFreeFolder() == false && k < Recorder.recordingFolders_.Count)
						{
							k++;
							Recorder.deleteEarliestDay();
						}
					}
					// Set even when a free folder was found; a later pass lifts it once
					// currentFolder_ has enough space.
					Recorder.RecordingSuspended = true;
				}

				if (S_Recordings.autoDelAfterFlag)
				{
					// For example Hours_To_Rec 48 deletes recordings older than two days, checked
					// on every disk pass.
					TimeSpan hToDel = new TimeSpan(S_Recordings.Hours_To_Rec, 0, 0);
					Recorder.deleteRecordingHours(hToDel);
				}



			}
			RecordingHandlingFlag = false;
		}
	}

	


public void BuildMenuPrivileges(){
	//privileges
	S_Settings_Users.ClearIntPrivileges();
	
	S_Settings_Users.initIntPrivilegeList();

	// These codes must match the ones setMenuPrivileges checks for each menu.
	S_Settings_Users.Add_IntPrivilege_InList("#MN1#" , Menu_DisplayMode.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN24#" , SubMenu_Relations.Text);
	
	S_Settings_Users.Add_IntPrivilege_InList("#MN211#" , SubMenu_DetectionAreas.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN212#" , SubMenu_DetectionObject.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN213#" , SubMenu_PrivacyMask.Text);
	
	S_Settings_Users.Add_IntPrivilege_InList("#MN221#" , SubMenu_DIO_Settings.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN222#" , SubMenu_Video_Audio.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN223#" , SubMenu_Ext_Video_settings.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN224#" , SubMenu_Internet_Settings.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN225#" , SubMenu_OSOptions.Text);
	
	S_Settings_Users.Add_IntPrivilege_InList("#MN231#" , SubMenu_Users.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN232#" , SubMenu_EmailSMS.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN233#" , SubMenu_Recordings.Text);
	
	S_Settings_Users.Add_IntPrivilege_InList("#MN31#" , SubMenu_DVP.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN32#" , SubMenu_Keyboard.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN33#" , SubMenu_DomePTZ.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN34#" , SubMenu_LogViewer.Text);
	
	S_Settings_Users.Add_IntPrivilege_InList("#MN41#" , SubMenu_Help.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN42#" , SubMenu_About.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN43#" , SubMenu_Registration.Text);

	S_Settings_Users.Add_IntPrivilege_InList("#MN52#" , ContMenu_Alarm.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN53#" , ContMenu_English.Text);
	S_Settings_Users.Add_IntPrivilege_InList("#MN54#" , ContMenu_Users_Conn.Text);
}
public void setMenuPrivileges(){
	//Main Menu
	bool isRegistered = Main_Parent.isSoftwareRegistered();
	// Enabled needs both registration and the user's permission; Visible depends only on the
	// version tier and camera limit.
	Menu_DisplayMode.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser ,"#MN1#");
	// For example MaxCamLimit 16 shows x1 to x16, wide 3x2 and 4x3, and hides x17 and up, wide 6x4
	// and 7x5.
	SubMenu_x1.Visible = (Main_Parent.MaxCamLimit >= 1);
	SubMenu_x4.Visible = (Main_Parent.MaxCamLimit >= 4);
	SubMenu_x6.Visible = (Main_Parent.MaxCamLimit >= 6);
	SubMenu_x8.Visible = (Main_Parent.MaxCamLimit >= 8);
	SubMenu_x9.Visible = (Main_Parent.MaxCamLimit >= 9);
	SubMenu_x13.Visible = (Main_Parent.MaxCamLimit >= 13);
	SubMenu_x16.Visible = (Main_Parent.MaxCamLimit >= 16);
	SubMenu_x17.Visible = (Main_Parent.MaxCamLimit >= 17);
	SubMenu_x25.Visible = (Main_Parent.MaxCamLimit >= 25);
	SubMenu_x33.Visible = (Main_Parent.MaxCamLimit >= 33);
	SubMenu_x36.Visible = (Main_Parent.MaxCamLimit >= 36);
	SubMenu_WideScreen.Visible = (Main_Parent.MaxCamLimit >= 6);
	SubMenu_wide3x2.Visible = (Main_Parent.MaxCamLimit >= 6);
	SubMenu_wide4x3.Visible = (Main_Parent.MaxCamLimit >= 12);
	SubMenu_wide6x4.Visible = (Main_Parent.MaxCamLimit >= 24);
	SubMenu_wide7x5.Visible = (Main_Parent.MaxCamLimit >= 35);

	Menu_Settings.Enabled = true;
	Menu_Tools.Enabled = true;
	Menu_Help.Enabled = true;
	Menu_Settings.Visible = (Main_Parent.VersionLimit > 0);
	Menu_Tools.Visible = (Main_Parent.VersionLimit > 0);
	Menu_Help.Visible = (Main_Parent.VersionLimit > 0);

	//SubMenu_Settings
	SubMenu_Detection.Enabled = true;
	SubMenu_System.Enabled = true;
	SubMenu_Preferences.Enabled = true;
	SubMenu_Relations.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN24#");
	SubMenu_Detection.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_System.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_Preferences.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_Relations.Visible = (Main_Parent.VersionLimit > 0);
	
	SubMenu_DetectionAreas.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN211#");
	SubMenu_DetectionObject.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN212#");
	SubMenu_PrivacyMask.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN213#");
	SubMenu_DetectionAreas.Visible = (Main_Parent.VersionLimit > 0 && Main_Parent.MaxCamerasFun > 0);
	SubMenu_DetectionObject.Visible = (Main_Parent.VersionLimit > 50 && Main_Parent.MaxCamerasFun > 0);
	SubMenu_PrivacyMask.Visible = (Main_Parent.VersionLimit > 25 && Main_Parent.MaxCamerasFun > 0);
	
	SubMenu_DIO_Settings.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN221#");
	SubMenu_Video_Audio.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN222#");
	SubMenu_Ext_Video_settings.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN223#");
	SubMenu_Internet_Settings.Enabled = true;
	SubMenu_OSOptions.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN225#");
	SubMenu_DIO_Settings.Visible = (Main_Parent.VersionLimit > 25);
	SubMenu_Video_Audio.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_Ext_Video_settings.Visible = (Main_Parent.VersionLimit > 25);
	SubMenu_Internet_Settings.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_OSOptions.Visible = (Main_Parent.VersionLimit > 25);

	SubMenu_Users.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN231#");
	SubMenu_EmailSMS.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN232#");
	SubMenu_Recordings.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN233#");
	SubMenu_Users.Visible = (Main_Parent.VersionLimit > 25);
	SubMenu_EmailSMS.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_Recordings.Visible = (Main_Parent.VersionLimit > 0);
	
	//--SubMenu_Tools
	SubMenu_DVP.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN31#");
	SubMenu_Keyboard.Enabled = true;
	SubMenu_DomePTZ.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN33#");
	SubMenu_LogViewer.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN34#");
	SubMenu_DVP.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_Keyboard.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_DomePTZ.Visible = (Main_Parent.VersionLimit > 25);
	SubMenu_LogViewer.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_ClientList.Visible = (Main_Parent.AppType == 5);

	//--SubMenu_Help
	SubMenu_Help.Enabled = true;
	SubMenu_About.Enabled = true;
	SubMenu_Registration.Enabled = true;
	SubMenu_Help.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_About.Visible = (Main_Parent.VersionLimit > 0);
	SubMenu_Registration.Visible = (Main_Parent.VersionLimit > 0);
	
	//Containers menu
	ContMenu_Video_Audio.Enabled = isRegistered && SubMenu_Video_Audio.Enabled;
	ContMenu_Keyboard.Enabled = true;
	ContMenu_LogIn.Enabled = true;
	ContMenu_LogOut.Enabled = isRegistered && Main_Parent.LoggedUser != "";
	ContMenu_Smart_Key.Enabled = isRegistered && SubMenu_DomePTZ.Enabled;
	
	ContMenu_Video_Audio.Visible = false;
	
	ContMenu_Keyboard.Visible = (Main_Parent.VersionLimit > 0);
	ContMenu_LogIn.Visible = (Main_Parent.VersionLimit > 25);
	ContMenu_LogOut.Visible = (Main_Parent.VersionLimit > 25);
	ContMenu_Smart_Key.Visible = (Main_Parent.VersionLimit > 0);

	ContMenu_Alarm.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN52#");
	ContMenu_Language.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN53#");
	ContMenu_Users_Conn.Enabled = isRegistered && S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, "#MN54#");
	
	setCamerasVisibility();
	
	S_Controller.initCameraCombo();
	S_SmartKeyboard.initCameraCombo();
	S_Relations.LoadDataStructures();
}
public void setMenuOff(){
	//Main Menu
	Menu_DisplayMode.Enabled = true;
	SubMenu_x1.Visible = (Main_Parent.MaxCamLimit >= 1);
	SubMenu_x4.Visible = (Main_Parent.MaxCamLimit >= 4);
	SubMenu_x6.Visible = (Main_Parent.MaxCamLimit >= 6);
	SubMenu_x8.Visible = (Main_Parent.MaxCamLimit >= 8);
	SubMenu_x9.Visible = (Main_Parent.MaxCamLimit >= 9);
	SubMenu_x13.Visible = (Main_Parent.MaxCamLimit >= 13);
	SubMenu_x16.Visible = (Main_Parent.MaxCamLimit >= 16);
	SubMenu_x17.Visible = (Main_Parent.MaxCamLimit >= 17);
	SubMenu_x25.Visible = (Main_Parent.MaxCamLimit >= 25);
	SubMenu_x33.Visible = (Main_Parent.MaxCamLimit >= 33);
	SubMenu_x36.Visible = (Main_Parent.MaxCamLimit >= 36);
	SubMenu_WideScreen.Visible = (Main_Parent.MaxCamLimit >= 6);
	SubMenu_wide3x2.Visible = (Main_Parent.MaxCamLimit >= 6);
	SubMenu_wide4x3.Visible = (Main_Parent.MaxCamLimit >= 12);
	SubMenu_wide6x4.Visible = (Main_Parent.MaxCamLimit >= 24);
	SubMenu_wide7x5.Visible = (Main_Parent.MaxCamLimit >= 35);

	Menu_Settings.Enabled = false;
	Menu_Tools.Enabled = false;
	Menu_Help.Enabled = false;

	//SubMenu_Settings
	SubMenu_Detection.Enabled = false;
	SubMenu_System.Enabled = false;
	SubMenu_Preferences.Enabled = false;
	SubMenu_Relations.Enabled = false;

	
	SubMenu_DetectionAreas.Enabled = false;
	SubMenu_DetectionObject.Enabled = false;
	SubMenu_PrivacyMask.Enabled = false;
	SubMenu_DIO_Settings.Enabled = false;
	SubMenu_Video_Audio.Enabled = false;
	SubMenu_Ext_Video_settings.Enabled = false;
	SubMenu_Internet_Settings.Enabled = false;
	SubMenu_OSOptions.Enabled = false;
	SubMenu_Users.Enabled = false;
	SubMenu_EmailSMS.Enabled = false;
	SubMenu_Recordings.Enabled = false;

	//SubMenu_Tools
	SubMenu_DVP.Enabled = false;
	SubMenu_Keyboard.Enabled = false;
	SubMenu_DomePTZ.Enabled = false;
	SubMenu_LogViewer.Enabled = false;

	//SubMenu_Help
	SubMenu_Help.Enabled = false;
	SubMenu_About.Enabled = false;
	SubMenu_Registration.Enabled = false;
	
	//Containes menu
	ContMenu_Video_Audio.Enabled = false;
	ContMenu_Keyboard.Enabled = false;
	ContMenu_LogIn.Enabled = false;
	ContMenu_LogOut.Enabled = false;
	ContMenu_Alarm.Enabled = false;
	ContMenu_Language.Enabled = false;
	ContMenu_Users_Conn.Enabled = false;
}

	private void ContMenu_Users_Click(object sender, EventArgs e)
	{
		SubMenu_Users_Click(sender, e);
	}
	private void ContMenu_Video_Click(object sender, EventArgs e)
	{
		SubMenu_Video_Click(sender, e);
	}
	private void ContMenu_Relations_Click(object sender, EventArgs e)
	{
		SubMenu_Relations_Click(sender, e);
	}
	private void ContMenu_Keyboard_Click(object sender, EventArgs e)
	{
		SubMenu_Keyboard_Click(sender, e);
	}
	public void ContMenu_Logout_Click(object sender, EventArgs e)
	{
		// Clears the credentials before re-evaluating, so permissions are checked for no user.
		Main_Parent.LoggedUser = "";
		Main_Parent.LoggedPWD = "";
		setMenuPrivileges();
	}
	private void ContMenu_LogIn_Click(object sender, EventArgs e)
	{
		Main_Parent.ShowDialogON = true;
		S_LogIN.ShowDialog();
		S_LogIN.SetFocusOnUser();
		Main_Parent.ShowDialogON = false;
		S_LogIN.resetLogTimer();
	}
	private void ContMenu_Users_Conn_Click(object sender, EventArgs e)
	{
		// Rebuilt on every click from the current sessions; with none, a single "None" item is
		// shown.
		ContMenu_Users_Conn.DropDownItems.Clear();
		if (Communication.sessionList_.Count > 0)
		{
			for (int i = 0; i < Communication.sessionList_.Count; i++)
			{
				ContMenu_Users_Conn.DropDownItems.Add(((TcpSession)Communication.sessionList_[i]).username_);
				ContMenu_Users_Conn.DropDownItems[i].Anchor = AnchorStyles.Top;
				ContMenu_Users_Conn.DropDownItems[i].MergeAction = MergeAction.Append;
			}
		}
		else
		{
			ContMenu_Users_Conn.DropDownItems.Add(Strings[(int)StringIndices.None].ToString());
			ContMenu_Users_Conn.DropDownItems[0].Anchor = AnchorStyles.Top;
			ContMenu_Users_Conn.DropDownItems[0].MergeAction = MergeAction.Append;
		}
		ContMenu_Users_Conn.DropDownItems.Add("----");
		ContMenu_Users_Conn.DropDownItems[1].Anchor = AnchorStyles.Top;
		ContMenu_Users_Conn.DropDownItems[1].MergeAction = MergeAction.Append;
	}

	private void SubMenu_LogViewer_Click(object sender, EventArgs e)
	{
		Main_Parent.ShowDialogON = true;
		S_LogViewer.ShowDialog();
		Main_Parent.ShowDialogON = false;
		S_LogIN.resetLogTimer();
	}

	public void LockInterface()
	{
		MaximizeBox = !lockInterfaceCheck;
		MinimizeBox = !lockInterfaceCheck;
		if (lockInterfaceCheck)
			FormBorderStyle = FormBorderStyle.FixedSingle;
		else
			FormBorderStyle = FormBorderStyle.Sizable;

		// Moveable is what WndProc checks to block moving by caption and by the system menu.
		Moveable = !lockInterfaceCheck;
	}


	private void Sent_Main_Move(object sender, EventArgs e)
	{
		if (lockInterfaceCheck){
			// While locked, any move snaps the window back to the top-left corner.
			this.Top = 0;
			this.Left = 0;
		}
	}

	protected override void WndProc(ref Message m)
	{
		if (m.Msg == WM_INITMENUPOPUP)
		{
			IntPtr val = m.LParam;
			//show for submenu not MDI window menu
			if ((val.ToInt32() / 65536) != 0)
			{
				int flags = MF_ENABLED;
				//if system on the right mode allow movement, else disable move
				if (!Moveable)
					flags = MF_GRAYED | MF_DISABLED;

				EnableMenuItem(m.WParam, SC_MOVE, flags);
			}
			
		}
		if (!Moveable)
		{
			if (m.Msg == WM_NCLBUTTONDOWN)
			{
				IntPtr val = m.WParam;
				if (val.ToInt32() == HTCAPTION) {
					// Returning without base.WndProc drops the click, so the window cannot be
					// dragged by its caption while locked.
					return;
				}
			}
			if (m.Msg == WM_SYSCOMMAND)
			{
				// Win32 keeps the low four bits of a WM_SYSCOMMAND wParam for internal use, so
				// they are masked off before comparing with SC_MOVE.
				int command = m.WParam.ToInt32() & 0xfff0;
				if (command == SC_MOVE) {
					return;
				}
			}
		}
		base.WndProc(ref m);
	}
}
}

/*
 * Builds and lays out the main window's camera side. It creates the settings dialogs, counts the
 * capture boards and their channels, creates one CaptureCamera per global channel, and loads each
 * camera's stored settings into the driver, writing defaults back when a value is missing.
 * SetBoardProperties must run before updateCameraAttributes, updateListCameras and the title code,
 * because those read Main_Parent.Cameras and MaxCamerasFun, which it fills. Per-sector title
 * labels and small status-LED labels are kept in parallel arrays indexed by sector. They are
 * hidden by moving them off-screen and shown by moving them back onto their title label. The menu
 * handlers bracket each modal dialog with Main_Parent.ShowDialogON and restart the login timer
 * when it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace MainExe
{
    public partial class Sent_Main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Creates every dialog instance once, up front, so the menu handlers below can call
        /// ShowDialog on them repeatedly without re-creating them.
        /// </summary>
        private void initForms()
        {
            S_DIO_Settings = new DIO_Settings_Form();
            S_Settings_Users = new Settings_Users_Form();
            S_Settings_Registration = new Settings_Registration_Form();
            S_Email_SMS = new Email_SMS_Form();
            S_Settings_Video = new Settings_Video_Audio_Form();
            S_Internet = new Settings_Internet_Form();
            S_Controller = new Controller_Form();
            S_SmartKeyboard = new SmartDomeKeyboard_Form();
            S_BuyForm = new BuyForm();
            S_LogIN = new LogIN_Form();
            S_EXT_Video = new Ext_Video_Form();
            S_Settings_OS = new Settings_OS_Form(); 
            S_Credits_Sent = new Credits_Sent_Form();
            S_DetectionObj = new DetectionObj_Form();
            S_DetectionTrk = new DetectionTrk_Form();
            S_DetectionAreas = new DetectionAreas_Form();
            S_PrivacyAreas = new PrivacyAreas_Form();
            S_Relations = new Relations_Form();

            // The client list and TeleAss dialogs exist only when AppType is 5. With any other
            // value these fields are not set by this method.
            if (Main_Parent.AppType == 5)
            {
                S_Client_List = new ClientList_Form();
                S_TeleAss  = new TeleAss_Form();
            }
        }

        /// <summary>
        /// Enumerates the installed boards and numbers their channels into one global camera index.
        /// Each board's channels follow the previous boards', so MaxCameras is the running offset
        /// while the loop runs. It then creates one CaptureCamera per index, using the resolution
        /// stored in the database.
        /// </summary>
        private static void SetBoardProperties()
        {
            NumCards             = CaptureCards.GetInstalledBoardNum();
            NumCameras           = new int[NumCards];
            InstalledBoardInfo   = new CaptureCards.BoardInfo[NumCards];
            InstalledDIO         = new Sent_Main.DIOinfo[NumCards];
            MaxCameras = 0;
            firstUSB = -1;
            firstVIRT = -1;

            // Example: board 0 has 4 channels and board 1 is a WCAM board with 2. MaxCameras is 0
            // and then 4, so firstUSB = 4 and lastUSB = 4 + 2 - 1 = 5, giving a final total of 6.
            for(int i=0;i<NumCards;i++)
            {
                InstalledBoardInfo[i] = new CaptureCards.BoardInfo();

                // The BoardInfo instance created just above is replaced by this out parameter.
                CaptureCards.GetBoardInfo(i, out InstalledBoardInfo[i]);

                NumCameras[i] = InstalledBoardInfo[i].maxChannel;

                InstalledDIO[i].maxDI = InstalledBoardInfo[i].maxDI ;
                InstalledDIO[i].maxDO = InstalledBoardInfo[i].maxDO ;

                if (InstalledBoardInfo[i].modelId == "BOARD_SERIES_WCAM") // la prima usb sarà la videocamera esterna
                {
                    // Only the first matching board sets the start of the range. The end is moved
                    // on for every later matching board, so first..last spans from the first such
                    // board to the last.
                    if(firstUSB < 0)
                        firstUSB = MaxCameras;
                    lastUSB  = MaxCameras + NumCameras[i] - 1;
                }
                if (InstalledBoardInfo[i].modelId == "BOARD_SERIES_VIRT")
                {
                    if(firstVIRT < 0)
                        firstVIRT = MaxCameras;
                    lastVIRT = MaxCameras + NumCameras[i] - 1;
                }

                MaxCameras           +=  NumCameras[i];

                Main_Parent.MyConsoleWriteLine("Cards[" + i + "]  - Cameras founds = " + NumCameras[i]);
            }

            // The cap applies only to the total. The USB and VIRT ranges were computed from the
            // uncapped offsets.
            if(MaxCameras > Main_Parent.MaxCamLimit)
                MaxCameras = Main_Parent.MaxCamLimit;
            // MaxCamerasFun stays 0 when no channel was found. Later code such as
            // updateCameraAttributes treats that as "no cameras" and returns early.
            Main_Parent.MaxCamerasFun = 0;
            if(MaxCameras > 0)
            {
                Main_Parent.Cameras = new CaptureCamera[MaxCameras];
                Main_Parent.MaxCamerasFun = Main_Parent.Cameras.Length;
                for(int i=0;i<MaxCameras;i++)
                {
                    String tmp = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Resolution");
                    // A missing or blank resolution means 0. int.Parse throws FormatException on
                    // any other non-numeric text.
                    if(tmp == null || tmp.Trim()=="")
                        tmp = "0";

                    int resolution = int.Parse(tmp);
                    CaptureCards.SetCameraResolution(i, resolution);
                
                    int surfWidth  = CaptureCards.GetCameraSurfWidth(i, resolution);
                    int surfHeight = CaptureCards.GetCameraSurfHeight(i, resolution);

                    // A negative surface size from the driver falls back to 320 x 240.
                    if(surfWidth < 0)
                        surfWidth = 320;
                    if(surfHeight < 0)
                        surfHeight = 240;

                    Main_Parent.Cameras[i] = new CaptureCamera(i,
                                                               surfWidth,
                                                               surfHeight);
                    Main_Parent.Cameras[i].Resolution = resolution;
                    // The owning board is asked from the driver per camera, not worked out from
                    // the offsets above. The board's model then decides the NVE flag.
                    int boardIndex = CaptureCards.GetCameraBoard(i);
                    Main_Parent.Cameras[i].boardIndex = boardIndex;
                    CaptureCards.BoardInfo info;
                    CaptureCards.GetBoardInfo(boardIndex, out info);

                    if(info.modelId == "BOARD_SERIES_NVE")
                        Main_Parent.Cameras[i].isNVE = true; // it is ipcamera or audio

                }
                // firstAvail stays -1 when no VIRT board was found, because firstVIRT keeps its
                // initial -1.
                firstAvail = firstVIRT; // set to first "VIRTUAL" card - avoid external cam unless one external camera card present
            }
        }

        /// <summary>
        /// Loads every stored per-camera setting into the camera objects and pushes the video ones
        /// to the driver. Missing values are written back as defaults, inside one database
        /// transaction opened here and closed at the end. Example for camera 0 with no stored
        /// title: "Camera 1" is used and saved.
        /// </summary>
        public static void updateCameraAttributes()
        {
            // Without cameras the transaction is never opened, so no BeginTrans/EndTrans pair is
            // left unbalanced.
            if(Main_Parent.MaxCamerasFun < 1)
                return;
            DataBase.BeginTrans();
                
            String val;
            for(int i=0;i<Main_Parent.MaxCamerasFun;i++)
            {
                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Title");
                if(val == null || val.Trim() == "")
                {
                    val = "Camera " + (i + 1);
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_Title", val);
                }
                Main_Parent.Cameras[i].Title = val;

                // The resolution is read again here and saved as "0" when missing, so the database
                // is complete after this call. SetBoardProperties only used a 0 in memory.
                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Resolution");
                if(val == null || val.Trim() == "")
                {
                    val = "0";
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_Resolution", val);
                }
                Main_Parent.Cameras[i].Resolution = int.Parse(val);

                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Address");
                if(val == null || val.Trim() == "")
                {
                    val = "0";
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_Address", val);
                }
                Main_Parent.Cameras[i].Address = int.Parse(val);

                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_RecQuality");
                if(val == null || val.Trim() == "")
                {
                    val = "1"; // puntare verso "ON" di default
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_RecQuality", val);
                }
                Main_Parent.Cameras[i].RecQuality = int.Parse(val);
                // When the stored quality is not supported by the channel, values are probed
                // upward from 1 and the first supported one is stored. Example: stored 3 is
                // rejected, 1 is rejected and 2 is accepted, so 2 is kept and saved. If none of
                // 1..5 is accepted, the loop ends at 6 and that value is stored.
                if(CaptureCards.isVideoStreamQualitySupported(i, Main_Parent.Cameras[i].RecQuality) != 1)
                {
                    int av_quality=1;

                    while((CaptureCards.isVideoStreamQualitySupported(i, av_quality) != 1) && (av_quality <= 5))
                        av_quality++;
                    Main_Parent.Cameras[i].RecQuality = av_quality;
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_RecQuality", av_quality.ToString());
                }

                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Brightness");
                if(val == null || val.Trim() == "")
                {
                    val = "50";
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_Brightness", val);
                }
                Main_Parent.Cameras[i].Brightness = int.Parse(val);
                // Brightness is kept as a 0..100 percentage and scaled to 0..255 for the driver
                // with integer division. The default 50 gives 50 * 255 / 100 = 127. Contrast below
                // is scaled the same way.
                CaptureCards.SetBrightness(i, Main_Parent.Cameras[i].Brightness * 255 / 100);
                
                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Contrast");
                if(val == null || val.Trim() == "")
                {
                    val = "50";
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_Contrast", val);
                }
                Main_Parent.Cameras[i].Contrast = int.Parse(val);
                CaptureCards.SetContrast(i, Main_Parent.Cameras[i].Contrast * 255 / 100);

                // Motion detection and the particles filter have no default. They are applied only
                // when a value is stored, and that same value is written back unchanged.
                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Motion");
                if(val != null && val.Trim() != "")
                {
                    Main_Parent.Cameras[i].setMotionDetection((MotionDetector.DetectionTypes)int.Parse(val));
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_Motion", val);
                }
                
                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_ParticlesFilter");
                if(val != null && val.Trim() != "")
                {
                    // Only the exact string "1" turns the filter on. Any other stored text turns
                    // it off.
                    Main_Parent.Cameras[i].ParticlesFilter = (val == "1");
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_ParticlesFilter", val);
                }

                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Gain");
                if(val == null || val.Trim() == "")
                {
                    val = "50";
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_Gain", val);
                }
                // A camera without a sound device gets gain 0 even when a gain is stored. The
                // driver receives twice the percentage, for example 50 becomes 100.
                if(Main_Parent.Cameras[i].soundDevice  != null)
                    Main_Parent.Cameras[i].AudioGain = int.Parse(val);
                else
                    Main_Parent.Cameras[i].AudioGain = 0;
                CaptureCards.SetGain(i, Main_Parent.Cameras[i].AudioGain * 2);

                val = DataBase.getParameter("VideoAudioSettings", "CAMERA#" + i + "_Hidden");
                if(val == null || val.Trim() == "")
                {
                    val = "0"; // puntare verso "ON" di default
                    DataBase.setParameter("VideoAudioSettings", "CAMERA#" + i + "_Hidden", val);
                }
                // Only "1" hides the camera. The default "0" leaves it visible.
                Main_Parent.Cameras[i].Hidden = (val == "1");							
            }

            DataBase.EndTrans();
        }

        /// <summary>
        /// Refills the camera list with titles for indices 0..auxMaxCameras-1. The caller must pass
        /// a count no larger than the Cameras array, or the indexing throws.
        /// </summary>
        public void updateListCameras(int auxMaxCameras)
        {
            cameraList.Items.Clear();
            for(int i=0;i<auxMaxCameras;i++)
            {
                cameraList.Items.Add(Main_Parent.Cameras[i].Title);
            }
            cameraList.ForeColor = Main_Parent.MainColor_Fore_Label;
            cameraList.BackColor = Main_Parent.MainColor_Back_Label;

            cameraList.Font = new Font("Arial", 8.25F, FontStyle.Bold);
        }


        /// <summary>
        /// Moving the window changes the on-screen position of camPicture, so the driver's output
        /// position is recomputed. This is skipped until the form has finished loading and its
        /// controls are in place.
        /// </summary>
        private void Interface_LocationChanged(object sender, EventArgs e)
        {
            if(Main_Parent.isFormLoaded)
                resetPictureLocation();
        }


        /// <summary>
        /// On resize the picture is laid out again and AskUpdateDisplayFlag is raised so the
        /// display code redraws the sectors.
        /// </summary>
        private void Interface_SizeChanged(object sender, EventArgs e)
        {
            if(Main_Parent.isFormLoaded)
            {
                resetPictureLocation();
                AskUpdateDisplayFlag = true;
            }
        }

        /// <summary>
        /// Sizes camPicture to keep each sector at 4:3 within the free height and width, centers
        /// it, and tells the driver where to draw. Example with a 2 x 2 grid and 600 px of height:
        /// width = 600 * 4 * 2 / (3 * 2) = 800. If only 700 px are free, the width becomes 700 and
        /// the height 700 * 3 * 2 / (4 * 2) = 525.
        /// </summary>
        private void resetPictureLocation()
        {
            // The usable height runs from the top of backPicture down to the language menu bar.
            back_height = Menu_Languages.Location.Y - backPicture.Location.Y; 

            back_width = (back_height * 4 * X_Sectors)/(3 * Y_Sectors);

            // The form width minus 8 is used both here and for centering below, so the two stay
            // consistent.
            backPicture.Size = new System.Drawing.Size(this.Size.Width - 8 , back_height);

            if(back_width > backPicture.Size.Width)
            {
                back_width = backPicture.Size.Width;
                back_height = (back_width * ( 3 * Y_Sectors )) / (4 * X_Sectors);
            }
            
            camPicture.Size = new System.Drawing.Size(back_width, back_height);
            
            // camPicture is centered in the free band, and vertically offset by the height of the
            // top menu.
            camPicture.Left = (this.Size.Width - 8 - back_width) / 2;
            camPicture.Top = Menu_Application.Size.Height + (backPicture.Size.Height - camPicture.Size.Height) / 2;
            
            // The screen coordinates are taken after size and position are set, so the driver
            // receives the final on-screen top-left corner of camPicture.
            Point pos = camPicture.PointToScreen(Point.Empty);
            
            CaptureCards.SetOutputPosition(pos.X, pos.Y);
        }

        /// <summary>
        /// Shows or hides the FTP LED of sector nSec. Showing puts it on the same row as the
        /// sector's title label, and hiding moves it to Top -100, above the visible area. An
        /// out-of-range nSec throws inside the try and is only logged. The alarm, record and audio
        /// LEDs below follow the same pattern, using their own label arrays.
        /// </summary>
        public void setFTPLed(int nSec, Boolean State)
        {
            try
            {
                if(ftpPicLabel != null && ftpPicLabel[nSec] != null)
                {
                    if (State)
                    {
                        ftpPicLabel[nSec].Top = camLabel[nSec].Top;
                    }
                    else
                    {
                        ftpPicLabel[nSec].Top = -100;
                    }                
                }
            }
            catch(Exception E)
            {
                Main_Parent.MyConsoleWriteLine(E.Message);
            }
        }
        public void setAlarmLed(int nSec, Boolean State)
        {
            try
            {            
                if(motPicLabel != null && motPicLabel[nSec] != null)
                {
                    if (State)
                    {
                        motPicLabel[nSec].Top = camLabel[nSec].Top;
                    }
                    else
                    {
                        motPicLabel[nSec].Top = -100;
                    }                
                }
            }
            catch(Exception E)
            {
                Main_Parent.MyConsoleWriteLine(E.Message);
            }
        }

        public void setRecordLed(int nSec, Boolean State)
        {
            try
            {
                if(recPicLabel != null && recPicLabel[nSec] != null)
                {	
                    if (State)
                    {
                        recPicLabel[nSec].Top = camLabel[nSec].Top;
                    }
                    else
                    {
                        recPicLabel[nSec].Top = -100;
                    }                
                }
            }
            catch(Exception E)
            {
                Main_Parent.MyConsoleWriteLine(E.Message);
            }
        }

        public void setAudLed(int nSec, Boolean State)
        {
            try
            {
                if(audPicLabel != null && audPicLabel[nSec] != null)
                {
                    if (State)
                    {
                        audPicLabel[nSec].Top = camLabel[nSec].Top;
                    }
                    else
                    {
                        audPicLabel[nSec].Top = -100;
                    }                
                }
            }
            catch(Exception E)
            {
                Main_Parent.MyConsoleWriteLine(E.Message);
            }
        }

        /// <summary>
        /// The mail/SMS LED is toggled through the sign of Left instead of Top. A positive Left
        /// shows it and a negative Left pushes it out of view to the left, keeping the same
        /// absolute column so it can be restored.
        /// </summary>
        public void setMailSMSLed(int nSec, Boolean State)
        {
            try
            {
                if(smsPicLabel != null && smsPicLabel[nSec] != null)
                {
                    if (State)
                    {
                        smsPicLabel[nSec].Left = Math.Abs(smsPicLabel[nSec].Left);
                    }
                    else
                    {
                        smsPicLabel[nSec].Left = -Math.Abs(smsPicLabel[nSec].Left);
                    }                
                }
            }
            catch(Exception E)
            {
                Main_Parent.MyConsoleWriteLine(E.Message);
            }
        }

        /// <summary>
        /// Sets the title of sector index, and only when index is inside the current display mode.
        /// A sector showing a valid camera gets "REC. " or "LIVE " plus the camera title, depending
        /// on whether that camera is playing a recording. Otherwise it gets a 1-based placeholder:
        /// sector 2 becomes "Cam 3".
        /// </summary>
        public void updateTitleCamera(int index, int auxDisplayMode)
        {
            if(index < auxDisplayMode)
            {
                if(Sector[index].camera < Main_Parent.MaxCamerasFun && Sector[index].camera >= 0)
                {
                    if(Main_Parent.Cameras[Sector[index].camera].isInRecPlaying)
                    {
                        camLabel[index].Text = "REC. " + Main_Parent.Cameras[Sector[index].camera].Title;
                    }
                    else
                    {
                        camLabel[index].Text = "LIVE " + Main_Parent.Cameras[Sector[index].camera].Title;
                    }
                }
                else
                {
                    camLabel[index].Text = "Cam " + (index+1).ToString();
                }
            }
        }
		
        /// <summary>
        /// Places the title label of a sector and lines up four LED labels inside its right end,
        /// each one LED width further left. From the right they are motion, record, FTP and audio.
        /// Example: a label at Left 4 with Width 150 and 15 px LEDs puts motion at 139, record at
        /// 124, FTP at 109 and audio at 94. All four start hidden, and the set* methods later
        /// reveal them at the label's Top.
        /// </summary>
        private void AddLabelToPic(int auxStatus, int StatusPosition_X, int StatusPosition_Y)
        {		
            updateTitleCamera(auxStatus, DisplayMode_);
            
            // The width of the motion LED is used as the step for all four LEDs, so they are
            // assumed to be the same size.
            int wshift  = motPicLabel[auxStatus].Width;

            camLabel[auxStatus].Left = StatusPosition_X;
            camLabel[auxStatus].Top  = StatusPosition_Y;

            int lx_pos = camLabel[auxStatus].Left + camLabel[auxStatus].Width;
            motPicLabel[auxStatus].Left = lx_pos - wshift;
            motPicLabel[auxStatus].Top = -100;
            recPicLabel[auxStatus].Left = lx_pos - wshift * 2;
            recPicLabel[auxStatus].Top = -100;
            ftpPicLabel[auxStatus].Left = lx_pos - wshift * 3;
            ftpPicLabel[auxStatus].Top = -100;

            audPicLabel[auxStatus].Left = lx_pos - wshift * 4;
            audPicLabel[auxStatus].Top = -100;
        }

        /// <summary>
        /// Ensures the label arrays and detection-report picture boxes exist with 64 entries each,
        /// rebuilding them when missing, too short or when reset_Flag is set. It then hides every
        /// title and LED label by moving it to Top -100. UpdateCamStatus calls it first, so each
        /// layout starts from a blank overlay.
        /// </summary>
        private void resetCamStatus()
        {
            int auxCamLabel = 64;
    
            if(camLabel == null || auxCamLabel > camLabel.Length || reset_Flag) {
                reset_Flag = false;

                // Every LED is a 15 x 15 label on black showing its image. It is added as a child
                // of camPicture so its coordinates are relative to the video area.
                smsPicLabel = new System.Windows.Forms.Label[auxCamLabel];
                for(int i=0;i<smsPicLabel.Length;i++)
                {
                    smsPicLabel[i] = new System.Windows.Forms.Label();
                    smsPicLabel[i].BackColor = Color.FromArgb(0, 0, 0);
                    smsPicLabel[i].Size = new System.Drawing.Size(15, 15);
                    smsPicLabel[i].Image = smsOn;
                    smsPicLabel[i].Visible = true;
    
                    camPicture.Controls.Add(smsPicLabel[i]);
                }

                audPicLabel = new System.Windows.Forms.Label[auxCamLabel];
                for(int i=0;i<audPicLabel.Length;i++)
                {
                    audPicLabel[i] = new System.Windows.Forms.Label();
                    audPicLabel[i].BackColor = Color.FromArgb(0, 0, 0);
                    audPicLabel[i].Size = new System.Drawing.Size(15, 15);
                    audPicLabel[i].Image = audOn;
                    audPicLabel[i].Visible = true;
    
                    camPicture.Controls.Add(audPicLabel[i]);
                }
                
                ftpPicLabel = new System.Windows.Forms.Label[auxCamLabel];
                for(int i=0;i<ftpPicLabel.Length;i++)
                {
                    ftpPicLabel[i] = new System.Windows.Forms.Label();
                    ftpPicLabel[i].BackColor = Color.FromArgb(0, 0, 0);
                    ftpPicLabel[i].Size = new System.Drawing.Size(15, 15);
                    ftpPicLabel[i].Image = yelOn;
                    ftpPicLabel[i].Visible = true;
    
                    camPicture.Controls.Add(ftpPicLabel[i]);
                }

                motPicLabel = new System.Windows.Forms.Label[auxCamLabel];
                for(int i=0;i<motPicLabel.Length;i++)
                {
                    motPicLabel[i] = new System.Windows.Forms.Label();
                    motPicLabel[i].BackColor = Color.FromArgb(0, 0, 0);
                    motPicLabel[i].Size = new System.Drawing.Size(15, 15);
                    motPicLabel[i].Image = bluOn;
                    motPicLabel[i].Visible = true;
    
                    camPicture.Controls.Add(motPicLabel[i]);
                }

                recPicLabel = new System.Windows.Forms.Label[auxCamLabel];
                for(int i=0;i<recPicLabel.Length;i++)
                {
                    recPicLabel[i] = new System.Windows.Forms.Label();
                    recPicLabel[i].BackColor = Color.FromArgb(0, 0, 0);
                    recPicLabel[i].Size = new System.Drawing.Size(15, 15);
                    recPicLabel[i].Image = redOn;
                    recPicLabel[i].Visible = true;
    
                    camPicture.Controls.Add(recPicLabel[i]);
                }

                camLabel = new System.Windows.Forms.Label[auxCamLabel];
                for(int i=0;i<camLabel.Length;i++)
                {
                    camLabel[i] = new System.Windows.Forms.Label();
                    camLabel[i].ForeColor = Main_Parent.MainColor_Fore_Label;
                    camLabel[i].BackColor = Main_Parent.MainColor_Back_Label;
                    camLabel[i].Font = new Font("Arial", 8.25F, FontStyle.Bold);                        
                    camLabel[i].Visible = true;
    
                    camPicture.Controls.Add(camLabel[i]);
                }
                // New LEDs start off-screen and are raised above the title labels they will
                // overlap.
                for(int i=0;i<camLabel.Length;i++)
                {
                    smsPicLabel[i].Top = -100;
                    audPicLabel[i].Top = -100;
                    ftpPicLabel[i].Top = -100;
                    motPicLabel[i].Top = -100;
                    recPicLabel[i].Top = -100;
                    
                    audPicLabel[i].BringToFront();
                    ftpPicLabel[i].BringToFront();
                    motPicLabel[i].BringToFront();
                    recPicLabel[i].BringToFront();
                }
            }


            // The report pictures are rebuilt only when missing or of a different length. Old ones
            // are removed from camPicture first, so stale boxes do not stay as children. The
            // visibility flags are re-created together with them.
            if(DetectionObjReportPic == null || auxCamLabel != DetectionObjReportPic.Length)
            {
				// if vector already existing has to kill the panel otherwise does not clean the old controls anymore!!
                if(DetectionObjReportPic != null)
                {
                    for(int i=0;i<DetectionObjReportPic.Length;i++)
                    {
                        if(DetectionObjReportPic[i] != null)
                            camPicture.Controls.Remove(DetectionObjReportPic[i]);
                    }
                }
                DetectionObjReportPic = new System.Windows.Forms.PictureBox[auxCamLabel];
                DetectionObjReportPic_Visible = new bool[auxCamLabel];					// flags vector combinato
            }
            // New picture boxes start at zero size and hidden, with mouse handlers attached.
            // Existing ones are shown or hidden again according to their stored flag, so a
            // relayout keeps the reports the user had open.
            for(int i=0;i<DetectionObjReportPic.Length;i++) {
                if(DetectionObjReportPic[i] == null)
                {
                    DetectionObjReportPic[i] = new System.Windows.Forms.PictureBox();
                    DetectionObjReportPic[i].Name = "VideoPic " + i;
                    DetectionObjReportPic[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.DetectionObjReportPic_MouseDown);
                    DetectionObjReportPic[i].MouseMove += new System.Windows.Forms.MouseEventHandler(this.DetectionObjReportPic_MouseMove);
                    DetectionObjReportPic[i].MouseUp += new System.Windows.Forms.MouseEventHandler(this.DetectionObjReportPic_MouseUp);
                    DetectionObjReportPic[i].SizeMode = PictureBoxSizeMode.StretchImage;
                    DetectionObjReportPic[i].Width  = 0;
                    DetectionObjReportPic[i].Height = 0;
                    DetectionObjReportPic[i].Visible = true;
                    HideDetectionReport(i);
    
                    camPicture.Controls.Add(DetectionObjReportPic[i]);
                }
                else
                {
                    if(DetectionObjReportPic_Visible[i])
                        ShowDetectionReport(i);
                    else
                        HideDetectionReport(i);
                }
            }

            if(camLabel != null)
            {
                for(int i=0;i<camLabel.Length;i++)
                {
                    if(camLabel[i] != null)
                        camLabel[i].Top = -100;
                }
            }
            
            if(smsPicLabel != null)
            {
                for(int i=0;i<smsPicLabel.Length;i++)
                {
                    if(smsPicLabel[i] != null)
                        smsPicLabel[i].Top = -100;
                }
            }
            
            if(audPicLabel != null)
            {
                for(int i=0;i<audPicLabel.Length;i++)
                {
                    if(audPicLabel[i] != null)
                        audPicLabel[i].Top = -100;
                }
            }
            
            if(ftpPicLabel != null)
            {
                for(int i=0;i<ftpPicLabel.Length;i++)
                {
                    if(ftpPicLabel[i] != null)
                        ftpPicLabel[i].Top = -100;
                }
            }
            
            if(motPicLabel != null)
            {
                for(int i=0;i<motPicLabel.Length;i++)
                {
                    if(motPicLabel[i] != null)
                        motPicLabel[i].Top = -100;
                }
            }
            
            if(recPicLabel != null)
            {
                for(int i=0;i<recPicLabel.Length;i++)
                {
                    if(recPicLabel[i] != null)
                        recPicLabel[i].Top = -100;
                }
            }
        }

        /// <summary>
        /// Lays out the title and LED labels for a grid of sec_X by sec_Y sectors, in the order the
        /// sectors are numbered. The display modes listed below make the first camera span a 2 x 2
        /// or 3 x 3 block of cells.
        /// </summary>
        private void UpdateCamStatus(int auxDisplay, int sec_X, int sec_Y)
        {
            resetCamStatus();
            
            int labelIndex;
            double LabelXPosition, LabelYPosition;

            switch(auxDisplay)
            {
                // double size camera
                case (6):
                case (13):
                case (33):
                    firstCameraFactor = 2;
                    break;
                // triple size camera
                case (8):
                case (17):
                    firstCameraFactor = 3;
                    break;
                // general purpose camera
                default:
        			firstCameraFactor = 1;
                    break;
            }

            // Title labels are moved off-screen to the left before new labels are placed, so a
            // label not placed in this layout stays out of view.
            if(camLabel != null)
            {
                for(labelIndex = 0; labelIndex < camLabel.Length; labelIndex++) {
                    camLabel[labelIndex].Left = -1000;
                }
            }

            labelIndex = 0;            
			for(int yi=0;yi<sec_Y;yi++)
			{
				// With an enlarged first camera, the row-0 pass first adds one wide label for the
				// big sector. Its width is firstCameraFactor grid columns minus both borders, and
				// it sits at (BorderWidth, BorderWidth).
				if(yi == 0 && firstCameraFactor > 1)
				{
					camLabel[labelIndex].Width = (firstCameraFactor * camPicture.Size.Width)/sec_X - (BorderWidth*2);
					camLabel[labelIndex].Height = 15;
					
					LabelXPosition = (BorderWidth);
					LabelYPosition = (yi + (BorderWidth));
					
					AddLabelToPic(labelIndex, (int)LabelXPosition, (int)LabelYPosition);							
					labelIndex++;
				}
				for(int xi=0;xi<sec_X;xi++)
				{
					if(xi == 0)
					{
						// The first column loses a border on both sides and the other columns lose
						// it on one side only, because only column 0 is shifted right by
						// BorderWidth below.
						camLabel[labelIndex].Width = camPicture.Size.Width/sec_X - (BorderWidth*2);
						camLabel[labelIndex].Height = 15;
					}
					else
					{
						camLabel[labelIndex].Width = camPicture.Size.Width/sec_X - BorderWidth;
						camLabel[labelIndex].Height = 15;
					}
					     
					// Cell origins come from floating-point division and are truncated when passed
					// on. Example: a 640 px width with 3 columns puts column 1 at 213.33, which
					// becomes 213.
					LabelXPosition = (double)xi * camPicture.Size.Width/sec_X;
					LabelYPosition = (double)yi * camPicture.Size.Height/sec_Y;

					if(xi == 0)
					    LabelXPosition += (BorderWidth);
                    if(yi == 0)
	          	        LabelYPosition += (BorderWidth);

					// Cells covered by the big sector are skipped, meaning those with both xi and
					// yi below the factor. Example on a 3 x 3 grid with factor 2: the big label
					// plus cells (2,0), (2,1), (0,2), (1,2) and (2,2) give 6 labels with indices
					// 0..5.
					if(firstCameraFactor > 1)
					{
						if(xi > (firstCameraFactor - 1) || yi > (firstCameraFactor - 1))
						{
							AddLabelToPic(labelIndex, (int)LabelXPosition, (int)LabelYPosition);							
							labelIndex++;
						}
					}
					else
					{
						AddLabelToPic(labelIndex, (int)LabelXPosition, (int)LabelYPosition);							
						labelIndex++;
					}
				}
			}
        }

        /// <summary>
        /// Opens the start menu at the bottom-left of the window, just above the language bar, and
        /// then runs the login check.
        /// </summary>
        private void ContMenu_Start_Click(object sender, System.EventArgs e)
        {
            Point xy = new Point(0, this.Height - (Menu_Languages.Height + ContMenu_Start.Height));
            ContMenu_Start.Show(this, xy);
            CheckLogIn();
        }

        /// <summary>
        /// Applies the shared label colors to the start menu and its items, so the menus match the
        /// camera labels.
        /// </summary>
        private void setMenuColor()
        {
            ContMenu_Start.ForeColor = Main_Parent.MainColor_Fore_Label;
            ContMenu_Start.BackColor = Main_Parent.MainColor_Back_Label;
            
            ContMenu_Video_Audio.ForeColor = Main_Parent.MainColor_Fore_Label;

            ContMenu_Keyboard.ForeColor = Main_Parent.MainColor_Fore_Label;
            ContMenu_LogIn.ForeColor = Main_Parent.MainColor_Fore_Label;
            ContMenu_LogOut.ForeColor = Main_Parent.MainColor_Fore_Label;
            ContMenu_Smart_Key.ForeColor = Main_Parent.MainColor_Fore_Label;
        }

        /// <summary>
        /// Each settings dialog is opened modally with ShowDialogON raised for its whole lifetime.
        /// The login timer is restarted after the dialog closes, so time spent in the dialog does
        /// not count toward the login timeout. The handlers below repeat this pattern.
        /// </summary>
        private void detectionObjectToolStrip_Click(object sender, System.EventArgs e) 
        {
            Main_Parent.ShowDialogON = true;
            S_DetectionObj.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

        private void SubMenu_DetectionAreas_Click(object sender, EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_DetectionAreas.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }


        private void SubMenu_Users_Click(object sender, System.EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_Settings_Users.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

        private void SubMenu_PrivacyMasks_Click(object sender, EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_PrivacyAreas.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

        private void SubMenu_EmailSMS_Click(object sender, System.EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_Email_SMS.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

        private void userDataToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_Settings_Registration.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

        private void internetToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_Internet.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

        /// <summary>
        /// Any exception from the video settings dialog is caught and discarded here. In that case
        /// the lines after the failing call in the try block do not run.
        /// </summary>
        private void SubMenu_Video_Click(object sender, EventArgs e)
        {
            try
            {
                Main_Parent.ShowDialogON = true;
                S_Settings_Video.ShowDialog();
                Main_Parent.ShowDialogON = false;
                S_LogIN.resetLogTimer();
            }
            catch(Exception)
            {
            }
        }

        private void SubMenu_Recordings_Click(object sender, System.EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_Recordings.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

        private void SubMenu_Ext_Video_Click(object sender, EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_EXT_Video.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }
        
        private void SubMenu_OSOptions_Click(object sender, System.EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_Settings_OS.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }


        private void SubMenu_DIO_Click(object sender, System.EventArgs e)
        {

            Main_Parent.ShowDialogON = true;
            S_DIO_Settings.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

        /// <summary>
        /// InitData runs after the Relations dialog has closed, not before it opens.
        /// </summary>
        private void SubMenu_Relations_Click(object sender, EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_Relations.ShowDialog();
            S_Relations.InitData();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

	private void SubMenu_About_Click(object sender, System.EventArgs e)
        {
            Main_Parent.ShowDialogON = true;
            S_Credits_Sent.ShowDialog();
            Main_Parent.ShowDialogON = false;
            S_LogIN.resetLogTimer();
        }

 
        /// <summary>
        /// Stores the language code (0 English, 1 Italian, 2 French, 3 Spanish) and then reloads
        /// the language settings and the window texts. The settings reload must come first so
        /// ReloadLanguages reads the new language. The three handlers that follow differ only in
        /// the code and menu item.
        /// </summary>
        private void ContMenu_English_Click(object sender, System.EventArgs e)
        {
            ContMenu_Language.Image = ContMenu_English.Image;
            ContMenu_Language.Text = ContMenu_English.Text;
            DataBase.setParameter("application", "language", "0");
            Main_Parent.loadLanguageSettings();
            ReloadLanguages();
        }
        private void ContMenu_Italiano_Click(object sender, System.EventArgs e)
        {
            ContMenu_Language.Image = ContMenu_Italiano.Image;
            ContMenu_Language.Text = ContMenu_Italiano.Text;
            DataBase.setParameter("application", "language", "1");
            Main_Parent.loadLanguageSettings();
            ReloadLanguages();
        }
        private void ContMenu_Francais_Click(object sender, System.EventArgs e)
        {
            ContMenu_Language.Image = ContMenu_Francais.Image;
            ContMenu_Language.Text = ContMenu_Francais.Text;
            DataBase.setParameter("application", "language", "2");
            Main_Parent.loadLanguageSettings();
            ReloadLanguages();
        }
        private void ContMenu_Espanol_Click(object sender, System.EventArgs e)
        {
            ContMenu_Language.Image = ContMenu_Espanol.Image;
            ContMenu_Language.Text = ContMenu_Espanol.Text;
            DataBase.setParameter("application", "language", "3");
            Main_Parent.loadLanguageSettings();
            ReloadLanguages();
        }

		/// <summary>
		/// Turns the alarm state off and persists it. Every open TCP session is flagged so its
		/// alarm information is refreshed.
		/// </summary>
		public void ContMenu_AlarmOFF_Click(object sender, System.EventArgs e)
        {
            ContMenu_Alarm.Image = ContMenu_AlarmOFF.Image;
            ContMenu_Alarm.Text = ContMenu_AlarmOFF.Text;
            AlarmState = 0;
            DataBase.setParameter("Alarms", "AlarmState", AlarmState.ToString());
            if (Communication.sessionList_.Count > 0)
            {
                for (int i = 0; i < Communication.sessionList_.Count; i++)
                {
                    ((TcpSession)(Communication.sessionList_[i])).update_alarm_infos_flag = true;
                }
            }
        }

    }
}

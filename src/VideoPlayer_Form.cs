/*
 * Plays back recorded camera footage against a day timeline. UpdateDays lists dated folders;
 * picking a day and then an hour makes InitDay read each .smi file into per-camera start and end
 * tables, which PicDaysDraw paints as bars. A background thread wakes at least every (cameras in
 * use + 1) × 25 ms and invokes VideoPlayer_Run on the form's thread, which moves the shared play
 * time by elapsed ticks × Direction. Each visible camera then gets the file covering that time,
 * decoded through VideoDecoder into PlayerBitMap with a time overlay, while a DirectX Video plays
 * the selected camera's sound.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.DirectX.AudioVideoPlayback;
using MainExe.Properties;

namespace MainExe {
    /// <summary>
    /// Tool window holding the timeline chart, the day and hour lists, the media keys and the
    /// snapshot, export and delete buttons. Camera numbers are 1-based throughout: per-camera
    /// arrays use index n for camera n, while Main_Parent.Cameras and the interface's pictures use
    /// n - 1.
    /// </summary>
    public class VideoPlayer_Form : System.Windows.Forms.Form {
        /// <summary>
        /// Hidden list kept in step with lstDays: UpdateDays adds to both in the same loop, so an
        /// index selected in lstDays finds the day's full directory path at the same index here.
        /// </summary>
        ListBox lstDaysPath = new ListBox();  // needed for path
        /// <summary>
        /// Pixel width of the camera title column at the left of the chart; it is also minX in
        /// one-hour mode and the width of every title and label rectangle.
        /// </summary>
        const int sizeCamLabel = 80;

        
        /// <summary>
        /// Set whenever an action disables groupControls and PicDays; AllCams_PlayFrame clears it
        /// and enables them again, so the controls come back only after the player thread has run
        /// once more.
        /// </summary>
        bool ReEnableFlag = true;

        /// <summary>
        /// Replaced in InitForm by Main_Parent.MaxCamerasFun + 1, never below 11. The + 1 lets
        /// camera numbers index the per-camera arrays directly, leaving index 0 unused.
        /// </summary>
        int MAX_CAM_SUPPORTED = 64; // nr of cameras

        /// <summary>
        /// Video file currently loaded in the sound player; SetPlayerPosition compares against it
        /// so the same file is not reopened on every tick.
        /// </summary>
        private string CurrAudioFileName = "";


        /// <summary>
        /// Each member's value is used as an index into Strings, so the member order must match the
        /// order of the list that Language.loadFormStrings returns for this form.
        /// </summary>
        enum StringIndices {English, CheckAuthenticity, SaveSnapshot, DeleteDay, DeleteHour,
                            RecordingsFolder, OpenFolder, DigitalVideoPlayer,
                            CheckFailed, CheckSuccessful, Waiting,
                            InsertPassword, Ok, Cancel, InvalidPassword,
                            Days, Hours, NotAvailSpace, ExportComplete, Export,
                            Export_Ready, Export_Abort}
 

        /// <summary>
        /// Width of one hour column in pixels: 40 for the whole day and 440 for a single hour, as
        /// InitDay sets them.
        /// </summary>
        int     sizeX = 40;              // size of pixel horizontally
        int     sizeY = 12;              // size of pixel vertically

        /// <summary>
        /// X position where the first shown hour column starts; InitDay sets it to sizeX * 2 = 80
        /// for the whole day and to sizeCamLabel = 80 for one hour.
        /// </summary>
        int minX = 80;


        /// <summary>
        /// Camera whose chart row is highlighted in green, whose sound is played and which
        /// snapshots and exports use; a click on a chart row sets it.
        /// </summary>
        public int SelectedCam = 1;   // selected camera (part View)

        /// <summary>
        /// Recomputed by the player thread at every loop as (CamInUse + 1) * 25 ms, so three frames
        /// decoded in the last run give 100 ms. It is also passed as the precision to
        /// AllCams_PlayFrame.
        /// </summary>
        int VideoPlayer_Thread_PERIOD = 100;
        /// <summary>
        /// Reset to 0 by AllCams_SetPosition and increased by MF_GetFrame for each frame drawn, so
        /// the thread period grows with the number of cameras being decoded.
        /// </summary>
        int CamInUse = 1;

        /// <summary>
        /// Path of the day directory that InitDay last loaded; export does nothing while it is
        /// still empty.
        /// </summary>
        string CurrFolder = "";
        string CamName = "";

        /// <summary>
        /// InitForm needs the controls built by InitializeComponent (it sizes DestBitMap from
        /// PicDays), and setFormLanguage needs Name, so the three calls must run in this order.
        /// </summary>
        public VideoPlayer_Form() {
          InitializeComponent();
          InitForm();
          setFormLanguage();
    }
//------------------------------------------------------------------------------------
//
//        Form management
//------------------------------------------------------------------------------------

        public void setFormLanguage() {
            // Layout direction follows the current language before the texts are loaded.
            if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage)) {
                RightToLeft = RightToLeft.Yes;
            } else {
                RightToLeft = RightToLeft.No;
            }
            // Strings come from the form's Name and the current language; every later lookup
            // indexes this list with a StringIndices value.
            Strings = Language.loadFormStrings(Name, Main_Parent.Main_Language.CurrentLanguage);

            Text = Strings[(int)StringIndices.DigitalVideoPlayer].ToString();
            DelDay.Text = Strings[(int)StringIndices.DeleteDay].ToString();
            DelHour.Text = Strings[(int)StringIndices.DeleteHour].ToString();
            Check_Authenticity.Text = Strings[(int)StringIndices.CheckAuthenticity].ToString();
            SaveSnapShot.Text = Strings[(int)StringIndices.SaveSnapshot].ToString();
            ExportButton.Text = Strings[(int)StringIndices.Export].ToString();
            labelDays.Text = Strings[(int)StringIndices.Days].ToString();
            labelHour.Text = Strings[(int)StringIndices.Hours].ToString();
        }

        /// <summary>
        /// Rebuilds the day list from scratch: every subdirectory named like ????-??-?? in any
        /// recording folder becomes one entry. The old selected index is put back only while it is
        /// still in range, so after a deletion it may now point at another day. Always returns
        /// true.
        /// </summary>
        public bool UpdateDays() {
            exValue = lstDays.SelectedIndex;

            lstDays.Items.Clear();
            lstDaysPath.Items.Clear();

            // A day present in two recording folders is listed twice, each entry with its own
            // path.
            for (int i = 0; i < Recorder.recordingFolders_.Count; i++) {
                string CurrFolder = (string)Recorder.recordingFolders_[i];
                DirectoryInfo Pathdir = new DirectoryInfo(CurrFolder);
                if (Directory.Exists(CurrFolder)) {
                    DirectoryInfo dir1 = new DirectoryInfo(CurrFolder);
                    foreach (DirectoryInfo dir3 in dir1.GetDirectories("????-??-??")) {
                        lstDays.Items.Add(dir3.Name);
                        lstDaysPath.Items.Add(dir3.FullName);
                    }
                }
            }


            // Asks the next VideoPlayer_Run to redraw the chart and time label.
            AskUpdateDisplay = true;

            // Setting SelectedIndex raises lstDays_SelectedIndexChanged, which locks the day list
            // and unlocks the hour list just as a user click would.
            if (exValue >= 0 && exValue < lstDays.Items.Count) {
                lstDays.SelectedIndex = exValue;
            }

            return true;
        }

//------------------------------------------------------------------------------------
//
//        Graphical Drawing tools
//------------------------------------------------------------------------------------



        Bitmap DestBitMap;
        /// <summary>
        /// Temporary 24-bit frame built by ConvertBufferToBMP and disposed within the same call.
        /// </summary>
        Bitmap AuxBitMap;
        /// <summary>
        /// Graphics over DestBitMap, created and disposed inside each PicDaysDraw.
        /// </summary>
        Graphics LocGraph;
        Font CurrFont;
        FontStyle myStyle;

        /// <summary>
        /// Brushes created once in InitForm and shared by the chart and by the time text drawn on
        /// frames.
        /// </summary>
        Brush Black_Brush;
        Brush Gray_100_Brush;
        Brush Gray_130_Brush;
        Brush Gray_160_Brush;
        Brush Gray_200_Brush;
        Brush White_Brush;
        Brush Blue_Brush;
        Brush Green_Brush;
        Brush Red_Brush;
        Brush Aqua_Brush;

        Brush Aqua_Light_Brush;

        /// <summary>
        /// Selected day index saved by UpdateDays before the list is cleared.
        /// </summary>
        int exValue;
        /// <summary>
        /// TickCount of the previous and of the current VideoPlayer_Run; their difference is the
        /// wall time that advances the play time.
        /// </summary>
        int exCurrTime;
        int CurrTime;
        /// <summary>
        /// Play time at which the cameras were last positioned; -1 makes the next AllCams_PlayFrame
        /// position them again whatever the time is.
        /// </summary>
        int exRealPlayTimeMillis;
        /// <summary>
        /// Milliseconds gathered since the last forced redraw; while playing, it asks for a redraw
        /// once it passes one second.
        /// </summary>
        int elapsedTimeDisplay = 0;

        /// <summary>
        /// Set by SetSingleCamPosition when any camera has a file covering the requested time;
        /// AllCams_SetPosition reads it to decide whether to jump to the nearest recording.
        /// </summary>
        bool VideoAvail = false;
        bool playingState = false;
        /// <summary>
        /// Set by the hour list; VideoPlayer_Run runs InitDay on its next pass, so the loading
        /// happens on the player tick and not inside the list event.
        /// </summary>
        bool AskForInitDay = false;
        public bool AskUpdateDisplay = false;

        /// <summary>
        /// Last mouse position over the chart; while x is past minX, PicDaysDraw draws a red line
        /// with the time under the mouse.
        /// </summary>
        int myX;
        int myY;
        /// <summary>
        /// Signed speed factor applied to elapsed milliseconds: 0 stopped, 1 normal play, 2 to 16
        /// fast forward, -1 to -16 backward steps and fast rewind.
        /// </summary>
        int Direction = 0;
        /// <summary>
        /// One-shot frame step requests, consumed by MF_GetFrame, which then sets Direction back to
        /// 0.
        /// </summary>
        bool FrameForwardStepFlag = false;
        bool FrameBackStepFlag = false;

        /// <summary>
        /// Play time in milliseconds since midnight of the loaded day; the green line in the chart
        /// and the time label show it.
        /// </summary>
        int CurrPlayTimeMillis = 0;
        int exCurrPlayTimeMillis;
        /// <summary>
        /// First camera row shown, from the vertical scroll bar; a value of 0 makes the top row the
        /// hour header.
        /// </summary>
        int FirstCamera = 0;
        /// <summary>
        /// First hour column shown, from the horizontal scroll bar or ReCenterCursor; all chart and
        /// mouse conversions shift by FirstHour * sizeX.
        /// </summary>
        int FirstHour = 0;
        /// <summary>
        /// Hour column highlighted in the chart; DelHour deletes the files of this hour.
        /// </summary>
        int SelectedGraphHour = 12;
        bool MouseLeave_Flag;
        int TitlebarHeight;
        int FormY;
        int BorderWidth;
        int AutoMoveTime;
        /// <summary>
        /// While above zero, VideoPlayer_Run only counts it down and returns.
        /// </summary>
        int MovingForm;
        /// <summary>
        /// Camera whose file the sound player holds; PlayerStop stops the sound only for this
        /// camera.
        /// </summary>
        int CurrAudioCam;


        #region Valore da Settare
        /// <summary>
        /// Set when PlayerOpen shows the wait cursor; AllCams_SetPosition then restores the default
        /// cursor.
        /// </summary>
        bool WaitCursorFlag = false;
        /// <summary>
        /// Set by InitDay; the next AllCams_PlayFrame recentres the chart on the play time, and
        /// AllCams_SetPosition treats it as no video found so the nearest recording is searched.
        /// </summary>
        bool OpenFlag = false;
        bool OneHourFlag = false; // false: all day / true : 1 hour
        #endregion
        

        /// <summary>
        /// Blocks a second chart click while the previous one is still being applied;
        /// AllCams_PlayFrame clears it when it enables the controls again.
        /// </summary>
        private volatile bool ProcessingInterface = false;

        /// <summary>
        /// These volatile flags are plain re-entry guards, not locks: a routine that finds its flag
        /// set returns at once instead of waiting.
        /// </summary>
        private volatile bool PicDrawing = false;      // used to avoid to call paint routines continously
        private volatile bool updating = false;        // used to avoid to call paint routines continously
        private volatile bool Working = false;         // used to avoid to call while already working - another thread


        /*-------------------*/
        #region Form Elements
        private System.Windows.Forms.PictureBox PicDays;
        private System.Windows.Forms.ListBox lstDays;
        private System.Windows.Forms.VScrollBar VertScroll;
        private System.Windows.Forms.HScrollBar HoriScroll;
        private IContainer components;
        private System.Windows.Forms.PictureBox MediaKey;
        private System.Windows.Forms.Button SaveSnapShot;
        private System.Windows.Forms.Button Check_Authenticity;
        private System.Windows.Forms.Button DelDay;
        private System.Windows.Forms.Button DelHour;
        private System.Windows.Forms.TextBox TimeText;
        private System.Windows.Forms.GroupBox groupControls;
        private System.Windows.Forms.ListBox listHour;
        private System.Windows.Forms.Button ExportButton;
        private System.Windows.Forms.GroupBox labelDays;
        private System.Windows.Forms.GroupBox labelHour;
        private System.Windows.Forms.TextBox StatusText;
        #endregion
         /*-------------------*/

        #region Valori Extra
        VideoDecoder.VideoInfo[] myInfo;          // player infos

        /// <summary>
        /// Decoder handle per camera, -1 when no file is open.
        /// </summary>
        int[] FileID;                       // player opened file

        /// <summary>
        /// Position within the open file, in milliseconds, of the last frame decoded.
        /// </summary>
        int[] MF_PlayerPosition;            // player positions (in milliseconds)
        /// <summary>
        /// 1 while PlayerPlay has marked the camera playing, 0 after PlayerStop.
        /// </summary>
        int[] MF_Player_State;              // player state (running or not)
        /// <summary>
        /// Last decoded frame per camera with its time text; MF_GetFrame hands it to the main
        /// interface's report picture.
        /// </summary>
        public Bitmap[] PlayerBitMap;          // player bitmaps
        string[] PlayerFile;                // player opened file name

        /// <summary>
        /// Whether the .smi beside the open video passed ValidFile; VerifyPositionSMI does nothing
        /// when it is false.
        /// </summary>
        bool[] ValidFileSMI;                // valid corresponding file SMI

        /// <summary>
        /// Set when a camera is held at the start or end of a file because the play time lies
        /// outside it; while set, SetPlayerPosition does not decode again for that same hold.
        /// </summary>
        bool[] PlayerMustAtStr;           // flag for exact positioning (at the beginning)
        bool[] PlayerMustAtEnd;           // flag for exact positioning (at the end)
        /// <summary>
        /// Localized texts, indexed by StringIndices.
        /// </summary>
        ArrayList Strings;                         // strings for multi-language forms

        /// <summary>
        /// Per-camera font for the time drawn on frames, sized from the video width in PlayerOpen.
        /// </summary>
        Font[] CurrFont_LabelTime;         // font informations for time report
        /// <summary>
        /// Makes MF_GetFrame seek and decode on the first call after a file is opened, even when
        /// the position seems close.
        /// </summary>
        bool[] ForceUpdateFlag;           // flag for forcing update display

        /// <summary>
        /// Holds all lines of one camera's .smi file in memory, so VerifyPositionSMI can edit them
        /// without touching the file.
        /// </summary>
        private struct PlayerSMIString {
            public string[] FileSTR;       // *smi files of player
        };
        bool initialized = false;

        /// <summary>
        /// Progress window of a running export; FileCopy reads its abortFlag and moves its bar, so
        /// FileCopy needs it set.
        /// </summary>
        Progress_Form S_Progress;
        /// <summary>
        /// Raw frame buffer of 3 bytes per pixel, reallocated for every frame from the current
        /// video's width and height.
        /// </summary>
        byte[] BufferSnap;                     // bit-map buffer
        /// <summary>
        /// Bytes copied so far and total bytes to copy for the export; with delta they give the
        /// progress bar value.
        /// </summary>
        private long copiedFileSize;
        private long TotFileSize;
        /// <summary>
        /// Range of the progress bar, Maximum minus Minimum.
        /// </summary>
        private int delta;
        #endregion

        #region pure VideoPlayer data
        /// <summary>
        /// Static, so one player thread serves every instance of the form; VideoPlayer_Thread_Start
        /// returns early while it is alive.
        /// </summary>
        private static Thread VideoPlayer_Thread;
        /// <summary>
        /// Written by one thread and read by the other, hence volatile: Exit is the stop request,
        /// Alive is set by the thread itself while its loop runs.
        /// </summary>
        private static volatile bool VideoPlayer_Thread_Exit = false;
        private static volatile bool VideoPlayer_Thread_Alive = false;

        /// <summary>
        /// Chart tables indexed [camera, file], both from 1: camera name, start time, end time as
        /// "HH:MM:SS" and video path. Rows exist for camera numbers 0 to 99.
        /// </summary>
        string[] ChartCam_Nam;           // name of camera
        string[,] ChartCam_Str;          // start string
        string[,] ChartCam_End;          // end string
        string[,] ChartCam_Fil;          // filename

        /// <summary>
        /// Lines of the .smi file read by PlayerOpen for each camera.
        /// </summary>
        PlayerSMIString[] PlayerSMIStr;    // strings from *smi files

        /// <summary>
        /// File index each camera is positioned on, 0 when none covers the time; updateDisplay
        /// colours the main labels of cameras with a nonzero value.
        /// </summary>
        int[] ChartCam_FilNum;           // file number

        /// <summary>
        /// Number of files stored for each camera; files use indices 1 to this count.
        /// </summary>
        int[] ChartCam_maxFil;           // max number of files for any camera

        /// <summary>
        /// Highest camera number loaded, limited to Main_Parent.MaxCamerasFun; every per-camera
        /// loop runs from 1 to this value.
        /// </summary>
        int Chart_maxCam;                // max cameras to be processed
        int Chart_maxFil;                // max files to be processed

        /// <summary>
        /// .smi files of the day or hour being loaded; export reuses it for the files to copy.
        /// </summary>
        string[] ListFiles;
#endregion

        #region Lettura file avi 1
        /// <summary>
        /// Working values filled by InsertFileInChart for the file being added.
        /// </summary>
        string FileNameAVI;              // filename AVI
        string DateStartSMI;             // start date
        string TimeStartSMI;             // start time
        string DateEndSMI;               // end date
        string TimeEndSMI;               // end time

        #endregion

        #region Handle per passaggio dati a DLL
        /// <summary>
        /// Pinned handle on the last frame buffer; kept until the next conversion frees it and pins
        /// the new buffer.
        /// </summary>
        GCHandle videoBufferhandle;
        /// <summary>
        /// True once videoBufferhandle holds a handle, so the next conversion frees it first.
        /// </summary>
        private bool allocated = false; // used when allocating bit-map
        #endregion

        /// <summary>
        /// Releases the designer components before the base form disposes.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


    /*------------------------*/
    #region Codice generato da finestra di progettazione Windows Form
        private void InitializeComponent() {
            PicDays = new System.Windows.Forms.PictureBox();
            lstDays = new System.Windows.Forms.ListBox();
            VertScroll = new System.Windows.Forms.VScrollBar();
            HoriScroll = new System.Windows.Forms.HScrollBar();
            MediaKey = new System.Windows.Forms.PictureBox();
            SaveSnapShot = new System.Windows.Forms.Button();
            Check_Authenticity = new System.Windows.Forms.Button();
            DelDay = new System.Windows.Forms.Button();
            DelHour = new System.Windows.Forms.Button();
            TimeText = new System.Windows.Forms.TextBox();
            groupControls = new System.Windows.Forms.GroupBox();
            labelHour = new System.Windows.Forms.GroupBox();
            listHour = new System.Windows.Forms.ListBox();
            labelDays = new System.Windows.Forms.GroupBox();
            ExportButton = new System.Windows.Forms.Button();
            StatusText = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(PicDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(MediaKey)).BeginInit();
            groupControls.SuspendLayout();
            labelHour.SuspendLayout();
            labelDays.SuspendLayout();
            SuspendLayout();
            // 
            // PicDays
            // 
            PicDays.Location = new System.Drawing.Point(0, 1);
            PicDays.Name = "PicDays";
            PicDays.Size = new System.Drawing.Size(521, 132);
            PicDays.TabIndex = 2;
            PicDays.TabStop = false;
            PicDays.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PicDays_MouseMove);
            PicDays.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PicDays_MouseDown);
            // 
            // lstDays
            // 
            lstDays.FormattingEnabled = true;
            lstDays.Location = new System.Drawing.Point(6, 16);
            lstDays.Name = "lstDays";
            lstDays.Size = new System.Drawing.Size(109, 121);
            lstDays.TabIndex = 3;
            lstDays.SelectedIndexChanged += new System.EventHandler(this.lstDays_SelectedIndexChanged);
            // 
            // VertScroll
            // 
            VertScroll.Location = new System.Drawing.Point(521, 1);
            VertScroll.Name = "VertScroll";
            VertScroll.Size = new System.Drawing.Size(14, 132);
            VertScroll.TabIndex = 4;
            VertScroll.Scroll += new System.Windows.Forms.ScrollEventHandler(VScroll_Scroll);
            // 
            // HoriScroll
            // 
            HoriScroll.Location = new System.Drawing.Point(0, 133);
            HoriScroll.Name = "HoriScroll";
            HoriScroll.Size = new System.Drawing.Size(521, 12);
            HoriScroll.TabIndex = 5;
            HoriScroll.Scroll += new System.Windows.Forms.ScrollEventHandler(HScroll_Scroll);
            // 
            // MediaKey
            //
            MediaKey.Image = Resources.keys;
            MediaKey.Location = new System.Drawing.Point(6, 156);
            MediaKey.Name = "MediaKey";
            MediaKey.Size = new System.Drawing.Size(155, 26);
            MediaKey.TabIndex = 8;
            MediaKey.TabStop = false;
            MediaKey.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MediaKey_MouseDown);
            // 
            // SaveSnapShot
            // 
            SaveSnapShot.Location = new System.Drawing.Point(206, 100);
            SaveSnapShot.Name = "SaveSnapShot";
            SaveSnapShot.Size = new System.Drawing.Size(120, 22);
            SaveSnapShot.TabIndex = 9;
            SaveSnapShot.Text = "SnapShot";
            SaveSnapShot.UseVisualStyleBackColor = true;
            SaveSnapShot.Click += new System.EventHandler(this.SaveSnapShot_Click);
            // 
            // Check_Authenticity
            // 
            Check_Authenticity.Location = new System.Drawing.Point(206, 72);
            Check_Authenticity.Name = "Check_Authenticity";
            Check_Authenticity.Size = new System.Drawing.Size(120, 22);
            Check_Authenticity.TabIndex = 10;
            Check_Authenticity.Text = "Verify";
            Check_Authenticity.UseVisualStyleBackColor = true;
            Check_Authenticity.Click += new System.EventHandler(this.Check_Authenticity_Click);
            // 
            // DelDay
            // 
            DelDay.Location = new System.Drawing.Point(206, 17);
            DelDay.Name = "DelDay";
            DelDay.Size = new System.Drawing.Size(120, 22);
            DelDay.TabIndex = 11;
            DelDay.Text = "Del Day";
            DelDay.UseVisualStyleBackColor = true;
            DelDay.Click += new System.EventHandler(this.DelDay_Click);
            // 
            // DelHour
            // 
            DelHour.Location = new System.Drawing.Point(206, 45);
            DelHour.Name = "DelHour";
            DelHour.Size = new System.Drawing.Size(120, 23);
            DelHour.TabIndex = 12;
            DelHour.Text = "Del Hour";
            DelHour.UseVisualStyleBackColor = true;
            DelHour.Click += new System.EventHandler(this.DelHour_Click);
            // 
            // TimeText
            // 
            TimeText.Cursor = System.Windows.Forms.Cursors.No;
            TimeText.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Bold,
                                                    System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            TimeText.Location = new System.Drawing.Point(167, 157);
            TimeText.Name = "TimeText";
            TimeText.ReadOnly = true;
            TimeText.Size = new System.Drawing.Size(159, 26);
            TimeText.TabIndex = 14;
            // 
            // groupControls
            // 
            groupControls.Controls.Add(labelHour);
            groupControls.Controls.Add(labelDays);

            groupControls.Controls.Add(ExportButton);

            groupControls.Controls.Add(MediaKey);
            groupControls.Controls.Add(TimeText);
            groupControls.Controls.Add(DelHour);
            groupControls.Controls.Add(SaveSnapShot);
            groupControls.Controls.Add(DelDay);
            groupControls.Controls.Add(Check_Authenticity);
            groupControls.Location = new System.Drawing.Point(540, -5);
            groupControls.Name = "groupControls";
            groupControls.Size = new System.Drawing.Size(336, 185);
            groupControls.TabIndex = 15;
            groupControls.TabStop = false;
            // 
            // Labels
            //
            labelHour.Controls.Add(listHour);
            labelHour.Location = new System.Drawing.Point(133, 8);
            labelHour.Name = "labelHour";
            labelHour.Size = new System.Drawing.Size(67, 142);
            labelHour.TabIndex = 20;
            labelHour.TabStop = false;
            labelHour.Text = "Hours";

            listHour.FormattingEnabled = true;
            listHour.Location = new System.Drawing.Point(6, 16);
            listHour.Name = "listHour";
            listHour.Size = new System.Drawing.Size(55, 121);
            listHour.TabIndex = 15;
            listHour.SelectedIndexChanged += new System.EventHandler(this.listHour_SelectedIndexChanged);

            labelDays.Controls.Add(lstDays);
            labelDays.Location = new System.Drawing.Point(6, 8);
            labelDays.Name = "labelDays";
            labelDays.Size = new System.Drawing.Size(121, 142);
            labelDays.TabIndex = 19;
            labelDays.TabStop = false;
            labelDays.Text = "Days";
            // 
            // ExportButton
            // 
            ExportButton.Location = new System.Drawing.Point(206, 128);
            ExportButton.Name = "ExportButton";
            ExportButton.Size = new System.Drawing.Size(120, 22);
            ExportButton.TabIndex = 18;
            ExportButton.Text = "Export";
            ExportButton.UseVisualStyleBackColor = true;
            ExportButton.Click += new System.EventHandler(this.buttonExp_Click);
            // 
            // StatusText
            // 
            StatusText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            StatusText.Cursor = System.Windows.Forms.Cursors.No;
            StatusText.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Bold,
                                                      System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            StatusText.Location = new System.Drawing.Point(7, 152);
            StatusText.Name = "StatusText";
            StatusText.ReadOnly = true;
            StatusText.Size = new System.Drawing.Size(520, 19);
            StatusText.TabIndex = 16;
            StatusText.TabStop = false;

            // 
            // VideoPlayer_Form
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(878, 181);
            Controls.Add(StatusText);
            Controls.Add(groupControls);
            Controls.Add(HoriScroll);
            Controls.Add(VertScroll);

            Controls.Add(PicDays);

            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "VideoPlayer_Form";
                        
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "VideoPlayer";
            TopMost = true;
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.VideoPlayer_Form_FormClosed);
            Move += new EventHandler(VideoPlayer_Form_Move);
            ((System.ComponentModel.ISupportInitialize)(PicDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(MediaKey)).EndInit();
            groupControls.ResumeLayout(false);
            groupControls.PerformLayout();
            labelHour.ResumeLayout(false);
            labelDays.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }
    #endregion
    /*------------------------*/

        public void InitForm() {
            // Makes repeated calls return before anything is rebuilt.
            if (initialized) {
                return;
            }

            // Per-camera arrays need one slot per camera plus the unused slot 0, and at least 11
            // slots in all.
            MAX_CAM_SUPPORTED = Main_Parent.MaxCamerasFun + 1;
            if (MAX_CAM_SUPPORTED <= 11) { MAX_CAM_SUPPORTED = 11; }
            //--------------------------
            // 32-bit: libgdiplus does not paint a 24-bit image into a PictureBox.
            DestBitMap = new Bitmap(PicDays.Width, PicDays.Height, PixelFormat.Format32bppArgb);
           
            // Applies the application's shared look to this form before the images and fonts are
            // set.
            Main_Parent.setFormStyle(this);


            // The media key image holds six equal buttons in a row; MediaKey_MouseDown splits the
            // control width by six to find which one was hit.
            MediaKey.Image = new Bitmap(Services.getResource("Images\\" + Main_Parent.AppName + "\\keys.bmp"));
            myStyle = FontStyle.Regular;
            // The first assignment is overwritten, so every chart and frame font is bold.
            myStyle = FontStyle.Bold;
            CurrFont = new Font("Arial", 8.25f, myStyle);
            Black_Brush = new SolidBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00)); // Black_Brush
            Gray_100_Brush = new SolidBrush(Color.FromArgb(0xFF, 0x64, 0x64, 0x64)); // gray100_Brush
            Gray_130_Brush = new SolidBrush(Color.FromArgb(0xFF, 0x82, 0x82, 0x82)); // gray130_Brush
            Gray_160_Brush = new SolidBrush(Color.FromArgb(0xFF, 0xA0, 0xA0, 0xA0)); // gray160_Brush
            Gray_200_Brush = new SolidBrush(Color.FromArgb(0xFF, 0xC8, 0xC8, 0xC8)); // gray200_Brush
            White_Brush = new SolidBrush(Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF)); // White_Brush
            // Alpha 128 makes this brush half transparent.
            Blue_Brush = new SolidBrush(Color.FromArgb(128, 0x00, 0x00, 0xFF)); // Blue_Brush
            Green_Brush = new SolidBrush(Color.FromArgb(0xFF, 0x37, 0xC8, 0x00)); // Green_Brush
            Red_Brush = new SolidBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00)); // Red_Brush
            Aqua_Brush = new SolidBrush(Color.FromArgb(0xFF, 0x00, 0x3c, 0x0f));   // Aqua_Brush
            Aqua_Light_Brush = new SolidBrush(Color.FromArgb(0xFF, 0x00, sizeCamLabel, 0x23)); // Aqua_Light_Brush


            TimeText.Font = new Font("Arial Narrow", 12.0F, FontStyle.Bold);
            StatusText.Font = new Font("Arial Narrow", 12.0F, FontStyle.Bold);

            // Needs MAX_CAM_SUPPORTED already set above, because the vertical scroll bar ends at
            // MAX_CAM_SUPPORTED - 1.
            InitScrollBars();

            // All per-camera arrays share one length so a camera number indexes each of them.
            myInfo = new VideoDecoder.VideoInfo[MAX_CAM_SUPPORTED];
            FileID = new int[MAX_CAM_SUPPORTED];
            MF_Player_State = new int[MAX_CAM_SUPPORTED];
            MF_PlayerPosition = new int[MAX_CAM_SUPPORTED];
            PlayerBitMap = new Bitmap[MAX_CAM_SUPPORTED];
            PlayerFile = new string[MAX_CAM_SUPPORTED];
           PlayerMustAtStr = new bool[MAX_CAM_SUPPORTED];
            PlayerMustAtEnd = new bool[MAX_CAM_SUPPORTED];
            ValidFileSMI = new bool[MAX_CAM_SUPPORTED];

            // Entry 0 is "All" and entry k + 1 is hour k; InitDay, export and the hour file
            // filters subtract 1 from the selected index.
            listHour.Items.Clear();
            listHour.Items.Add("All");
            for (int i = 0; i <= 23; i++) {
                listHour.Items.Add(i);
            }

            // The two lists take turns: a day is picked first, which unlocks the hours, and
            // picking an hour unlocks the days again.
            lstDays.Enabled = true;
            listHour.Enabled = false;
            

            // Frame sizes measured once: the border is half the width lost to the frame, the title
            // bar is the rest of the height lost. For instance Width 884 with client width 878
            // gives BorderWidth 3.
            FormY = Top;
            // Used by VideoPlayer_Run to slide the form up until only about two title-bar heights
            // remain on screen.
            BorderWidth = (Width - ClientSize.Width) / 2;
            TitlebarHeight = Height - ClientSize.Height - (2 * BorderWidth);
        }

        /// <summary>
        /// Shows the form title followed by the path of the selected day; the InText argument is
        /// not used.
        /// </summary>
        private void updateStatus(string InText) {
            string CurrPath = "";
            if (lstDays.SelectedIndex >= 0) 
                CurrPath = lstDaysPath.Items[lstDays.SelectedIndex].ToString();
            StatusText.Text = this.Text + " - " + CurrPath;
        }


        /// <summary>
        /// Prepares a fresh session: per-camera name, font and refresh arrays are replaced, every
        /// player is marked closed, and the form is centred over the main interface at the top of
        /// the screen before the thread is started.
        /// </summary>
        public void VideoPlayer_Thread_Start() {
 
            PlayerFile = null;
            PlayerFile = new string[MAX_CAM_SUPPORTED];
            CurrFont_LabelTime = null;
            CurrFont_LabelTime = new Font[MAX_CAM_SUPPORTED];
            ForceUpdateFlag = null;
            ForceUpdateFlag = new Boolean[MAX_CAM_SUPPORTED];

            // FileID -1 is what MF_PlayerClose tests before closing a decoder handle.
            for (int nPlayer = 0; nPlayer < MAX_CAM_SUPPORTED; nPlayer++) {
                FileID[nPlayer] = -1;
                ValidFileSMI[nPlayer] = false;
                PlayerMustAtStr[nPlayer] = false;
                PlayerMustAtEnd[nPlayer] = false;
            }

            // Centre on the main interface: its left edge plus half its width, minus half of this
            // form's width.
            Left = Main_Parent.Interface_Sent.Left + ((Main_Parent.Interface_Sent.Width / 2) - (Width / 2)); 
            Top = 0;

            // Only the first call creates the thread; later calls just reset the state above.
            if (VideoPlayer_Thread_Alive) return;
            // create entity which updates multimedia indicators!
            VideoPlayer_Thread = new Thread(new ThreadStart(VideoPlayer_Thread_Tick));
            VideoPlayer_Thread.Name = "VideoPlayer_Thread";
            VideoPlayer_Thread.Priority = ThreadPriority.Normal;
            VideoPlayer_Thread.Start();
            // Leaves the new thread half a second to set VideoPlayer_Thread_Alive before the
            // caller goes on.
            Thread.Sleep(500);
        }
//
        public void VideoPlayer_Thread_Stop() {
            // Requests the stop and polls up to ten times, 100 ms apart. Since the thread waits in
            // Thread.Sleep most of the time, a state other than Running is taken as finished; on
            // the tenth pass the thread is aborted.
            if (VideoPlayer_Thread != null && VideoPlayer_Thread_Alive) {
                VideoPlayer_Thread_Exit = true;

                int i = 0;
                while (VideoPlayer_Thread_Alive && i <= 10) {
                    if (VideoPlayer_Thread.ThreadState != System.Threading.ThreadState.Running) {
                        VideoPlayer_Thread_Alive = false;
                    }
                    i++;

                    Thread.Sleep(100);

                    if (i >= 10) { VideoPlayer_Thread.Abort(); VideoPlayer_Thread_Alive = false; }

                }
            }
        }

        /// <summary>
        /// Sets the scroll ranges for the current mode: one hour pins the horizontal bar to
        /// FirstHour, the whole day allows first hours 0 to 22; the vertical bar always covers rows
        /// 0 to MAX_CAM_SUPPORTED - 1.
        /// </summary>
        public void InitScrollBars() {
            int MaxHorSB, MaxVerSB;
            if (OneHourFlag) {
                HoriScroll.Minimum = FirstHour; VertScroll.Minimum = 0;
                MaxHorSB = FirstHour;
                MaxVerSB = MAX_CAM_SUPPORTED - 1;
                if (MaxVerSB < 0) { MaxVerSB = 0; }
                HoriScroll.Maximum = MaxHorSB; VertScroll.Maximum = MaxVerSB;
            } else {
                HoriScroll.Minimum = 0; VertScroll.Minimum = 0;
                MaxHorSB = 22;
                MaxVerSB = MAX_CAM_SUPPORTED - 1;
                if (MaxVerSB < 0) { MaxVerSB = 0; }
                HoriScroll.Maximum = MaxHorSB; VertScroll.Maximum = MaxVerSB;
            }

        }

        /// <summary>
        /// Function to update visually the mulimedia player
        /// </summary>
        public void VideoPlayer_Thread_Tick() {
            // Loop of the player thread. Each pass waits until PERIOD milliseconds have passed,
            // sleeping in 100 ms steps, so a period of 50 still waits one full 100 ms sleep; then
            // it invokes VideoPlayer_Run.
            VideoPlayer_Thread_Exit = false;
            VideoPlayer_Thread_Alive = true;
            int TimeWaiting = Environment.TickCount;
            int ExTimeWaiting = Environment.TickCount;

            while (!VideoPlayer_Thread_Exit) {

                TimeWaiting = Environment.TickCount;
                // Longer period when more cameras were decoded: two cameras give 75 ms, ten give
                // 275 ms.
                VideoPlayer_Thread_PERIOD = (CamInUse + 1) * 25;
                // wait the period time
                while ((TimeWaiting - ExTimeWaiting) < VideoPlayer_Thread_PERIOD && !VideoPlayer_Thread_Exit) {
                    TimeWaiting = Environment.TickCount;
                    Thread.Sleep(100);
                }

                // The next wait is measured from here, after the wait and before the run.
                ExTimeWaiting = Environment.TickCount;

                // run on the form's thread once it is shown: libgdiplus does not measure or draw text on two threads at once
                if (!VideoPlayer_Thread_Exit && IsHandleCreated) {
                    // Invoke blocks until VideoPlayer_Run ends on the form's thread; the inner
                    // check skips the run when a stop was requested while the call waited in the
                    // queue.
                    Invoke(new MethodInvoker(delegate { if (!VideoPlayer_Thread_Exit) VideoPlayer_Run(); }));
                }
            } //*** while
            // Tells VideoPlayer_Thread_Stop and VideoPlayer_Thread_Start that the loop has ended.
            VideoPlayer_Thread_Alive = false;
        }


        /// <summary>
        /// Main cycle of the timer
        /// </summary>
        private void VideoPlayer_Run() {
            // One pass of the player: form placement, time advance, camera positioning, scheduled
            // day loading and redraw, in that order.
            if (MovingForm > 0) { MovingForm--; return; }

            int xs, ys, CurrTimeDisplay;

            // The cursor counts as over the form when it lies within 5 pixels around its bounds;
            // MouseLeave_Flag is then true.
            Point cursorpPos = Cursor.Position;
            xs = cursorpPos.X;
            ys = Cursor.Position.Y;
            MouseLeave_Flag = false;
            if ((xs + 5 > Left) && (ys + 5 > Top) && (xs < (Left + Width + 5)) && (ys < (Top + Height + 5))) {
                if (!MouseLeave_Flag) { AutoMoveTime = 0; }
                MouseLeave_Flag = true;
            }
            // At the top edge the form hides itself: with the cursor away it moves up so only
            // twice the title-bar height stays visible, for example Height 200 and TitlebarHeight
            // 20 give Top -160; with the cursor near it comes back to Top 0.
            if (Top <= 0) {  // reposition form inside the application
                if (!MouseLeave_Flag) {
                    AutoMoveTime = 10;
                    int offset = -Height + (TitlebarHeight * 2);

                    FormY = offset;
                    Top = FormY;
                    Left = Main_Parent.Interface_Sent.Left + ((Main_Parent.Interface_Sent.Width / 2) - (Width / 2));
                } else {
                    FormY = 0;
                    Top = FormY;
                }
            }

            // During application shutdown nothing is played or drawn.
            if (Main_Parent.SystemStopping) {
               Working = false;
               return;
            }

            // Re-entry guard for the rest of the pass, since InitDay and drawing can pump messages
            // through Application.DoEvents.
            if (Working) { return; }

            Working = true;

            // Milliseconds since the previous pass; AllCams_FastForward and AllCams_FastRewind
            // reset both values so the first delta after a start excludes the stopped time.
            exCurrTime = CurrTime;
            CurrTime = System.Environment.TickCount;
            CurrTimeDisplay = CurrTime - exCurrTime;

            elapsedTimeDisplay += CurrTimeDisplay;
            // update time
            exCurrPlayTimeMillis = CurrPlayTimeMillis;
            // Play time moves by elapsed time times speed: 100 ms at Direction 4 adds 400 ms, at
            // Direction -2 removes 200 ms, and at 0 nothing changes.
            CurrPlayTimeMillis += (CurrTimeDisplay * Direction);

            // While playing, the chart and label are redrawn at least once a second even if
            // nothing else asks for it.
            if (playingState && elapsedTimeDisplay > 1000) {
                elapsedTimeDisplay = 0;
                AskUpdateDisplay = true;
            }

            // play frame on camera
            AllCams_PlayFrame(ref CurrPlayTimeMillis, VideoPlayer_Thread_PERIOD);

            // update day has been scheduled - do it now
            if (AskForInitDay) {
                // The day is loaded after positioning, so the new chart is positioned on the next
                // pass; InitDay sets exRealPlayTimeMillis to -1 to make that happen.
                AskForInitDay = false;
                InitDay(lstDays.SelectedIndex);
                AskUpdateDisplay = true;
            }
            
            // update display
            if (AskUpdateDisplay || CurrPlayTimeMillis != exCurrPlayTimeMillis) {
                // Redraw when asked or when the play time moved, including a jump made by
                // AllCams_SetPosition.
                AskUpdateDisplay = false;
                updateDisplay();
            }
            Working = false;
        }
//-------------------------------------------------        

        public bool ValidFile(string FileName) {
            // A file passes only if it exists, has a nonzero size and can be opened for reading;
            // nothing of its content is read.
            FileStream myFileStream;
            BinaryReader myBinReader;
            bool retValue;
            if (System.IO.File.Exists(FileName) && Services.FileSize(FileName) > 0) {
                try {
                    myFileStream = File.OpenRead(FileName);
                    myBinReader = new BinaryReader(myFileStream);
                    myBinReader.Close();
                    myFileStream.Close();
                    retValue = true;
                } catch (Exception ex) {
                    Main_Parent.MyConsoleWriteLine(ex.Message);
                    retValue = false;
                }
            } else {
                return false;
            }


            return retValue;
        }

        /// <summary>
        /// Returns null both at the end of the stream and when reading fails; ReadSMI ends its scan
        /// on null.
        /// </summary>
        private string My_Line_Input(StreamReader tr) {
            // function for reading a line from StreamReader
            try {
                return tr.ReadLine();
            } catch (Exception ex) {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Reads from index up to the next '\r' and moves index past the "\r\n": "ab\r\ncd" from 0
        /// returns "ab" and leaves index at 4. With no '\r' left, the Substring call throws, the
        /// error is logged and null is returned.
        /// </summary>
        private string My_Line_Input_STR(string InSTR, ref int index) {
            // function for reading a line from a string
            // a line ends with "\r\n"
            try {
                int prev_index = index;
                index = InSTR.IndexOf('\r', prev_index);
                string retValue = InSTR.Substring(prev_index, index - prev_index);
                index = index + 2;
                return retValue;
            } catch (Exception ex) {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }
            return null;
        }

        private bool readAttribfromSMI(string FileNameAVI, string FileNameSMI,
                                       ref string CamName, ref string DateStartSMI, ref string TimeStartSMI,
                                       ref string DateEndSMI, ref string TimeEndSMI) {
            // File names start with a two-digit hour, and characters 11 and 12 are the camera
            // number, as in the "??-????-Cam??" pattern used by DelHour.
            string currDateFN = Path.GetFileName(FileNameSMI);
            int CurrCam;
            int.TryParse(currDateFN.Substring(11, 2), out CurrCam);
            String CurrHour = currDateFN.Substring(0, 2);
            int iCurrHour = 0; int.TryParse(CurrHour, out iCurrHour);
            string[] SMIFile = null;
            try {
                SMIFile = System.IO.File.ReadAllLines(FileNameSMI);
            } catch (Exception ex) {
                Main_Parent.MyConsoleWriteLine(ex.Message);
                return false;
            }

            // A second line of 7 characters or less gives the name "Unknown Camera".
            if (SMIFile[1].Length - 7 > 0)
                 CamName = SMIFile[1].Substring(4,SMIFile[1].Length - 7);
            else CamName = "Unknown Camera";
            // search sync starting from #5
            // riga di sincronismo
            bool ok = false;
            string currLine = "";
            string writeLine = "";
            // Forward scan: for each line, the 10 characters starting 19 from the end are tested
            // as a date and the last 8 as a time; the first line where both match stops the loop.
            for (int i = 5; !ok && i < SMIFile.Length && i > -1; i++) {
                currLine = SMIFile[i];  // current line

                if (currLine.Length - 19 > 0)
                   DateStartSMI = currLine.Substring(currLine.Length - 19, 10);
                if (currLine.Length - 8 > 0) 
                   TimeStartSMI = currLine.Substring(currLine.Length - 8, 8);
                
                ok = Services.DateRegexSlash.IsMatch(DateStartSMI) && Services.TimeRegex.IsMatch(TimeStartSMI);
                
                if (ok) { writeLine = currLine; }
            } //

            // No matching line: the start date and time are taken from the .smi file's creation
            // time.
            if (writeLine == "") {
                // use date from file information
                Services.DateTimeToString(File.GetCreationTime(FileNameSMI), ref DateStartSMI, ref TimeStartSMI);
            } else {
                if (writeLine.Length - 19 > 0)
                   DateStartSMI = writeLine.Substring(writeLine.Length - 19, 10);
                if (writeLine.Length - 8 > 0)
                   TimeStartSMI = writeLine.Substring(writeLine.Length - 8, 8);
            
                // A start outside the hour in the file name is moved to the start of that hour: a
                // file named 14-... whose first sync shows 13:59:58 starts at 14:00:00.
                if (TimeStartSMI.Substring(0, 2) != CurrHour) {
                    TimeStartSMI = CurrHour + ":00:00";
                }
            }

            ok = false;
            currLine = "";
            writeLine = "";
            // Backward scan from five lines before the end: 100 lines start at index 95. With five
            // lines or fewer the start index 5 is out of range, so no line is tested and the end
            // is computed.
            for (int i = (SMIFile.Length <= 5)? 5 : (SMIFile.Length - 5); !ok && i < SMIFile.Length && i > -1; i--) {
                currLine = SMIFile[i];
                if (currLine.Length - 19 > 0)
                    DateEndSMI = currLine.Substring(currLine.Length - 19, 10);
                if (currLine.Length - 8 > 0)
                    TimeEndSMI = currLine.Substring(currLine.Length - 8, 8);
                
                ok = Services.DateRegexSlash.IsMatch(DateEndSMI) && Services.TimeRegex.IsMatch(TimeEndSMI);
                
                if (ok) { writeLine = currLine; }
            }
            // End computed as start plus video length: start 14:00:00 with a 3,600,000 ms file
            // gives 15:00:00 on the start date.
            if (writeLine == "") {
                // compute using start time and duration of movie
                int CurrMillisec = ConvertToMillisec(TimeStartSMI);
                CurrMillisec = CurrMillisec + GetFileDuration(FileNameAVI);
                TimeEndSMI = ConvertToHour(CurrMillisec);
                DateEndSMI = DateStartSMI;
            } else {
                if (writeLine.Length - 19 > 0)
                    DateEndSMI = writeLine.Substring(writeLine.Length - 19, 10);
                if (writeLine.Length - 8 > 0)
                    TimeEndSMI = writeLine.Substring(writeLine.Length - 8, 8);
            }

            return true;
        }

        /// <summary>
        /// Opens a separate decoder handle only to read the length and closes it, so the per-camera
        /// handles are not touched.
        /// </summary>
        public int GetFileDuration(string CurrentFileName) {
            VideoDecoder.VideoInfo currVideoInfo;
            currVideoInfo = new VideoDecoder.VideoInfo();

            int currPlayer = VideoDecoder.Open(CurrentFileName);
            VideoDecoder.GetInfo(currPlayer, out currVideoInfo);
            VideoDecoder.Close(currPlayer);

            return currVideoInfo.duration;
        }

        /// <summary>
        /// Parses fixed positions of "HH:MM:SS": "14:30:05" gives 14*3,600,000 + 30*60,000 +
        /// 5*1,000 = 52,205,000. A part that is not a number counts as 0; a string shorter than
        /// eight characters makes Substring throw.
        /// </summary>
        public int ConvertToMillisec(string TimeIn) {
            int CurrMillisec = 0; int LocHour = 0; int LocMinut = 0; int LocSecond = 0;
            int.TryParse(TimeIn.Substring(0, 2), out LocHour);
            int.TryParse(TimeIn.Substring(3, 2), out LocMinut);
            int.TryParse(TimeIn.Substring(6, 2), out LocSecond);
            CurrMillisec = CurrMillisec + (LocHour * 60 * 60 * 1000);
            CurrMillisec = CurrMillisec + (LocMinut * 60 * 1000);
            CurrMillisec = CurrMillisec + (LocSecond * 1000);
            return CurrMillisec;
        }

        /// <summary>
        /// Inverse of ConvertToMillisec, dropping milliseconds and wrapping hours at 24: 52,205,999
        /// gives 52,205 s, so 14, 30 and 5, returned as "14:30:05".
        /// </summary>
        public string ConvertToHour(int millisec) {
            int LocHour=0, LocMinut = 0, LocSecond = 0;
            int remSec  = (millisec / 1000);
            LocHour     = (remSec / 3600) % 24;
            LocMinut    = ((remSec / 60) % 60);
            LocSecond   = (remSec % 60);
            // A leading "0" and taking the last two characters pad each part to two digits: "05"
            // stays from "05", "014" becomes "14".
            string sHour = "0" + LocHour; string sMin = "0" + LocMinut; string sSec = "0" + LocSecond;
            sHour = sHour.Substring(sHour.Length - 2, 2); 
            sMin  =  sMin.Substring( sMin.Length - 2, 2);
            sSec  =  sSec.Substring( sSec.Length - 2, 2);
            return sHour + ":" + sMin + ":" + sSec;
        }

        /// <summary>
        /// Adds one recording to the chart: finds the video beside the .smi file, reads its times
        /// and appends it as the next file of the camera numbered in the file name. Recordings
        /// without a usable video are skipped.
        /// </summary>
        public void InsertFileInChart(string FileNameSMI) {


            string currDateFN = Path.GetFileName(FileNameSMI);
            TimeStartSMI = "";
            DateStartSMI = "";
            TimeEndSMI = "";
            DateEndSMI = "";
            int CurrCam;
            int.TryParse(currDateFN.Substring(11, 2), out CurrCam);
            // Drops the four-character ".smi" ending and tries the AVI extension first, then the
            // M4V one.
            FileNameAVI = FileNameSMI.Substring(0, FileNameSMI.Length - 4) + Recorder.VIDEO_FILE_EXTENSION_AVI;
            // The AVI must pass ValidFile; the M4V fallback only has to exist and be nonempty.
            if (!ValidFile(FileNameAVI)) {
                FileNameAVI = FileNameSMI.Substring(0, FileNameSMI.Length - 4) + Recorder.VIDEO_FILE_EXTENSION_M4V;
                //-----------------------------------------------------------------------
                if (File.Exists(FileNameAVI) == false) { return; }
                if (Services.FileSize(FileNameAVI) == 0) { return; }
            }

            bool ok = false;
            if (readAttribfromSMI(FileNameAVI, FileNameSMI, ref CamName, ref DateStartSMI, ref TimeStartSMI,
                                  ref DateEndSMI, ref TimeEndSMI) ) {
                ok = true;
            }
            if (ok) {
                // File slots start at 1, so after the increment the count is also the index of the
                // new slot.
                ChartCam_maxFil[CurrCam]= ChartCam_maxFil[CurrCam] +1;

                int CurrFil = ChartCam_maxFil[CurrCam];
                // Camera numbers above Main_Parent.MaxCamerasFun are stored but do not raise
                // Chart_maxCam, so the per-camera loops never reach them.
                if (Chart_maxCam < CurrCam && CurrCam <= Main_Parent.MaxCamerasFun) { Chart_maxCam = CurrCam; }
                if (Chart_maxFil < CurrFil) { Chart_maxFil = CurrFil; }
                // The name read from this file replaces any earlier one for the camera.
                ChartCam_Nam[CurrCam] = CamName;
                ChartCam_Str[CurrCam, CurrFil] = TimeStartSMI;
                ChartCam_End[CurrCam, CurrFil] = TimeEndSMI;
                ChartCam_Fil[CurrCam, CurrFil] = FileNameAVI;

                // try to go to the first file
                if (OneHourFlag) {
                    // Moves the play time to the new file during loading: its start for one hour,
                    // its end and a recentred chart for the whole day. InitDay sets the time back
                    // to 0 after loading, so this only shows in the redraws made while files load.
                    CurrPlayTimeMillis = ConvertToMillisec(ChartCam_Str[CurrCam, ChartCam_maxFil[CurrCam]]);
                    ConvertMillisToGraph(CurrPlayTimeMillis);
                } else {
                    CurrPlayTimeMillis = ConvertToMillisec(ChartCam_End[CurrCam, ChartCam_maxFil[CurrCam]]);
                    int xs = ConvertMillisToGraph(CurrPlayTimeMillis);
                    ReCenterCursor(ref xs);
                }
            }
        }

        /// <summary>
        /// Sorts each camera's files by start time, comparing pairs of slots and swapping start,
        /// end and path together, so the three tables stay aligned.
        /// </summary>
        private void ReorderChart() {
            for (int i = 1; i <= Chart_maxCam; i++) {
                for (int j = 1; j < ChartCam_maxFil[i]; j++) {
                    if (ChartCam_Fil[i, j] != null) {
                        for (int k = j + 1; k <= ChartCam_maxFil[i]; k++) {
                            if (ChartCam_Fil[i, k] != null) {
                                // Compared as milliseconds, so "09:00:00" comes before "10:00:00".
                                if (ConvertToMillisec(ChartCam_Str[i, j]) > ConvertToMillisec(ChartCam_Str[i, k])) {
                                    // to swap
                                    string TmpStr_LabelTime1 = ChartCam_Str[i, j];
                                    string TmpStr_LabelTime2 = ChartCam_End[i, j];
                                    string TmpStr_PlayerFile = ChartCam_Fil[i, j];
                                    string TmpStr_LabelCamer = ChartCam_Nam[i];

                                    ChartCam_Str[i, j] = ChartCam_Str[i, k];
                                    ChartCam_End[i, j] = ChartCam_End[i, k];
                                    ChartCam_Fil[i, j] = ChartCam_Fil[i, k];
                                    ChartCam_Nam[i] = ChartCam_Nam[i];
                                    ChartCam_Str[i, k] = TmpStr_LabelTime1;
                                    ChartCam_End[i, k] = TmpStr_LabelTime2;
                                    ChartCam_Fil[i, k] = TmpStr_PlayerFile;
                                    ChartCam_Nam[i] = TmpStr_LabelCamer;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the selected day, whole or for the chosen hour: locks the controls, stops and
        /// closes every player, picks the .smi files, sets the chart scale, rebuilds the tables and
        /// fills them. Runs from VideoPlayer_Run when AskForInitDay is set, and from DelHour.
        /// </summary>
        private void InitDay(int DayIndex) {
            if(groupControls.Enabled) { groupControls.Enabled = false; }
            if(PicDays.Enabled) { PicDays.Enabled = false;}
            // Lets the form repaint the locked controls before the long load starts.
            Application.DoEvents();
            ReEnableFlag = true;
            OpenFlag = true;
            Cursor = Cursors.WaitCursor;
            MediaControl_Stop_Click();
            AllCams_Close();

            // DayIndex must be a valid lstDays index; it selects the matching path in lstDaysPath.
            CurrFolder = lstDaysPath.Items[DayIndex].ToString();
            // Hour list index 0 is "All": whole day at 40 pixels per hour.
            if (listHour.SelectedIndex == 0) {
                OneHourFlag = false;
                sizeX = 40;              // size of pixel horizontally
                sizeY = 12;              // size of pixel vertically
                minX = sizeX * 2;
                FirstHour = 0;
                ListFiles = Directory.GetFiles(CurrFolder, "*.smi");
            } else {
                // only one hour of the day
                OneHourFlag = true;
                // One hour spread over 440 pixels, so minX 80 plus 440 fills the 521-pixel chart.
                sizeX =  440;              // size of pixel horizontally
                sizeY =  12;              // size of pixel vertically
                minX  = sizeCamLabel;
                // List index k is hour k - 1; the hour is padded to two digits, so 7 becomes "07"
                // and only files matching "07*.smi" are read.
                int SelectedHour = listHour.SelectedIndex - 1;
                FirstHour = SelectedHour;
                string sSelectedHour = "00" + SelectedHour;
                sSelectedHour = sSelectedHour.Substring(sSelectedHour.Length - 2, 2);
                ListFiles = Directory.GetFiles(CurrFolder, sSelectedHour + "*.smi");
            }
            InitScrollBars();

            ChartCam_Nam = null;
            ChartCam_Str = null;
            ChartCam_End = null;
            ChartCam_Fil = null;
            ChartCam_FilNum = null;
            ChartCam_maxFil = null;


            // 100 rows cover the two-digit camera numbers in the file names, and ListFiles.Length
            // + 1 columns leave room for slots 1 to n even if every file belongs to one camera.
            ChartCam_Nam = new string[100];
            ChartCam_Str = new string[100, ListFiles.Length+ 1];
            ChartCam_End = new string[100, ListFiles.Length+ 1];
            ChartCam_Fil = new string[100, ListFiles.Length+ 1];
            ChartCam_FilNum = new int[100];
            ChartCam_maxFil = new int[100];
            PlayerSMIStr = new PlayerSMIString[100];
			
			// Fills the tables from ListFiles and sorts them.
			UpdateChart();
     
            
            // Playback restarts at midnight; -1 forces the next pass to position every camera, and
            // OpenFlag then recentres the chart.
            CurrPlayTimeMillis = 0;
            exRealPlayTimeMillis = -1;

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Adds every listed file, redrawing at most once a second so a long load still shows
        /// progress, then draws the full chart once and sorts each camera's files by start time.
        /// </summary>
        private void UpdateChart() {
            int i = 0;
            int ChrTime = System.Environment.TickCount;
            foreach (string currPath in ListFiles) {
                InsertFileInChart(currPath);

                int ChrTimeF = System.Environment.TickCount;
                // aggiornamento display ogni secondo
                if ((ChrTimeF - ChrTime) > 1000) {
                    ChrTime = ChrTimeF;
                    updateDisplay();
                }

                
                i++;
            }
            // This draw happens before ReorderChart, so it shows the files in the order they were
            // read.
            updateDisplay();
            ReorderChart();
        }


        /// <summary>
        /// Chart x to time of day: (x - minX + FirstHour * sizeX) * (3,600,000 / sizeX). Whole day
        /// with FirstHour 0: x 100 gives 20 * 90,000 = 1,800,000, that is 00:30:00. Positions left
        /// of hour 0 give 0.
        /// </summary>
        private int ConvertGraphToMillis(int inGraphPos) {
            int xConvert = ((inGraphPos - minX + (FirstHour * sizeX)) * (3600000 / sizeX));
            if (xConvert < 0) { xConvert = 0; }
            return xConvert;
        }

        /// <summary>
        /// Time of day to chart x: minX - FirstHour * sizeX + hours * sizeX. Whole day, 00:30 with
        /// FirstHour 0 gives 80 + 20 = 100; with FirstHour 2 it gives 20, left of the hour columns.
        /// </summary>
        private int ConvertMillisToGraph(int inTimeMillis) {
            return (minX - (FirstHour * sizeX) + ((int)((inTimeMillis / 3600000.0f) * sizeX)));
        }

        /// <summary>
        /// Same mapping written relative to the first hour: FirstHour 14, sizeX 440, 14:30 gives 80
        /// + 0.5 * 440 = 300, the same x as ConvertMillisToGraph.
        /// </summary>
        private int ConvertMillisToGraphOneHour(int inTimeMillis) {
            return ( minX + (int)((((float)inTimeMillis - FirstHour * 1000 * 60 * 60) 
                   / 3600000.0f) * sizeX));
        }

        /// <summary>
        /// Paints the chart into DestBitMap in passes: camera titles and the hour header, then
        /// highlighted cells and one bar per recording, then the mouse time marker and the green
        /// play line; finally the bitmap is shown in PicDays. Errors are logged and the drawing
        /// ends.
        /// </summary>
        private void PicDaysDraw() {
            // A call made while another draw runs returns at once.
            if (PicDrawing) { return; }
            PicDrawing = true;
            try {
                int hour = 0;
                string CurrPath;
                int x = 0, y = 0;
                int orgDestX = DestBitMap.Width;
                int orgDestY = DestBitMap.Height;

                LocGraph = null;
                LocGraph = Graphics.FromImage(DestBitMap);
                LocGraph.FillRectangle(Black_Brush,0, 0, orgDestX, orgDestY);
				using (Pen pen = new Pen(Gray_100_Brush)) LocGraph.DrawRectangle(pen, 0,0,orgDestX, orgDestY);
			
				int startMillis = 0, lenDays = 0, startGraphX = 0, endGraphX = 0;
                int DestSX, DestSY;
                // End of the hour range: only FirstHour in one-hour mode, up to hour 24 for the
                // whole day; columns past the picture width are cut or skipped.
                if (OneHourFlag) { DestSX = (FirstHour + 1); } else { DestSX = 25; }
                // Walks MAX_CAM_SUPPORTED rows from FirstCamera; row 0, when shown, holds the hour
                // header.
                DestSY = MAX_CAM_SUPPORTED;  // end length of table
                    //------------------- draw strings in upper ribbon
                for (int cam = FirstCamera; cam < (FirstCamera + DestSY); cam++) {
                    // draw title
                    if (cam > 0) {
                        x = 0;
                        y = (cam - FirstCamera) * sizeY;
                        // Titles are padded with spaces and cut to 12 characters; camera numbers
                        // past the configured cameras show "---".
                        if (cam - 1 < Main_Parent.MaxCamerasFun) {
                            CurrPath = (Main_Parent.Cameras[cam - 1].Title + new string(' ', 0x0C)).Substring(0, 0x0C);
                        } else {
                            CurrPath = "---";
                        }

                        SizeF StringConvert = LocGraph.MeasureString(CurrPath, CurrFont);
                        Color myColor = Color.FromArgb(0xFF, 0xA0, 0xA0, 0xA0);
                        Brush myTmpBrush = new SolidBrush(myColor);
                        // The selected camera's title cell is green, the others gray.
                        if (SelectedCam == cam) {
                            LocGraph.FillRectangle(Green_Brush, x, y, sizeCamLabel, sizeY);
                        } else {
                            LocGraph.FillRectangle(myTmpBrush, x, y, sizeCamLabel, sizeY);
                        }
                        myTmpBrush.Dispose();
                        LocGraph.DrawString(CurrPath, CurrFont, White_Brush, 
                                            new Point(0, (int)(((sizeY - StringConvert.Height) / 2) + (y))));
                      
                    } else {
                        // draw hours

                        for (hour = FirstHour; hour < DestSX; hour++) {
                            // Column x for the hour: 80 + (hour - FirstHour) * 40 in the whole-day
                            // view, so hour 3 with FirstHour 0 starts at 200.
                            x = (hour - FirstHour) * sizeX + minX;
                            y = 0;
                            CurrPath = hour.ToString();
                            Color myColor = Color.FromArgb(0xFF, 0xA0, 0xA0, 0xA0);
                            Brush myTmpBrush = new SolidBrush(myColor);
                            // This lighter fill is covered by the full-size fill that follows.
                            LocGraph.FillRectangle(Gray_200_Brush , x+1 , y+1 , sizeX-1, sizeY-1);
                            if (SelectedGraphHour == hour) {
                                LocGraph.FillRectangle(Green_Brush, x, y, sizeX, sizeY);
                            } else {
                               LocGraph.FillRectangle(myTmpBrush, x, y, sizeX, sizeY);
                            }
                            myTmpBrush.Dispose();

                            // Hour number centred in its cell, with a vertical divider down the
                            // full chart height at the column's right edge.
                            SizeF StringConvert = LocGraph.MeasureString(CurrPath, CurrFont);

                            LocGraph.DrawString(CurrPath, CurrFont, White_Brush,
                                                new Point((int)(((sizeX - StringConvert.Width) / 2)) + x,
                                                          (int)(((sizeY - StringConvert.Height) / 2)) + y));

                            // draw borders
                        
                            using (Pen pen = new Pen(Gray_130_Brush)) LocGraph.DrawLine(pen,
                                              new Point(x + sizeX - 1, 0), new Point(x + sizeX - 1, PicDays.Height));
                            
                        }
                    }
                } // end of for cam
                    //***********
                // draw graphics
                for (int cam = FirstCamera; cam < (FirstCamera + DestSY); cam++) {
                    // Second pass over the same rows: cell highlights, recording bars and row
                    // dividers.
                    if (cam > 0) { 
                        y     = (cam - FirstCamera) * sizeY;
                        // Rows below the picture end the pass.
                        if ((y > PicDays.Height)) { break; }      // break if out of visible zone
                        for (hour = FirstHour; hour < DestSX; hour++) {
                            x = (hour - FirstHour) * sizeX + minX;
                            if ((x > PicDays.Width)) { break; }   // break if out of visible zone
                            CurrPath = "";
                            Color myColor = Color.FromArgb(0xFF,0x8C, 0x8C, 0x8c);
                            Brush brushes = new SolidBrush(myColor);
                            // Cells in the selected hour or the selected camera's row are dark;
                            // the cell where both meet is lighter.
                            if ((SelectedGraphHour == hour) || (SelectedCam == cam)) {
                              LocGraph.FillRectangle(Aqua_Brush,x,y,sizeX-1,sizeY);
                            }

                            if ((SelectedGraphHour == hour) && (SelectedCam == cam)) {
                                LocGraph.FillRectangle(Aqua_Light_Brush, x, y, sizeX - 1, sizeY);
                            }
                            brushes.Dispose();
                           
                        }
                        x = (hour - FirstHour) * sizeX;
//                       ---- draw cam images
                        if (cam > FirstCamera) {
                            // Only cameras up to Chart_maxCam have bars; the row drawn at y = 0
                            // gets none.
                            if (cam <= Chart_maxCam) {
                                {
                                    // Each file becomes a bar from its start to its end, clipped
                                    // to the range minX to the picture width.
                                    int CurrCamMaxFile = ChartCam_maxFil[cam];
                                    for (int CurrFil = 1; CurrFil <= CurrCamMaxFile; CurrFil++) {
                                        startMillis = ConvertToMillisec(ChartCam_Str[cam, CurrFil]);
                                        lenDays = ConvertToMillisec(ChartCam_End[cam, CurrFil]);
                                        if (OneHourFlag) {
                                            startGraphX = ConvertMillisToGraphOneHour(startMillis);
                                            endGraphX = ConvertMillisToGraphOneHour(lenDays);
                                        } else {
                                            startGraphX = ConvertMillisToGraph(startMillis);
                                            endGraphX = ConvertMillisToGraph(lenDays);
                                        }
                                        // A bar starting before the hour columns is clipped to
                                        // minX; one ending past the picture is cut at its width.
                                        if (startGraphX < minX) { startGraphX = minX; }
                                        if (endGraphX > orgDestX) { endGraphX = orgDestX; }
                                        if (startGraphX >= (minX - 1) && startGraphX <= orgDestX) {
                                            int Length = endGraphX - startGraphX;
                                            // A recording shorter than a pixel still shows one
                                            // pixel wide.
                                            if (Length == 0) { Length = 1; }

                                            // The bar fills the middle half of the row: with sizeY
                                            // 12 it starts 3 pixels down and is 6 pixels tall.
                                            float zoneHeigth = (sizeY / 2);

                                            if (SelectedCam == cam) {
                                                LocGraph.FillRectangle(Green_Brush, startGraphX, y + (sizeY / 4), Length,
                                                    (int)(zoneHeigth));
                                            } else {
                                                LocGraph.FillRectangle(Red_Brush, startGraphX, y + (sizeY / 4), Length,
                                                    (int)(zoneHeigth));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        using (Pen pen = new Pen(Gray_130_Brush)) LocGraph.DrawLine(pen, new Point(0, y), new Point(orgDestX, y));
                    }
                } // for cam
  
                // Mouse marker: a red line and the time under the mouse, its label flipped to the
                // left of the line when it would pass the right edge.
                if (myX > minX) {
                    // draw when mouse hover
                    using (Pen pen = new Pen(Red_Brush)) LocGraph.DrawLine(pen, new Point(myX, 0), new Point(myX, orgDestY));
                    string CurrTimeString = ConvertToHour(ConvertGraphToMillis(myX));
                    SizeF ColorredConvert = LocGraph.MeasureString(CurrTimeString, CurrFont);
                    int tmpX = myX;
                    // Flip example: a label 50 pixels wide at x 500 in a 521-pixel chart is drawn
                    // from x 450.
                    if (tmpX + ColorredConvert.Width > orgDestX) { tmpX = myX - (int)ColorredConvert.Width; }
                        LocGraph.FillRectangle(Black_Brush, tmpX, 0, ColorredConvert.Width, sizeY);
                        using (Pen pen = new Pen(Red_Brush, 1)) LocGraph.DrawRectangle(pen, tmpX, 0, ColorredConvert.Width, sizeY);
                        LocGraph.DrawString(CurrTimeString, CurrFont, Red_Brush, new Point(tmpX + 2, 0)); // half upper bar
                }

                // current play position
                endGraphX = ConvertMillisToGraph(CurrPlayTimeMillis);
                
                // The green play line uses the whole-day mapping in both modes; it gives the same
                // x as ConvertMillisToGraphOneHour.
                using (Pen pen = new Pen(Green_Brush)) LocGraph.DrawLine(pen, new Point(endGraphX, 0), new Point(endGraphX, orgDestY));
                               
                // update the image
                LocGraph.Dispose();
                // The same DestBitMap is assigned on every draw.
                PicDays.Image = DestBitMap;

            } catch (Exception ex) {
                        Main_Parent.MyConsoleWriteLine(ex.Message);
            }
            PicDrawing = false;
        }

        /// <summary>
        /// Check if player has the media contents
        /// </summary>
        /// <param name="nPlayer">player handle</param>
        /// <returns>return true for playing</returns>
        public bool CheckIfPlayerExists(int nPlayer) {
            // A camera counts as open only while its decoder reported a positive length;
            // PlayerClose and MF_PlayerClose set it back to 0.
            return (myInfo[nPlayer].duration > 0);
        }
        

        /// <summary>
        /// Only marks the camera as playing; frames are still pulled by MF_GetFrame on each player
        /// pass.
        /// </summary>
        public void PlayerPlay(int nPlayer) {
            if (!CheckIfPlayerExists(nPlayer)) { return; }
            if (PlayerFile[nPlayer] == "") { return; }
            MF_Player_State[nPlayer] = 1; // playing
        }
        
        /// <summary>
        /// Stops a playing camera and, when it owns the sound, stops the sound player too.
        /// </summary>
        public void PlayerStop(int nPlayer) {
            if (!CheckIfPlayerExists(nPlayer)) { return; }
            if (PlayerFile[nPlayer] == "") { return; }
            if (MF_Player_State[nPlayer] != 0) {
                MF_Player_State[nPlayer] = 0; // stopped
                // clean audio flag
                if (nPlayer == CurrAudioCam && Main_Parent.Interface_Sent.AuxVideo != null && Main_Parent.Interface_Sent.AuxVideo.State != StateFlags.Stopped) {
                    Main_Parent.Interface_Sent.AuxVideo.Stop();
                }
            }
        }

        /// <summary>
        /// Frees the decoder handle and clears every per-camera marker of an open file; the camera
        /// is also marked as no longer playing a recording.
        /// </summary>
        public void PlayerClose(int nPlayer) {
                MF_PlayerClose(nPlayer);
                myInfo[nPlayer].duration = 0;
                PlayerFile[nPlayer] = "";

                FileID[nPlayer] = -1;

                ValidFileSMI[nPlayer] = false;
                //---------------
                Main_Parent.Cameras[nPlayer - 1].isInRecPlaying = false;
        }

        /// <summary>
        /// Closes whatever the camera had open, then opens the new file only when the main
        /// interface has a report picture for this camera. Without one, only the file name is
        /// stored, the length stays 0, and SetSingleCamPosition calls this again on the next pass.
        /// </summary>
        public void PlayerOpen(int nPlayer, string FileName) {
            PlayerStop(nPlayer); 
            PlayerClose(nPlayer);
            // nPlayer <= Length keeps index nPlayer - 1 inside the report picture array.
            if (nPlayer<= Main_Parent.Interface_Sent.DetectionObjReportPic.Length && Main_Parent.Interface_Sent.DetectionObjReportPic[nPlayer - 1] != null) {
            // opening player
                this.Cursor = Cursors.WaitCursor;
                WaitCursorFlag = true;
            MF_PlayerOpen(nPlayer, FileName);
            // Replaces the last three characters, so both "x.avi" and "x.m4v" map to "x.smi".
            string FileNameSMI = FileName.Substring(0, FileName.Length - 3) + "smi";
            PlayerSMIStr[nPlayer].FileSTR = System.IO.File.ReadAllLines(FileNameSMI);

            // VerifyPositionSMI relies on this flag, so it must be set first.
            ValidFileSMI[nPlayer] = ValidFile(FileNameSMI);

            //Force to be almost accurate (on a valid file)
            VerifyPositionSMI(nPlayer, FileNameSMI);
                //------------------
            Main_Parent.Cameras[nPlayer - 1].isInRecPlaying = true;
            Main_Parent.Interface_Sent.ShowDetectionReport(nPlayer - 1);
            CaptureCards.SetCameraVisibilty(nPlayer - 1, 0);
            // Font size grows with the video width, 15 points per 360 pixels in integer steps: 720
            // gives 30, 352 gives 14, and anything under 10 becomes 10.
            float FontSize = (15 * myInfo[nPlayer].width / 360);
            if (FontSize < 10) { FontSize = 10f; }

            CurrFont_LabelTime[nPlayer] = null;
            CurrFont_LabelTime[nPlayer] = new Font("Arial", FontSize, myStyle);

            // Makes the first MF_GetFrame for this file seek and decode regardless of distance.
            ForceUpdateFlag[nPlayer] = true;

            MF_PlayerPosition[nPlayer] = 0;

            PlayerBitMap[nPlayer] = null;
            }
            PlayerFile[nPlayer] = FileName;
        
        }


        /// <summary>
        /// Delete existing audio video player
        /// </summary>
       private void CloseAuxVideo() {
            //--------------------
            if (Main_Parent.Interface_Sent.AuxVideo != null) { 
                // Disposes the shared sound player and clears the reference, so SetPlayerPosition
                // builds a new one next time.
                Main_Parent.Interface_Sent.AuxVideo.Dispose();
            }
            Main_Parent.Interface_Sent.AuxVideo = null;
       }

        /// <summary>
        /// Rewrites, only in the copy held in PlayerSMIStr, every "&lt;SYNC" line longer than 26
        /// characters whose trailing time belongs to another hour than the file name: its time
        /// becomes HH:00:00 of the file's hour.
        /// </summary>
        public void VerifyPositionSMI(int nPlayer, string FileName) {
            //------------------------
            if (ValidFileSMI[nPlayer] == false) { return; }

            string CurrSTR, NewSTR;
            string[] Str_scanSMI;

            string HourAV;

            Str_scanSMI = PlayerSMIStr[nPlayer].FileSTR;


            // The first two characters of the file name are its hour.
            HourAV = Path.GetFileName(FileName).Substring(0, 2);
            bool ok = false;
            for (int i = 0; !ok && i < Str_scanSMI.Length; i++){
                CurrSTR = Str_scanSMI[i];
                // The loop never sets ok, so all lines are scanned.
                if (CurrSTR.StartsWith("<SYNC") && CurrSTR.Length - 26 > 0) {
                    string currTime = CurrSTR.Substring(CurrSTR.Length - 8, 8);
                    if (currTime.Substring(0, 2) != HourAV) {
                        currTime = HourAV + ":00:00";   // forzo inizio ora
                    }
                    NewSTR = CurrSTR.Substring(0, CurrSTR.Length - 8) + currTime;
                    Str_scanSMI[i] = NewSTR;

                }
            } //***    
        }

       /// <summary>
       /// Decodes the frame at file offset PlayerPosition - startTimeMillis: play time 14:10:00 in
       /// a file starting at 14:00:00 gives 600,000 ms. A decode happens while the camera runs
       /// free, or the first time it is held at the start or end of a file. For the selected camera
       /// it then loads that file into the sound player and plays or stops it.
       /// </summary>
       public void SetPlayerPosition(int nPlayer, int PlayerPosition, int startTimeMillis, int precision,
                                                     bool mustAtStr, bool mustAtEnd) {
            //-------------
            if (!CheckIfPlayerExists(nPlayer)) return;
            if (PlayerFile[nPlayer] == "") { return; }

            // setting player position
            if (!PlayerMustAtStr[nPlayer] && mustAtStr != false
                  || !PlayerMustAtEnd[nPlayer] && mustAtEnd != false
                  || (!mustAtStr && !mustAtEnd)) {
              // prevent not balanced video audio
              if (mustAtStr) { PlayerMustAtStr[nPlayer] = mustAtStr; }
              if (mustAtEnd) { PlayerMustAtEnd[nPlayer] = mustAtEnd; }

                // Entering a hold sets its flag here, so the same hold on later passes skips the
                // decode.
                MF_GetFrame(nPlayer, PlayerPosition - startTimeMillis);
           }

           // check if sound to play
           if (SelectedCam == nPlayer && PlayerFile[nPlayer] != "") {
              // Sound follows the selected camera's file: on a change the player is created or
              // reopened with it, and its owner picture is moved to the right edge of the primary
              // screen, outside the visible area.
              if (PlayerFile[nPlayer] != CurrAudioFileName) {
                  CurrAudioFileName = PlayerFile[nPlayer];
                  CurrAudioCam = SelectedCam;

                  if (Main_Parent.Interface_Sent.AuxVideo == null) {
                      try {
                            Main_Parent.Interface_Sent.AuxVideo = new Video(CurrAudioFileName, false);
                            Main_Parent.Interface_Sent.AuxVideo.Owner = Main_Parent.Interface_Sent.AuxVideoPic;
                            // Errors while opening the sound are logged and playback goes on
                            // without sound.
                            Main_Parent.Interface_Sent.AuxVideoPic.Left = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                        } catch (Exception ex) {
                            Main_Parent.MyConsoleWriteLine(ex.Message);
                        }
                    } else {
                      if (Main_Parent.Interface_Sent.AuxVideo.State != StateFlags.Stopped) { Main_Parent.Interface_Sent.AuxVideo.Stop(); }
                      try {
                  
                        Main_Parent.Interface_Sent.AuxVideo.Open(CurrAudioFileName, false);
                        Main_Parent.Interface_Sent.AuxVideo.Owner = Main_Parent.Interface_Sent.AuxVideoPic;
                        Main_Parent.Interface_Sent.AuxVideoPic.Left = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                       } catch (Exception ex) {
                        Main_Parent.MyConsoleWriteLine(ex.Message);
                      }
                   }
              }
              if (Main_Parent.Interface_Sent.AuxVideo != null) {
                 // Sound runs only while playing and not held at a file edge; otherwise it is
                 // stopped.
                 if (playingState && !PlayerMustAtStr[nPlayer] && !PlayerMustAtEnd[nPlayer]) {
                    if (Main_Parent.Interface_Sent.AuxVideo.State != StateFlags.Running) {
                       Main_Parent.Interface_Sent.AuxVideo.Play();
                       Main_Parent.Interface_Sent.AuxVideo.Owner = Main_Parent.Interface_Sent.AuxVideoPic;
                       Main_Parent.Interface_Sent.AuxVideoPic.Left = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                    }
                } else {
                   if (Main_Parent.Interface_Sent.AuxVideo.State != StateFlags.Stopped) { Main_Parent.Interface_Sent.AuxVideo.Stop(); }
                }
              }
            }            
        }


        /// <summary>
        /// Positions one camera at PlayTimeMillis. A file whose start and end include the time
        /// (both ends inclusive) is used; failing that, the next file start in the play direction,
        /// then the other direction, holding the camera at that file's start or end. PlayTimeMillis
        /// is a copy here, so these searches do not move the shared play time. Always returns
        /// false.
        /// </summary>
        private bool SetSingleCamPosition(int iCam, int PlayTimeMillis, int precision) {
            int SearchFil = 0;
            int CurrFil = 0;
            int startTimeMillis = 0;
            int EndPosPlayInMillis = 0;

            bool VideoCurrAvail = false;
           //------------------------------------
            SearchFil = 1;
            // Linear search over the camera's files in stored order; the first one covering the
            // time wins.
            while (SearchFil <= ChartCam_maxFil[iCam]) {
              //---------------------
                startTimeMillis = ConvertToMillisec(ChartCam_Str[iCam, SearchFil]);
                EndPosPlayInMillis = ConvertToMillisec(ChartCam_End[iCam, SearchFil]);
                if (PlayTimeMillis >= startTimeMillis && PlayTimeMillis <= EndPosPlayInMillis) {
                    VideoCurrAvail = true;
                    CurrFil = SearchFil;
                    break;
                }
                SearchFil++;
            }

            bool flagAtStr = false;
            bool flagAtEnd = false;
            // No covering file: forward or stopped looks first for a later start, then an earlier
            // end; backward does the reverse.
            if (Direction >= 0 && CurrFil == 0) {
                CurrFil = FindFirstVideoAvail(iCam, ref PlayTimeMillis);
                if (CurrFil != 0) {
                    flagAtStr = true;
                } else {
                    CurrFil = FindLastVideoAvail(iCam, ref PlayTimeMillis);
                    if(CurrFil != 0)
                        flagAtEnd = true;
                }
           } else if (Direction < 0 && CurrFil == 0) {
                CurrFil = FindLastVideoAvail(iCam, ref PlayTimeMillis);
                if (CurrFil != 0) {
                    flagAtEnd = true;
                } else {
                    CurrFil = FindFirstVideoAvail(iCam, ref PlayTimeMillis);
                    if(CurrFil != 0)
                        flagAtStr = true;
                }
           }
            // Stored even when 0, so updateDisplay and MF_GetFrame see which file, if any, the
            // camera uses.
            ChartCam_FilNum[iCam] = CurrFil;
            // Slot 0 is never used, so CurrFil 0 means nothing to show.
            if (ChartCam_Fil[iCam, CurrFil] != "" && ChartCam_Fil[iCam, CurrFil] != null && CurrFil != 0) {
                int cSector = Main_Parent.Cameras[iCam - 1].Sector;
                if (Main_Parent.Interface_Sent.Sector[cSector].visible) {
                    // A file is reopened only when it differs from the open one or the open one
                    // has no length.
                    if (PlayerFile[iCam] == null || !PlayerFile[iCam].Equals(ChartCam_Fil[iCam, CurrFil])
                        || myInfo[iCam].duration == 0) {
                        PlayerOpen(iCam, ChartCam_Fil[iCam, CurrFil]);
                    }
                    startTimeMillis = ConvertToMillisec(ChartCam_Str[iCam, CurrFil]);
                    EndPosPlayInMillis = ConvertToMillisec(ChartCam_End[iCam, CurrFil]);
                    // A hold at a start shows the file's first frame, a hold at an end shows its
                    // last, otherwise the offset of the play time inside the file.
                    if (flagAtStr) {
                        PlayerMustAtEnd[iCam] = false;
                        SetPlayerPosition(iCam, startTimeMillis, startTimeMillis, precision, flagAtStr, flagAtEnd);
                    } else if (flagAtEnd) {
                        PlayerMustAtStr[iCam] = false;
                        SetPlayerPosition(iCam, EndPosPlayInMillis, startTimeMillis, precision, flagAtStr, flagAtEnd);
                    } else {
                        PlayerMustAtEnd[iCam] = false;
                        PlayerMustAtStr[iCam] = false;
                        SetPlayerPosition(iCam, PlayTimeMillis, startTimeMillis, precision, flagAtStr, flagAtEnd);
                    }
                }
            }
            // Only raises VideoAvail; AllCams_SetPosition clears it before the cameras are
            // visited.
            VideoAvail = (VideoAvail) ? true : VideoCurrAvail;
            return false;
        }


        /// <summary>
        /// A valid day pick locks the day list and unlocks the hours; the day loads only once an
        /// hour is picked.
        /// </summary>
        private void lstDays_SelectedIndexChanged(object sender, EventArgs e) {
            if (lstDays.SelectedIndex < lstDays.Items.Count && lstDays.SelectedIndex >= 0) {
                lstDays.Enabled = false;
                listHour.Enabled = true;
                AutoMoveTime = 0;
            }
        }

        /// <summary>
        /// Positions all cameras only when the play time differs from the last positioned one.
        /// AllCams_SetPosition may move the time to the nearest recording through the ref argument,
        /// so playback jumps over gaps.
        /// </summary>
        private void AllCams_PlayFrame(ref int PlayTimeMillis, int precision) {
            if (exRealPlayTimeMillis != PlayTimeMillis) {
                    AllCams_SetPosition(ref PlayTimeMillis, precision);
                    if (playingState) { AllCams_Play(ref PlayTimeMillis); }
                    exRealPlayTimeMillis = PlayTimeMillis;
            }

            // After a new day, recentre the chart on the play time and snap the time to the
            // recentred x position.
            if (OpenFlag) {
                OpenFlag = false;
                int xs = ConvertMillisToGraph(CurrPlayTimeMillis);

                ReCenterCursor(ref xs);

                // The round trip through chart pixels rounds the time to the pixel grid, 90,000 ms
                // per pixel in the whole-day view.
                CurrPlayTimeMillis = ConvertGraphToMillis(xs);
                AskUpdateDisplay = true;
            }

            // The controls locked by InitDay or a chart click come back here, one pass later.
            if (ReEnableFlag) {
                ReEnableFlag = false;
                if (!groupControls.Enabled) { groupControls.Enabled = true; }
                if (!PicDays.Enabled) { PicDays.Enabled = true; }
                Application.DoEvents();
                ProcessingInterface = false;
            }


        }
        /// <summary>
        /// Setting any camera player to best situation
        /// </summary>
        /// <param name="PlayTimeMillis">time in milliseconds</param>
        /// <param name="precision">precision in milliseconds</param>
        private void AllCams_SetPosition(ref int PlayTimeMillis, int precision) {
            // Positions every camera whose sector is shown in the main interface. When none has
            // video at the time, the play time jumps to the earliest start at or after it across
            // shown cameras, or else playback stops and it jumps to the latest end before it;
            // backward play searches in the opposite order.
            VideoAvail = false;
            bool VideoCurrAvail = false;

            // check if player availabile at selected time
            if (Chart_maxCam > 0) {
                // Cleared here, then MF_GetFrame counts each frame drawn this pass.
                CamInUse = 0;
                for (int iCam = 1; iCam <= Chart_maxCam; iCam++) {
                    int CurrCam = Main_Parent.Cameras[iCam - 1].Sector;
                    if (Main_Parent.Interface_Sent.Sector[CurrCam].visible) {
                        SetSingleCamPosition(iCam, PlayTimeMillis, precision);
                    }
                }
                // OpenFlag then forces the search for the nearest recording.
                VideoCurrAvail = VideoAvail;    // assign for try search next
                //------------------------------
                if (OpenFlag) { 
                    VideoCurrAvail = false; 
                    AskUpdateDisplay = true;
                    Main_Parent.Interface_Sent.AskUpdateDisplayFlag = true;
                }
                // Example forward: recordings 09:00 to 10:00 and 16:00 to 17:00, play time 15:00
                // jumps to 16:00; at 18:00 playback stops and the time goes back to 17:00.
                if (Direction >= 0) {
                   // in direction of the time
                   if (! VideoCurrAvail) {
                      VideoCurrAvail = FindFirstVideoAvail(ref PlayTimeMillis);
                      }
                   if (! VideoCurrAvail) {
                      AllCams_Stop();
                      VideoCurrAvail = FindLastVideoAvail(ref PlayTimeMillis);
                      }
                } else { 
                   // in opposite direction
                   if (!VideoCurrAvail) {
                      VideoCurrAvail = FindLastVideoAvail(ref PlayTimeMillis);
                      }
                   if (! VideoCurrAvail) {
                      AllCams_Stop(); 
                      VideoCurrAvail = FindFirstVideoAvail(ref PlayTimeMillis);
                      }
                   }
                }
            // Undoes the wait cursor PlayerOpen set during this pass.
            if (WaitCursorFlag) { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Marks every loaded camera as playing; the argument is not used.
        /// </summary>
        public void AllCams_Play(ref int CurrPlayTimeMillis) {
            //-----------------------------------
            for (int nPlayer = 1; nPlayer <= Chart_maxCam; nPlayer++) {
               PlayerPlay(nPlayer);
            }
        }

        /// <summary>
        /// Stops play and steps 25 ms forward; the flag makes MF_GetFrame do a fine seek once and
        /// then set Direction back to 0.
        /// </summary>
        public void AllCams_FrameForward() {
            //-----------------------------------
            playingState = false;
            CurrPlayTimeMillis = CurrPlayTimeMillis + 25;
            AskUpdateDisplay = true;
            FrameForwardStepFlag = true;
            Direction = 1;
        }
        public void AllCams_FrameBack() {
            //-----------------------------------
            playingState = false;
            CurrPlayTimeMillis = CurrPlayTimeMillis - 25;
            AskUpdateDisplay = true;
            FrameBackStepFlag = true;
            Direction = -1;
        }


        /// <summary>
        /// Only restarts the play clock; MediaControls_Forward_Click has already set the speed in
        /// Direction.
        /// </summary>
        public void AllCams_FastForward() {
            //-----------------------------------
            playingState = true;
            CurrTime = Environment.TickCount;
            exCurrTime = CurrTime;
        }

        public void AllCams_FastRewind() {
            //------------------------------------
            playingState = true;
            CurrTime = Environment.TickCount;
            exCurrTime = CurrTime;
       }

        /// <summary>
        /// Stops play and every camera, which also stops the sound of the camera owning it.
        /// </summary>
        public void AllCams_Stop() {
            //------------------------
            playingState = false;
            Direction = 0;
            for (int nPlayer = 1; nPlayer <= Chart_maxCam; nPlayer++) {
               PlayerStop(nPlayer);
            }
        }

        /// <summary>
        /// Closes every loaded camera and hides its report picture; with Chart_maxCam at 0 all
        /// per-camera loops do nothing until a day is loaded again.
        /// </summary>
        public void AllCams_Close() {
            playingState = false;
            for (int nPlayer = 1; nPlayer <= Chart_maxCam; nPlayer++) {
               PlayerClose(nPlayer);
               //---------------
               Main_Parent.Interface_Sent.HideDetectionReport(nPlayer - 1);
            }
            // InitDay rebuilds it while the chart tables are filled.
            Chart_maxCam = 0;
        }

           /// <summary>
           ///   Event Scroll Bar
           /// </summary>
           /// <param name="sender"></param>
           /// <param name="e"></param>
        private void VScroll_Scroll(object sender, ScrollEventArgs e) {
            // Vertical scroll sets the first camera row shown and asks for a redraw.
            int ScrollValue = VertScroll.Value;
            if (FirstCamera != ScrollValue) {
                FirstCamera = ScrollValue;
                AskUpdateDisplay = true;
                AutoMoveTime = 0;
            }
        }

        /// <summary>
        /// Horizontal scroll sets the first hour shown and asks for a redraw.
        /// </summary>
        private void HScroll_Scroll(object sender, ScrollEventArgs e) {
            int ScrollValue = HoriScroll.Value;
            if (FirstHour != ScrollValue) {
                  FirstHour = ScrollValue;
                  AskUpdateDisplay = true;
                  AutoMoveTime = 0;
            }
        }


        /// <summary>
        /// Maps a chart click to an hour column and a camera row. Whole day with FirstHour 0: x 300
        /// gives (300 - 80) / 40 = hour 5 and y 40 gives row 40 / 12 = 3 plus FirstCamera. A click
        /// in the title column only changes the camera, a click in the header only the time;
        /// otherwise both change and the time is taken from the exact x.
        /// </summary>
        private void PicDays_MouseDown(object sender, MouseEventArgs e) {
            if (ProcessingInterface) { return; }
            ProcessingInterface = true;

            if (groupControls.Enabled) { groupControls.Enabled = false; }
            if (PicDays.Enabled) { PicDays.Enabled = false; }
            Application.DoEvents();
            ReEnableFlag = true;

            Point E = new Point(e.X, e.Y);

            // Integer division truncates toward zero, so any click a little left of minX still
            // maps to hour FirstHour.
            int tX = (E.X - minX) / sizeX + FirstHour;
            int tY = E.Y / sizeY + FirstCamera;
            if (tX < 0) tX = 0;
            if (tY < 1) tY = 1;
            // About 3 pixels left of minX counts as the title column, and the top sizeY - 2 pixels
            // as the header.
            bool tXl = (e.X < minX - 3);
            bool tYl = (e.Y < sizeY - 2);

            if (tX > 23) tX = 23;
            if (tY > MAX_CAM_SUPPORTED - 1) tY = MAX_CAM_SUPPORTED - 1;
            // change time to match new camera
            if (tX >= 0 && tY > 0 && tX < 24 && tY < MAX_CAM_SUPPORTED) {
                if (!tYl) { SelectedCam = tY; }
                // The play time comes from the exact click x, not from the start of the hour.
                if (!tXl) { SelectedGraphHour = tX; CurrPlayTimeMillis = ConvertGraphToMillis(E.X); }
                try {
                    if (Main_Parent.Interface_Sent.AuxVideo != null && Main_Parent.Interface_Sent.AuxVideo.State != StateFlags.Stopped && Main_Parent.Interface_Sent.AuxVideo != null) {
                        Main_Parent.Interface_Sent.AuxVideo.Stop();
                    }
                } catch (Exception ex) {
                        Main_Parent.MyConsoleWriteLine(ex.Message);
                }
            }
            // open new file
            if (!tXl) {
                // A time click turns reverse play into stopped and releases every start and end
                // hold, so cameras are positioned afresh.
                if (Direction < 0) { Direction = 0; }
                for (int i = 1; i <= Chart_maxCam; i++) {
                    PlayerMustAtEnd[i] = false;
                    PlayerMustAtStr[i] = false;
                }
            }
            // -1 makes the next pass position every camera even if the time did not change.
            exRealPlayTimeMillis = -1;
            AskUpdateDisplay = true;
            AutoMoveTime = 0;
        }

        /// <summary>
        /// Stores the mouse position for the red marker and asks for a redraw.
        /// </summary>
        private void PicDays_MouseMove(object sender, MouseEventArgs e) {
            //----------------------------
            myX = e.X;
            myY = e.Y;
            AskUpdateDisplay = true;
        }


        /// <summary>
        /// Shows speed and time to the tenth of a second: Direction -4 at 52,205,789 ms gives "4x
        /// 14:30:05.7".
        /// </summary>
        public void SetTimeLabel() {
            //----------------------
            string vv = Math.Abs(Direction) + "x";
            // Padding with zeros makes the remainder at least four digits, so the character three
            // from the end is the tenths digit: 789 gives "0000789" and "7", 45 gives "000045" and
            // "0".
            string Appo = "0000" + (CurrPlayTimeMillis % 1000);

            TimeText.Text = vv + " " + ConvertToHour(CurrPlayTimeMillis) + "."
                            + Appo.Substring(Appo.Length - 3, 1); // tenth of second
            updateStatus("");
        }

        /// <summary>
        /// Main display function of the day
        /// 
        /// Load Parameters so thread can refresh accordingly
        /// </summary>
        public void updateDisplay() {
            // Calls made while an update runs return at once.
            if (updating) { return; }
            updating = true; // flag for avoiding other call

            // color the labels of the cameras with recordings
            if (ChartCam_FilNum != null) { 
                // Main interface labels of cameras with a positioned file turn red, the selected
                // camera's one green; labels of other cameras are left unchanged.
                for (int i = 1; i <= Chart_maxCam; i++) {
                    int j = Main_Parent.Cameras[i - 1].Sector;
                    if (ChartCam_FilNum != null) {
                        if (ChartCam_FilNum[i] != 0) {
                            if (j < Main_Parent.Interface_Sent.camLabel.Length && Main_Parent.Interface_Sent.camLabel[j]!= null) {
                                if (i != SelectedCam)
                                    Main_Parent.Interface_Sent.camLabel[j].BackColor = Color.FromArgb(255, 255, 0, 0);
                                else
                                    Main_Parent.Interface_Sent.camLabel[j].BackColor = Color.FromArgb(255, 55, 200, 0);
                            }
                        }
                    }
                }
            }

            // set time in interface
            SetTimeLabel();
            int currWidthPicDays = PicDays.Width;
            int currHeightPicDays = PicDays.Height;
            //---------------Aggiornamento tab di sinistra
            PicDaysDraw();
            updating = false;
        }

        /// <summary>
        /// Whole-day view only: shifts FirstHour until the play line falls between sizeX and the
        /// chart width minus sizeX. For 20:00 starting at FirstHour 0, x is 880; FirstHour 9 still
        /// gives 520, FirstHour 10 gives 480, which fits under 481, so the view starts at hour 10.
        /// </summary>
        public void ReCenterCursor(ref int xs) {
            //------------------------

            if (OneHourFlag) { return; }
            // The loop going right stops at FirstHour 12, and the result is then kept within 0 to
            // 15.
            int localWidth = PicDays.Width - sizeX;
            while (xs > localWidth && FirstHour < 12) {
                FirstHour++;
                xs = ConvertMillisToGraph(CurrPlayTimeMillis);
            }
            while (xs < sizeX && FirstHour > 0) {
                FirstHour--;
                xs = ConvertMillisToGraph(CurrPlayTimeMillis);
            }
            // set hour and days
            if (FirstHour < 0) { FirstHour = 0; }
            // The scroll bar follows, so its thumb matches the view.
            if (FirstHour > 15) { FirstHour = 15; }
            if (FirstHour != HoriScroll.Value) { HoriScroll.Value = FirstHour; }
        }



        /// <summary>
        /// Returns the first file of the camera, in stored order, whose start is at or after
        /// PlayTimeMillis and moves PlayTimeMillis to that start; returns 0 and leaves the time
        /// unchanged when none exists.
        /// </summary>
        public int FindFirstVideoAvail(int iCam, ref int PlayTimeMillis) {
            int CurrMax, gMax;
            int max = 0;
            //-----------
            gMax = 100000000;
            for (int CurrDoPlayFil = 1; CurrDoPlayFil <= ChartCam_maxFil[iCam]; CurrDoPlayFil++) {
                if (ChartCam_Str[iCam, CurrDoPlayFil] != null) {
                    CurrMax = ConvertToMillisec(ChartCam_Str[iCam, CurrDoPlayFil]);
                    if (CurrMax < gMax && CurrMax >= PlayTimeMillis) {
                        gMax = CurrMax; max = CurrDoPlayFil; PlayTimeMillis = gMax;
                        return max;
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// Across all shown cameras, finds the earliest file start at or after PlayTimeMillis; on
        /// success the time moves there and true is returned.
        /// </summary>
        public bool FindFirstVideoAvail(ref int PlayTimeMillis) {
            int CurrMax, gMax;
            bool Result = false;
            //-----------
            gMax = 100000000;
            for (int iCam = 1; iCam <= Chart_maxCam; iCam++) {
                int cSector = Main_Parent.Cameras[iCam - 1].Sector;
                if (Main_Parent.Interface_Sent.Sector[cSector].visible) {
                    for (int CurrDoPlayFil = 1; CurrDoPlayFil <= ChartCam_maxFil[iCam]; CurrDoPlayFil++) {
                        if (ChartCam_Str[iCam, CurrDoPlayFil] != null) {
                            CurrMax = ConvertToMillisec(ChartCam_Str[iCam, CurrDoPlayFil]);
                            if (CurrMax < gMax && CurrMax >= PlayTimeMillis) {
                                gMax = CurrMax; Result = true;
                            }
                        }
                    }
                }
            }
            if (Result) { PlayTimeMillis = gMax; }
            return Result;
        }


        /// <summary>
        /// Scans the camera's files from the last one back and returns the first whose end is
        /// strictly before PlayTimeMillis, moving the time to that end; 0 when none is found or the
        /// camera's sector is hidden.
        /// </summary>
        public int FindLastVideoAvail(int iCam, ref int PlayTimeMillis) {
            int CurrMax, gMax;
            int max = 0;
            //-----------
            gMax = 0;
            for (int CurrDoPlayFil = (ChartCam_maxFil[iCam]); CurrDoPlayFil >= 1; CurrDoPlayFil--) {
                int cSector = Main_Parent.Cameras[iCam - 1].Sector;
                // The sector lookup depends only on the camera, so a hidden sector skips every
                // file of it.
                if (Main_Parent.Interface_Sent.Sector[cSector].visible && ChartCam_End[iCam, CurrDoPlayFil] != null) {
                    CurrMax = ConvertToMillisec(ChartCam_End[iCam, CurrDoPlayFil]);
                    if (CurrMax > gMax && CurrMax < PlayTimeMillis) {
                        gMax = CurrMax; max = CurrDoPlayFil; PlayTimeMillis = gMax;
                        return max;
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// Latest file end strictly before PlayTimeMillis over every loaded camera, shown or not;
        /// on success the time moves there and true is returned.
        /// </summary>
        public bool FindLastVideoAvail(ref int PlayTimeMillis) {
            int CurrMax, gMax;
            bool Result = false;
            //-----------
            gMax = 0;
            for (int iCam = 1; iCam <= Chart_maxCam; iCam++) {
                for (int CurrDoPlayFil = (ChartCam_maxFil[iCam]); CurrDoPlayFil >= 1; CurrDoPlayFil--) {
                    if (ChartCam_End[iCam, CurrDoPlayFil] != null) {
                        CurrMax = ConvertToMillisec(ChartCam_End[iCam, CurrDoPlayFil]);
                        if (CurrMax > gMax && CurrMax < PlayTimeMillis) {
                            gMax = CurrMax; Result = true;
                        }
                    }
                }
            }
            if (Result) { PlayTimeMillis = gMax; }
            return Result;
        }


        #region Funzioni per mediakey
        /// <summary>
        /// The key strip is split into six equal zones, left to right: rewind, fast forward, play,
        /// step back, step forward, stop. A 155-pixel strip gives 25 pixels per zone, so x 130 is
        /// stop and x 150 falls past the sixth zone and does nothing.
        /// </summary>
        private void MediaKey_MouseDown(object sender, MouseEventArgs e) {
            //--------------------------
            int SizeBitmap = MediaKey.Width/6;
            // Zone index from integer division of the click x by the zone width.
            int xMouse = e.X / SizeBitmap;
            if (xMouse == 0) { MediaControls_Rewind_Click(); }
            if (xMouse == 1) { MediaControls_Forward_Click(); }
            if (xMouse == 2) { MediaControl_Play_Click(); }
            if (xMouse == 3) { MediaControl_Back_Click(); }
            if (xMouse == 4) { MediaControl_Step_Click(); }
            if (xMouse == 5) { MediaControl_Stop_Click(); }
            AutoMoveTime = 0;
       }

        /// <summary>
        /// Normal speed forward; play, step and speed keys all do nothing until a day is selected.
        /// </summary>
        private void MediaControl_Play_Click() {
            //-----------------------------
            if (lstDays.SelectedIndex == -1) { return; }
            playingState = true;
            Direction = 1;
        }

        private void MediaControl_Step_Click() {
            if (lstDays.SelectedIndex == -1) { return; }
            AllCams_FrameForward();
        }


        public void MediaControl_Stop_Click() {
            if (lstDays.SelectedIndex == -1) { return; }
            Direction = 0;
            AllCams_Stop();
        }
        private void MediaControl_Back_Click() {
            if (lstDays.SelectedIndex == -1) { return; }
            // move frame back
            AllCams_FrameBack();
        }
        /// <summary>
        /// Each press doubles the forward speed 2, 4, 8, 16, and stays at 16. The tests run from
        /// the highest value down, so one press moves only one step; stopped, reverse or normal
        /// play start at 2.
        /// </summary>
        private void MediaControls_Forward_Click() {
            if (lstDays.SelectedIndex == -1) { return; }
            // Fast forward
            if (Direction == 8) { Direction = 16; } 
            // Tested after 8 so that a value just set to 8 is not raised again in the same press.
            if (Direction == 4) { Direction = 8; }
            if (Direction == 2) { Direction = 4; }
            if (Direction == 1) { Direction = 2; }
            if (Direction <= 0) { Direction = 2; }
            AllCams_FastForward();

        }
        /// <summary>
        /// Same stepping in reverse: -2, -4, -8, -16; stopped or forward speeds start at -2.
        /// </summary>
        private void MediaControls_Rewind_Click() {
            if (lstDays.SelectedIndex == -1) { return; }
            // Fast rewind
            if (Direction == -8) { Direction = -16; }
            // Tested after -8 so that one press moves only one step.
            if (Direction == -4) { Direction = -8; }
            if (Direction == -2) { Direction = -4; }
            if (Direction == -1) { Direction = -2; }
            if (Direction >= 0) { Direction = -2; }
            AllCams_FastRewind();
        }
        #endregion

        /// <summary>
        /// Replace characters not allowed in file names
        /// </summary>
        public string substChar(string InString) {
            // Makes a snapshot name from a time string: "14:30:05.7" becomes "14_30_05_7".
            InString = InString.Replace(':', '_');
            InString = InString.Replace('.', '_');
            InString = InString.Replace('/', '_');
            return InString;
        }

        /// <summary>
        /// Copy the raw 24 bit frame buffer into the player bitmap
        /// </summary>
        private void ConvertBufferToBMP(int nPlayer, byte[] dataBuffer, int dataBufferWidth, int dataBufferHeight) {
            // Copies a frame with 3 bytes per pixel into PlayerBitMap. Rows are copied one by one
            // because the bitmap row stride may be padded: width 350 gives 1,050 source bytes but
            // a 1,052-byte bitmap row. The first frame creates PlayerBitMap; later frames are
            // drawn into the same bitmap.
            try {
                if (allocated) {
                    videoBufferhandle.Free();
                }
                allocated = true;
                videoBufferhandle = GCHandle.Alloc(dataBuffer, GCHandleType.Pinned);
                IntPtr bufferAddress = videoBufferhandle.AddrOfPinnedObject();
                // Source rows are packed with no padding.
                int stride = dataBufferWidth * 3;
                // libgdiplus reads a 24-bit bitmap over outside memory as 32-bit, so the frame is copied in.
                AuxBitMap = new Bitmap(dataBufferWidth, dataBufferHeight, PixelFormat.Format24bppRgb);
                BitmapData bits = AuxBitMap.LockBits(new Rectangle(0, 0, dataBufferWidth, dataBufferHeight), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                // Each row is written at Scan0 plus y times the bitmap's own stride.
                for (int y = 0; y < dataBufferHeight; y++)
                    Marshal.Copy(dataBuffer, y * stride, new IntPtr(bits.Scan0.ToInt64() + y * bits.Stride), stride);
                AuxBitMap.UnlockBits(bits);
                // Reusing the existing bitmap keeps the same object that the main interface may
                // already show.
                if (PlayerBitMap[nPlayer] == null) {
                    PlayerBitMap[nPlayer] = new Bitmap(AuxBitMap);
                } else {
                    Graphics bitmapGraph = Graphics.FromImage(PlayerBitMap[nPlayer]);
                    bitmapGraph.DrawImage(AuxBitMap, 0, 0);
                    bitmapGraph.Dispose();
                }
                AuxBitMap.Dispose();
                AuxBitMap = null;
            } catch (Exception ex) {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Starts the snapshot check with the file dialog.
        /// </summary>
        private void Check_Authenticity_Click(object sender, EventArgs e) {
            CheckSnapShot();
        }


        /// <summary>
        /// Recomputes the checksum of a chosen .jpg over all bytes but the last four and compares
        /// it with the 32-bit value stored in those four bytes by WriteAuthentication.
        /// </summary>
        private void CheckSnapShot() {
            PlayerStop(SelectedCam);
            OpenFileDialog FileOut = new OpenFileDialog();
            FileOut.Filter = "jpg files (*.jpg)|*.jpg";
            FileOut.Title = "Check Snapshot";
            if (FileOut.ShowDialog() == DialogResult.Cancel) {
                return;
            }
            if (!ValidFile(FileOut.FileName)) { return; }
            long FileSize = Services.FileSize(FileOut.FileName);
            long tmpRead;
            FileStream myFileStream = File.OpenRead(FileOut.FileName);
            BinaryReader myBinReader = new BinaryReader(myFileStream);
            // Reads the file minus its last four bytes, leaving the reader just before the stored
            // value that the next line reads.
            int AuthenticationInternal = GetAuthCode(myBinReader, FileOut.FileName, 4);
            tmpRead = myBinReader.ReadInt32();
            myBinReader.Close();
            myFileStream.Close();
            // The stored value is widened to long before the comparison.
            if (AuthenticationInternal == tmpRead) {
                MessageBox.Show(Strings[(int)StringIndices.CheckSuccessful].ToString());
                return;
            } 
            MessageBox.Show(Strings[(int)StringIndices.CheckFailed].ToString());
        }

        /// <summary>
        /// Computing authentication checkCode
        /// </summary>
        /// <param name="br">Binary reader</param>
        /// <param name="FileName">Full path filename</param>
        /// <param name="noBytes">Number of bytes not to consider (the one writes)</param>
        /// <returns>Authentication code</returns>
        private int GetAuthCode(BinaryReader br, string FileName, int noBytes) {
            // Sum of every byte modulo (first byte + 1). JPEG files start with byte 0xFF, so the
            // modulus is 256 and the result is the plain byte sum. The noBytes trailing bytes are
            // left out of the sum.
            byte tmpByte = 0;
            byte[] fileBytes = new byte[Services.FileSize(FileName)];
            int Intero = 0;

            // The buffer holds the whole file, so the bytes left unread at the end stay 0 in the
            // buffer and are not summed.
            br.Read(fileBytes, 0, fileBytes.Length - noBytes);
            byte separator = fileBytes[0];

            for (int i = 0; i < Services.FileSize(FileName) - noBytes; i++) {
                tmpByte = fileBytes[i];
                // The byte and the modulus are ints here, so the modulus can be 256.
                Intero = Intero + (tmpByte % (separator + 1));
            }
            return Intero;
        }

        /// <summary>
        /// write authentication code inside file
        /// </summary>
        /// <param name="FileName">Full file path name</param>
        private void WriteAuthentication(string FileName) {
            // time to compute and write authentication code
            FileStream myFileStream = File.OpenRead(FileName);
            // Computes the checksum over the whole saved image, then reopens the file for writing
            // and appends the 4-byte value at its end; the file grows by four bytes, which
            // CheckSnapShot leaves out.
            BinaryReader myBinReader = new BinaryReader(myFileStream);
            int AuthenticationInternal = GetAuthCode(myBinReader, FileName, 0);
            long FileSize = Services.FileSize(FileName);
            myBinReader.Close();
            myFileStream.Close();
            myFileStream = File.OpenWrite(FileName);
            BinaryWriter  myBinWriter = new BinaryWriter(myFileStream);
 
            // Seeking to the old length writes past the image data.
            myBinWriter.Seek((int)FileSize, SeekOrigin.Begin);
            myBinWriter.Write(AuthenticationInternal);
            myBinWriter.Close();
            myFileStream.Close();
        }

        /// <summary>
        /// Returns the last 27 characters of the sync line just before the first sync whose start
        /// value is at or after Position, or of that first line when it is also the first sync. For
        /// syncs at 0, 1000 and 2000 with Position 1500, the line of 1000 is returned. No sync
        /// gives an empty string, an invalid file gives "Unknown_Time".
        /// </summary>
        public string ReadSMI(string FileName, long Position) {
            //---------------------
            string LocSTR = "";
            bool flagend = false;
            int seek = 0;
            int syncStart;
            int index;
            string CurrTime = "";
            string ReturnStr = "";
            if (!ValidFile(FileName)) { return "Unknown_Time"; }
            StreamReader tr = File.OpenText(FileName);
            while (!flagend) {
                LocSTR = My_Line_Input(tr);
                if (LocSTR == null) { break; }
                // Only "<SYNC" lines longer than 8 characters are considered.
                if (LocSTR.StartsWith("<SYNC") && LocSTR.Length - 8 > 0) {
                    seek = LocSTR.IndexOf("=");
                    index = LocSTR.IndexOf(">");
                    // The sync start is the number between the first "=" and the first ">".
                    int.TryParse(LocSTR.Substring(seek + 1, index - seek - 1), out syncStart);
                    ReturnStr = CurrTime;
                    // The previous line's text becomes the candidate before the current one is
                    // stored.
                    CurrTime = LocSTR.Substring(LocSTR.Length - 27, 27);
                    if (ReturnStr == "") { ReturnStr = CurrTime; }

                    if (syncStart >= Position) { flagend = true; }
                }
            }
            tr.Close();
            return ReturnStr;
        }
        /// <summary>
        /// Saves the selected camera's current frame as a .jpg. The camera is stopped first, the
        /// proposed name is built from the .smi text at the frame position plus its hundredths of a
        /// second, and the saved file gets the checksum appended.
        /// </summary>
        private void SaveSnapShot_Click(object sender, EventArgs e) {
            int local_SelectedCam = SelectedCam;
            if (!CheckIfPlayerExists(local_SelectedCam)) { return; }
            string Corr = PlayerFile[local_SelectedCam];
            if (Corr == "" || Corr == null) {
                return;
            }
            SaveFileDialog FileOut = new SaveFileDialog();
            FileOut.Filter = "jpg files (*.jpg)|*.jpg";
            FileOut.Title = "Save Snapshot";

            PlayerStop(local_SelectedCam);

            int CurrPlayerPos = MF_PlayerPosition[local_SelectedCam];
            FileInfo myInfo = new FileInfo(Corr);
            string sourceDir = myInfo.DirectoryName;
            // When Corr is an absolute path, Path.Combine returns it unchanged, so this is the
            // video path without its four-character extension.
            String SubTitle = Path.Combine(sourceDir, Corr.Substring(0, Corr.Length - 4));
            // Hundredths from the position: 12,345 ms gives 12.345 s, 0.345 * 100 is truncated to
            // 34, written "34".
            double tmpMillisec1 = CurrPlayerPos / 1000.0;
            int Truncated = (int)tmpMillisec1;
            double tmpMillisec2 = (((int)(((tmpMillisec1 - Truncated) * 100))))/1.0;
            string Millisec = "00" + tmpMillisec2;
            Millisec = Millisec.Substring(Millisec.Length - 2, 2);
            // The time text is made safe for file names with substChar.
            FileOut.FileName = substChar(ReadSMI(Path.Combine(sourceDir, SubTitle + ".smi"), CurrPlayerPos))
                        + "_" + Millisec + ".jpg";
            if (FileOut.ShowDialog() == DialogResult.Cancel) {
                return;
            }

            // The bitmap holds the frame with its time text, so the saved image includes the
            // overlay.
            PlayerBitMap[local_SelectedCam].Save(FileOut.FileName, ImageFormat.Jpeg);
            WriteAuthentication(FileOut.FileName);
    }

        /// <summary>
        /// Deletes the selected day in every recording folder, subfolders included. Players and
        /// sound are closed first; if the day is today, the main interface also closes its open
        /// video files. Deletion errors are logged and the day list is rebuilt.
        /// </summary>
        private void DelDay_Click(object sender, EventArgs e) {
            if (lstDays.SelectedIndex == -1) { return; }

            string DayRem = lstDays.SelectedItem.ToString();
            AllCams_Close();
            CloseAuxVideo();
            //----------------
            DateTime Periodo = System.DateTime.Now;
            // Today's date text with "/" replaced by "-" is compared with the folder name.
            string strTodayData="", strTodayTime = "";
            Services.DateTimeToString(Periodo, ref strTodayData, ref strTodayTime);
            if (strTodayData.Replace('/', '-') == DayRem) {
                Main_Parent.Interface_Sent.closeAllVideoFiles();
            }
//------------------
            for (int i = 0; i < Recorder.recordingFolders_.Count; i++) {
                string CurrFolder = (string)Recorder.recordingFolders_[i];
                if (Directory.Exists(CurrFolder)) {
                    DirectoryInfo dir1 = new DirectoryInfo(CurrFolder);
                    // Only folders named exactly like the selected day are deleted.
                    foreach (DirectoryInfo dir3 in dir1.GetDirectories("????-??-??")) {
                        if(dir3.Name == DayRem)
                           try { dir3.Delete(true); } catch (Exception ex) {
                              Main_Parent.MyConsoleWriteLine(ex.Message);
                           }
                    }
                }
            }

            UpdateDays();
        }
        /// <summary>
        /// Deletes, in the selected day of every recording folder, all files of the hour
        /// highlighted in the chart (SelectedGraphHour), of every camera and extension, then
        /// reloads the day. The players are closed even when no day is selected.
        /// </summary>
        private void DelHour_Click(object sender, EventArgs e) {
            AllCams_Close();

            if (lstDays.SelectedIndex == -1) { return; }
            string DayHourRem = lstDays.SelectedItem.ToString();
            // Pads the hour to two digits: 7 becomes "07".
            string sDayHourRem = "00" + SelectedGraphHour;
            sDayHourRem = sDayHourRem.Substring(sDayHourRem.Length - 2, 2);
     
            for (int i = 0; i < Recorder.recordingFolders_.Count; i++)
            {
                string CurrFolder = (string)Recorder.recordingFolders_[i];
                if (Directory.Exists(CurrFolder))
                {
                  DirectoryInfo dir1 = new DirectoryInfo(CurrFolder);
                  foreach (DirectoryInfo dir3 in dir1.GetDirectories("????-??-??"))
                  {


                      if (dir3.Name == DayHourRem)
                      {
                        
                            // Drops the first two characters of the pattern and puts the hour in
                            // front: hour 7 gives "07-????-Cam??.*".
                            string FileNameTemplate = "??-????-Cam??";
                            string CameraCode = FileNameTemplate.Substring(2, FileNameTemplate.Length - 2);
                            FileNameTemplate = sDayHourRem + CameraCode + ".*";

                          foreach (FileInfo FileName in dir3.GetFiles(FileNameTemplate))
                          {
                            try { FileName.Delete(); } catch (Exception ex) { 
                               Main_Parent.MyConsoleWriteLine(ex.Message);
                            }
                          }
                      }
                  }
                }
            }
            InitDay(lstDays.SelectedIndex);
        }


        /// <summary>
        /// Used when the video player window closes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VideoPlayer_Form_FormClosed(object sender, FormClosedEventArgs e) {
            // Closing stops the player thread, all cameras and the sound, clears the re-entry
            // flags in case a pass was cut off, restores every main camera label and hides its
            // report, then hides the form instead of disposing it.
            Cursor = Cursors.WaitCursor; 

            // check if thread needs to be closed
            Sent_Main.S_VideoPlayer.VideoPlayer_Thread_Stop();

            // flushes all user's pressed buttons
            AllCams_Stop();

            // A failure while stopping the sound is logged and closing goes on.
            try {
              if (Main_Parent.Interface_Sent.AuxVideo != null && Main_Parent.Interface_Sent.AuxVideo.State != StateFlags.Stopped) {
                 Main_Parent.Interface_Sent.AuxVideo.Stop();
              }
            } catch (Exception ex) {
               Main_Parent.MyConsoleWriteLine(ex.Message);
            }
            // Flags cleared so a later opening can draw and run again.
            Working = false;
            PicDrawing = false;
            updating = false;
            #region delete all pictures and restore status
            // Loops over every configured camera, not only the loaded ones; bitmaps are dropped
            // only where the array has a slot.
            for (int i = 1; i <= Main_Parent.Cameras.Length; i++) {
                Main_Parent.Cameras[i - 1].isInRecPlaying = false;
                Main_Parent.Interface_Sent.camLabel[i - 1].ForeColor = Main_Parent.MainColor_Fore_Label;
                Main_Parent.Interface_Sent.camLabel[i - 1].BackColor = Main_Parent.MainColor_Back_Label;
                Main_Parent.Interface_Sent.HideDetectionReport(i - 1);
                if (i < PlayerBitMap.Length && PlayerBitMap[i] != null)
                    {PlayerBitMap[i] = null;}
            }
            Application.DoEvents();
            #endregion

            // Gives control back to the main interface and refreshes its menus and display.
            Main_Parent.ShowDialogON = false;
            Main_Parent.Interface_Sent.setMenuPrivileges();
            Main_Parent.Interface_Sent.AskUpdateDisplayFlag = true;

            if (!groupControls.Enabled) { groupControls.Enabled = true; }
            if (!PicDays.Enabled) { PicDays.Enabled = true; }
            Application.DoEvents();

            Cursor = Cursors.Default;
            // The form is only hidden, so its fields and static thread flags survive for the next
            // opening.
            Hide();
        }


#region VIDEO PLAYER INTERFACE THROUGH LIBRariES

        /// <summary>
        /// Opens a file in the camera's decoder slot, closing an open one first, then stores its
        /// info with the length cut back to the last position the decoder can fast-seek.
        /// </summary>
        private void MF_PlayerOpen(int nPlayer,  string CurrentFileName) {

          if (myInfo[nPlayer].duration > 0) {
             VideoDecoder.Close(FileID[nPlayer]);
          }

          myInfo[nPlayer] = new VideoDecoder.VideoInfo();

          // getting information
          FileID[nPlayer] = VideoDecoder.Open(CurrentFileName);
          VideoDecoder.GetInfo(FileID[nPlayer], out myInfo[nPlayer]);
          myInfo[nPlayer].duration = correctDuration(nPlayer);
        }

        /// <summary>
        /// Closes the handle only when one is open; the length is cleared in every case.
        /// </summary>
        private void MF_PlayerClose(int nPlayer) {
            if (FileID[nPlayer] >= 0){
                VideoDecoder.Close(FileID[nPlayer]);
            }
            myInfo[nPlayer].duration = 0;
            FileID[nPlayer] = -1;
        }

        /// <summary>
        /// Seek the player to a position, going back by one second while no frame is available
        /// </summary>
        /// <param name="nPlayer">numero di cam interessata</param>
        /// <param name="NewPos">posizione nel video espressa in millisec</param>
        /// <param name="Fast">true for fast seek, false for fine seek</param>
        /// <returns>position reached</returns>
        private int MF_PlayerSeek(int nPlayer, int NewPos, bool Fast) {
            // Clamps the target to 0 through the file length, then steps back one second at a time
            // while the decoder answers -3, as at 5,400, 4,400, 3,400 ms. Returns the target
            // finally accepted.
            if (!CheckIfPlayerExists(nPlayer)) { return NewPos; }
            int myMaxDuration = myInfo[nPlayer].duration;

            if (NewPos >= myMaxDuration) { NewPos = myMaxDuration; }
            if (NewPos < 0) { NewPos = 0; }

            try {
                // post if no current frame available
                int TmpSeek = -3;
                // An exception in LocalSeek is logged there and returns 0, which also ends this
                // loop.
                while (TmpSeek == -3) {
                    TmpSeek = LocalSeek(FileID[nPlayer], NewPos, Fast);
                    if (TmpSeek == -3) { NewPos = NewPos - 1000; }
                }
            } catch (Exception ex) {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }

            return NewPos;
        }

        /// <summary>
        /// Get last frame available from Player
        /// </summary>
        /// <param name="nPlayer">number of cam</param>
        /// <returns></returns>
        private int GetLastFrameAvail(int nPlayer) {
            // Fine-seeks from one second before the end, stepping back a second while the decoder
            // answers -3, and returns the position the decoder reports.
            int myMaxDuration = myInfo[nPlayer].duration - 1000;
            int TmpSeek = -3;
            int decre = 0;
            while (TmpSeek == -3) {
               TmpSeek = VideoDecoder.SetSeekFine(FileID[nPlayer], myMaxDuration);
               if (TmpSeek == -3) { myMaxDuration = myMaxDuration - 1000; }
               decre++;
           }
            return VideoDecoder.GetSeek(FileID[nPlayer]);
        }


        /// <summary>
        /// Get right duration for players
        /// </summary>
        /// <param name="nPlayer">camera player for correct duration</param>
        /// <returns>correct duration</returns>
        private int correctDuration(int nPlayer) {
            // Fast-seeks from the reported length, stepping back a second while the decoder
            // answers -3; a 60,500 ms file refused at that position but accepted at 59,500 gets
            // length 59,500.
            int myMaxDuration = myInfo[nPlayer].duration;
            int TmpSeek = -3;
            int decre = 0;
            while (TmpSeek == -3) {
               TmpSeek = VideoDecoder.SetSeekFast(FileID[nPlayer], myMaxDuration);
               if (TmpSeek == -3) { myMaxDuration = myMaxDuration - 1000; }
               decre++;
            }
            return myMaxDuration;
        }

       /// <summary>
       /// Make a snapshot and the bit-map
       /// </summary>
       /// <param name="nPlayer">player number</param>
       /// <param name="NewPos">absolute position inside file</param>
       private void MF_GetFrame(int nPlayer, int NewPos) {
            // Decodes the camera's frame at file offset NewPos. A step forward fine-seeks once; a
            // jump over one second, a freshly opened file, stopped or reverse play, or a step back
            // seeks again; forward play within a second fine-seeks only when the target is ahead.
            // A -3 answer falls back to the last frame. The frame then gets the day and time drawn
            // on it.
            if (!CheckIfPlayerExists(nPlayer)) { return; }

            int cSector = Main_Parent.Cameras[nPlayer - 1].Sector;
            if (!Main_Parent.Interface_Sent.Sector[cSector].visible) { return; }

            int localAbsPosition = NewPos;
            if (Math.Abs(localAbsPosition - NewPos) > 500) { NewPos = localAbsPosition; }

            // Buffer of 3 bytes per pixel: 640 × 480 gives 921,600 bytes.
            BufferSnap = new byte[3 * myInfo[nPlayer].width * myInfo[nPlayer].height]; // image graph buffer
            int result = 0;
            bool flagUDBFData = false;

            // Single step forward: fine seek, decode one frame, then stop.
            if (FrameForwardStepFlag) {
                FrameForwardStepFlag = false;
                MF_PlayerPosition[nPlayer] = MF_PlayerSeek(nPlayer, NewPos, false);
                result = LocalGetFrame(FileID[nPlayer], BufferSnap, 1);
                Direction = 0; // stopped forward, now it is completely stopped  
                flagUDBFData = true;
            } else if (Math.Abs(NewPos - MF_PlayerPosition[nPlayer]) > 1000 
                       || ForceUpdateFlag[nPlayer]
                       || Direction <= 0 || FrameBackStepFlag) {

                // The forced update is used once per opening.
                if (ForceUpdateFlag[nPlayer]) { ForceUpdateFlag[nPlayer] = false;}

                MF_PlayerPosition[nPlayer] = MF_PlayerSeek(nPlayer, NewPos, ! FrameBackStepFlag);
                result = LocalGetFrame(FileID[nPlayer], BufferSnap, 1);
                flagUDBFData = true;
                if (FrameBackStepFlag) { 
                    FrameBackStepFlag = false; 
                    Direction = 0; // stopped backward, now it is completely stopped  
                    
                }
            } else if (NewPos > MF_PlayerPosition[nPlayer] && result >= 0) {
                // in this case the displayed image is really near to desired, so apply fine seeking
                MF_PlayerPosition[nPlayer] = MF_PlayerSeek(nPlayer, NewPos, false);  // False = fine seek - SLOW
                // Forward play within a second: fine seek, then take the position the decoder
                // really reached, so the next pass compares with it.
                result = LocalGetFrame(FileID[nPlayer], BufferSnap, 1);
                MF_PlayerPosition[nPlayer] = VideoDecoder.GetSeek(FileID[nPlayer]);

                if (result >= 0) { flagUDBFData = true; }
            }


            // -3 means no frame could be read; the last readable frame of the file is shown
            // instead.
            if (result == -3) {            // no frame read: go to the last frame available
               MF_PlayerPosition[nPlayer] = GetLastFrameAvail(nPlayer);
               result = LocalGetFrame(FileID[nPlayer], BufferSnap, 1);
               flagUDBFData = true;
            }
            // For the selected camera, the sound pauses while stopped and is moved to the video
            // position when the two differ by more than one second; the sound position is in
            // seconds, hence the factors of 1000.
            if (SelectedCam == nPlayer && Main_Parent.Interface_Sent.AuxVideo != null) {
                if (Main_Parent.Interface_Sent.AuxVideo.State != StateFlags.Paused
                    && Direction == 0) {
                    Main_Parent.Interface_Sent.AuxVideo.Pause();
                }
                // For instance sound at 12.0 s and video at 13,500 ms differ by 1,500 ms, so the
                // sound moves to 13.5 s.
                if (Math.Abs((Main_Parent.Interface_Sent.AuxVideo.CurrentPosition) * 1000 - MF_PlayerPosition[nPlayer]) > 1000) {
                    try {
                        Main_Parent.Interface_Sent.AuxVideo.CurrentPosition = (MF_PlayerPosition[nPlayer]) / 1000.0;
                    } catch (Exception ex) {
                        Main_Parent.MyConsoleWriteLine(ex.Message);
                    }
                }
            }
            // check result of load image
            if (result >= 0) {
                // Converts only when a frame was decoded in this pass.
                if (flagUDBFData) {
                    ConvertBufferToBMP(nPlayer, BufferSnap, myInfo[nPlayer].width, myInfo[nPlayer].height);

                    // check if image is available
                    if (PlayerBitMap[nPlayer] != null) {
                        // time and date text over the image
                        int StartCamMillis = ConvertToMillisec(ChartCam_Str[nPlayer, ChartCam_FilNum[nPlayer]]);
                        // The time drawn is the file start plus the offset NewPos, with the day
                        // from lstDays and a tenths digit as in SetTimeLabel.
                        int endCamMillis = ConvertToMillisec(ChartCam_End[nPlayer, ChartCam_FilNum[nPlayer]]);


                        try {
                            Graphics FrameGraph = Graphics.FromImage(PlayerBitMap[nPlayer]);
                            // Example: file start 14:00:00 and NewPos 65,300 give 14:01:05.3.
                            int CurrTimeMillis = StartCamMillis + NewPos;
                            string tmpMillisec0 = "0000" + (CurrTimeMillis % 1000);
                            string CurrDayTime = lstDays.Text + " - " + ConvertToHour(CurrTimeMillis) + "."
                                                + tmpMillisec0.Substring(tmpMillisec0.Length - 3, 1);
                            SizeF CurrStrLength;
                            int Start_x, Start_y;

                            CurrStrLength = FrameGraph.MeasureString(CurrDayTime, CurrFont_LabelTime[nPlayer]);
                            // Text centred horizontally along the bottom of the frame.
                            Start_x = (int)(PlayerBitMap[nPlayer].Width / 2 - CurrStrLength.Width / 2);
                            Start_y = PlayerBitMap[nPlayer].Height - (int)CurrStrLength.Height;

                            // Drawn in black one pixel up, down, left and right, then in white on
                            // top, giving white text with a black outline.
                            FrameGraph.DrawString(CurrDayTime, CurrFont_LabelTime[nPlayer], Black_Brush,
                                                    new Point(Start_x, Start_y - 1)); // up
                            FrameGraph.DrawString(CurrDayTime, CurrFont_LabelTime[nPlayer], Black_Brush,
                                                    new Point(Start_x, Start_y + 1)); // down
                            FrameGraph.DrawString(CurrDayTime, CurrFont_LabelTime[nPlayer], Black_Brush,
                                                    new Point(Start_x - 1, Start_y)); // left
                            FrameGraph.DrawString(CurrDayTime, CurrFont_LabelTime[nPlayer], Black_Brush,
                                                    new Point(Start_x + 1, Start_y)); // right
                            FrameGraph.DrawString(CurrDayTime, CurrFont_LabelTime[nPlayer], White_Brush,
                                                    new Point(Start_x, Start_y));
                            FrameGraph.Dispose();

                            // Each drawn frame lengthens the next thread period by 25 ms.
                            CamInUse++;
                            if (Main_Parent.Interface_Sent.DetectionObjReportPic != null && Main_Parent.Interface_Sent.DetectionObjReportPic[nPlayer - 1] != null) {
                                if (!Main_Parent.Interface_Sent.DetectionObjReportPic_Visible[nPlayer - 1]) { Main_Parent.Interface_Sent.ShowDetectionReport(nPlayer - 1); }
                                // The first frame gets a copy; later frames set the camera's
                                // PlayerBitMap itself as the image.
                                if (Main_Parent.Interface_Sent.DetectionObjReportPic[nPlayer - 1].Image == null) {
                                    Main_Parent.Interface_Sent.DetectionObjReportPic[nPlayer - 1].Image
                                            = new Bitmap(PlayerBitMap[nPlayer]);
                                } else {
                                    Main_Parent.Interface_Sent.DetectionObjReportPic[nPlayer - 1].Image
                                          = PlayerBitMap[nPlayer];
                                }
                            }
                        } catch (InvalidOperationException ex) {
                            Main_Parent.MyConsoleWriteLine(ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the decoder's result, or 0 after logging when the call throws.
        /// </summary>
        private int LocalGetFrame(int FileID, byte[] BufferSnap, int deinter) {
            int retValue = 0;
            try {
                retValue = VideoDecoder.GetFrame(FileID, BufferSnap, deinter); 
            } catch (Exception ex) {
               Main_Parent.MyConsoleWriteLine(ex.Message);
            }

            return retValue;
        }


        /// <summary>
        /// Fast or fine seek by flag; returns the decoder's result, or 0 after logging when the
        /// call throws.
        /// </summary>
        private int LocalSeek(int FileID, int NewPos, bool Fast) {
            int retValue = 0;
            try {
                if (Fast) {
                    retValue = VideoDecoder.SetSeekFast(FileID, NewPos);
                } else {
                    retValue = VideoDecoder.SetSeekFine(FileID, NewPos);
                }
            } catch (Exception ex) {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }
            return retValue;
        }
#endregion

        /// <summary>
        /// Moving the form clears MovingForm and asks the main interface to redraw.
        /// </summary>
        private void VideoPlayer_Form_Move(object sender, EventArgs e) {
            MovingForm = 0;
            Main_Parent.Interface_Sent.AskUpdateDisplayFlag = true;
        }

        /// <summary>
        /// Store the attributes of a recording in the cache table
        /// </summary>
        private void SetCacheFile(string FileName, string CamName, string DateStr, string TimeStr, string DateEnd, string TimeEnd) {
            // Stores a recording's times, the file's last-write date and time, and the camera name
            // as one underscore-joined value keyed by the file name; the table is created when the
            // first lookup throws.
            string[] ColumnNames, ColumnTypes;
            try {
                // A lookup that throws is taken to mean the table does not exist yet.
                DataBase.getParameter("CacheFile", FileName);
            } catch (Exception) {
                ColumnNames = new string[] { "[name]", "[value]" };
                ColumnTypes = new string[] { "text", "text" };
                DataBase.CreateTable("CacheFile", ColumnNames, ColumnTypes, false);
            }
            // The name is padded and cut to 16 characters so it always fills the last field.
            CamName = (CamName + new string(' ', 16)).Substring(0, 16);
            string LastWriteTime = "";
            string LastWriteDate = "";
            Services.DateTimeToString(File.GetLastWriteTime(FileName), ref LastWriteDate, ref LastWriteTime);
            // With 10-character dates and 8-character times, the fields start at 0, 11, 20, 31,
            // 40, 51 and 60, the offsets GetCacheFile reads.
            DataBase.setParameter("CacheFile", FileName,
                                  DateStr + "_" + TimeStr + "_" + DateEnd + "_" + TimeEnd + "_"
                                  + LastWriteDate + "_" + LastWriteTime + "_" + CamName);
        }

        /// <summary>
        /// Read the attributes of a recording from the cache table; an outdated entry is removed
        /// </summary>
        private bool GetCacheFile(string FileName, ref string CamName, DateTime LastWriteDateTime,
                                  ref string DateStr, ref string TimeStr, ref string DateEnd, ref string TimeEnd) {
            // Reads a cached entry and fills the out values from fixed offsets; an entry whose
            // stored last-write date or time differs from LastWriteDateTime is deleted and false
            // is returned.
            string CacheValue = "";
            try {
                CacheValue = DataBase.getParameter("CacheFile", FileName);
            } catch (Exception ex) {
                Main_Parent.MyConsoleWriteLine(ex.Message);
            }
            // A failed lookup leaves CacheValue at its initial value, and false is returned.
            if (!CacheValue.Equals("")) {
                string LastWriteTime = "";
                string LastWriteDate = "";
                Services.DateTimeToString(LastWriteDateTime, ref LastWriteDate, ref LastWriteTime);
                DateStr = CacheValue.Substring(0, 10);
                TimeStr = CacheValue.Substring(11, 8);
                DateEnd = CacheValue.Substring(20, 10);
                TimeEnd = CacheValue.Substring(31, 8);
                string CachedDate = CacheValue.Substring(40, 10);
                string CachedTime = CacheValue.Substring(51, 8);
                CamName = CacheValue.Substring(60, 16).Trim();
                // Any change in the file's last-write date or time makes the entry stale.
                if (!LastWriteTime.Equals(CachedTime) || !LastWriteDate.Equals(CachedDate)) {
                    DataBase.delParameter("CacheFile", FileName);
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A valid hour pick unlocks the day list again and schedules InitDay for the next player
        /// pass.
        /// </summary>
        private void listHour_SelectedIndexChanged(object sender, EventArgs e) {
            if (listHour.SelectedIndex < listHour.Items.Count && listHour.SelectedIndex >= 0) {
                lstDays.Enabled = true;
                listHour.Enabled = false;

                // Loading runs in VideoPlayer_Run, not inside this event.
                AskForInitDay = true;
                AutoMoveTime = 0;
            }
        }
        /// <summary>
        /// Brings a form that slid above the screen back to Top 0.
        /// </summary>
        private void ReposForm() {
            if (this.Top < 0) {
                AutoMoveTime = 0;
                this.Top = 0;
            }
        }

        /// <summary>
        /// Copies every file of the selected camera for the chosen hour, or for the whole day, into
        /// a folder picked by the user. It checks free space with a 10% margin, shows a progress
        /// window, and stops at the first failed copy or a user abort.
        /// </summary>
        private void buttonExp_Click(object sender, EventArgs e) {
            // nothing to export before a day and an hour are chosen
            if ((listHour.SelectedItem == null) || (CurrFolder == "")) { return; }
            // The dialog text names the camera (12 characters) and the hour chosen.
            FolderBrowserDialog Folder_out = new FolderBrowserDialog();

            Folder_out.Description = Strings[(int)StringIndices.Export_Ready].ToString() 
                                     + (Main_Parent.Cameras[SelectedCam - 1].Title + new string(' ', 12)).Substring(0, 12) + " " + labelHour.Text + ":" + listHour.SelectedItem.ToString();

            if (Folder_out.ShowDialog() == DialogResult.Cancel) {
               return;
            }
            string Corr_Str = Folder_out.SelectedPath;

            MediaControl_Stop_Click();
            AllCams_Stop();


            // Hour list index minus one gives the hour, -1 for "All".
            int i = lstDays.SelectedIndex;
            int iHour = listHour.SelectedIndex - 1;
            if (listHour.SelectedIndex == 0) {
                OneHourFlag = false;
                // Every file of the day, video and .smi alike; the camera is read from characters
                // 11 and 12 of each name. OneHourFlag is changed here as well.
                ListFiles = Directory.GetFiles(CurrFolder, "*.*");
            } else {
                OneHourFlag = true;
                string currHour = "00" + iHour;
                currHour = currHour.Substring(currHour.Length - 2, 2);
                ListFiles = Directory.GetFiles(CurrFolder,
                            currHour + "*.*");
            }
            TotFileSize = 0;
            copiedFileSize = 0;
            int conta = 0;
            // First pass only totals the size of the selected camera's files.
            foreach (string currPath2 in ListFiles) {
                   string currDateFN = Path.GetFileName(currPath2);
                   String TmpCamCode = currDateFN.Substring(11, 2);
                   int cam=0;
                   int.TryParse(TmpCamCode, out cam);
                   if ( cam == SelectedCam ) {
                       TotFileSize = TotFileSize + Services.FileSize(currPath2);
                       conta++;
                   }
            }
           
            // Megabytes needed with 10% margin: 524,288,000 bytes give 576,716,800 after * 11 /
            // 10, then 550 after the two divisions by 1024.
            long kBbyteSize = (TotFileSize*11/10/1024/1024); // 10% more
            if (! Services.isFreeSpaceEnough(Corr_Str, kBbyteSize)) {
                MessageBox.Show(Strings[(int)StringIndices.NotAvailSpace].ToString() + " (" + kBbyteSize + " MB)");
                return;
            }

            S_Progress = new Progress_Form();
            //---------- Waiting form
            S_Progress.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            S_Progress.Show();
                int j = 0;
                // delta lets the bar value scale as copied bytes * delta / total.
                delta = S_Progress.progressBar.Maximum - S_Progress.progressBar.Minimum;
                S_Progress.Text = Folder_out.Description;
                S_Progress.abortFlag = false;
                foreach (string currPath1 in ListFiles) {
                    string currDateFN = Path.GetFileName(currPath1);
                    string TmpCamCode = currDateFN.Substring(11, 2);
                    int cam=0;
                    int.TryParse(TmpCamCode, out cam);
                    if ( ValidFile(currPath1) && cam == SelectedCam ) {
                        j = j + 1;


                        // Reached only for a file that passed ValidFile and so has a nonzero size,
                        // which makes TotFileSize nonzero here.
                        S_Progress.progressBar.Value = (int)(copiedFileSize * delta / TotFileSize);

                        try {
                            FileCopy(currPath1, Path.Combine(Corr_Str,currDateFN) , true);
                        } catch (Exception ex) {
                            Main_Parent.MyConsoleWriteLine(ex.Message);
                            // The aborted state also decides the final message.
                            S_Progress.abortFlag = true;	// a failed copy ends the export, reported as not complete
                        }

                        copiedFileSize = copiedFileSize + Services.FileSize(currPath1);
                    }
                    // A user abort or failed copy ends the loop at once.
                    if (S_Progress.abortFlag) { break; }
                }
                
                // The closing message tells whether every file was copied.
                if (S_Progress.abortFlag) { 
                  MessageBox.Show(Strings[(int)StringIndices.Export_Abort].ToString());
                 } else {
                  MessageBox.Show(Strings[(int)StringIndices.ExportComplete].ToString());
                 }
                S_Progress.Cursor = System.Windows.Forms.Cursors.Default;
              
                S_Progress.Close();
                AskUpdateDisplay = true;
                Main_Parent.Interface_Sent.AskUpdateDisplayFlag = true;
        }

        /// <summary>
        /// Copies sour to dest in 1 MiB chunks, updating the export progress bar and pumping
        /// messages after each chunk so the progress window can set abortFlag. An existing dest is
        /// replaced only when overwrite is true. A copy cut short leaves a partial dest. Needs
        /// S_Progress, delta and TotFileSize set by the export.
        /// </summary>
        public void FileCopy(String sour, String dest, Boolean overwrite) {
            // Copy when dest is missing, or when it exists and overwrite is true.
            if (File.Exists(dest) && overwrite == true || !File.Exists(dest)) {
                  FileStream myFileStream = new FileStream(sour, FileMode.Open, FileAccess.Read);
                     BinaryReader br = new BinaryReader(myFileStream);
                         FileStream myFileStreamCopy = new FileStream(dest, FileMode.Create, FileAccess.Write);
                            BinaryWriter bw = new BinaryWriter(myFileStreamCopy);
                          long length = 0;
                          long filelen = Services.FileSize(sour);
                          // One mebibyte per read and write.
                          byte[] bits = new byte[1048576];
                          try {
                              while (length < filelen && ! S_Progress.abortFlag) {
                                  // Full chunks while more than a chunk remains, then the rest: a
                                  // 2.5 MiB file copies as two full chunks and one half chunk.
                                  if (filelen - length > bits.Length) {
                                      br.Read(bits, 0, bits.Length);
                                      bw.Write(bits, 0, bits.Length);
                                      length = length + bits.Length;
                                  } else {
                                      br.Read(bits, 0, (int)(filelen - length));
                                      bw.Write(bits, 0, (int)(filelen - length));
                                      length = length + (int)(filelen - length);
                                  }
                                  // Progress counts bytes of earlier files plus this file's copied
                                  // part.
                                  S_Progress.progressBar.Value =
                                      (int)((copiedFileSize + length) * delta / TotFileSize);
                                  Application.DoEvents();
                              }
                          } catch (Exception ex) {
                            Main_Parent.MyConsoleWriteLine(ex.Message);
                            S_Progress.abortFlag = true;	// a failed read or write ends the export
                          }
                          br.Close();
                          myFileStream.Close();
                          bw.Close();
                          myFileStreamCopy.Close();
                    }
            }


    }
    }

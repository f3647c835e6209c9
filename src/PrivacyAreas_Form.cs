/*
 * Runs a window for drawing rectangular privacy masks over live camera images. A background thread
 * waits Paint_Thread_PERIOD milliseconds at a time and then has the form's thread run CamPaint.
 * CamPaint fetches a frame, copies it into a bitmap and draws the current camera's areas on it.
 * Mouse handlers turn picture-box presses and drags into image-pixel rectangles that are created,
 * moved or resized, and changes are written back into Main_Parent.Cameras[cCam].CamAreaPriv,
 * listed in Areas_List as percentages and sent to the capture driver through UpdatePrivacyAreas.
 * Areas are held in pixels in memory and in percent in the Privacy_Areas table, which is loaded on
 * construction and saved on close after the paint thread stops.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;

namespace MainExe
{
    public class PrivacyAreas_Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so shared by every instance of the form. Paint_Thread_Exit asks the paint loop
        /// to end, and the loop sets Paint_Thread_Alive while it runs so that Paint_Thread_Start
        /// refuses a second thread. Both are volatile because the form's thread and the paint
        /// thread each read and write them.
        /// </summary>
        private static volatile bool Paint_Thread_Exit = false;
        private static volatile bool Paint_Thread_Alive = false;
        /// <summary>
        /// Milliseconds between paints; CamPaint also passes it to getFrame, and the camera handler
        /// passes it through refreshInterval_.
        /// </summary>
        private static int Paint_Thread_PERIOD = 100;

        /// <summary>
        /// Positions in the list returned by Language.loadFormStrings. setFormLanguage reads
        /// entries 0, 1, 4, 5 and 6, so the list must hold at least seven entries in this order.
        /// </summary>
        enum StringIndices { Privacy_Areas, Cameras, Groups, Ordered, Area_Settings, Delete, Sensitivity };
        /// <summary>
        /// Set by edits to areas; on close it makes the form restart the service and reload its
        /// data.
        /// </summary>
        private bool ToBeRestart;
        private int AliveTimeID;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox cameraBox;
        private System.Windows.Forms.ComboBox Cam_ComboBox;
        private System.Windows.Forms.ListBox Areas_List;
        private System.Windows.Forms.GroupBox settingsBox;
        private System.Windows.Forms.Label SensLabel;
        private System.Windows.Forms.TrackBar IntensBar;
        private System.Windows.Forms.Button Button_Delete;
        private System.Windows.Forms.PictureBox Cam_Picture;
        private static Thread Paint_Thread;
        /// <summary>
        /// Selected camera, group and area. cGrp is only ever set to 0. cArea is the Areas_List
        /// index being edited, or the item count while a new rectangle is drawn, which is the index
        /// where SaveArea appends it.
        /// </summary>
        private int cCam;
        private int cGrp;
        private int cArea;
        /// <summary>
        /// Set while UpdateCam rebuilds DestBitMap, so a second call in that span skips its frame
        /// instead of disposing the bitmap under the first.
        /// </summary>
        private bool BMPLocked;
        private Bitmap DestBitMap;
        private Rectangle rect;
        private BitmapData bmpData;
        private Graphics LocGraph;
        /// <summary>
        /// Guards CamPaint, which is reached both from the paint thread's Invoke and directly from
        /// Cam_Picture_MouseMove.
        /// </summary>
        private bool drawing;

        /// <summary>
        /// Drag rectangle in image pixels: the press point (or the area's top-left when moving) and
        /// the current pointer point, unordered until normalized into sx, ex, sy, ey.
        /// </summary>
        private int StartX;
        private int StartY;
        private int EndX;
        private int EndY;
        /// <summary>
        /// RectAvail is true while the button is held over the picture. RectMove marks a drag that
        /// began on the selected area's top-left handle, and RectModify one that began on its
        /// bottom-right handle. CheckCornerArea sets both, and Cam_Picture_MouseUp clears them.
        /// </summary>
        private bool RectAvail;
        private bool RectModify;
        private bool RectMove;

        private Services.ImageBuffer imageBuffer_;
        private int timeStamp_;
        private int refreshInterval_;
        /// <summary>
        /// Normalized drag rectangle (sx &lt;= ex, sy &lt;= ey), shared by the mouse handlers and
        /// CamPaint, which draws it over the stored areas.
        /// </summary>
        private int sx, ex, sy, ey;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: a 512 by 380 stretching picture box above the camera box and
        /// the area settings, a hidden Areas_List and a 0 to 100 intensity bar. The event wiring
        /// here is what connects the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            cameraBox = new System.Windows.Forms.GroupBox();
            Cam_ComboBox = new System.Windows.Forms.ComboBox();
            Areas_List = new System.Windows.Forms.ListBox();
            settingsBox = new System.Windows.Forms.GroupBox();
            SensLabel = new System.Windows.Forms.Label();
            IntensBar = new System.Windows.Forms.TrackBar();
            Button_Delete = new System.Windows.Forms.Button();
            Cam_Picture = new System.Windows.Forms.PictureBox();
            cameraBox.SuspendLayout();
            settingsBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(IntensBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Cam_Picture)).BeginInit();
            SuspendLayout();
            // 
            // cameraBox
            // 
            cameraBox.BackColor = System.Drawing.Color.Transparent;
            cameraBox.Controls.Add(Cam_ComboBox);
            cameraBox.Location = new System.Drawing.Point(0, 387);
            cameraBox.Name = "cameraBox";
            cameraBox.Size = new System.Drawing.Size(126, 46);
            cameraBox.TabIndex = 15;
            cameraBox.TabStop = false;
            cameraBox.Text = "Cameras";
            // 
            // Cam_ComboBox
            // 
            Cam_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Cam_ComboBox.FormattingEnabled = true;
            Cam_ComboBox.Location = new System.Drawing.Point(6, 19);
            Cam_ComboBox.Name = "Cam_ComboBox";
            Cam_ComboBox.Size = new System.Drawing.Size(114, 21);
            Cam_ComboBox.TabIndex = 2;
            Cam_ComboBox.SelectionChangeCommitted += new System.EventHandler(Cam_ComboBox_SelectedIndexChanged);
            // 
            // Areas_List
            // 
            Areas_List.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Areas_List.FormattingEnabled = true;
            Areas_List.Location = new System.Drawing.Point(8, 11);
            Areas_List.Name = "Areas_List";
            Areas_List.Size = new System.Drawing.Size(70, 28);
            Areas_List.TabIndex = 12;
            Areas_List.Visible = false;
            Areas_List.SelectedIndexChanged += new System.EventHandler(Areas_List_SelectedIndexChanged);
            // 
            // settingsBox
            // 
            settingsBox.BackColor = System.Drawing.Color.Transparent;
            settingsBox.Controls.Add(SensLabel);
            settingsBox.Controls.Add(IntensBar);
            settingsBox.Controls.Add(Button_Delete);
            settingsBox.Location = new System.Drawing.Point(132, 387);
            settingsBox.Name = "settingsBox";
            settingsBox.Size = new System.Drawing.Size(382, 46);
            settingsBox.TabIndex = 13;
            settingsBox.TabStop = false;
            settingsBox.Text = "Area Settings";
            // 
            // SensLabel
            // 
            SensLabel.AutoSize = true;
            SensLabel.Location = new System.Drawing.Point(193, 24);
            SensLabel.Name = "SensLabel";
            SensLabel.Size = new System.Drawing.Size(46, 13);
            SensLabel.TabIndex = 9;
            SensLabel.Text = "Intensity";
            // 
            // IntensBar
            // 
            IntensBar.AutoSize = false;
            IntensBar.BackColor = System.Drawing.Color.FromArgb(200, 205, 210);
            IntensBar.Cursor = Cursors.SizeWE;
            IntensBar.Location = new System.Drawing.Point(253, 10);
            IntensBar.Maximum = 100;
            IntensBar.Name = "IntensBar";
            IntensBar.Size = new System.Drawing.Size(123, 30);
            IntensBar.TabIndex = 5;
            IntensBar.TickFrequency = 10;
            IntensBar.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            IntensBar.Scroll += new System.EventHandler(this.IntensBar_Scroll);
            // 
            // Button_Delete
            // 
            Button_Delete.Location = new System.Drawing.Point(6, 20);
            Button_Delete.Name = "Button_Delete";
            Button_Delete.Size = new System.Drawing.Size(70, 21);
            Button_Delete.TabIndex = 8;
            Button_Delete.Text = "Delete";
            Button_Delete.UseVisualStyleBackColor = true;
            Button_Delete.Click += new System.EventHandler(Button_Delete_Click);
            // 
            // Cam_Picture
            // 
            Cam_Picture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Cam_Picture.Location = new System.Drawing.Point(2, 3);
            Cam_Picture.Name = "Cam_Picture";
            Cam_Picture.Size = new System.Drawing.Size(512, 380);
            Cam_Picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            Cam_Picture.TabIndex = 11;
            Cam_Picture.TabStop = false;
            Cam_Picture.MouseDown += new System.Windows.Forms.MouseEventHandler(Cam_Picture_MouseDown);
            Cam_Picture.MouseMove += new System.Windows.Forms.MouseEventHandler(Cam_Picture_MouseMove);
            Cam_Picture.MouseUp += new System.Windows.Forms.MouseEventHandler(Cam_Picture_MouseUp);
            // 
            // PrivacyAreas_Form
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(200, 205, 210);
            ClientSize = new System.Drawing.Size(514, 433);
            Controls.Add(cameraBox);
            Controls.Add(Areas_List);
            Controls.Add(settingsBox);
            Controls.Add(Cam_Picture);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            Name = "PrivacyAreas_Form";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Privacy Areas";
            FormClosed += new FormClosedEventHandler(PrivacyAreas_Form_FormClosed);
            Activated += new EventHandler(PrivacyAreas_Form_Activated);
            // Shown as well: a display without a window manager raises no Activated.
            Shown += new EventHandler(PrivacyAreas_Form_Activated);
            cameraBox.ResumeLayout(false);
            settingsBox.ResumeLayout(false);
            settingsBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(IntensBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Cam_Picture)).EndInit();
            ResumeLayout(false);
        }
        public PrivacyAreas_Form()
        {
            // Must come first, because setFormLanguage and InitData write to the controls it
            // creates.
            InitializeComponent();
            setFormLanguage();
            InitData();
            // Set after InitData; the camera handler passes it to getFrame.
            refreshInterval_ = Paint_Thread_PERIOD;

            Main_Parent.setFormStyle(this);
        }
        public void InitData()
        {
            // When there are cameras, this rebuilds every camera's area data from the database and
            // refills the camera list with their titles, replacing what was in memory.
            LoadDataStructures();
            if (Cam_ComboBox.Items.Count > 0)
            {
                Cam_ComboBox.SelectedIndex = 0;
            }
            // The first area of the group becomes the current one.
            cArea = 0;
        }
        public void setFormLanguage()
        {
            if (Language.isRightToLeft(Main_Parent.Main_Language.CurrentLanguage))
            {
                this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            }
            else
            {
                this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            }

            // The strings are looked up by the form's Name, so renaming the form changes which
            // strings load.
            System.Collections.ArrayList FormStrings = Language.loadFormStrings(this.Name, Main_Parent.Main_Language.CurrentLanguage);
            this.Text = FormStrings[(int)StringIndices.Privacy_Areas].ToString();
            cameraBox.Text = FormStrings[(int)StringIndices.Cameras].ToString();
            settingsBox.Text = FormStrings[(int)StringIndices.Area_Settings].ToString();
            Button_Delete.Text = FormStrings[(int)StringIndices.Delete].ToString();
            SensLabel.Text = FormStrings[(int)StringIndices.Sensitivity].ToString();
        }
        /// <summary>
        /// Turns one raw frame into a fresh DestBitMap with a Graphics on it for drawing. CamPaint
        /// is its caller in this form and runs it on the form's thread.
        /// </summary>
        public void UpdateCam(Services.ImageBuffer imageBuffer)
        {
            if (!BMPLocked)
            {
                BMPLocked = true;
                // The previous frame's graphics and bitmap are released: CamPaint, on the form's
                // thread, gives the picture box the new one before it paints again.
                if (LocGraph != null) LocGraph.Dispose();
                if (DestBitMap != null) DestBitMap.Dispose();
                // Allocates a new bitmap for every frame, written through a 24-bit view. The copy
                // writes Width * Height * 3 bytes, e.g. 640 * 480 * 3 = 921600. Without a buffer,
                // the bitmap is left as allocated. (32-bit: libgdiplus paints no 24-bit image in a
                // PictureBox.)
                DestBitMap = new System.Drawing.Bitmap(imageBuffer.Width, imageBuffer.Height,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                rect = new System.Drawing.Rectangle(0, 0, DestBitMap.Width, DestBitMap.Height);
                // Asks for a 24-bit view of the 32-bit bitmap, so the three bytes per pixel from
                // the buffer are written in that layout and converted into the bitmap on
                // UnlockBits. The copy writes the rows back to back from Scan0.
                bmpData = DestBitMap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly,
                                                        System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                if (imageBuffer.Buffer != null)
                {
                    IntPtr ptr = bmpData.Scan0;
                    int bytes = imageBuffer.Width * imageBuffer.Height * 3;
                    System.Runtime.InteropServices.Marshal.Copy(imageBuffer.Buffer, 0, ptr, bytes);
                }
                // UnlockBits comes before Graphics.FromImage, and BMPLocked is cleared only after
                // LocGraph exists, so drawing always starts on an unlocked bitmap.
                DestBitMap.UnlockBits(bmpData);
                LocGraph = Graphics.FromImage(DestBitMap);
                BMPLocked = false;
            }
        }

        /// <summary>
        /// Runs when the user commits a camera choice. The frame is fetched first so that
        /// imageBuffer_ carries the camera's size, which the mouse handlers use to map picture-box
        /// points to image pixels. If the first group has areas, cGrp and cArea reset to the first
        /// of them. UpdateGroupList then rebuilds Areas_List and re-sends the driver masks.
        /// </summary>
        private void Cam_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            cCam = Cam_ComboBox.SelectedIndex;
            if ((cCam > -1) && (cCam < Main_Parent.MaxCamerasFun))
            {
                Main_Parent.Cameras[cCam].getFrame(ref imageBuffer_, ref timeStamp_, refreshInterval_,0);
                CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
                if (AreaCams.AreaGroups.Count > 0)
                {
                    cGrp = 0;
                    CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
                    if (Group.Area.Count > 0)
                    {
                        cArea = 0;
                        CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[cArea];
                        UpdateAreasList();
                    }
                }
            }
            UpdateGroupList();
        }
        /// <summary>
        /// Maps the press from picture-box to image pixels: e.X = 256 in the 512-pixel box on a
        /// 640-pixel image gives 640 * 256 / 512 = 320. A press on a handle of the selected area
        /// starts a move or resize of that area. A press anywhere else starts a new rectangle at
        /// that point.
        /// </summary>
        private void Cam_Picture_MouseDown(object sender, MouseEventArgs e)
        {
            int ImgWidth = imageBuffer_.Width;
            int ImgHeight = imageBuffer_.Height;
            int X = (ImgWidth * e.X) / Cam_Picture.Width;
            int Y = (ImgHeight * e.Y) / Cam_Picture.Height;

            // Only the lower bound is clamped here; Cam_Picture_MouseUp clamps both ends against
            // the image size.
            if (X < 0) X = 0;
            if (Y < 0) Y = 0;

            int AreaIndex;
            AreaIndex = CheckCornerArea(X, Y);

            if (AreaIndex > -1)
            {
                RectAvail = true;
                // Keeps the list on the area being dragged; CheckCornerArea has already loaded its
                // corners into StartX through EndY.
                Areas_List.SelectedIndex = AreaIndex;
            }
            else
            {
                // A new area takes the index after the last listed one, so SaveArea appends it on
                // release.
                cArea = Areas_List.Items.Count;
                StartX = X;
                StartY = Y;
                RectAvail = true;
            }
        }
        /// <summary>
        /// Draws the current camera's stored areas onto LocGraph, each filled and outlined by
        /// drawRect and labelled with its intensity. The loop bound of 1 limits the drawing to the
        /// first group.
        /// </summary>
        private void DrawAreas()
        {
            if ((cCam > -1) && (cCam < Main_Parent.MaxCamerasFun))
            {
                CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
                if (AreaCams.AreaGroups.Count > 0)
                {
                    for (int iGroup = 0; iGroup < 1; iGroup++)
                    {
                        CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[iGroup];
                        PointF PointLabel = new PointF(0.0F, 0.0F);
                        FontFamily myfontfamily = new FontFamily("Arial");
                        // Font size, like the handle size, scales with camera width against 320
                        // pixels: a 640-pixel camera gives a 20-pixel font.
                        int FontSize = 10 * Main_Parent.Cameras[cCam].Width / 320;
                        Font myfont = new Font(myfontfamily, FontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                        Brush mybrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
                        Pen mypen = new Pen(mybrush);
                        if (Group.Area != null)
                        {
                            for (int iArea = 0; iArea < Group.Area.Count; iArea++)
                            {
                                CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[iArea];

                                // These locals hide the fields of the same names, so drawing
                                // stored areas leaves the drag rectangle in the fields untouched
                                // for CamPaint.
                                int sx = Area.x1;
                                int sy = Area.y1;
                                int ex = Area.x2;
                                int ey = Area.y2;
                                int sn = Area.smin;

                                drawRect(sx, sy, ex - sx, ey - sy, iGroup == cGrp , iArea == cArea, (iArea == cArea));

                                // Write description
                                PointF t = new PointF(sx, ey - FontSize);
                                // The label sits at the area's left edge, one font height above
                                // its lower edge, and reads as the intensity followed by a percent
                                // sign.
                                LocGraph.DrawString("" + sn + "%", myfont, mybrush, t);
                            }
                        }
                        // The font, brush and pen are created for each group and released here
                        // after its areas are drawn.
                        myfont.Dispose();
                        myfontfamily.Dispose();
                        mybrush.Dispose();
                        mypen.Dispose();
                    }
                }
            }
        }
        private void DeleteArea(int iArea)
        {
            CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
            CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
            Group.Area.RemoveAt(iArea);
        }
        /// <summary>
        /// Stores one area, given as an AreaString percent description, at index iArea of group
        /// cGrp of the current camera, converting the percentages back to pixels. A missing group
        /// or area slot is created. iArea may be at most the current area count, because only one
        /// area is appended before Group.Area[iArea] is read. Each level is written back into its
        /// container and finally into CamAreaPriv.
        /// </summary>
        private void SaveArea(int iArea, string AreaDesc)
        {
            CaptureCamera.AreaCamsStruct AreaCams = new CaptureCamera.AreaCamsStruct(); ;
            CaptureCamera.AreaGroupStruct Group = new CaptureCamera.AreaGroupStruct();
            AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;

            Group = new CaptureCamera.AreaGroupStruct();
            // A missing group is added once with a new area list. With cGrp at 0, this happens for
            // a camera's first area.
            if (AreaCams.AreaGroups.Count < cGrp + 1)
            {
                AreaCams.AreaGroups.Add(Group);

                Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
                Group.Area = new System.Collections.ArrayList();
            }
            else
            {
                Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
            }

            CaptureCamera.AreaSensStruct Area = new CaptureCamera.AreaSensStruct();
            if (Group.Area.Count < iArea + 1)
            {
                Group.Area.Add(Area);
            }

            Area = (CaptureCamera.AreaSensStruct)Group.Area[iArea];

            int ImgWidth = Main_Parent.Cameras[cCam].Width;
            int ImgHeight = Main_Parent.Cameras[cCam].Height;
            // Percent to pixels with integer division: 25 on a 640-pixel width gives 25 * 640 /
            // 100 = 160. Because the value passes through percent, a drag ending at x = 161 is
            // stored as 160, since 161 * 100 / 640 = 25.
            Area.x1 = getAreaX1(AreaDesc) * ImgWidth / 100;
            Area.y1 = getAreaY1(AreaDesc) * ImgHeight / 100;
            Area.x2 = getAreaX2(AreaDesc) * ImgWidth / 100;
            Area.y2 = getAreaY2(AreaDesc) * ImgHeight / 100;
            Area.smin = getAreaSn(AreaDesc);
            Area.wayflag = 0;
            Group.Area[iArea] = Area;

            AreaCams.AreaGroups[cGrp] = Group;
            Main_Parent.Cameras[cCam].CamAreaPriv = AreaCams;
        }
        /// <summary>
        /// Removes area iArea from both the current group and Areas_List, and moves the selection
        /// to the area before it when there is one. It then rebuilds the list, which also re-sends
        /// the driver masks. iArea must be a valid index in both.
        /// </summary>
        private void DelArea(int iArea)
        {
            CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
            CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];

            Group.Area.RemoveAt(iArea);
            
            AreaCams.AreaGroups[cGrp] = Group;
            Main_Parent.Cameras[cCam].CamAreaPriv = AreaCams;
            Areas_List.Items.RemoveAt(iArea);
            if(iArea > 0) Areas_List.SelectedIndex = iArea - 1;
            UpdateAreasList();
        }
        /// <summary>
        /// Rebuilds Areas_List from the current group, turning pixels into percentages: x1 = 160 on
        /// a 640-pixel camera gives 160 * 100 / 640 = 25. It ends with UpdatePrivacyAreas, so every
        /// path that refreshes the list also re-sends the masks of all cameras.
        /// </summary>
        private void UpdateAreasList()
        {
            Areas_List.Items.Clear();
            if ((cCam > -1) && (cCam < Main_Parent.MaxCamerasFun))
            {
                CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
                if ((cGrp > -1) && (cGrp < AreaCams.AreaGroups.Count))
                {
                    CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
                    if (Group.Area != null)
                    {
                        for (int iArea = 0; iArea < Group.Area.Count; iArea++)
                        {
                            CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[iArea];

                            int ImgWidth = Main_Parent.Cameras[cCam].Width;
                            int ImgHeight = Main_Parent.Cameras[cCam].Height;
                            int x1 = Area.x1 * 100 / ImgWidth;
                            int y1 = Area.y1 * 100 / ImgHeight;
                            int x2 = Area.x2 * 100 / ImgWidth;
                            int y2 = Area.y2 * 100 / ImgHeight;

                            int sn = Area.smin;

                            string AreaDesc = AreaString(x1, y1, x2, y2, sn);
                            Areas_List.Items.Add(AreaDesc);
                        }
                    }
                }
            }
            UpdatePrivacyAreas();
        }
        /// <summary>
        /// Returns the index of the first area in the current group whose interior strictly
        /// contains the point, or -1; a point on an edge does not count. It walks as many areas as
        /// Areas_List holds, so the list and the group must have the same count.
        /// </summary>
        private int SelectArea(int MainX, int MainY)
        {
            CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
            if (cGrp >= AreaCams.AreaGroups.Count)
            {
                return -1;
            }
            CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
            for (int AreaIndex = 0; AreaIndex < Areas_List.Items.Count; AreaIndex++)
            {
                CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[AreaIndex];
                if (((MainX > Area.x1) && (MainY > Area.y1)) && ((MainX < Area.x2) && (MainY < Area.y2)))
                {
                    return AreaIndex;
                }
            }
            return -1;
        }
        /// <summary>
        /// Tests the press against the handles of the current area only. The top-left zone runs
        /// from 2 pixels outside the corner to Offset pixels inside it: with x1 = 100 on a
        /// 640-pixel camera (Offset = 10), X from 99 to 109 qualifies. The bottom-right zone
        /// mirrors this. On a hit it returns the index with RectMove or RectModify set, and
        /// otherwise it returns -1 with both flags false.
        /// </summary>
        private int CheckCornerArea(int MainX, int MainY)
        {
            RectModify = false;
            RectMove = false;
            CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
            if ((cGrp > -1) && (cGrp < AreaCams.AreaGroups.Count))
            {
                CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
                for (int AreaIndex = 0; AreaIndex < Areas_List.Items.Count; AreaIndex++)
                {
                    if ((AreaIndex == cArea))
                    {
                        CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[AreaIndex];

                        int Offset = 5 * Main_Parent.Cameras[cCam].Width / 320;

                        bool CornerHorzLeft = (MainX > Area.x1 - 2) && (MainX < Area.x1 + Offset);
                        bool CornerVertLeft = (MainY > Area.y1 - 2) && (MainY < Area.y1 + Offset);
                        bool CornerHorzRight = (MainX < Area.x2 + 2) && (MainX > Area.x2 - Offset);
                        bool CornerVertRight = (MainY < Area.y2 + 2) && (MainY > Area.y2 - Offset);

                        // Loaded before the handle test, so a hit leaves the drag rectangle equal
                        // to the area; on a miss, MouseDown overwrites StartX and StartY.
                        StartX = Area.x1;
                        StartY = Area.y1;
                        EndX = Area.x2;
                        EndY = Area.y2;

                        // The top-left test runs first, so on an area small enough for both zones
                        // to overlap, a press in the overlap moves the area rather than resizing
                        // it.
                        if (CornerVertLeft && CornerHorzLeft)
                        {
                            RectMove = true;
                            return AreaIndex;
                        }

                        if (CornerVertRight && CornerHorzRight)
                        {
                            RectModify = true;
                            return AreaIndex;
                        }
                    }
                }
            }

            return -1;
        }
        /// <summary>
        /// Finishes a drag. The MouseMove call first brings EndX and EndY, and for a move or resize
        /// the stored area, up to the release point. The rectangle is then normalized and clamped
        /// to the image.
        /// </summary>
        private void Cam_Picture_MouseUp(object sender, MouseEventArgs e)
        {
            // Any release counts as an edit for the restart on close, including a plain click.
            ToBeRestart = true;
            Cam_Picture_MouseMove(sender, e);
            RectAvail = false;

            sx = Math.Min(StartX, EndX);
            ex = Math.Max(StartX, EndX);
            sy = Math.Min(StartY, EndY);
            ey = Math.Max(StartY, EndY);

            if (sx < 0) sx = 0;
            if (sy < 0) sy = 0;
            if (ex < 0) ex = 0;
            if (ey < 0) ey = 0;
            int ImgWidth = imageBuffer_.Width; int ImgHeight = imageBuffer_.Height;
            if (sx > ImgWidth) sx = ImgWidth;
            if (sy > ImgHeight) sy = ImgHeight;
            if (ex > ImgWidth) ex = ImgWidth;
            if (ey > ImgHeight) ey = ImgHeight;

            // Unless the drag is a resize, a release that leaves the rectangle under 10 pixels in
            // either direction is treated as a click: the area whose interior holds the release
            // point becomes the current one.
            if ((!RectModify) && ((ex - sx < 10) || (ey - sy < 10)))
            {
                int AreaIndex;
                AreaIndex = SelectArea(EndX, EndY);
                
                if (AreaIndex > -1)
                {                    
                    cArea = AreaIndex;
                    Areas_List.SelectedIndex = AreaIndex;
                }
            }
            else
            {
                // A resize that ends too small is widened to 10 pixels, growing backwards when
                // there is room. For example, sx = 50 and ex = 55 gives sx = 40, while sx = 4 and
                // ex = 9 gives ex = 19.
                if (ex - sx < 10)
                {
                    if (sx > 10)
                        sx -= 10;
                    else
                        ex += 10;
                }
                if (ey - sy < 10)
                {
                    if (sy > 10)
                        sy -= 10;
                    else
                        ey += 10;
                }

                int ImgWidth2 = Main_Parent.Cameras[cCam].Width;
                int ImgHeight2 = Main_Parent.Cameras[cCam].Height;
                // Pixels to percent for AreaString. SaveArea converts them back, so the stored
                // rectangle snaps to whole-percent steps.
                int x1 = sx * 100 / ImgWidth2;
                int y1 = sy * 100 / ImgHeight2;
                int x2 = ex * 100 / ImgWidth2;
                int y2 = ey * 100 / ImgHeight2;

                int sn = IntensBar.Value;

                string AreaDesc = AreaString(x1, y1, x2, y2, sn);
                SaveArea(cArea, AreaDesc);
                // A new area is appended to the list and selected; a moved or resized one has its
                // text replaced. UpdateAreasList then rebuilds the list either way.
                if ((!RectModify) && (!RectMove))
                {
                    Areas_List.Items.Add(AreaDesc);
                    Areas_List.SelectedIndex = Areas_List.Items.Count - 1;
                }
                else
                {
                    Areas_List.Items[cArea] = AreaDesc;
                }
                UpdateAreasList();
            }
            RectModify = false;
            RectMove = false;
        }
        /// <summary>
        /// While the button is held, this tracks the pointer. A move shifts the rectangle and keeps
        /// its size; otherwise the pointer becomes the far corner. A move or resize is saved into
        /// the area on every event. Each event repaints at once instead of waiting for the paint
        /// thread.
        /// </summary>
        private void Cam_Picture_MouseMove(object sender, MouseEventArgs e)
        {
            if (RectAvail)
            {
                int ImgWidth = imageBuffer_.Width;
                int ImgHeight = imageBuffer_.Height;
                int X = ImgWidth * e.X / Cam_Picture.Width;
                int Y = ImgHeight * e.Y / Cam_Picture.Height;
                if (X < 0) X = 0;
                if (Y < 0) Y = 0;

                if (RectMove)
                {
                    // Size before the shift: with StartX = 100 and EndX = 200, a pointer at 150
                    // gives StartX = 150 and EndX = 250.
                    int WidthX = EndX - StartX;
                    int WidthY = EndY - StartY;
                    StartX = X;
                    StartY = Y;
                    EndX = StartX + WidthX;
                    EndY = StartY + WidthY;
                }
                else
                {
                    EndX = X;
                    EndY = Y;
                }

                sx = Math.Min(StartX, EndX);
                ex = Math.Max(StartX, EndX);
                sy = Math.Min(StartY, EndY);
                ey = Math.Max(StartY, EndY);

                if (RectModify || RectMove)
                {
                    CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
                    if ((cGrp > -1) && (cGrp < AreaCams.AreaGroups.Count))
                    {
                        CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
                        if ((cArea > -1) && (cArea < Group.Area.Count))
                        {
                            CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[cArea];
                            int sn = IntensBar.Value;

                            int ImgWidth2 = Main_Parent.Cameras[cCam].Width;
                            int ImgHeight2 = Main_Parent.Cameras[cCam].Height;
                            int x1 = sx * 100 / ImgWidth2;
                            int y1 = sy * 100 / ImgHeight2;
                            int x2 = ex * 100 / ImgWidth2;
                            int y2 = ey * 100 / ImgHeight2;
                            int tn = IntensBar.Value;

                            string AreaDesc = AreaString(x1, y1, x2, y2, tn);
                            Areas_List.Items[cArea] = AreaDesc;
                            SaveArea(cArea, AreaDesc);
                        }
                    }
                }
               
                // Skipped once the paint thread has been told to exit, so no paint starts while
                // the form shuts down.
                if (!Paint_Thread_Exit) CamPaint();
            }
        }
        /// <summary>
        /// Fills a rectangle with a translucent colour and outlines it. The selected area of the
        /// selected group gets an orange fill and an opaque white border; all others get a grey
        /// fill and a half-transparent border. With corners set, it adds the handles that
        /// CheckCornerArea tests: a small square at the top-left for moving and a diagonal across
        /// the bottom-right for resizing, each Offset pixels in size.
        /// </summary>
        private void drawRect(int x1, int y1, int wx, int wy, bool GrpSelected, bool selected, bool corners)
        {
            Brush brush;
            Brush brush0 = new SolidBrush(Color.FromArgb(40, 100, 100, 100));            
            Brush brush1 = new SolidBrush(Color.FromArgb(40, 255, 200, 0));
            Brush brush2 = new SolidBrush(Color.FromArgb(40, 100, 100, 100));         
            Brush brush3 = new SolidBrush(Color.FromArgb(255, 255, 255, 255));
            Pen mypen = new Pen(brush3);
            if (GrpSelected == false)
                brush = brush2;
            else if (selected == false)
                brush = brush0;
            else
                brush = brush1;
            LocGraph.FillRectangle(brush, x1, y1, wx, wy);
            int Offset = 5 * Main_Parent.Cameras[cCam].Width / 320;
            if (selected && (GrpSelected != false))
            {
                // Selected Border
                LocGraph.DrawRectangle(mypen, x1, y1, wx, wy);
                if (corners)
                {
                    LocGraph.DrawLine(mypen, x1 + Offset, y1, x1 + Offset, y1 + Offset);
                    LocGraph.DrawLine(mypen, x1, y1 + Offset, x1 + Offset, y1 + Offset);
                    LocGraph.DrawLine(mypen, (x1 + wx) - Offset, y1 + wy, x1 + wx, (y1 + wy) - Offset);
                }
            }
            else
            {
                // The original brush and pen are disposed before being replaced, because the
                // Dispose calls at the end reach only the replacements.
                brush3.Dispose();
                mypen.Dispose();
                brush3 = new SolidBrush(Color.FromArgb(128, 255, 255, 255));
                mypen = new Pen(brush3);
                LocGraph.DrawRectangle(mypen, x1, y1, wx, wy);
            }
            brush0.Dispose();
            brush1.Dispose();
            brush2.Dispose();
            brush3.Dispose();
            mypen.Dispose();
        }
        /// <summary>
        /// Deletes the current area. If that leaves the group empty, the next group, when there is
        /// one, is copied over it; the loop bound of 1 restricts this to group 0. The button is
        /// disabled while this runs, and Refresh repaints the form.
        /// </summary>
        private void Button_Delete_Click(object sender, System.EventArgs e)
        {
            Button_Delete.Enabled = false;
            if ((cCam > -1) && (cCam < Main_Parent.MaxCamerasFun))
            {
                CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
                if ((cArea > -1) && (cArea < Areas_List.Items.Count))
                {
                    ToBeRestart = true;
                    DelArea(cArea);
                    if ((cGrp > -1) && (cGrp < AreaCams.AreaGroups.Count))
                    {
                        if (((CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp]).Area.Count == 0)
                        {
                            for (int AreaGroup = cGrp; AreaGroup < 1; AreaGroup++)
                            {
                                if ((AreaGroup + 1) < AreaCams.AreaGroups.Count)
                                {
                                    AreaCams.AreaGroups[AreaGroup] = AreaCams.AreaGroups[AreaGroup + 1];
                                }
                            }
                            UpdateGroupList();
                        }
                    }
                }
            }
            Button_Delete.Enabled = true;
            Refresh();
        }
        /// <summary>
        /// Keeps cArea in step with the list and shows the area's intensity on IntensBar. smin must
        /// lie in the bar's 0 to 100 range, because TrackBar.Value rejects other values. The camera
        /// must already have group cGrp.
        /// </summary>
        private void Areas_List_SelectedIndexChanged(object sender, EventArgs e)
        {
            cArea = Areas_List.SelectedIndex;

            CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
            CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
            if ((cArea > -1) && (cArea < Group.Area.Count))
            {
                CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[cArea];
                IntensBar.Value = Area.smin;
            }
        }
        /// <summary>
        /// Its effect is the closing UpdateAreasList call, which rebuilds the list and re-sends the
        /// masks.
        /// </summary>
        public void UpdateGroupList()
        {
            if ((cCam > -1) && (cCam < Main_Parent.MaxCamerasFun))
            {
                CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
                if ((cGrp > -1) && (cGrp < AreaCams.AreaGroups.Count))
                {
                    CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
                }
            }
            UpdateAreasList();
        }
        /// <summary>
        /// Writes the areas of all cameras in one database transaction: the camera count first,
        /// then SaveData for each camera.
        /// </summary>
        public void SaveDataStructures()
        {
            DataBase.BeginTrans();
            DataBase.setParameter("Privacy_Areas", "Cam_MaxCams", "" + Main_Parent.MaxCamerasFun);
            for (int iCam = 0; iCam < Main_Parent.MaxCamerasFun; iCam++)
            {
                SaveData(iCam);
            }
            DataBase.EndTrans();
        }
        /// <summary>
        /// Writes one camera's areas under keys built from their indices. Cam_&lt;c&gt;_MaxGroups
        /// holds the group count, Cam_&lt;c&gt;_Grp_&lt;g&gt;_Pars the area count and Ordered value
        /// joined by an underscore, and Cam_&lt;c&gt;_Grp_&lt;g&gt;_Area_&lt;a&gt; one AreaString
        /// in percent. LoadDataStructures reads the same keys, so key names and formats must change
        /// together.
        /// </summary>
        public void SaveData(int iCam)
        {
            CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[iCam].CamAreaPriv;
            DataBase.setParameter("Privacy_Areas", "Cam_" + iCam + "_MaxGroups", "" + AreaCams.AreaGroups.Count);
            for (int iGroup = 0; iGroup < AreaCams.AreaGroups.Count; iGroup++)
            {
                CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[iGroup];
                if (Group.Area != null)
                {
                    // getGroupAreas reads offset 0 and getGroupOrd reads offset 5, which fit two
                    // four-character fields around the underscore.
                    DataBase.setParameter("Privacy_Areas", "Cam_" + iCam + "_Grp_" + iGroup + "_Pars", Sent_Main.MyFormatString("0000", Group.Area.Count.ToString()) + "_" + Sent_Main.MyFormatString("0000", Group.Ordered.ToString()));
                    for (int iArea = 0; iArea < Group.Area.Count; iArea++)
                    {
                        CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[iArea];

                        string tag = "Cam_" + iCam + "_Grp_" + iGroup + "_Area_" + iArea;

                        int ImgWidth = Main_Parent.Cameras[iCam].Width;
                        int ImgHeight = Main_Parent.Cameras[iCam].Height;
                        int x1 = Area.x1 * 100 / ImgWidth;
                        int y1 = Area.y1 * 100 / ImgHeight;
                        int x2 = Area.x2 * 100 / ImgWidth;
                        int y2 = Area.y2 * 100 / ImgHeight;
                        int sn = Area.smin;
                        string SavedString = AreaString(x1, y1, x2, y2, sn);
                        DataBase.setParameter("Privacy_Areas", tag, SavedString);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds every camera's CamAreaPriv from the Privacy_Areas table, converting stored
        /// percentages to pixels with each camera's size, and refills the camera list with titles.
        /// The "0" prefix turns missing counts into 0: "" gives "0" and "3" gives "03", and
        /// int.Parse reads both.
        /// </summary>
        public void LoadDataStructures()
        {
            string TotalCams = "0";
            try
            {
                // This read also probes for the table. If it throws, the table is created with
                // name and value text columns, and loading goes on with nothing stored. The camera
                // loop takes its count from MaxCamerasFun, not from this value.
                TotalCams = "0" + DataBase.getParameter("Privacy_Areas", "Cam_MaxCams");
            }
            catch
            {
                string[] NameStrings = new string[2];
                string[] TypeStrings = new string[2];
                NameStrings[0] = "[name]";
                NameStrings[1] = "[value]";

                TypeStrings[0] = "text";
                TypeStrings[1] = "text";

                DataBase.CreateTable("Privacy_Areas", NameStrings, TypeStrings,false);
                TotalCams = "0";
            }
            int iMaxCams = Main_Parent.MaxCamerasFun;
            if (iMaxCams > 0)
            {
                Cam_ComboBox.Items.Clear();
                for (int iCam = 0; iCam < iMaxCams; iCam++)
                {
                    int ImgWidth = Main_Parent.Cameras[iCam].Width;
                    int ImgHeight = Main_Parent.Cameras[iCam].Height;
                    Cam_ComboBox.Items.Add(Main_Parent.Cameras[iCam].Title);
                    CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[iCam].CamAreaPriv;
                    TotalCams = "0" + DataBase.getParameter("Privacy_Areas", "Cam_" + iCam + "_MaxGroups");
                    int iMaxGroups = int.Parse(TotalCams);
                    AreaCams.AreaGroups = new System.Collections.ArrayList();
                    for (int iGroup = 0; iGroup < iMaxGroups; iGroup++)
                    {
                        AreaCams.AreaGroups.Add(new CaptureCamera.AreaGroupStruct());
                        CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[iGroup];
                        // A space is appended before parsing. getGroupAreas and getGroupOrd return
                        // 0 for a string too short for their field.
                        TotalCams = DataBase.getParameter("Privacy_Areas", "Cam_" + iCam + "_Grp_" + iGroup + "_Pars") + " ";
                        int iMaxAreas = getGroupAreas(TotalCams);
                        Group.Ordered = getGroupOrd(TotalCams);
                        Group.Area = new System.Collections.ArrayList();
                        for (int iArea = 0; iArea < iMaxAreas; iArea++)
                        {
                            Group.Area.Add(new CaptureCamera.AreaSensStruct());
                            CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[iArea];
                            string tag = "Cam_" + iCam + "_Grp_" + iGroup + "_Area_" + iArea;
                            TotalCams = DataBase.getParameter("Privacy_Areas", tag);

                            // Percent to pixels with each camera's own size; an area string too
                            // short for a field yields 0 for that field.
                            Area.x1 = getAreaX1(TotalCams) * ImgWidth / 100;
                            Area.y1 = getAreaY1(TotalCams) * ImgHeight / 100;
                            Area.x2 = getAreaX2(TotalCams) * ImgWidth / 100;
                            Area.y2 = getAreaY2(TotalCams) * ImgHeight / 100;
                            Area.smin = getAreaSn(TotalCams);
                            Area.wayflag = 0;
                            Group.Area[iArea] = Area;
                        }
                        AreaCams.AreaGroups[iGroup] = Group;
                    }
                    Main_Parent.Cameras[iCam].CamAreaPriv = AreaCams;
                }
                UpdateGroupList();
            }
        }        
        /// <summary>
        /// Sends all cameras' areas to the capture driver. Each camera's masks are removed, and
        /// then every area of every group is re-added as a fraction of the frame: x1 = 160 and x2 =
        /// 480 on a 640-pixel camera give AreaX 0.25 and AreaWidth 0.5. The intensity is passed as
        /// smin + 1.
        /// </summary>
        public void UpdatePrivacyAreas()
        {            
            for(int iCam=0; iCam < Main_Parent.MaxCamerasFun; iCam++)
            {
                CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[iCam].CamAreaPriv;
                CaptureCards.RemovePrivacyMasks(iCam);
                for (int iGroup = 0; iGroup < AreaCams.AreaGroups.Count; iGroup++)
                {
                    CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[iGroup];
                    if (Group.Area != null)
                    {
                        for (int iArea = 0; iArea < Group.Area.Count; iArea++)
                        {
                            CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[iArea];                            
                            
                            int DevWidth = Main_Parent.Cameras[iCam].Width;
                            int DevHeight = Main_Parent.Cameras[iCam].Height;

                            float AreaX = (float) Area.x1/DevWidth;
                            float AreaY = (float) Area.y1/DevHeight;
                            float AreaWidth = (float)(Area.x2-Area.x1) / DevWidth;
                            float AreaHeight = (float)(Area.y2 - Area.y1) / DevHeight;                            

                            CaptureCards.AddPrivacyMask(iCam, AreaX, AreaY, AreaWidth, AreaHeight, Area.smin+1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns to group 0, then rebuilds Areas_List and the driver masks for it.
        /// </summary>
        private void Grp_ComboBox_SelectionCommited(object sender, EventArgs e)
        {
            cGrp = 0;
            Areas_List.Items.Clear();
            if ((cCam > -1) && (cCam < Main_Parent.MaxCamerasFun))
            {
                CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
                if ((cGrp > -1) && (cGrp < AreaCams.AreaGroups.Count))
                {
                    CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
                    if (Areas_List.Items.Count > 0) Areas_List.SelectedIndex = 0;
                }
            }
            UpdateAreasList();
        }

        /// <summary>
        /// Writes the slider value as the current area's intensity and rebuilds the list, which
        /// re-sends the masks. If cGrp has no group or cArea has no area, nothing changes.
        /// </summary>
        private void IntensBar_Scroll(object sender, EventArgs e)
        {
            CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
            CaptureCamera.AreaGroupStruct Group = (cGrp < AreaCams.AreaGroups.Count) ? (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp] : new CaptureCamera.AreaGroupStruct();
            if ((Group.Area != null) && (cArea > -1) && (cArea < Group.Area.Count))
            {
                ToBeRestart = true;
                CaptureCamera.AreaSensStruct Area = (CaptureCamera.AreaSensStruct)Group.Area[cArea];
                Area.smin = IntensBar.Value;
                Group.Area[cArea] = Area;
                AreaCams.AreaGroups[cGrp] = Group;
                Main_Parent.Cameras[cCam].CamAreaPriv = AreaCams;
                UpdateAreasList();
            }
        }

        /// <summary>
        /// Writes the current group back into the camera unchanged.
        /// </summary>
        private void OrderedFlag_CheckedChanged(object sender, EventArgs e)
        {
            if ((cCam > -1) && (cCam < Main_Parent.MaxCamerasFun))
            {
                CaptureCamera.AreaCamsStruct AreaCams = Main_Parent.Cameras[cCam].CamAreaPriv;
                if ((cGrp > -1) && (cGrp < AreaCams.AreaGroups.Count))
                {
                    CaptureCamera.AreaGroupStruct Group = (CaptureCamera.AreaGroupStruct)AreaCams.AreaGroups[cGrp];
                    
                    AreaCams.AreaGroups[cGrp] = Group;
                    Main_Parent.Cameras[cCam].CamAreaPriv = AreaCams;
                }
            }
        }
        /// <summary>
        /// Each reader takes one four-character field of an AreaString description: x1 at 0, y1 at
        /// 5, x2 at 12, y2 at 17 and intensity at 24. These offsets match four-character fields
        /// joined by "," and " - " (4 + 1 = 5, 9 + 3 = 12, 16 + 1 = 17, 21 + 3 = 24). A string too
        /// short for the field gives 0, and non-digits make int.Parse throw FormatException.
        /// </summary>
        public int getAreaX1(string inString)
        {
            if (inString.Length >= 4)
                return int.Parse("0" + inString.Substring(0, 4));
            else
                return 0;
        }
        public int getAreaY1(string inString)
        {
            if (inString.Length >= 9)
                return int.Parse("0" + inString.Substring(5, 4));
            else
                return 0;
        }
        public int getAreaX2(string inString)
        {
            if (inString.Length >= 16)
                return int.Parse("0" + inString.Substring(12, 4));
            else
                return 0;
        }
        public int getAreaY2(string inString)
        {
            if (inString.Length >= 21)
                return int.Parse("0" + inString.Substring(17, 4));
            else
                return 0;
        }
        public int getAreaSn(string inString)
        {
            if (inString.Length >= 28)
                return int.Parse("0" + inString.Substring(24, 4));
            else
                return 0;
        }
        /// <summary>
        /// These read the group parameter string: the area count at offset 0 and the Ordered value
        /// at offset 5.
        /// </summary>
        public int getGroupAreas(string inString)
        {
            if (inString.Length >= 4)
                return int.Parse("0" + inString.Substring(0, 4));
            else
                return 0;
        }
        public int getGroupOrd(string inString)
        {
            if (inString.Length >= 9)
                return int.Parse("0" + inString.Substring(5, 4));
            else
                return 0;
        }
        /// <summary>
        /// Builds the description that the readers above parse. Their offsets hold only when
        /// Sent_Main.MyFormatString makes each value exactly four characters long.
        /// </summary>
        public string AreaString(int x1, int y1, int x2, int y2, int sn)
        {
            return Sent_Main.MyFormatString("0000", x1.ToString()) +
                "," + Sent_Main.MyFormatString("0000", y1.ToString()) +
                    " - " + Sent_Main.MyFormatString("0000", x2.ToString()) +
                        "," + Sent_Main.MyFormatString("0000", y2.ToString()) +
                            " - " + Sent_Main.MyFormatString("0000", sn.ToString());
        }
        /// <summary>
        /// Starts the paint loop at below-normal priority unless the flag shows a loop running,
        /// then registers with Sent_Main's thread list. The loop refreshes the returned ID, and
        /// Paint_Thread_Stop removes it.
        /// </summary>
        public void Paint_Thread_Start()
        {
            if (Paint_Thread_Alive) return;
            Paint_Thread = new Thread(new ThreadStart(Paint_Thread_Tick));
            Paint_Thread.Name = "Priv_Masks_Paint_Thread";
            Paint_Thread.Priority = ThreadPriority.BelowNormal;
            Paint_Thread.Start();
            AliveTimeID = Sent_Main.registerToListThread();
        }
        /// <summary>
        /// Asks the loop to exit and waits on the calling thread in 100 ms steps. The thread counts
        /// as gone as soon as its state is anything other than Running. After 20 steps, about two
        /// seconds, it is aborted.
        /// </summary>
        public void Paint_Thread_Stop()
        {
            if ((Paint_Thread != null) && (Paint_Thread_Alive))
            {
                Paint_Thread_Exit = true;
                Sent_Main.removeFromListThread(AliveTimeID);
                int sg = 0;
                while (Paint_Thread_Alive && (sg <= 20))
                {
                    if (Paint_Thread.ThreadState != ThreadState.Running)
                        Paint_Thread_Alive = false;
                    sg++;
                    Thread.Sleep(100);
                    if (sg >= 20)
                    {
                        Paint_Thread.Abort();
                        Paint_Thread_Alive = false;
                    }
                }
            }
        }
        /// <summary>
        /// Body of the paint thread. It sleeps in 100 ms slices until Paint_Thread_PERIOD has
        /// passed, refreshing its entry in Sent_Main's thread list on each slice, and then has the
        /// form's thread run CamPaint through Invoke, which blocks until the paint finishes. The
        /// TickCount difference stays correct across the counter's wrap, because int subtraction
        /// wraps too. With no cameras it clears Paint_Thread_Alive and returns at once.
        /// </summary>
        public void Paint_Thread_Tick()
        {
            // Clears any exit request left by an earlier run, since the flags are static.
            Paint_Thread_Exit = false;
            Paint_Thread_Alive = true;
            int TickCnt = Environment.TickCount;
            int OldTickCnt = Environment.TickCount;

            if (Main_Parent.MaxCamerasFun > 0)
            {
                while (!Paint_Thread_Exit)
                {
                    TickCnt = Environment.TickCount;
                    while ((TickCnt - OldTickCnt < Paint_Thread_PERIOD) && !Paint_Thread_Exit)
                    {
                        TickCnt = Environment.TickCount;
                        Sent_Main.updateListThread(AliveTimeID);
                        Thread.Sleep(100);
                    }
                    OldTickCnt = Environment.TickCount;
                    // painted on the form's thread once it is shown: libgdiplus does not draw text on two threads at once
                    if (!Paint_Thread_Exit && IsHandleCreated) Invoke(new MethodInvoker(delegate { if (!Paint_Thread_Exit) CamPaint(); }));
                }
            }
            Paint_Thread_Alive = false;
        }
        /// <summary>
        /// Fetches the newest frame of the current camera, rebuilds DestBitMap, draws the stored
        /// areas and then the rectangle being dragged, and hands the bitmap to Cam_Picture, which
        /// stretches it to its 512 by 380 size. It must run on the form's thread. The drawing flag
        /// drops any call that arrives while one is already in progress.
        /// </summary>
        public void CamPaint()
        {
            if (Main_Parent.MaxCamerasFun <= 0) return;

            if (!drawing)
            {
                drawing = true;

                Main_Parent.Cameras[cCam].getFrame(ref imageBuffer_, ref timeStamp_, Paint_Thread_PERIOD,0);
                
                UpdateCam(imageBuffer_);
                    
                if (LocGraph != null)
                {
                    DrawAreas();

                    // The drag rectangle held in sx through ey is drawn as selected, without
                    // handles, on top of the stored areas.
                    if (RectMove || RectAvail)
                        drawRect(sx, sy, ex - sx, ey - sy, true, true, false);

                    Cam_Picture.Image = DestBitMap;
                }
                
                drawing = false;
            }
        }

        /// <summary>
        /// Runs on Shown and on every activation. Setting SelectedIndex to -1 and back re-applies
        /// the same camera choice. Paint_Thread_Start then returns early if the loop is already
        /// running.
        /// </summary>
        private void PrivacyAreas_Form_Activated(object sender, EventArgs e)
        {
            int PrevIndex = Cam_ComboBox.SelectedIndex;
            Cam_ComboBox.SelectedIndex = -1;
            Cam_ComboBox.SelectedIndex = PrevIndex;

            Paint_Thread_Start();
        }
        /// <summary>
        /// Shuts down in order: pending messages are handled, the paint thread is stopped so that
        /// no CamPaint runs during saving, and all areas are saved. Only after that, and only if
        /// something was edited, is the service restarted and the data reloaded into the still
        /// existing form.
        /// </summary>
        private void PrivacyAreas_Form_FormClosed(object sender, FormClosedEventArgs e)
        {   
            Cursor = Cursors.WaitCursor;
            Cam_ComboBox.Focus();

            // DoEvents lets a CamPaint already queued by the paint thread's Invoke run before
            // Paint_Thread_Stop starts waiting on this thread.
            System.Windows.Forms.Application.DoEvents();

            Paint_Thread_Stop();
            SaveDataStructures();
            
            Cursor = Cursors.Default;
            Hide();

            if (ToBeRestart)
            {
                Hide();
                System.Windows.Forms.Application.DoEvents();
                Main_Parent.Interface_Sent.restartService();
                Main_Parent.S_Loading.Hide();
                System.Windows.Forms.Application.DoEvents();
                ToBeRestart = false;
                // Reloads the areas from the database after the restart, leaving the form ready to
                // be shown again.
                InitData();
            }
        }
    }
}

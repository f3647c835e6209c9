/*
 * Lets the user rearrange which camera appears in which cell of the camera grid, and starts, stops
 * and restarts the capture system. Sector holds one entry per grid cell, with its column and row
 * (X, Y), its size in cells (width, height) and the camera index it shows. UpdateSectors lays out
 * the cells for a display mode, then DefaultCamPosition assigns cameras and lets saved database
 * values override them. A left-button drag between cells, or a pick from cameraList after any
 * other button is pressed, ends in UpdateCamPosition. That method swaps the two cells' cameras,
 * sends the new output rectangles to CaptureCards and saves the layout. The mouse handlers share
 * X_SourcePos/Y_SourcePos and oldX_SourcePos/oldY_SourcePos, so MouseDown must record the start
 * point before MouseUp or cameraList_MouseDown reads it.
 */
using System.Windows.Forms;

namespace MainExe
{
    public partial class Sent_Main : System.Windows.Forms.Form
    {
        void camPicture_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.CheckLogIn();

            // The sender's name tells a plain grid click apart from a click on one of the
            // DetectionObjReportPic overlays, whose local coordinates must be shifted into grid
            // space.
            string PicId = ((PictureBox)sender).Name;
            if (PicId.StartsWith("VideoPic"))
            {
                int camId = 0;
                // The last two characters of the name are the overlay index, e.g. "VideoPic03"
                // gives 3; if they do not parse, TryParse leaves camId at 0.
                int.TryParse(PicId.Substring(PicId.Length - 2, 2), out camId);
                X_SourcePos = e.X + DetectionObjReportPic[camId].Left;
                Y_SourcePos = e.Y + DetectionObjReportPic[camId].Top;
            }
            else
            {
                X_SourcePos = e.X;
                Y_SourcePos = e.Y;
            }
            
     		// A left press starts a drag: the camera list is hidden and the cursor is drawn from
     		// camIco until MouseUp restores the arrow.
     		if ( (e.Button == System.Windows.Forms.MouseButtons.Left)) {
     			cameraList.Visible = false;
     			
     			System.Windows.Forms.Cursor auxCursor = new System.Windows.Forms.Cursor(camIco.GetHicon());
     			
 				System.Windows.Forms.Cursor.Current = auxCursor;
     			
     			// The start point is stored only when isSectorAvailable accepts it; otherwise
     			// oldX_SourcePos/oldY_SourcePos keep their earlier values.
     			if (isSectorAvailable(X_SourcePos, Y_SourcePos)) {
	     			oldX_SourcePos = X_SourcePos;
	     			oldY_SourcePos = Y_SourcePos;
	     			
	     			oldSectorPosX = getSectorX(DisplayMode_, X_SourcePos);
	     			oldSectorPosY = getSectorY(DisplayMode_, Y_SourcePos);
     			}
     		} else {
     			// Any other button opens the camera list at the click point, offset by
     			// camPicture's position because the list is placed in the form's coordinates.
     			// X_SourcePos/Y_SourcePos stay set so cameraList_MouseDown can find the cell that
     			// was clicked.
     			updateListCameras(Main_Parent.MaxCamerasFun);
     			
     			cameraList.Left = camPicture.Left + X_SourcePos;
     			cameraList.Top = camPicture.Top + Y_SourcePos;
     			cameraList.Visible = true;
     		}
        }

        void camPicture_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
     		if ( e.Button == System.Windows.Forms.MouseButtons.Left) {
                // The same name-based offset as in MouseDown, so both ends of the drag are
                // measured in grid space.
                string PicId = ((PictureBox)sender).Name;
                if (PicId.StartsWith("VideoPic"))
                {
                    int camId = 0;
                    int.TryParse(PicId.Substring(PicId.Length-2,2), out camId);
                    X_SourcePos = e.X + DetectionObjReportPic[camId].Left;
                    Y_SourcePos = e.Y + DetectionObjReportPic[camId].Top;
                }
                else
                {
                    X_SourcePos = e.X;
                    Y_SourcePos = e.Y;
                }

                if(isSectorAvailable(X_SourcePos,Y_SourcePos))
	     		{
               		newSectorPosX = getSectorX(DisplayMode_, X_SourcePos);
		     		newSectorPosY = getSectorY(DisplayMode_, Y_SourcePos);
		     		
		     		// The start cell is recomputed from the pixel position saved at MouseDown
		     		// rather than reused, so both cells come from the current grid size.
		     		oldSectorPosX = getSectorX(DisplayMode_, oldX_SourcePos);
		     		oldSectorPosY = getSectorY(DisplayMode_, oldY_SourcePos);
		     		
		     		int newPos = getSectorPosition(DisplayMode_, newSectorPosX, newSectorPosY);
		     		int oldPos = getSectorPosition(DisplayMode_, oldSectorPosX, oldSectorPosY);
		     		
		     		// A drop in a different cell swaps the two cameras; a drop in the same cell on
		     		// an overlay counts as a click and selects that camera in the video player,
		     		// which numbers cameras from 1 (camId + 1).
		     		if (newSectorPosX != oldSectorPosX || newSectorPosY != oldSectorPosY) {
                        UpdateCamPosition(DisplayMode_, oldPos, oldSectorPosX, oldSectorPosY, newPos, newSectorPosX, newSectorPosY);
                    }
                    else if (S_VideoPlayer != null && PicId.StartsWith("VideoPic"))
                    {
                        int camId = 0;
                        int.TryParse(PicId.Substring(PicId.Length - 2, 2), out camId);
                        X_SourcePos = e.X + DetectionObjReportPic[camId].Left;
                        Y_SourcePos = e.Y + DetectionObjReportPic[camId].Top;
                        S_VideoPlayer.SelectedCam = camId + 1;
                        S_VideoPlayer.AskUpdateDisplay = true;
                    }
                }
                
                // -1 marks that no drag is in progress once the left button is released.
                oldSectorPosX=-1;
                oldSectorPosY=-1;
                
	            this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Assigns the camera picked in cameraList to the cell where the list was opened, by
        /// swapping it with whatever that cell showed before.
        /// </summary>
        void cameraList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
     		if ( e.Button == System.Windows.Forms.MouseButtons.Left) {
     			
     			lastCamSelected = cameraList.SelectedIndex;
     			
     			// SelectedIndex is -1 when the click hits no item, so nothing changes and the list
     			// stays open.
     			if (lastCamSelected >= 0) {
	     			oldSectorPosX = getSectorX(DisplayMode_, X_SourcePos);
		     		oldSectorPosY = getSectorY(DisplayMode_, Y_SourcePos);
		     		
		     		{
		     			int OriSector = getSectorPosition(DisplayMode_, oldSectorPosX, oldSectorPosY);
		     			// The target is the sector currently showing the chosen camera, so the
		     			// swap moves that camera into the clicked cell. UpdateCamPosition does not
		     			// read the coordinate arguments, so the leftover newSectorPosX/Y values
		     			// passed here have no effect.
		     			int DestSector = Main_Parent.Cameras[lastCamSelected].Sector;
		     			
		     			UpdateCamPosition(DisplayMode_, OriSector, oldSectorPosX, oldSectorPosY, DestSector, newSectorPosX, newSectorPosY);
		     		}

                    cameraList.Visible = false;
     			}
     		}
        }
        
        /// <summary>
        /// Swaps the cameras of oldSector and newSector. Example: sector 0 shows camera 2 and
        /// sector 3 shows camera 5; afterwards Sector[3].camera is 2, Sector[0].camera is 5,
        /// Cameras[2].Sector is 3 and Cameras[5].Sector is 0.
        /// </summary>
        void UpdateCamPosition(int auxDisplayMode, int oldSector, int pos_X1, int pos_Y1, int newSector, int pos_X2, int pos_Y2) {
			
			// With no cameras configured there is nothing to swap, and Cameras cannot be indexed.
			if (Main_Parent.MaxCamerasFun <= 0) return;

            int auxCam1 = Sector[oldSector].camera;
            // Label text is taken from the sector's label when one exists, otherwise from the
            // camera title, and falls back to a 1-based "Cam N" name.
            string Text1 = "Cam " + (oldSector + 1);
            if (oldSector < camLabel.Length) { Text1 = camLabel[oldSector].Text; }
            else { 
                if (auxCam1 < Main_Parent.MaxCamerasFun && auxCam1 >= 0) { 
                    Text1 = Main_Parent.Cameras[auxCam1].Title; 
                }
            }

            int auxCam2 = Sector[newSector].camera;
            string Text2 = "Cam " + (newSector + 1);
            if (newSector < camLabel.Length) { Text2 = camLabel[newSector].Text; }
            else { 
                if (auxCam2 < Main_Parent.MaxCamerasFun) { 
                    Text2 = Main_Parent.Cameras[auxCam2].Title; 
                } 
            }
			
			// Both cameras are read before either sector is written; swapping the reads and writes
			// would copy one camera into both cells.
			CaptureCards.SetCameraOutput(auxCam1,Sector[newSector].X,Sector[newSector].Y,Sector[newSector].width,Sector[newSector].height);
			Sector[newSector].camera = auxCam1;
            if (newSector < camLabel.Length)
            {
                camLabel[newSector].Text = Text1;
                camLabel[newSector].ForeColor = Main_Parent.MainColor_Fore_Label;
                camLabel[newSector].BackColor = Main_Parent.MainColor_Back_Label;
            }
            if (Sector[newSector].camera < Main_Parent.MaxCamerasFun && Sector[newSector].camera >= 0)
            {
                Main_Parent.Cameras[Sector[newSector].camera].Sector = newSector;

                // A visible detection report is shown again so it follows its camera to the new
                // cell.
                if (DetectionObjReportPic_Visible[Sector[newSector].camera]) ShowDetectionReport(Sector[newSector].camera);
            }
			
			

			// The second half of the swap: the camera that sat in the target cell is sent to the
			// source cell's rectangle, measured in cells.
			CaptureCards.SetCameraOutput(auxCam2,Sector[oldSector].X,Sector[oldSector].Y,Sector[oldSector].width,Sector[oldSector].height);
			Sector[oldSector].camera = auxCam2;
            if (oldSector < camLabel.Length)
            {
                camLabel[oldSector].Text = Text2;
                camLabel[oldSector].ForeColor = Main_Parent.MainColor_Fore_Label;
                camLabel[oldSector].BackColor = Main_Parent.MainColor_Back_Label;
            }
            if (auxCam2 < Main_Parent.MaxCamerasFun && Sector[oldSector].camera >= 0)
            {
                Main_Parent.Cameras[Sector[oldSector].camera].Sector = oldSector;

                if (DetectionObjReportPic_Visible[Sector[oldSector].camera]) ShowDetectionReport(Sector[oldSector].camera);
            }

            if (S_VideoPlayer != null) S_VideoPlayer.AskUpdateDisplay = true;
			
			// If any two sector entries end up with the same camera, the whole mapping falls back
			// to camera N in sector N before the layout is saved.
			if (TestCameraSectorConflict()) {
				ResetCameraSector();
			}
			
			SaveLayout();
        }
        
        /// <summary>
        /// Puts camera l in sector l for all entries of Sector; Cameras[].Sector is left unchanged.
        /// </summary>
        void ResetCameraSector() {
        	for(int l=0; l<Sector.Length; l++) {
        		Sector[l].camera = l;
        	}
        }
        
        /// <summary>
        /// Compares every pair of Sector entries, including entries not visible in the current
        /// layout, and reports true on the first repeated camera index.
        /// </summary>
        bool TestCameraSectorConflict() {
        	for(int l=0; l<Sector.Length-1; l++) {
        		for(int m = l+1; m<Sector.Length; m++) {
        			if (l != m && Sector[l].camera == Sector[m].camera) {
        				return true;
        			}
        		}
        	}
        	return false;
        }
        
        /// <summary>
        /// Converts a pixel x into a grid column using whole-pixel cell widths. Example: a width of
        /// 800 with X_Sectors 4 gives 200-pixel cells, so x = 450 is column 2. camPicture.Width
        /// must be at least X_Sectors or the cell size is 0.
        /// </summary>
        int getSectorX(int auxdisplay, int posX)
        {
        	int sector_X_Size = camPicture.Width / X_Sectors;
        	return posX / sector_X_Size;
        }
        
        /// <summary>
        /// The same conversion for rows, using camPicture.Height and Y_Sectors.
        /// </summary>
        int getSectorY(int auxdisplay, int posY)
        {
        	int sector_Y_Size = camPicture.Height / Y_Sectors;
        	return posY / sector_Y_Size;
        }
        
        /// <summary>
        /// Returns the column of the first sector showing the camera, or -1 if no sector shows it.
        /// </summary>
        int getSector_X_FromCamera(int auxCamera) {
        	for (int c=0; c < Sector.Length; c++) {
        		if (auxCamera == Sector[c].camera) return Sector[c].X;
        	}
        	return -1;
        }
        
        /// <summary>
        /// Returns the row of the first sector showing the camera, or -1 if no sector shows it.
        /// </summary>
        int getSector_Y_FromCamera(int auxCamera) {
        	for (int c=0; c < Sector.Length; c++) {
        		if (auxCamera == Sector[c].camera) return Sector[c].Y;
        	}
        	return -1;        	
        }

        /// <summary>
        /// Maps a grid cell (column, row) to a sector index; a cell that matches nothing gives 0.
        /// </summary>
        int getSectorPosition(int auxDisplay, int pos_X, int pos_Y)
        {
            int opc=0;
            int auxSector = 0;
            switch (auxDisplay)
            {
                case 6:
                case 13:
                case 8:
                case 17:
                // These modes have a large sector 0 covering the top-left width × height block.
                // Cells in that block give 0, and the remaining cells are numbered 1, 2, ... in
                // row-major order.
                case 33:
                    if (pos_X < Sector[0].width && pos_Y < Sector[0].height)
                    {
                        auxSector = 0;
                    }
                    else
                    {
                        for (int l = 0; l < Y_Sectors; l++)
                        {
                            for (int x = 0; x < X_Sectors; x++)
                            {
                                if (l >= Sector[0].height || x >= Sector[0].width)
                                {
                                    // opc is raised before the match test, so the first cell
                                    // outside the block is 1. On a 3 × 3 grid with a 2 × 2 block,
                                    // cell (2,0) gives 1 and cell (0,2) gives 3, matching the
                                    // coordinates UpdateSectors gives sectors 1 and 3 in mode 6.
                                    opc++;
                                }
                                if (l == pos_Y && x == pos_X)
                                {
                                    auxSector = opc;
                                    // break leaves only the inner loop; later rows keep counting,
                                    // but no other cell matches, so auxSector is kept.
                                    break;
                                }
                            }
                        }
                    }
                    break;
                default:
                    // Plain row-major numbering: index = row × X_Sectors + column. With 4 columns,
                    // cell (1,2) gives 9.
                    for (int l = 0; l < Y_Sectors; l++)
                    {
                        for (int x = 0; x < X_Sectors; x++)
                        {
                            if (l == pos_Y && x == pos_X)
                            {
                                auxSector = opc;
                                break;
                            }
                            opc++;
                        }
                    }
                    break;
            }
            return auxSector;
        }
        
        /// <summary>
        /// Makes 36 fresh entries. X = Y = 100 marks an entry as unused until a layout sets real
        /// coordinates, and camera, width and height start at 0.
        /// </summary>
        void ResetSect() {
            Sector = new BG_Sector[36];

            for (int c = 0; c < Sector.Length; c=c+1)
			{
				Sector[c].X = 100;
				Sector[c].Y = 100;
				Sector[c].visible = false;
			}
        }

        void UpdateSectors( int auxDisplay)
        {
            ResetSect();

            // The mode number is the cell count; modes above 100 are plain grids of (mode - 100)
            // cells: 106 is 3 × 2, 112 is 4 × 3, 124 is 6 × 4 and 135 is 7 × 5. Modes 6, 8, 13, 17
            // and 33 use a 3 × 3, 4 × 4, 4 × 4, 5 × 5 and 6 × 6 grid with a large first cell. Any
            // other mode leaves every entry unused.
            switch (auxDisplay)
			{
                case 1:
					Sector[0].X=0;Sector[0].Y=0;
					break;
                case 4:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=0;Sector[2].Y=1;
					Sector[3].X=1;Sector[3].Y=1;
					break;
				case 6:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=2;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=1;
					Sector[3].X=0;Sector[3].Y=2;
					Sector[4].X=1;Sector[4].Y=2;
					Sector[5].X=2;Sector[5].Y=2;
					break;
                case 8:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=3;Sector[1].Y=0;
					Sector[2].X=3;Sector[2].Y=1;
					Sector[3].X=3;Sector[3].Y=2;
					Sector[4].X=0;Sector[4].Y=3;
					Sector[5].X=1;Sector[5].Y=3;
					Sector[6].X=2;Sector[6].Y=3;
					Sector[7].X=3;Sector[7].Y=3;
					break;
				case 9:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=0;
					Sector[3].X=0;Sector[3].Y=1;
					Sector[4].X=1;Sector[4].Y=1;
					Sector[5].X=2;Sector[5].Y=1;
					Sector[6].X=0;Sector[6].Y=2;
					Sector[7].X=1;Sector[7].Y=2;
					Sector[8].X=2;Sector[8].Y=2;
					break;
				case 13:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=2;Sector[1].Y=0;
					Sector[2].X=3;Sector[2].Y=0;
					Sector[3].X=2;Sector[3].Y=1;
					Sector[4].X=3;Sector[4].Y=1;
					Sector[5].X=0;Sector[5].Y=2;
					Sector[6].X=1;Sector[6].Y=2;
					Sector[7].X=2;Sector[7].Y=2;
					Sector[8].X=3;Sector[8].Y=2;
					Sector[9].X=0;Sector[9].Y=3;
					Sector[10].X=1;Sector[10].Y=3;
					Sector[11].X=2;Sector[11].Y=3;
					Sector[12].X=3;Sector[12].Y=3;
					break;
				case 16:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=0;
					Sector[3].X=3;Sector[3].Y=0;
					Sector[4].X=0;Sector[4].Y=1;
					Sector[5].X=1;Sector[5].Y=1;
					Sector[6].X=2;Sector[6].Y=1;
					Sector[7].X=3;Sector[7].Y=1;
					Sector[8].X=0;Sector[8].Y=2;
					Sector[9].X=1;Sector[9].Y=2;
					Sector[10].X=2;Sector[10].Y=2;
					Sector[11].X=3;Sector[11].Y=2;
					Sector[12].X=0;Sector[12].Y=3;
					Sector[13].X=1;Sector[13].Y=3;
					Sector[14].X=2;Sector[14].Y=3;
					Sector[15].X=3;Sector[15].Y=3;
					break;
				case 17:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=3;Sector[1].Y=0;
					Sector[2].X=4;Sector[2].Y=0;
					Sector[3].X=3;Sector[3].Y=1;
					Sector[4].X=4;Sector[4].Y=1;
					Sector[5].X=3;Sector[5].Y=2;
					Sector[6].X=4;Sector[6].Y=2;
					Sector[7].X=0;Sector[7].Y=3;
					Sector[8].X=1;Sector[8].Y=3;
					Sector[9].X=2;Sector[9].Y=3;
					Sector[10].X=3;Sector[10].Y=3;
					Sector[11].X=4;Sector[11].Y=3;
					Sector[12].X=0;Sector[12].Y=4;
					Sector[13].X=1;Sector[13].Y=4;
					Sector[14].X=2;Sector[14].Y=4;
					Sector[15].X=3;Sector[15].Y=4;
					Sector[16].X=4;Sector[16].Y=4;
					break;
                case 25:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=0;
					Sector[3].X=3;Sector[3].Y=0;
					Sector[4].X=4;Sector[4].Y=0;
					Sector[5].X=0;Sector[5].Y=1;
					Sector[6].X=1;Sector[6].Y=1;
					Sector[7].X=2;Sector[7].Y=1;
					Sector[8].X=3;Sector[8].Y=1;
					Sector[9].X=4;Sector[9].Y=1;
					Sector[10].X=0;Sector[10].Y=2;
					Sector[11].X=1;Sector[11].Y=2;
					Sector[12].X=2;Sector[12].Y=2;
					Sector[13].X=3;Sector[13].Y=2;
					Sector[14].X=4;Sector[14].Y=2;
					Sector[15].X=0;Sector[15].Y=3;
					Sector[16].X=1;Sector[16].Y=3;
					Sector[17].X=2;Sector[17].Y=3;
					Sector[18].X=3;Sector[18].Y=3;
					Sector[19].X=4;Sector[19].Y=3;
					Sector[20].X=0;Sector[20].Y=4;
					Sector[21].X=1;Sector[21].Y=4;
					Sector[22].X=2;Sector[22].Y=4;
					Sector[23].X=3;Sector[23].Y=4;
					Sector[24].X=4;Sector[24].Y=4;
					break;
                case 33:
					Sector[0].X = 0; Sector[0].Y = 0;
					Sector[1].X = 2; Sector[1].Y = 0;
					Sector[2].X = 3; Sector[2].Y = 0;
					Sector[3].X = 4; Sector[3].Y = 0;
					Sector[4].X = 5; Sector[4].Y = 0;
					Sector[5].X = 2; Sector[5].Y = 1;
					Sector[6].X = 3; Sector[6].Y = 1;
					Sector[7].X = 4; Sector[7].Y = 1;
					Sector[8].X = 5; Sector[8].Y = 1;
					Sector[9].X = 0; Sector[9].Y = 2;
					Sector[10].X = 1; Sector[10].Y = 2;
					Sector[11].X = 2; Sector[11].Y = 2;
					Sector[12].X = 3; Sector[12].Y = 2;
					Sector[13].X = 4; Sector[13].Y = 2;
					Sector[14].X = 5; Sector[14].Y = 2;
					Sector[15].X = 0; Sector[15].Y = 3;
					Sector[16].X = 1; Sector[16].Y = 3;
					Sector[17].X = 2; Sector[17].Y = 3;
					Sector[18].X = 3; Sector[18].Y = 3;
					Sector[19].X = 4; Sector[19].Y = 3;
					Sector[20].X = 5; Sector[20].Y = 3;
					Sector[21].X = 0; Sector[21].Y = 4;
					Sector[22].X = 1; Sector[22].Y = 4;
					Sector[23].X = 2; Sector[23].Y = 4;
					Sector[24].X = 3; Sector[24].Y = 4;
					Sector[25].X = 4; Sector[25].Y = 4;
					Sector[26].X = 5; Sector[26].Y = 4;
					Sector[27].X = 0; Sector[27].Y = 5;
					Sector[28].X = 1; Sector[28].Y = 5;
					Sector[29].X = 2; Sector[29].Y = 5;
					Sector[30].X = 3; Sector[30].Y = 5;
					Sector[31].X = 4; Sector[31].Y = 5;
					Sector[32].X = 5; Sector[32].Y = 5;
					break;
                case 36:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=0;
					Sector[3].X=3;Sector[3].Y=0;
					Sector[4].X=4;Sector[4].Y=0;
					Sector[5].X=5;Sector[5].Y=0;
					Sector[6].X=0;Sector[6].Y=1;
					Sector[7].X=1;Sector[7].Y=1;
					Sector[8].X=2;Sector[8].Y=1;
					Sector[9].X=3;Sector[9].Y=1;
					Sector[10].X=4;Sector[10].Y=1;
					Sector[11].X=5;Sector[11].Y=1;
					Sector[12].X=0;Sector[12].Y=2;
					Sector[13].X=1;Sector[13].Y=2;
					Sector[14].X=2;Sector[14].Y=2;
					Sector[15].X=3;Sector[15].Y=2;
					Sector[16].X=4;Sector[16].Y=2;
					Sector[17].X=5;Sector[17].Y=2;
					Sector[18].X=0;Sector[18].Y=3;
					Sector[19].X=1;Sector[19].Y=3;
					Sector[20].X=2;Sector[20].Y=3;
					Sector[21].X=3;Sector[21].Y=3;
					Sector[22].X=4;Sector[22].Y=3;
					Sector[23].X=5;Sector[23].Y=3;
					Sector[24].X=0;Sector[24].Y=4;
					Sector[25].X=1;Sector[25].Y=4;
					Sector[26].X=2;Sector[26].Y=4;
					Sector[27].X=3;Sector[27].Y=4;
					Sector[28].X=4;Sector[28].Y=4;
					Sector[29].X=5;Sector[29].Y=4;
					Sector[30].X=0;Sector[30].Y=5;
					Sector[31].X=1;Sector[31].Y=5;
					Sector[32].X=2;Sector[32].Y=5;
					Sector[33].X=3;Sector[33].Y=5;
					Sector[34].X=4;Sector[34].Y=5;
					Sector[35].X=5;Sector[35].Y=5;
					break;
                case 106:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=0;
					Sector[3].X=0;Sector[3].Y=1;
					Sector[4].X=1;Sector[4].Y=1;
					Sector[5].X=2;Sector[5].Y=1;
                    break;
                case 112:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=0;
					Sector[3].X=3;Sector[3].Y=0;
					Sector[4].X=0;Sector[4].Y=1;
					Sector[5].X=1;Sector[5].Y=1;
					Sector[6].X=2;Sector[6].Y=1;
					Sector[7].X=3;Sector[7].Y=1;
					Sector[8].X=0;Sector[8].Y=2;
					Sector[9].X=1;Sector[9].Y=2;
					Sector[10].X=2;Sector[10].Y=2;
					Sector[11].X=3;Sector[11].Y=2;
					break;
                case 124:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=0;
					Sector[3].X=3;Sector[3].Y=0;
					Sector[4].X=4;Sector[4].Y=0;
					Sector[5].X=5;Sector[5].Y=0;
					Sector[6].X=0;Sector[6].Y=1;
					Sector[7].X=1;Sector[7].Y=1;
					Sector[8].X=2;Sector[8].Y=1;
					Sector[9].X=3;Sector[9].Y=1;
					Sector[10].X=4;Sector[10].Y=1;
					Sector[11].X=5;Sector[11].Y=1;
					Sector[12].X=0;Sector[12].Y=2;
					Sector[13].X=1;Sector[13].Y=2;
					Sector[14].X=2;Sector[14].Y=2;
					Sector[15].X=3;Sector[15].Y=2;
					Sector[16].X=4;Sector[16].Y=2;
					Sector[17].X=5;Sector[17].Y=2;
					Sector[18].X=0;Sector[18].Y=3;
					Sector[19].X=1;Sector[19].Y=3;
					Sector[20].X=2;Sector[20].Y=3;
					Sector[21].X=3;Sector[21].Y=3;
					Sector[22].X=4;Sector[22].Y=3;
					Sector[23].X=5;Sector[23].Y=3;
					break;
                case 135:
					Sector[0].X=0;Sector[0].Y=0;
					Sector[1].X=1;Sector[1].Y=0;
					Sector[2].X=2;Sector[2].Y=0;
					Sector[3].X=3;Sector[3].Y=0;
					Sector[4].X=4;Sector[4].Y=0;
					Sector[5].X=5;Sector[5].Y=0;
					Sector[6].X=6;Sector[6].Y=0;
					Sector[7].X=0;Sector[7].Y=1;
					Sector[8].X=1;Sector[8].Y=1;
					Sector[9].X=2;Sector[9].Y=1;
					Sector[10].X=3;Sector[10].Y=1;
					Sector[11].X=4;Sector[11].Y=1;
					Sector[12].X=5;Sector[12].Y=1;
					Sector[13].X=6;Sector[13].Y=1;
					Sector[14].X=0;Sector[14].Y=2;
					Sector[15].X=1;Sector[15].Y=2;
					Sector[16].X=2;Sector[16].Y=2;
					Sector[17].X=3;Sector[17].Y=2;
					Sector[18].X=4;Sector[18].Y=2;
					Sector[19].X=5;Sector[19].Y=2;
					Sector[20].X=6;Sector[20].Y=2;
					Sector[21].X=0;Sector[21].Y=3;
					Sector[22].X=1;Sector[22].Y=3;
					Sector[23].X=2;Sector[23].Y=3;
					Sector[24].X=3;Sector[24].Y=3;
					Sector[25].X=4;Sector[25].Y=3;
					Sector[26].X=5;Sector[26].Y=3;
					Sector[27].X=6;Sector[27].Y=3;
					Sector[28].X=0;Sector[28].Y=4;
					Sector[29].X=1;Sector[29].Y=4;
					Sector[30].X=2;Sector[30].Y=4;
					Sector[31].X=3;Sector[31].Y=4;
					Sector[32].X=4;Sector[32].Y=4;
					Sector[33].X=5;Sector[33].Y=4;
					Sector[34].X=6;Sector[34].Y=4;
					break;
			}

            for (int c = 0; c < Sector.Length; c = c + 1)
            {
                // An entry becomes visible only when a layout gave it coordinates; all others keep
                // the 100 marker and stay hidden.
                if (Sector[c].X != 100 && Sector[c].Y != 100)
                {
                    Sector[c].visible = true;
                }
            }

            // Sizes and cameras are assigned after the coordinates, then camera visibility is
            // applied for the logged-in user.
            DefaultCamPosition(auxDisplay, true);

            setCamerasVisibility();
        }
        
        /// <summary>
        /// Sets each sector's size in cells and its camera for a display mode. Example: mode 112
        /// gives 12 sectors, but with MaxCamerasFun 16 the loop covers 16 entries; the count must
        /// not exceed the 36 entries of Sector.
        /// </summary>
        public void DefaultCamPosition(int auxDisplay, bool CamPositionReSet)
        {
        	int nrOfSectors = auxDisplay;
            if (auxDisplay > 100) { nrOfSectors = auxDisplay - 100; }
            if (nrOfSectors < Main_Parent.MaxCamerasFun) nrOfSectors = Main_Parent.MaxCamerasFun;

            switch (auxDisplay)
			{
				// Modes whose sector 0 spans 2 × 2 cells; the rest are single cells, matching the
				// block size getSectorPosition skips.
				case 6:
				case 13:
				case 33:
					for (int l = 0; l < nrOfSectors; l = l + 1)
					{
						if (CamPositionReSet) {
                            if (l < Main_Parent.MaxCamerasFun)
                            {
                                Main_Parent.Cameras[l].Sector = l;
                            }
                            Sector[l].camera = l;
                        }
						if (l == 0) {
							Sector[l].width = 2;
							Sector[l].height = 2;
						} else {
							Sector[l].width = 1;
							Sector[l].height = 1;
						}
					}
					break;
				// Modes whose sector 0 spans 3 × 3 cells.
				case 8:
				case 17:
					for (int l = 0; l < nrOfSectors; l = l + 1)
					{
						if (CamPositionReSet) {
                            if (l < Main_Parent.MaxCamerasFun)
                            {
                                Main_Parent.Cameras[l].Sector = l;
                            }
                            Sector[l].camera = l;
                        }
						if (l == 0) {
							Sector[l].width = 3;
							Sector[l].height = 3;
						} else {
							Sector[l].width = 1;
							Sector[l].height = 1;
						}
					}
					break;
				default:
					for (int l = 0; l < nrOfSectors; l = l + 1)
					{
						if (CamPositionReSet) {
                            if (l < Main_Parent.MaxCamerasFun)
                            {
                                Main_Parent.Cameras[l].Sector = l;
                            }
                            Sector[l].camera = l;
                        }
						Sector[l].width = 1;
						Sector[l].height = 1;
					}
					break;
			}

            // Every entry's camera is then taken from the stored "Sector_CamN" parameter, or set
            // to N when that value does not parse. This replaces whatever the reset flag assigned
            // above.
            for (int l = 0; l < Sector.Length; l++)
            {
                string tmpPos = DataBase.getParameter("application", "Sector_Cam" + l);

                int auxSecPos = 0;
                if (int.TryParse(tmpPos, out auxSecPos))
                {
                    Sector[l].camera = auxSecPos;
                }
                else
                {
                    Sector[l].camera = l;
                }
                

                // Only indices inside the camera range update the camera's back-reference to its
                // sector.
                if (Sector[l].camera < Main_Parent.MaxCamerasFun && Sector[l].camera >= 0)
                {
                    Main_Parent.Cameras[Sector[l].camera].Sector = l;
                }
            }

        }

        
        /// <summary>
        /// Hides a camera when it is marked hidden and the logged-in user lacks its
        /// "#C_&lt;index&gt;_H#" permission, or while it is in recording playback; every other
        /// camera is shown.
        /// </summary>
        public void setCamerasVisibility() {
        	for(int c = 0; c < Main_Parent.MaxCamerasFun; c = c + 1) {
                string AdminPermission = "#C_" + c + "_H#";
                bool CanSeeHidden = S_Settings_Users.GetUserPermission(Main_Parent.LoggedUser, AdminPermission);

                if (c < Main_Parent.MaxCamerasFun)
                {
                    if ((Main_Parent.Cameras[c].Hidden && !CanSeeHidden) || Main_Parent.Cameras[c].isInRecPlaying)
                    {
                        CaptureCards.SetCameraVisibilty(c, 0);
                    }
                    else
                    {
                        CaptureCards.SetCameraVisibilty(c, 1);
                    }
                }
                else
                {
                    CaptureCards.SetCameraVisibilty(c, 1);
                }
        	}
		}

        /// <summary>
        /// Asks for confirmation with No as the default button; only an explicit Yes exits the
        /// application.
        /// </summary>
        void closeMainForm()
        {
        	DialogResult result = MessageBox.Show(Main_Parent.Main_Language.Messages.areYouSure, Main_Parent.Main_Language.Messages.exit, MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2, Main_Parent.Main_Language.MyMsgBoxOptions());
            if (result != System.Windows.Forms.DialogResult.Yes)
                return;
                            
            Main_Parent.exitApplication(true);
        }

        /// <summary>
        /// Stops the running system: logs out, stops the worker threads and sound, then shows the
        /// loading screen before the camera service and FTP are stopped.
        /// </summary>
        public void StopSystem()
        {
            Main_Parent.Interface_Sent.ContMenu_Logout_Click(null, null);

            Perf_Thread_Stop();

            Leds_Thread_Stop();

            SoundPlayer.stopPlayback();

            S_Relations.Relations_Thread_Stop();

            S_DIO_Settings.DIDO_Handle_Thread_Stop();

            S_LogIN.LogIN_Thread_Stop();

            S_Controller.Dome_Preset_Thread_Stop();

            Main_Parent.S_Loading.outputList.Items.Clear();
            Main_Parent.S_Loading.Show();
            // Lets the loading form paint its message before stopCamService runs.
            Application.DoEvents();

            Main_Parent.S_Loading.writeInLoading(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Cam_Thread_Stopping].ToString());
            S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Cam_Thread_Stopping].ToString());

            Main_Parent.stopCamService();

            Communication.StopFTP();
        }

        /// <summary>
        /// Brings the system back up: reloads area and video data, starts the camera service,
        /// resets TotPerformanceIndex to 100, then starts communication, camera updates and the
        /// worker threads.
        /// </summary>
        public void StartSystem()
        {
            S_PrivacyAreas.InitData();
            Main_Parent.startCamService();
            S_DetectionAreas.InitData();
            S_DetectionObj.InitData();
            S_EXT_Video.InitData();
            TotPerformanceIndex = 100;

            S_Settings_Video.RestartAudioChannel();

            Main_Parent.communication.startCommunication();

            CaptureCards.StartUpdateCameras();

            S_DIO_Settings.DIDO_Handle_Thread_Start();

            S_Relations.initListElements();

            S_Relations.Relations_Thread_Start();

            S_LogIN.LogIN_Thread_Start();

            Leds_Thread_Start();

            Perf_Thread_Start();
        }

        /// <summary>
        /// Restarts capture without losing the session: stops everything, reinitialises the cards
        /// with the current video format, starts again and logs the same user back in.
        /// </summary>
        public void restartService()
        {
            // StopSystem runs the logout handler, so the credentials are copied first and used by
            // AutoLogin at the end.
            string auxUser = Main_Parent.LoggedUser;
            string auxPWD = Main_Parent.LoggedPWD;

            // SystemStopping stays true for the whole stop and start sequence and is cleared only
            // once the watchdog is set again.
            Main_Parent.SystemStopping = true;

            StopSystem();

            initCards(Settings_Video_Audio_Form.VideoFormat);

            StartSystem();
            // With autoResetCheck the watchdog gets WATCH_DOG_TIME_SECS; otherwise -1 is passed.
            CaptureCards.SetWatchdog(autoResetCheck ? Main_Parent.WATCH_DOG_TIME_SECS : -1);
            CaptureCards.UpdateWatchdog();
            Main_Parent.SystemStopping = false;

            Main_Parent.Interface_Sent.AutoLogin(auxUser, auxPWD);

            AskUpdateDisplayFlag = true;
        }
    }
}

/*
 * Manages the camera grid on the main form and the switch that turns the alarm on. A menu handler
 * picks a layout code and a grid size. setDisplaySectors checks the code against
 * Main_Parent.MaxCamLimit and stores it, and SaveLayout writes it to the database and raises
 * AskUpdateDisplayFlag. updateDisplayMode does the actual redraw: it resets the pictures, rebuilds
 * the sectors, then UpdateDisplayCameras clears every output and places each Sector's camera into
 * a grid cell through CaptureCards.SetCameraOutput. Layout codes above 100 are wide grids, where
 * the code minus 100 gives the cell count. The handlers share DisplayMode_, X_Sectors, Y_Sectors,
 * the Sector array and flagSetDisplay.
 */
namespace MainExe
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Formulario principal do programa
  /// </summary>
  public partial class Sent_Main : Form
  {
    /// <summary>
    /// Turns the alarm on. It copies the chosen item's picture and caption onto the parent menu
    /// item, sets AlarmState to 1, stamps the time, saves the state and marks every open session so
    /// it refreshes its alarm data.
    /// </summary>
    public void ContMenu_AlarmON_Click(object sender, EventArgs e)
    { 
      ContMenu_Alarm.Image=ContMenu_AlarmON.Image; // update the button image so that it is possible to see its state.		
      ContMenu_Alarm.Text = ContMenu_AlarmON.Text;

      AlarmState = 1; 
      // Environment.TickCount counts milliseconds since the system started and wraps to negative
      // after about 24.9 days. This records the moment the alarm was switched on.
      AlarmStateTime = Environment.TickCount;

      // Stored as the text "1" under section "Alarms", key "AlarmState", so the state outlives a
      // restart.
      DataBase.setParameter("Alarms","AlarmState",(AlarmState).ToString());


      if(Communication.sessionList_.Count > 0) // update receivers.
      {
        for(int c=0;c < Communication.sessionList_.Count;c++)
        {
          // The cast expects every entry of sessionList_ to be a TcpSession; any other type throws
          // InvalidCastException here.
          TcpSession ts = (TcpSession) Communication.sessionList_[c];
          // Only a flag is set here; nothing is sent from this method, so the session code has to
          // act on it.
          ts.update_alarm_infos_flag = true;
        }
      }
    }

    /// <summary>
    /// Rebuilds the whole camera screen from the stored DisplayMode_, X_Sectors and Y_Sectors. It
    /// returns at once while the parent form is not yet loaded. The steps run in a fixed order:
    /// pictures are reset first so the display area can change size, then sectors, then camera
    /// outputs and status, virtual cameras and the performance bar.
    /// </summary>
    public void updateDisplayMode()
    {
      //------------------------------------------------------------------------
      // This function will update the camera's position in the screen.
      //------------------------------------------------------------------------
	 
      if(!Main_Parent.isFormLoaded) return;

      // The wait cursor stays up for the whole rebuild and is restored just before the return.
      this.Cursor = Cursors.WaitCursor;
      //---------------------------------------------------------------------------------

      resetPictureLocation(); // reset the pictures so that it is possible to upgrade the size of the display area.
		
      // exDisplayMode_ is set to the mode being applied before any step runs, so it already holds
      // the new mode while the steps below execute.
      exDisplayMode_ = DisplayMode_;

      // Sectors are rebuilt for the new mode before the outputs are placed, because
      // UpdateDisplayCameras reads Sector[i].camera.
      UpdateSectors(DisplayMode_);

      // The same mode and grid are passed to both calls, so the camera placement and the status
      // overlay use one layout.
      UpdateDisplayCameras(DisplayMode_,X_Sectors,Y_Sectors);
      UpdateCamStatus(DisplayMode_,X_Sectors,Y_Sectors);      

      UpdateVirtCameras();

      ReposPerformanceBar();
      this.Cursor = Cursors.Default;
      return;
    }


    /// <summary>
    ///  Atualiza o display dos cameras virtuais de acordo com o layout dos cameras fisicos, mas respeitando o layout do virtual.
    /// </summary>
    public void UpdateVirtCameras()
    {
 		// Redraws every virtual camera from the single image cam_disc. The lock on lockCamDisc
 		// keeps this loop from running at the same time as any other code that takes the same
 		// lock.
 		lock(lockCamDisc)
		{
			// A firstVIRT of -1 means there are no virtual cameras, and nothing is drawn.
			if(firstVIRT>-1)
			{        
				// ConvertBMPToBuffer fills multicast through ref, so the buffer starts out null
				// and is reassigned on each pass.
				byte[] multicast=null;

				
				// The range is inclusive at both ends: with firstVIRT 4 and lastVIRT 6, cameras 4,
				// 5 and 6 are redrawn.
				for(int k=firstVIRT;k<=lastVIRT;k++)
				{       
					// Each virtual camera gets a bitmap of its own size, so cameras with different
					// sizes each receive a correctly sized frame.
					int w=Main_Parent.Cameras[k].Width;
					int h=Main_Parent.Cameras[k].Height;
					// myBMP is replaced (the old one released) on each pass, so after the loop it
					// holds the image of lastVIRT.
					if (this.myBMP != null) this.myBMP.Dispose();
					this.myBMP = new Bitmap(w,h);

					// Clear the BackGround
					Graphics graph_disc=Graphics.FromImage(this.myBMP);
					// Filling with the background colour first means that any part of the bitmap
					// cam_disc does not cover keeps that colour, not random pixels.
					graph_disc.Clear(Main_Parent.MainColor_BackCamScreen);

					// Copy to the Backgroud the Original Image.
					graph_disc.DrawImage(cam_disc,new Point(0,0));
					// The Graphics object is released before the bitmap is turned into bytes, so
					// all drawing is finished first.
					graph_disc.Dispose();        

					// Prepare the Bitmap to Transfer to the Stream.
					Services.ConvertBMPToBuffer(myBMP,ref multicast);
					// The converted buffer and its length go to the capture layer as the frame for
					// virtual camera k.
					CaptureCards.UpdateImageVIRT(k,multicast, multicast.Length);
				}
			}
		}
    }

    /// <summary>
    /// Seta o layout. Estica o tamanho dos devidos quadrados dos cameras. É por onde movimenta os quadrados que indicam cameras habilitadas.
    /// </summary>
    /// <param name="DisplayMode"></param>
    /// <param name="X_Sec"></param>
    /// <param name="Y_Sec"></param>
    private void setDisplaySectors(int DisplayMode,int X_Sec, int Y_Sec)
    {
      if(flagSetDisplay == true) return; // caso esteja setando, sai da sub-rotina.. Isso porque o programa pode disparar uma rotina de windows para fazer isso, ao pressionar alguma tecla.

      // The guard is raised before any work starts and lowered on both exit paths below, so a
      // second call made while this one runs returns without doing anything.
      flagSetDisplay = true;
		
      // Wide codes are 100 plus the cell count. For example, 124 becomes 24 here, and the number
      // compared with the limit is always a cell count.
      Int32 DisplayMode_16x = DisplayMode;
      if(DisplayMode_16x > 100) DisplayMode_16x -= 100; // desconsidera o Wide

      // If the layout needs more cells than MaxCamLimit allows, nothing is stored or saved. For
      // example, with a limit of 16, both code 25 and wide code 124 (24 cells) are refused.
      if(Main_Parent.MaxCamLimit < DisplayMode_16x)
      { 
        flagSetDisplay = false;
        return;
      }

      // The full code, including the +100, is kept so UpdateDisplayCameras can tell the wide 106
      // apart from the plain 6.
      DisplayMode_ = DisplayMode;
      this.X_Sectors = X_Sec;
      this.Y_Sectors = Y_Sec;

      // This method does not redraw the screen. It only saves the layout, and SaveLayout raises
      // the flag that asks for the redraw.
      SaveLayout();

      flagSetDisplay = false;
    }

    /// <summary>
    /// Writes the grid size, the layout code and the camera of every sector, all between BeginTrans
    /// and EndTrans, so they are saved together.
    /// </summary>
    private void SaveLayout()
    {
      DataBase.BeginTrans();

      DataBase.setParameter("application","X_Sectors",X_Sectors.ToString());
      DataBase.setParameter("application","Y_Sectors",Y_Sectors.ToString());
      DataBase.setParameter("application","DisplayMode_",DisplayMode_.ToString());

      // save sectors...
      for(int s=0;s<Sector.Length;s++)
      {
        // One key is written per sector (Sector_Cam0, Sector_Cam1 and so on) for the whole Sector
        // array, not only the sectors the current layout shows.
        DataBase.setParameter("application","Sector_Cam"+s,Sector[s].camera.ToString());
      }

      DataBase.EndTrans();

	  // The request to redraw is raised only after the transaction ends, so whatever acts on it
	  // finds the new values already stored.
	  AskUpdateDisplayFlag = true;
    }

    /// <summary>
    /// Seta o display para um setor
    /// </summary>
    private void SubMenu_x1_Click(object sender, EventArgs e)
    {
      // Code 1 on a 1x1 grid: one camera fills the display.
      setDisplaySectors(1,1,1);
    }

    /// <summary>
    /// Seta o display para quatro setores
    /// </summary>
    private void SubMenu_x4_Click(object sender, EventArgs e)
    {
      // Code 4 on a 2x2 grid: four equal cells.
      setDisplaySectors(4,2,2);
    }
		
    /// <summary>
    /// Seta o display para seis setores
    /// </summary>
    private void SubMenu_x6_Click(object sender, EventArgs e)
    {
      // Code 6 uses a 3x3 grid because the first camera spans 2x2 cells: 4 cells plus 5 single
      // cells make 9.
      setDisplaySectors(6,3,3);
    }

    /// <summary>
    /// Seta o display para oito setores
    /// </summary>
    private void SubMenu_x8_Click(object sender, EventArgs e)
    {
      // Code 8 uses a 4x4 grid: the first camera spans 3x3 cells and 7 single cells fill the right
      // column and bottom row (9 + 7 = 16).
      setDisplaySectors(8,4,4);
    }
		
    /// <summary>
    /// Seta o display para nove setores
    /// </summary>
    private void SubMenu_x9_Click(object sender, EventArgs e)
    {
      // Code 9 on a 3x3 grid of equal cells.
      setDisplaySectors(9,3,3);
    }

    /// <summary>
    /// Seta o display para treze setores
    /// </summary>
    private void SubMenu_x13_Click(object sender, EventArgs e)
    {
      // Code 13 on a 4x4 grid: one 2x2 camera and 12 single cells (4 + 12 = 16).
      setDisplaySectors(13,4,4);
    }

    /// <summary>
    /// Seta o display para dezesseis setores
    /// </summary>
    private void SubMenu_x16_Click(object sender, EventArgs e)
    {
      // Code 16 on a 4x4 grid of equal cells.
      setDisplaySectors(16,4,4);
    }		
		
    /// <summary>
    /// Seta o display para dezessete setores
    /// </summary>
    private void SubMenu_x17_Click(object sender, EventArgs e)
    {
      // Code 17 on a 5x5 grid: one 3x3 camera and 16 single cells (9 + 16 = 25).
      setDisplaySectors(17,5,5);
    }

    /// <summary>
    /// Seta o display para vinte e cinco setores
    /// </summary>
    private void SubMenu_x25_Click(object sender, EventArgs e)
    {
      // Code 25 on a 5x5 grid of equal cells.
      setDisplaySectors(25,5,5);
    }
		
    /// <summary>
    /// Seta o display para trinta e três setores
    /// </summary>
    private void SubMenu_x33_Click(object sender, EventArgs e)
    {
      // Code 33 on a 6x6 grid: one 2x2 camera and 32 single cells (4 + 32 = 36).
      setDisplaySectors(33,6,6);
    }

    /// <summary>
    /// Seta o display para trinta e seis setores
    /// </summary>
    private void SubMenu_x36_Click(object sender, EventArgs e)
    {
      // Code 36 on a 6x6 grid of equal cells.
      setDisplaySectors(36,6,6);
    }

    /// <summary>
    /// Seta o display para setorer WideScreen
    /// </summary>
    private void SubMenu_wide3x2_Click(object sender, EventArgs e)
    {
      // Wide code 106 means 100 plus 6 cells, laid out as 3 columns by 2 rows.
      setDisplaySectors(106,3,2);
    }

    private void SubMenu_wide4x3_Click(object sender, EventArgs e)
    {
      // Wide code 112 means 12 cells, as 4 columns by 3 rows.
      setDisplaySectors(112,4,3);
    }

    private void SubMenu_wide6x4_Click(object sender, EventArgs e)
    {
      // Wide code 124 means 24 cells, as 6 columns by 4 rows.
      setDisplaySectors(124,6,4);
    }

    private void SubMenu_wide7x5_Click(object sender, EventArgs e)
    {
	  // Wide code 135 means 35 cells, as 7 columns by 5 rows. It is the largest layout and needs
	  // at least 35 entries in Sector.
	  setDisplaySectors(135,7,5);
    }

    //--------------------------
    // Eventos dos Mouse em Cima das Câmeras.
    //--------------------------
    private bool isSectorAvailable(int X_pos,int Y_pos)
    {
      // The bounds always come from camPicture, whatever control the mouse event came from.
      int begX=0;
      int begY=0;
      int endX=camPicture.Size.Width;
      int endY=camPicture.Size.Height;

      // All four tests are strict, so the edges count as outside. For a 640-pixel-wide camPicture,
      // X 0 and X 640 give false and 1 to 639 give true.
      return X_pos < endX && X_pos > begX && Y_pos > begY && Y_pos < endY;
    }

    //--------------------------
    // Agora esse esquema também funciona para o relatório de detecção...
    //--------------------------
    private void DetectionObjReportPic_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // The original sender is passed on, so the camPicture handlers receive this control and
      // coordinates relative to it.
      camPicture_MouseDown(sender,e);
    }

    //--------------------------
    // Agora esse esquema também funciona para o relatório de detecção...
    //--------------------------
    private void DetectionObjReportPic_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Forwards the move unchanged, so dragging over the detection report behaves as it does over
      // camPicture.
      camPicture_MouseMove(sender,e);
    }

    //--------------------------
    // Agora esse esquema também funciona para o relatório de detecção...
    //--------------------------
    private void DetectionObjReportPic_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Forwards the release, which ends the same press-move-release sequence started in the
      // forwarded MouseDown.
      camPicture_MouseUp(sender,e);
    }

    //--------------------------
    // Agora esse esquema também funciona para a tela de vídeo da box...
    //--------------------------
    private void VideoPlayerPic_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // The video player picture reuses the camPicture mouse handling, with its own control as
      // sender.
      camPicture_MouseDown(sender,e);
    }

    //--------------------------
    // Agora esse esquema também funciona para a tela de vídeo da box...
    //--------------------------
    private void VideoPlayerPic_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Forwards moves from the video player picture to the shared handler.
      camPicture_MouseMove(sender,e);
    }

    //--------------------------
    // Agora esse esquema também funciona para a tela de vídeo da box.
    //--------------------------
    private void VideoPlayerPic_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // Forwards the release from the video player picture to the shared handler.
      camPicture_MouseUp(sender,e);
    }

    /// <summary>
    /// Desliga a saida de todos os cameras.
    /// </summary>
    private void resetAllCameras(int nSec)
    {
      // Gives each camera number from 0 to nSec-1 a zero position and zero size. Here the first
      // argument is the loop index itself, where the layout code below passes Sector[i].camera.
      for(int s=0;s<nSec;s++)
      {
        CaptureCards.SetCameraOutput(s,0,0,0,0);
      }
    }

    /// <summary>
    /// Atualiza a exibiçao dos cameras no display seláecionado.
    /// </summary>
    private void UpdateDisplayCameras(int auxDisplayMode,int aux_X_Sectors, int aux_Y_Sectors)
    {
      //--------------------------------------------
      // Nessa função, atualizamos os sectores.
      //--------------------------------------------

      // remove o wide.
      int auxDisplayMode_ = auxDisplayMode % 100;

      // seta o minimo, caso tiver sido selecionado modo servidor.
      if(auxDisplayMode_ < Main_Parent.MaxCamerasFun) auxDisplayMode_ = Main_Parent.MaxCamerasFun;


      // All 64 outputs are cleared before placing, so a camera shown in the previous layout but
      // absent from the new one does not stay on screen.
      resetAllCameras(64);

      // Inicializa xfactor e Y factor.
      CaptureCards.SetOutputSize(this.camPicture.Size.Width,this.camPicture.Size.Height,aux_X_Sectors,aux_Y_Sectors,15);

      // The switch uses the full code, +100 included. Any code not listed leaves every output
      // cleared by the reset above. Judging by the layouts, the four numbers after the camera are
      // column, row, columns spanned and rows spanned, in cells of the grid set by SetOutputSize.
      switch(auxDisplayMode)
      {
        // The single camera takes cell (0,0) of a 1x1 grid, which is the whole area.
        case 1:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);

          break;
        }
        // Sectors 0 to 3 fill the 2x2 grid row by row: top left, top right, bottom left, bottom
        // right.
        case 4:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,1,1,1,1);

          break;
        }
        // Sector 0 covers columns 0-1 and rows 0-1. Sectors 1-2 fill column 2 of the top two rows,
        // and sectors 3-5 fill row 2.
        case 6:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,2,2);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,2,2,1,1);

          break;
        }
        // Sector 0 covers the 3x3 block at top left. Sectors 1-3 run down column 3, and sectors
        // 4-7 run along row 3, ending at the corner (3,3).
        case 8:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,3,3);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,3,3,1,1);
                
          break;
        }
        // Nine equal cells, row-major: sector i goes to column i % 3 and row i / 3. For example,
        // sector 5 goes to (2,1).
        case 9:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,1,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,2,2,1,1);

          break;
        }
        // Sector 0 covers a 2x2 block. Sectors 1-4 fill columns 2-3 of rows 0-1, and sectors 5-12
        // fill rows 2 and 3.
        case 13:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,2,2);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,2,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[12].camera,3,3,1,1);

          break;
        }
        // Sixteen equal cells, row-major: sector i goes to (i % 4, i / 4). For example, sector 13
        // goes to (1,3).
        case 16:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,1,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,2,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[12].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[13].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[14].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[15].camera,3,3,1,1);

          break;
        }
        // Sector 0 covers a 3x3 block. Sectors 1-6 fill columns 3-4 of rows 0-2, and sectors 7-16
        // fill rows 3 and 4 of the 5x5 grid.
        case 17:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,3,3);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,4,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,4,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,4,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,3,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,4,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[12].camera,0,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[13].camera,1,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[14].camera,2,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[15].camera,3,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[16].camera,4,4,1,1);
                
          break;
        }
        // Twenty-five equal cells, row-major: sector i goes to (i % 5, i / 5). For example, sector
        // 17 goes to (2,3).
        case 25:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,4,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,1,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,4,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[12].camera,2,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[13].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[14].camera,4,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[15].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[16].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[17].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[18].camera,3,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[19].camera,4,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[20].camera,0,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[21].camera,1,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[22].camera,2,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[23].camera,3,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[24].camera,4,4,1,1);
                
          break;
        }
        // Sector 0 covers a 2x2 block. Sectors 1-8 fill columns 2-5 of rows 0-1, and sectors 9-32
        // fill rows 2 to 5 of the 6x6 grid.
        case 33:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,2,2);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,4,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,5,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,4,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,5,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,2,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[12].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[13].camera,4,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[14].camera,5,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[15].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[16].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[17].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[18].camera,3,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[19].camera,4,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[20].camera,5,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[21].camera,0,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[22].camera,1,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[23].camera,2,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[24].camera,3,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[25].camera,4,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[26].camera,5,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[27].camera,0,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[28].camera,1,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[29].camera,2,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[30].camera,3,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[31].camera,4,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[32].camera,5,5,1,1);

          break;
        }
        // Thirty-six equal cells, row-major: sector i goes to (i % 6, i / 6). For example, sector
        // 20 goes to (2,3).
        case 36:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,4,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,5,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,1,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,4,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,5,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[12].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[13].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[14].camera,2,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[15].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[16].camera,4,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[17].camera,5,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[18].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[19].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[20].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[21].camera,3,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[22].camera,4,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[23].camera,5,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[24].camera,0,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[25].camera,1,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[26].camera,2,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[27].camera,3,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[28].camera,4,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[29].camera,5,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[30].camera,0,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[31].camera,1,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[32].camera,2,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[33].camera,3,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[34].camera,4,5,1,1);
          CaptureCards.SetCameraOutput(this.Sector[35].camera,5,5,1,1);
          break;
        }

        // Three columns by two rows, matching the 3 and 2 passed by SubMenu_wide3x2_Click.
        case 106:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,1,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,2,1,1,1);
          break;
        }

        // Four columns by three rows, row-major: sector i goes to (i % 4, i / 4).
        case 112:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,1,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,2,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,3,2,1,1);

          break;
        }

        // Six columns by four rows, row-major: sector i goes to (i % 6, i / 6). For example,
        // sector 23 goes to (5,3).
        case 124:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,4,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,5,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[7].camera,1,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,4,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,5,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[12].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[13].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[14].camera,2,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[15].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[16].camera,4,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[17].camera,5,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[18].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[19].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[20].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[21].camera,3,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[22].camera,4,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[23].camera,5,3,1,1);

          break;
        }
        // Seven columns by five rows, row-major: sector i goes to (i % 7, i / 7). For example,
        // sector 34 goes to (6,4).
        case 135:
        {
          CaptureCards.SetCameraOutput(this.Sector[0].camera,0,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[1].camera,1,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[2].camera,2,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[3].camera,3,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[4].camera,4,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[5].camera,5,0,1,1);
          CaptureCards.SetCameraOutput(this.Sector[6].camera,6,0,1,1);


          CaptureCards.SetCameraOutput(this.Sector[7].camera,0,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[8].camera,1,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[9].camera,2,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[10].camera,3,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[11].camera,4,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[12].camera,5,1,1,1);
          CaptureCards.SetCameraOutput(this.Sector[13].camera,6,1,1,1);

          CaptureCards.SetCameraOutput(this.Sector[14].camera,0,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[15].camera,1,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[16].camera,2,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[17].camera,3,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[18].camera,4,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[19].camera,5,2,1,1);
          CaptureCards.SetCameraOutput(this.Sector[20].camera,6,2,1,1);

          CaptureCards.SetCameraOutput(this.Sector[21].camera,0,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[22].camera,1,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[23].camera,2,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[24].camera,3,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[25].camera,4,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[26].camera,5,3,1,1);
          CaptureCards.SetCameraOutput(this.Sector[27].camera,6,3,1,1);

          CaptureCards.SetCameraOutput(this.Sector[28].camera,0,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[29].camera,1,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[30].camera,2,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[31].camera,3,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[32].camera,4,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[33].camera,5,4,1,1);
          CaptureCards.SetCameraOutput(this.Sector[34].camera,6,4,1,1);
          break;
        }
      }
    }
  }
}

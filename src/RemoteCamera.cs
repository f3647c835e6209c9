using System;
using System.Collections;
using System.Drawing;

namespace MainExe
{
	/// <summary>
	/// Descrição resumida de RemoteCamera.
	/// </summary>
	internal class RemoteCamera
	{
		private const int	PRECISION				= 100;

		public enum ImageQualities : long
		{
			FAST	= 15l,
			AVERAGE	= 25l,
			NORMAL	= 35l,
			GOOD	= 45l,
			EXCELLENT=60l, 
		}

		private float		frameRate;			//Frame Rate stored in the file

		private static readonly float[] 
			SCALE_FACTOR	= initializeScaleFactor();
		private bool		EOF;

		public int			dynamicLevel;
		public Point		panPoint;
		private int			id_;
		/// <summary>
		/// Index into SCALE_FACTOR; 140 maps to exactly 1.0.
		/// </summary>
		public byte			scale = 140;
		public ImageQualities imageQuality = ImageQualities.AVERAGE;
		public static byte[] cryptoKey_;
		public Size			remoteScreenSize_ = new System.Drawing.Size(240, 240);	//não sei se esse tamanho gera problema (resolucao do celular sendo igual a esse tamanho)
		private Services.ImageBuffer	videoBuffer_;
		/// <summary>
		/// Starts more than PRECISION ms in the past, so the first live getFrame call is not
		/// throttled.
		/// </summary>
		private int			timeStamp_	= Environment.TickCount - PRECISION - 1;
		public int			FrameSended;

		// VARIAVEIS UTILIZADAS PARA VIDEO
		public int recordingHour;
		public int recordingCameraIndex;
		public bool recordingFileOpen = true;
		public byte[] recordingDay = new byte[8];
		public DateTime recordingTime_ = DateTime.Now;
		private int recordingFile = -1;

		private int currentSeekTime_;
		
		private int lastFrameTime_;
		private VideoDecoder.VideoInfo recordingInfo_;
		private Hashtable recordingTimes_;
		private int partialFileIndex_;

		private double[] speedFactors_ = new double[] {0, 0, 0.5, 1, 2, 4};

		// Variavel utilizada para gravar a quadro a ser enviado ao celular
		public Bitmap last_Image;




		/// <summary>
		/// Construtor da Classe
		/// </summary>
		public RemoteCamera(int id)	   // id é o numero da camera
		{
            // id selects a live camera and must index Main_Parent.Cameras.
            if (id < 0 || id >= Main_Parent.MaxCamerasFun)
			{
				throw new ArgumentOutOfRangeException();
			}
			id_								= id;

			Size imageSize					= Main_Parent.Cameras[id_].getSize();
			videoBuffer_.Width				= imageSize.Width;
			videoBuffer_.Height				= imageSize.Height;
			videoBuffer_.Buffer				= new byte[imageSize.Width*imageSize.Height*CaptureCamera.IMAGE_DEPTH];
		}

		/// <summary>
		/// An id_ of -1 puts this instance in recording playback mode, since getImage and
		/// setDimension test id_ &lt; 0. 0 would be a valid live camera.
		/// </summary>
		public RemoteCamera()   //Usado para recordings e pra Java
		{
             			//se ficar 0 da problema
             			id_						= -1;
		}

		public bool selectRecordings ()				//Sempre chamado na abertura do porgrama (RECORDINGPLAY)
		{
			// Resets playback to the start of the first partial file for the day, hour and camera
			// set in the public fields.
			partialFileIndex_		= 0;
			lastFrameTime_			= Environment.TickCount;
			currentSeekTime_		= 0;
			return selectRecordings(partialFileIndex_);
		}

		private bool selectRecordings (int partialFileIndex)
		{
			// recordingFileOpen starts true, so the first call also passes -1 to Close.
			if(recordingFileOpen)    //Inicialmente (e logo d pois de rodar o select recordings acima) ela é True 
			{
				VideoDecoder.Close(recordingFile);
				recordingFile			= -1;
			}
			
			recordingFile				= VideoDecoder.Open(Recorder.createRecordingFilePath(recordingDay, recordingHour, recordingCameraIndex, partialFileIndex));
			if(recordingFile < 0) //Se o video não for encontrado
			{
				return false;
			}

			recordingFileOpen = true;
			VideoDecoder.GetInfo(recordingFile, out recordingInfo_);
			videoBuffer_.Width		= recordingInfo_.width;      
			videoBuffer_.Height		= recordingInfo_.height;
			// Reallocated to the file's frame size, which can differ from the live camera's.
			videoBuffer_.Buffer		= new byte[videoBuffer_.Width * videoBuffer_.Height * CaptureCamera.IMAGE_DEPTH];

			int rtaSoma;
			// Maps playback positions to wall-clock times, which seek looks up.
			recordingTimes_ = Recorder.getRecordingTimes(recordingCameraIndex , createRecordingDateTime (), partialFileIndex, out rtaSoma, out frameRate);

			return true;
		}

		public void closeRecordings()
		{
			if(recordingFileOpen)
			{
				VideoDecoder.Close(recordingFile);
				recordingFile			= -1;
			}
		}


		/// <summary>
		/// Always yields exactly 16 bytes: shorter keys are padded with spaces and longer ones cut.
		/// Non-ASCII characters become '?' under ASCII encoding.
		/// </summary>
		public static void setCryptoKey(string cryptoKey)
		{
 			string cryptoKeyFixLength	= (cryptoKey + new string(' ', 16)).Substring(0,16);	//Make it of length 16
			cryptoKey_					= System.Text.Encoding.ASCII.GetBytes(cryptoKeyFixLength);
		}
		

		// QUANTOS PIXELS REALMENTE INDICAM O TAMANHO DA TELA DO CELULAR
		/// <summary>
		/// Seta a dimensão da tela do cliente
		/// </summary>
		/// <param name="dimension"></param>
		public void setDimension(Size dimension)
		{
			remoteScreenSize_	= dimension;
			// For recordings only the screen size is stored; the geometry is not corrected here.
			if(id_ < 0)
			{
				return;
			}
			correctGeometry();
		}


		/// <summary>
		/// Corrige a geometria da imagem, adequando o tamanho da tela
		/// do cliente, e o tamanho atual da resolucao da imagem
		/// </summary>     
		public void correctGeometry()
		{
			// Starts from the widest factor, scale 255 (5.0), and lets correctScale shrink it
			// until the window fits the frame, then centres the window. Example: a 320x240 frame
			// and 240x240 screen give scale 139 (about 0.977), a 234x234 window and pan (43, 3).
			scale						= correctScale(255);

			setPanPosition(new Point((videoBuffer_.Width- ((int)(remoteScreenSize_.Width*SCALE_FACTOR[scale])))/2, (videoBuffer_.Height - ((int)(remoteScreenSize_.Height*SCALE_FACTOR[scale])))/2));
		}


		/// <summary>
		/// Seta a posicao de panning de acordo com o ponto passado.
		/// </summary>
		public void setPanPosition(Point point)
		{
			panPoint					= correctPanPosition(point);
		}


		/// <summary>
		/// Seta a qualidade de imagem para as suas respectivas constantes. O bumper da jpeg e as constantes de qualidade 
		/// de imagem sao fixados baseados no argumento.
		/// 
		/// </summary>
		/// <param name="quality"></param>
		public int setImageQuality(byte quality)
		{
			// Values above 4 fall back to AVERAGE; the numeric value of the chosen constant is
			// returned.
			switch (quality) 
			{
				case 0:
					imageQuality			= ImageQualities.FAST;
					break;
				case 1:
					imageQuality			= ImageQualities.AVERAGE;
					break;
				case 2:
					imageQuality			= ImageQualities.NORMAL;
					break;
				case 3:
					imageQuality			= ImageQualities.GOOD;
					break;
				case 4:
					imageQuality = ImageQualities.EXCELLENT;
					break;
				default:
					imageQuality			= ImageQualities.AVERAGE;
					break;
			}	

			return (int)imageQuality;
		}
		// SE O INTERVAL FOR POSITIVO A FUNCAO IRA AVANCAR PARA O PROXIMO QUADRO
		// SE O INTERVAL FOR 0 A FUNCAO IRA MANDAR O QUADRO CORRENTE (ULTIMA A SER VISTA)
		// SE O INTERVAL FOR NEGATIVO A FUNCAO IRA RECUAR PARA O QUADRO ANTERIOR     
		/// <summary>
		/// Move o arquivo de gravacao do inicio do quadro atual ate interval milisegundos para frente (ou para tras)
		/// </summary>
		/// <param name="interval"></param>
		/// <returns>0 - ok   -1 - nao tem proximo   1 - o frame atual nao eh o ultimo</returns>
		public int seek(int interval)
		{
			int rtaSeek;
			bool hasMoreFrames			= false;
			bool noMoreFrames			= false;

			// Positions are ms within the current partial file. Going past duration minus 1000
			// moves to the next file, and going below 0 moves to the previous one, carrying the
			// remainder.
			int targetSeekTime			= currentSeekTime_;
			targetSeekTime+= interval;
			int indiceSalvo=partialFileIndex_;

			if(interval > 0)
			{
				while(targetSeekTime > recordingInfo_.duration - 1000 && !hasMoreFrames)    //Se o Tempo Alvo for maior que a Duracao -1seg 
				{
					partialFileIndex_++;
                    // Saved before selectRecordings overwrites recordingInfo_, because the
                    // remainder must drop the duration of the file just left, e.g. 61000 in a
                    // 60000 ms file becomes 1000 in the next.
                    int DuracaoSalvo=recordingInfo_.duration;

					if(!selectRecordings(partialFileIndex_))    
					{  
                        // No next file: reopen the file we came from and park one second before
                        // its end; the method then returns 1.
                        partialFileIndex_=indiceSalvo;
                        if(selectRecordings(partialFileIndex_)){
                        targetSeekTime=recordingInfo_.duration-1000;
                        }
						hasMoreFrames		= true;
					}
					else
					{
						targetSeekTime -= DuracaoSalvo;
					}

				}
			}
			else
			{

				while(targetSeekTime < 0 && !noMoreFrames)
				{
					partialFileIndex_--;

					if(!selectRecordings(partialFileIndex_))
					{
                        // No previous file: reopen the file we came from at its start; the method
                        // then returns -1.
                        partialFileIndex_=indiceSalvo;
                        if(selectRecordings(partialFileIndex_)){
                        targetSeekTime=0;}

						noMoreFrames	= true;
					}
					else
					{
						// Going backward, the new file's own duration is added, e.g. -2000 in a
						// 60000 ms file becomes 58000.
						targetSeekTime += recordingInfo_.duration;
					}
				}
			}
            
			int trueSeekTime			= targetSeekTime;
			rtaSeek=VideoDecoder.SetSeekFine(recordingFile, trueSeekTime);
            
			// In that case the position is pulled back to one second before the end and 1 is
			// returned.
			if(rtaSeek == -3                                                    //Aqui ela quer dizer que não há mais quadros a frente(-3)
                &&   targetSeekTime < recordingInfo_.duration - 1000)         //Se o Tempo Alvo for menor que a Duracao Total -1seg
			{
				targetSeekTime			= recordingInfo_.duration - 1000;
				rtaSeek=VideoDecoder.SetSeekFine(recordingFile, targetSeekTime);
				hasMoreFrames			= true;
			
			}
            
			rtaSeek=VideoDecoder.GetFrame(recordingFile, videoBuffer_.Buffer, 1);
            

			// If the decoder still reports -3 or -2, playback restarts at the start of the current
			// file and 1 is returned.
			if(rtaSeek == -3 || rtaSeek == -2)
			{   
                currentSeekTime_		= 0;
	            targetSeekTime			= currentSeekTime_;
				rtaSeek=VideoDecoder.SetSeekFine(recordingFile, targetSeekTime);
				rtaSeek=VideoDecoder.GetFrame(recordingFile, videoBuffer_.Buffer, 1);
				hasMoreFrames			= true;
			}

			
			currentSeekTime_			= targetSeekTime;

			int time					= currentSeekTime_;
			// Finds the nearest recorded time at or before the position, scanning down one ms at a
			// time.
			while(!recordingTimes_.ContainsKey(time) && time > 0)
			{
				time--;
			}

			// If no key is found, the Hashtable indexer returns null, the cast throws, and
			// recordingTime_ keeps its previous value.
			try{
				recordingTime_			= (DateTime)recordingTimes_[time];
			}
			catch{
				Main_Parent.MyConsoleWriteLine("Error in Recording Time " + time);
			}

			// 1 means playback was clamped at the end or rewound, and loadRecordingFrame reports
			// it as EOF. -1 means there was no earlier file.
			if(hasMoreFrames)
			{
				return 1;
			}

			if(noMoreFrames)
			{
				return -1;
			}

			return 0;
		}
		



		/// <summary>
		/// Correct the scale, so we don't lack pixels on the output image
		/// </summary>
		/// <param name="scale">Scale we are seeking, in range [0,255]</param>
		/// <returns>Scale which satisfies the constraints</returns>
		private byte correctScale(byte scale)
		{
			// Shrinks the factor so the window (screen size times factor) fits the frame, width
			// checked before height. Example: a 320x240 frame, 240x240 screen and factor 5.0 give
			// 320/240 = 1.333 from the width, then 1.0 from the height.
			double currentScaleFactor = SCALE_FACTOR[scale];
			int xmax = videoBuffer_.Width;
			int ymax = videoBuffer_.Height;

			if(xmax < (int)(remoteScreenSize_.Width*currentScaleFactor))
			{
				currentScaleFactor		= (double)xmax/remoteScreenSize_.Width;
			}
			if(ymax < (int)(remoteScreenSize_.Height*currentScaleFactor))
			{
				currentScaleFactor		= (double)ymax/remoteScreenSize_.Height;
			}

			// findScale rounds down to the next smaller entry, so an exact fit of 1.0 becomes
			// scale 139 rather than 140.
			if(currentScaleFactor != SCALE_FACTOR[scale])
			{
				scale					= findScale(currentScaleFactor);
			}

			return (scale); 
		}



		/// <summary>
		/// Convert from scale to scalefactor to scale.
		/// </summary>
		/// <param name="scaleFactor"></param>
		/// <returns>Scale corresponding to the scaleFactor</returns>
		private static byte findScale(double scaleFactor)
		{
			// Returns the index just below the first entry >= scaleFactor, so the window is never
			// larger than requested. Factors above 5.0 give 255; factors at or below 0.2 give 0.
			int scaleIndex				= 0;
			while(scaleIndex < 256 && scaleFactor > SCALE_FACTOR[scaleIndex]) 
			{
				scaleIndex++;
			}
			return (byte)(Math.Max(scaleIndex-1,0));
		}



		/// <summary>
		/// Inicializar os fatores da escala, que converte de esca,a para fator
		/// </summary>
		/// <returns>Retorna o Vetor fatorado</returns>
		private static float[] initializeScaleFactor()
		{
			float[] scaleArray			= new float[256];
			for(int i = 0; i < scaleArray.Length; i++)
			{
				// A cubic curve from 0.2 at index 0 to 5.0 at index 255, rising monotonically.
				scaleArray[i]			= (float)((24*i*i*i+16581375)/82906875.0);
			}
			// The formula alone gives about 0.9943 here. It is set to exactly 1.0 so scale 140
			// means no zoom, and it still lies between entry 139 (about 0.977) and entry 141
			// (about 1.011).
			scaleArray[140]				= 1.0f; 

			return scaleArray;
		}



		/// <summary>
		///  Corrige o a posicao de pan, se o mesmo estiver fora do tam da imagem
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		private Point correctPanPosition (Point point)
		{
			// Caps the pan so the window's right and bottom edges stay within the frame.
			int maxWidth				= videoBuffer_.Width - (int)(remoteScreenSize_.Width*SCALE_FACTOR[scale]);
			int maxHeigth				= videoBuffer_.Height - (int)(remoteScreenSize_.Height*SCALE_FACTOR[scale]);

			Point cPoint				= new Point(Math.Min(point.X,maxWidth),Math.Min(point.Y,maxHeigth));
		
			return (cPoint);
		}

		// METODO QUE TRANSFORMA O QUADRO CORRENTE EM UM NOVO QUADRO COM O ZOOM SOLICITADO PELO CLIENTE
		/// <summary>
		/// 
		/// </summary>
		/// <param name="srcimage"></param>
		/// <returns></returns>
		public void transform(Bitmap srcimage, ref Bitmap scaledBitMap)
		{
			// The window is the client screen size times the factor, e.g. 240 x 0.5 = 120 pixels,
			// taken at panPoint.
			double newScaleFactor		= SCALE_FACTOR[scale];
			int newWidth				= (int)(remoteScreenSize_.Width*newScaleFactor);
			int newHeigth				= (int)(remoteScreenSize_.Height*newScaleFactor);
			int stretchWidth			= remoteScreenSize_.Width;
			int stretchHeigth			= remoteScreenSize_.Height;
            
			Services.transform(srcimage, ref scaledBitMap, stretchWidth, stretchHeigth, newWidth, newHeigth, panPoint.X, panPoint.Y);
		}
		

		// Funcao utilizada para retronar a imagem que eh enviada para o celular
		/// <summary>
		/// Load a Bitmap taken from the Video Stream.
		/// </summary>
		/// <returns></returns>
		public void getImage(ref Bitmap locBitMap)
		{
			if(id_ < 0)
			{
				EOF = loadRecordingFrame();

			}
			else
			{

				// Throttled to PRECISION ms. If called too soon, videoBuffer_ keeps the previous
				// frame and that frame is converted again.
				Main_Parent.Cameras[id_].getFrame(ref videoBuffer_, ref timeStamp_, PRECISION, 1);
				recordingTime_			= DateTime.Now;
			}

			Services.ConvertBufferToBMP(videoBuffer_.Buffer, ref locBitMap, videoBuffer_.Width, videoBuffer_.Height);
		}


		private bool loadRecordingFrame()
		{
			// The real time elapsed since the previous frame becomes the seek step, so playback
			// follows wall-clock speed.
			int timePassed				= Environment.TickCount - lastFrameTime_;
			lastFrameTime_				= Environment.TickCount;

			int rtaSeek					= seek(timePassed);
			return rtaSeek == 1;
		}


		private DateTime createRecordingDateTime()
		{
			// recordingDay holds one decimal digit per byte: four for the year, then two each for
			// month and day. Invalid values make the DateTime constructor throw.
			int year					= recordingDay[0]*1000 + recordingDay[1]*100 + recordingDay[2]*10 + recordingDay[3];
			int month					= recordingDay[4]*10 + recordingDay[5];
			int day						= recordingDay[6]*10 + recordingDay[7];
			return new DateTime(year, month, day, recordingHour, 0, 0);
		}
		
		/// <summary>
		/// Metodo que retorna a imagem do streamming de video reduzida a uma resolucao jpg
		/// com a qualidade desejada.
		/// </summary>
		/// <returns>
		/// </returns>
		public void getFrameData(ref byte[] frameData, bool isJpegSupported_, bool isPartFrameSupported_)
		{
			Bitmap locBitMap			= null;
			getImage(ref locBitMap);

			double newScaleFactor		= SCALE_FACTOR[scale];
			int newWidth				= (int)(remoteScreenSize_.Width*  newScaleFactor);
			int newHeigth				= (int)(remoteScreenSize_.Height* newScaleFactor);

			Bitmap scaledBitMap			= null;
			Services.transform(locBitMap, ref scaledBitMap, remoteScreenSize_.Width, remoteScreenSize_.Height, newWidth, newHeigth, panPoint.X, panPoint.Y);
			
            Bitmap sentImage			= last_Image;
            Services.getFrameData(ref frameData, ref last_Image, scaledBitMap, locBitMap.Width, locBitMap.Height,
                                                  isJpegSupported_, isPartFrameSupported_, FrameSended, (long)imageQuality,
                                                  ref dynamicLevel, recordingTime_, cryptoKey_);
			// last_Image now keeps this frame's scaled picture; the others are released
			locBitMap.Dispose();
			if (sentImage != null) sentImage.Dispose();
		
		}

	}
}

/*
 * Builds pan, tilt and zoom command frames for speed-dome cameras in Pelco-D, Pelco-P and Fastrax
 * formats, and sends them. sendCommandToCamera picks a builder by protocol. Each switchCommand
 * method builds a fixed-length frame and passes it to myPortWrite. myPortWrite sends it either
 * through the capture board for cameras flagged isNVE or through one static SerialPort, which it
 * reopens from portSelected when that port is missing or closed. The port, the inUse busy flag,
 * baudRate and isActiveSetupData are shared static state, and every write holds the busy flag
 * through a 500 ms pause, so overlapping calls are refused rather than queued.
 */
using System;
using System.Threading;

namespace MainExe
{  
    #region PTZ Class
    /// <summary>
    /// The class for the functionality of PTZ (PAN, TILT AND ZOOM) in all cameras types
    /// </summary>
    public static class PTZ
    {

        #region Variables And Enumerations
     
        //The struct for the Preset
        public struct Preset
        {
            /// <summary>
            /// A title plus two flags kept for each preset; the frame builders below take only a
            /// preset number byte, not this struct.
            /// </summary>
            public string Title;
            public bool inLoop;
            public bool Store;
        }

        //The lists for storing the PRESETS, TOURS, AUTOSCANS and PATTERNS
        public struct Tour { public int ID; public string Title;}
        /// <summary>
        /// Like Tour, pairs a numeric ID with a title; the builders receive only the byte numbers
        /// autoScNr and patternNr, not these structs.
        /// </summary>
        public struct AutoScan { public int ID; public string Title; }
        public struct Pattern { public int ID; public string Title; }
        
        //commands for PTZ operations
        public enum Command
        {
            /// <summary>
            /// The builders switch on these names, not on their numeric values, so reordering
            /// members changes no frame bytes in this class.
            /// </summary>
            Stop, Left, Right, Up, Down, ZoomIn, ZoomOut, //basic commands
            Preset_Menu, SetPreset, StartPreset, DelPreset,//presets operations
            Flip, FocusNear, FocusFar, IrisOpen, IrisClose,//advanced commands
            Dome_Menu, Pattern_Menu,                                         //on dome menu
            Pattern_Rec, Stop_Pattern_Rec, Run_Pattern,                     //on pattern menu          
            Autoscan_Menu, Start_AutoScan, Stop_AutoScan,                      //on autoscan menu
            Tour_Menu, Run_Tour,                                          // on tour menu
            /// <summary>
            /// Only the Fastrax builder has a case for it, where it is a StartPreset frame with
            /// address byte 0xff; the Pelco builders have no case and send their default frame.
            /// </summary>
            Global,                                                         // to run commands from the TourSimple Menu
            Esc                                                             //to always quit current state
        }
        #endregion
        
        #region PTZ Functions -Board Independent
        
        //this class is used to control the speed dome camera
        private static bool inUse;
        /// <summary>
        /// Read only when SetPTZControl creates the port, so a change takes effect at the next
        /// reopen.
        /// </summary>
        public static int baudRate = 9600;        //PTZ serial port baud rate
        /// <summary>
        /// In Fastrax frames it sets bit 0x40 in byte 3 for stop, pan, tilt and zoom (0x0D becomes
        /// 0x4D, 0x0F becomes 0x4F, 0x0B becomes 0x4B); focus, iris and Stop_Pattern_Rec frames
        /// ignore it.
        /// </summary>
        public static bool isActiveSetupData =false; //sends the Fastrax commands in active setup mode
        public static CaptureCamera.SpeedDomeProtocol protocolSelected; //protocol used for the selected camera
        public static int speedSelected;          //the speed of the PTZ control
        public static int addressSelected;        //the address of the speed dome
        /// <summary>
        /// myPortWrite reopens the shared port from this name whenever the port is null or not
        /// open.
        /// </summary>
        public static string portSelected;        //the port assigned to the speed dome camera
        
        /// <summary>
        /// One port shared by every non-NVE camera; SetPTZControl replaces it and
        /// closeControllerPort sets it back to null.
        /// </summary>
        private static System.IO.Ports.SerialPort port;
        /// <summary>
        /// Returns the serial port names the system reports, exactly as SerialPort.GetPortNames
        /// gives them.
        /// </summary>
        public static string[] getPortsAvailable()
        {
            string[] allPorts = System.IO.Ports.SerialPort.GetPortNames();
            return allPorts;
        }
        /// <summary>
        /// Makes portName the shared controller port, closing an already open one first. Errors are
        /// logged, not thrown, so callers can learn of a failure only from the port's state.
        /// </summary>
        public static void SetPTZControl(string portName)
        {
            if ((port != null) && (port.IsOpen))
            {
                //close the port if there is another controller working
                closeControllerPort();
            }
            // Logs the name before the open attempt, so a later "Port not available" message can
            // be matched to it.
            Main_Parent.MyConsoleWriteLine(portName);
            //create the serial port for the controller
            try
            {
                // 8 data bits, no parity and one stop bit at the current baudRate. If Open below
                // fails, the field still holds this unopened port. The next myPortWrite then sees
                // it closed and calls this method again.
                port = new System.IO.Ports.SerialPort(portName,baudRate,System.IO.Ports.Parity.None,8,System.IO.Ports.StopBits.One);
                // Half-second pause between creating and opening the port, so every call here
                // blocks the caller for at least 500 ms.
                System.Threading.Thread.Sleep(500);
                port.Open();
                // Logs whatever bytes were already waiting on the line after opening (only when
                // there are some: under Mono ReadExisting waits for data on an idle line).
                if (port.BytesToRead > 0) Main_Parent.MyConsoleWriteLine(port.ReadExisting());
            }
            catch (Exception er)
            {
                // Covers failures of the constructor and of Open alike; the exception does not
                // reach the caller.
                Main_Parent.MyConsoleWriteLine("Port not available " + er.Message);
            }
           
        }
        /// <summary>
        /// Returns 1 when the port was closed or there was none, and -1 if Close throws, in which
        /// case the field keeps its old object.
        /// </summary>
        public static int closeControllerPort()
        {
            try
            {
                //close the serial port
                if (port != null)
                {

                    port.Close();
                    // Setting the field to null makes the next myPortWrite reopen from
                    // portSelected instead of reusing this object.
                    port = null;
                }
                // Also reached when no port existed, so 1 does not mean a port was actually
                // closed.
                return 1;
            }
            catch (Exception txtE)
            {
                // A Close failure is reported only through the log and the -1 result.
                Main_Parent.MyConsoleWriteLine("Port Exc:" + txtE.Message);
                return -1;
            }

        }
        /// <summary>
        /// Sends count bytes for camera camIndex and returns 1 on success or -1. A busy flag
        /// refuses overlapping calls instead of queueing them. NVE cameras go through the capture
        /// board; all others go through the shared serial port, which is opened on demand.
        /// </summary>
        public static int myPortWrite(int camIndex, byte[] buffer, int offset, int count)
        {
            // The flag is cleared only after the 500 ms pause at the end, so a second call within
            // that window returns -1 and its frame is dropped.
            if (inUse) return -1;
            inUse=true;
            int res = -1;

            // Cameras is indexed by camIndex. The NVE path sends through the card at boardIndex
            // and counts as success without any result from SendSerialNVE.
            if (Main_Parent.Cameras[camIndex].isNVE)
            {

                CaptureCards.SendSerialNVE(Main_Parent.Cameras[camIndex].boardIndex, buffer, count);
                res = 1;


            }
            else
            {
                //check if you have a port the selected camera is using
                if ((port == null) || !port.IsOpen) SetPTZControl(portSelected);

                //write command
                if (port != null)
                {
                    // If the reopen failed, port may be a constructed but closed object; Write
                    // then throws into the catch below and the result is -1.
                    try
                    {
                        port.Write(buffer, offset, count);
                        res = 1;
                    }
                    catch (Exception myException)
                    {
                        // Write errors are logged and turned into -1, so the busy flag is still
                        // cleared below.
                        Main_Parent.MyConsoleWriteLine("Port Exc:" + myException.Message);
                        res = -1;
                    }
                }
                else res = -1;
            }
            // Paces every command, NVE or serial, by half a second before another one is accepted.
            Thread.Sleep(500);
            inUse = false;  
            return res;
        }
        /// <summary>
        /// This functions is used to send a protocol command to a dome camera
        /// </summary>
        /// <param name="currentProtocol"></param>
        /// <param name="cameraAddress"></param>
        /// <param name="auxCommand"></param>
        /// <param name="speedCamera"></param>
        public static void sendCommandToCamera(int camIndex,CaptureCamera.IdProtocol currentProtocol,
                                               byte cameraAddress, Command auxCommand,int speedCamera,
                                               byte presetNr,byte patternNr, byte autoScNr, byte tourNr)
        {
            // Picks the frame builder for the protocol; an IdProtocol value outside these three
            // sends nothing and reports no error.
            switch(currentProtocol)
            {
                case CaptureCamera.IdProtocol.PelcoD:
                    {
                        switchCommand_PelcoD(camIndex,auxCommand, cameraAddress, speedCamera,presetNr,patternNr,autoScNr,tourNr);
                        break;
                    }
                case CaptureCamera.IdProtocol.PelcoP:
                    {
                        switchCommand_PelcoP(camIndex,auxCommand,cameraAddress,speedCamera,presetNr,patternNr,autoScNr, tourNr);
                        break;
                    }
                case CaptureCamera.IdProtocol.Fastrax:
                    {
                        switchCommand_Fastrax(camIndex,auxCommand,cameraAddress,speedCamera,presetNr, patternNr, autoScNr, tourNr);
                        // Fastrax commands block 600 ms on top of myPortWrite's 500 ms, so each
                        // one takes at least 1.1 s.
                        Thread.Sleep(600);
                        break;
                    }
            }
        }
        #endregion
        #region PelcoD Family Protocols

       

        /// <summary>
        /// function to call a PelcoD(Syma) command
        /// </summary>
        /// <param name="commandSel"></param>
        /// <param name="cameraAddress"></param>
        /// <param name="speedCamera"></param>
        private static void switchCommand_PelcoD(int camIndex, Command commandSel,byte cameraAddress, 
                                                 int speedCamera, byte presetNr, byte patternNr, byte autoScNr, byte tourNr)                                    
        {
            byte[] commandPelco = new byte[7];
            commandPelco = PelcoD_PTZ_Command(cameraAddress, commandSel, speedCamera,presetNr,patternNr,autoScNr,tourNr);
            // myPortWrite's result is not passed on, so a send that is refused or fails stays
            // silent here.
            myPortWrite(camIndex,commandPelco, 0, commandPelco.Length);
        }
        /// <summary>
        /// the function to fill-in commands to the dome camera
        /// </summary>
        /// <param name="addr">the cameras address</param>
        /// <param name="refCommand">the PTZ command</param>
        /// <param name="speed">the speed parameter for the pelco protocol</param>
        /// <returns></returns>
        private static byte[] PelcoD_PTZ_Command(byte addr, Command refCommand,
                                                  int speed,byte  presetNr, byte  patternNr, byte autoScNr, byte tourNr)
        {
            // Pelco-D frame of 7 bytes: 0xFF sync, address, command byte 1, command byte 2, data
            // 1, data 2, checksum.
            byte[] PelcoCommand = new byte[7];
            PelcoCommand[0] = 0xFF;
            PelcoCommand[1] = addr;
            PelcoCommand[2] = 0;
            PelcoCommand[3] = 0;
            // Both data bytes start as the speed, for movement commands. The sign is dropped and
            // the byte cast keeps only the low 8 bits, so speed 300 is sent as 44.
            PelcoCommand[4] = (byte)Math.Abs(speed);
            PelcoCommand[5] = (byte)Math.Abs(speed);

            // Flip, Stop_AutoScan and Global have no case here. They leave both command bytes 0
            // and both speed bytes set, which is the same frame as Stop.
            switch (refCommand)
            {
                // Pan, tilt and zoom each set one bit in command byte 2 (Right 0x02, Left 0x04, Up
                // 0x08, Down 0x10, ZoomIn 0x20, ZoomOut 0x40), so one frame carries one movement.
                case Command.Right:
                    {
                        PelcoCommand[3] = 0x02;
                        break;
                    }
                case Command.Left:
                    {
                        PelcoCommand[3] = 0x04;
                        break;
                    }
                case Command.Up:
                    {
                        PelcoCommand[3] = 0x08;
                        break;
                    }
                case Command.Down:
                    {
                        PelcoCommand[3] = 0x10;
                         break;
                    }
                case Command.ZoomIn:
                    {
                        PelcoCommand[3] = 0x20;
                        break;
                    }
                case Command.ZoomOut:
                    {
                        PelcoCommand[3] = 0x40;
                        break;
                    }
                case Command.Stop:
                    {
                        PelcoCommand[2] = 0x0;
                        PelcoCommand[3] = 0x0;
                        break;
                    }
                // Preset commands put the opcode in byte 3 and the preset number in byte 5, with
                // byte 4 cleared: 0x3 for SetPreset, 0x7 for StartPreset and 0x5 for DelPreset.
                case Command.SetPreset:
                    {
                        PelcoCommand[3] = 0x3;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = presetNr;
                        break;
                    }
                case Command.StartPreset:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = presetNr;
                        break;
                    }
                case Command.DelPreset:
                    {
                        PelcoCommand[3] = 0x5;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = presetNr;
                        break;
                    }

                // Focus and iris frames clear both data bytes, so the speed argument has no effect
                // on them.
                case Command.FocusFar:
                    {
                        PelcoCommand[2] = 0x0;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x0;
                        break;
                    }
                case Command.FocusNear:
                    {
                        PelcoCommand[2] = 0x1;
                        PelcoCommand[3] = 0x0;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x0;
                        break;
                    }
                case Command.IrisOpen:
                    {
                        PelcoCommand[2] = 0x2;
                        PelcoCommand[3] = 0x0;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x0;
                        break;
                    }
                case Command.IrisClose:
                    {
                        PelcoCommand[2] = 0x4;
                        PelcoCommand[3] = 0x0;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x0;
                        break;
                    }
                // Menu entries reuse the StartPreset opcode 0x7, with a fixed number in byte 5
                // instead of the caller's preset.
                case Command.Dome_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x58;
                        break;
                    }
                case Command.Preset_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x5D;
                        break;
                    }
                case Command.Pattern_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x50;
                        break;
                    }
                // Pattern commands carry patternNr in byte 5, with opcode 0x23 to run, 0x1F to
                // record and 0x21 to stop recording.
                case Command.Run_Pattern:
                    {
                        PelcoCommand[3] = 0x23;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = patternNr;
                        break;
                    }
                case Command.Pattern_Rec:
                    {
                        PelcoCommand[3] = 0x1F;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = patternNr;
                        break;
                    }
                case Command.Stop_Pattern_Rec:
                    {
                        PelcoCommand[3] = 0x21;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = patternNr;
                        break;
                    }
                case Command.Autoscan_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x3c;
                        break;
                    }
                // Autoscan numbers count up from the Autoscan_Menu value: autoScNr 2 gives 0x3C +
                // 2 = 0x3E, and autoScNr 0 gives the same frame as Autoscan_Menu. The byte cast
                // wraps sums above 255.
                case Command.Start_AutoScan:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = (byte)(0x3c+autoScNr);
                        break;
                    }
                case Command.Tour_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x46;
                        break;
                    }
                // Same scheme, counting up from the Tour_Menu value 0x46: tourNr 3 gives 0x49, and
                // tourNr 0 equals Tour_Menu.
                case Command.Run_Tour:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = (byte)(0x46 + tourNr); 
                        break;
                    }
                case Command.Esc:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x60;
                        break;
                    }
            }
            // The checksum is filled in last because it covers bytes 1 to 5 as finally set.
            PelcoCommand[6] = pelcoDCheckSum(PelcoCommand);
            return PelcoCommand;
        }
        /// <summary>
        /// Function to compute the checksum for a byte array
        /// </summary>
        /// <param name="toChk"></param>
        /// <returns></returns>
        private static byte pelcoDCheckSum(byte[] toChk)
        {
            byte checkSumPelco = 0;
            // Sums every byte from index 1 up to the one before last, which is bytes 1 to 5 of a
            // 7-byte frame. Example: address 1, Right at speed 0x20 is FF 01 00 02 20 20, giving
            // 0x01 + 0x02 + 0x20 + 0x20 = 0x43.
            for (int iterSum = 1; iterSum < (toChk.Length-1); iterSum++)  //start from 1 to ignore 0xFF bytes and skip the checksum
            {
                // The byte cast at each step keeps the running sum modulo 256.
                checkSumPelco = (byte)(checkSumPelco + toChk[iterSum]);
            }
            return checkSumPelco;
        }
        #endregion
        #region PelcoP Family

        private static void switchCommand_PelcoP(int camIndex, Command commandSel,byte cameraAddress, 
                                                       int speedCamera, byte presetNr, byte patternNr, byte autoScNr, byte tourNr)
        {
            byte[] commandPelco = new byte[8];
            commandPelco = PelcoP_PTZ_Command(cameraAddress, commandSel, speedCamera, presetNr, patternNr, autoScNr, tourNr);
            // Same flow as the Pelco-D sender, but with the 8-byte Pelco-P frame; the write result
            // is not returned either.
            myPortWrite(camIndex, commandPelco, 0, commandPelco.Length);
        }
        /// <summary>
        /// the function to fill-in commands to the dome camera
        /// </summary>
        /// <param name="addr">the cameras address</param>
        /// <param name="refCommand">the PTZ command</param>
        /// <param name="speed">the speed parameter for the pelco protocol</param>
        /// <returns></returns>
        private static byte[] PelcoP_PTZ_Command(byte addr, Command refCommand,
                                                  int speed, byte presetNr, byte patternNr, byte autoScNr, byte tourNr)
        {
            // Pelco-P frame of 8 bytes: 0xA0 start, address, two command bytes, two data bytes,
            // 0xAF end, XOR checksum.
            byte[] PelcoCommand = new byte[8];
            PelcoCommand[0] = 0xA0;
            // The address is sent zero-based: camera address 1 becomes 0, and address 0 wraps to
            // 0xFF through the byte cast.
            PelcoCommand[1] =(byte)(addr-1);
            PelcoCommand[2] = 0;
            PelcoCommand[3] = 0;
            PelcoCommand[4] = (byte)Math.Abs(speed);
            PelcoCommand[5] = (byte)Math.Abs(speed);
            // Movement, preset, pattern, autoscan, tour and Esc bytes match the Pelco-D builder.
            // Focus and iris use byte 2 bits 0x1 far, 0x2 near, 0x4 open and 0x8 close. Commands
            // without a case give the Stop frame.
            switch (refCommand)
            {
                case Command.Right:
                    {
                        PelcoCommand[3] = 0x02;
                        break;
                    }
                case Command.Left:
                    {
                        PelcoCommand[3] = 0x04;
                        break;
                    }
                case Command.Up:
                    {
                        PelcoCommand[3] = 0x08;
                        break;
                    }
                case Command.Down:
                    {
                        PelcoCommand[3] = 0x10;
                        break;
                    }
                case Command.ZoomIn:
                    {
                        PelcoCommand[3] = 0x20;
                        break;
                    }
                case Command.ZoomOut:
                    {
                        PelcoCommand[3] = 0x40;
                        break;
                    }
                case Command.Stop:
                    {
                        PelcoCommand[2] = 0x0;
                        PelcoCommand[3] = 0x0;
                        break;
                    }
                case Command.SetPreset:
                    {
                        PelcoCommand[3] = 0x3;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = presetNr;
                        break;
                    }
                case Command.StartPreset:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = presetNr;
                        break;
                    }
                case Command.DelPreset:
                    {
                        PelcoCommand[3] = 0x5;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = presetNr;
                        break;
                    }
                case Command.FocusFar:
                    {
                        PelcoCommand[2] = 0x1;
                        PelcoCommand[3] = 0x0;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x0;
                        break;
                    }
                case Command.FocusNear:
                    {
                        PelcoCommand[2] = 0x2;
                        PelcoCommand[3] = 0x0;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x0;
                        break;
                    }
                case Command.IrisOpen:
                    {
                        PelcoCommand[2] = 0x4;
                        PelcoCommand[3] = 0x0;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x0;

                        break;
                    }
                case Command.IrisClose:
                    {
                        PelcoCommand[2] = 0x8;
                        PelcoCommand[3] = 0x0;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x0;
                        break;
                    }
                case Command.Dome_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x5f;
                        break;
                    }
                case Command.Preset_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x5D;
                        break;
                    }
                case Command.Pattern_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x50;
                        break;
                    }
                case Command.Run_Pattern:
                    {
                        PelcoCommand[3] = 0x23;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = patternNr;
                        break;
                    }
                case Command.Pattern_Rec:
                    {
                        PelcoCommand[3] = 0x1F;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = patternNr;
                        break;
                    }
                case Command.Stop_Pattern_Rec:
                    {
                        PelcoCommand[3] = 0x21;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = patternNr;
                        break;
                    }

                case Command.Autoscan_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x3c;
                        break;
                    }
                case Command.Start_AutoScan:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = (byte)(0x3c + autoScNr);
                        break;
                    }
                case Command.Tour_Menu:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x46;
                        break;
                    }
                case Command.Run_Tour:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = (byte)(0x46 + tourNr);
                        break;
                    }
                case Command.Esc:
                    {
                        PelcoCommand[3] = 0x7;
                        PelcoCommand[4] = 0x0;
                        PelcoCommand[5] = 0x60;
                        break;
                    }
            }
            // The end byte is set before the checksum because the XOR includes it.
            PelcoCommand[6] = 0xAF;
            PelcoCommand[7] = pelcoPCheckSum(PelcoCommand);
            return PelcoCommand;
        }
        /// <summary>
        /// Function to compute the checksum for a byte array
        /// </summary>
        /// <param name="toCheckSum"></param>
        /// <returns>the computed checksum</returns>
        private static byte pelcoPCheckSum(byte[] toCheckSum)
        {
            byte checkSumPelco=0;
            // XOR of bytes 0 to 6, start and end markers included, so the array must hold at least
            // 7 bytes. Example: address 1, Stop at speed 0 is A0 00 00 00 00 00 AF, giving 0xA0 ^
            // 0xAF = 0x0F.
            checkSumPelco = (byte)(toCheckSum[0]^ toCheckSum[1] ^
                                   toCheckSum[2] ^ toCheckSum[3] ^ 
                                   toCheckSum[4] ^ toCheckSum[5] ^ 
                                   toCheckSum[6]);
            return checkSumPelco;
        }
#endregion
        #region Fastrax and Generic Protocol

        /// <summary>
        /// sends the fastrax PTZ command
        /// </summary>
        /// <param name="commandSel"></param>
        /// <param name="cameraAddress"></param>
        /// <param name="speedCamera"></param>
        private static void switchCommand_Fastrax(int camIndex, Command commandSel,byte cameraAddress , 
                                                        int speedCamera,byte presetNr, byte patternNr, byte autoScNr, byte tourNr)
        {
            byte[] commandPelco = new byte[7];
            commandPelco = Fastrax_PTZ_Command(cameraAddress, commandSel, speedCamera,presetNr,patternNr, autoScNr, tourNr);
            // Same flow as the Pelco senders; after this returns, sendCommandToCamera adds its
            // extra Fastrax pause.
            myPortWrite(camIndex, commandPelco, 0, commandPelco.Length);
        }
/// <summary>
        /// the function to fill-in commands to the dome camera
        /// </summary>
        /// <param name="addr">the cameras address</param>
        /// <param name="refCommand">the PTZ command</param>
        /// <param name="speed">the speed parameter for the fastrax protocol</param>
        /// <returns></returns>
        private static byte[] Fastrax_PTZ_Command(byte addr, Command refCommand,
                                                  int speed,byte presetNr,
                                                  byte patternNr, byte autoScNr, byte tourNr)
{
            // Fastrax frame of 7 bytes: 0xA5 start, address, function byte 2, bytes 3 and 4 as
            // arguments, a fixed 0x55, then the checksum. Pan and tilt use function 0x10 with byte
            // 3 set to 0x0D.
            byte[] PelcoCommand = new byte[7];
            PelcoCommand[0] = 0xA5;
            PelcoCommand[1] = addr;  //the camera address                                   
            PelcoCommand[2] = 0x10;
            PelcoCommand[3] = 0x0D;
            if (isActiveSetupData) PelcoCommand[3] = 0x4D;
            // Flip and Stop_AutoScan have no case, so they send function 0x10 with byte 4 left at
            // 0.
            switch (refCommand)
            {
                case Command.Left:
                    {
                        // Byte 4 holds pan in its high nibble and tilt in its low nibble, both
                        // centred at 8, with 0x88 as still. Left at speed 3 gives 0x88 - 0x30 =
                        // 0x58 and Right gives 0xB8; the byte cast wraps results outside 0 to 255.
                        PelcoCommand[4] = (byte)(0x88-0x10*speed);
                        break;
                    }
                case Command.Right:
                    {
                        PelcoCommand[4] = (byte)(0x88 + 0x10 * speed);
                        break;
                    }
                case Command.Up:
                    {
                        // Tilt changes the low nibble: Up at speed 3 gives 0x8B, Down gives 0x85.
                        PelcoCommand[4] = (byte)(0x88 + speed);
                        break;
                    }
                case Command.Down:
                    {
                        PelcoCommand[4] = (byte)(0x88 - speed);
                        break;
                    }
                case Command.Stop:
                    {
                        PelcoCommand[4] = 0x88;
                        break;
                    }
                // Zoom keeps function 0x10 and moves the code into byte 3, with byte 4 held at the
                // still value 0x88.
                case Command.ZoomIn:
                    {
                        PelcoCommand[3] = 0x0f;
                        if (isActiveSetupData) PelcoCommand[3] = 0x4F;
                        PelcoCommand[4] = 0x88;
                        break;
                    }
                case Command.ZoomOut:
                    {
                        PelcoCommand[3] = 0x0B;
                        if (isActiveSetupData) PelcoCommand[3] = 0x4B;
                        PelcoCommand[4] = 0x88;
                        break;
                    }
                // Focus and iris codes 0x03 to 0x06 stay the same in setup mode.
                case Command.FocusNear:
                    {
                        PelcoCommand[3] = 0x03;
                        PelcoCommand[4] = 0x88;
                        break;
                    }
                case Command.FocusFar:
                    {
                        PelcoCommand[3] = 0x04;
                        PelcoCommand[4] = 0x88;
                        break;
                    }
                case Command.IrisClose:
                    {
                        PelcoCommand[3] = 0x05;
                        PelcoCommand[4] = 0x88;
                        break;
                    }
                case Command.IrisOpen:
                    {
                        PelcoCommand[3] = 0x06;
                        PelcoCommand[4] = 0x88;
                        break;
                    }
                case Command.Preset_Menu:
                    {
                        PelcoCommand[2] = 0x12;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = 0x80;
                        break;
                    }
                // Same function and preset bytes as StartPreset, but with 0xff in place of the
                // camera's address.
                case Command.Global:
                    {
                        PelcoCommand[1] = 0xff;
                        PelcoCommand[2] = 0x11;
                        PelcoCommand[3] = (byte)(0x80 + getFirstIndex(presetNr)); 
                        PelcoCommand[4] = (byte)(0x80 +getSecondIndex(presetNr));
                        break;
                    }
                // Preset numbers are split into byte 3 = 0x80 + number / 16 and byte 4 = 0x80 +
                // number % 16, so preset 37 gives 0x82, 0x85. Function 0x27 is set, 0x11 go to and
                // 0x26 delete.
                case Command.SetPreset:
                    {
                        PelcoCommand[2] = 0x27;
                        PelcoCommand[3] = (byte)(0x80 + getFirstIndex(presetNr));
                        PelcoCommand[4] = (byte)(0x80 + getSecondIndex(presetNr));
                        break;
                    }
                case Command.StartPreset:
                    {
                        PelcoCommand[2] = 0x11;
                        PelcoCommand[3] = (byte)(0x80 +getFirstIndex(presetNr));
                        PelcoCommand[4] = (byte)(0x80 +getSecondIndex(presetNr));
                        break;
                    }
                case Command.DelPreset:
                    {
                        PelcoCommand[2] = 0x26;
                        PelcoCommand[3] = (byte)(0x80 +getFirstIndex(presetNr));
                        PelcoCommand[4] = (byte)(0x80 +getSecondIndex(presetNr));
                        break;
                    }
                case Command.Dome_Menu:
                    {
                        PelcoCommand[2] = 0x19;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = 0x80;
                        break;
                    }
                case Command.Pattern_Menu:
                    {
                        PelcoCommand[2] = 0x16;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = 0x80;
                        break;
                    }
                // Pattern, autoscan and tour numbers go into byte 4 as 0x80 + n without splitting,
                // so patternNr 2 gives 0x82 and numbers from 128 up wrap.
                case Command.Pattern_Rec:
                    {
                        PelcoCommand[2] = 0x46;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = (byte)(0x80 + patternNr);
                        break;
                    }
                // Same bytes as Stop outside setup mode, but byte 3 stays 0x0D even when
                // isActiveSetupData is set.
                case Command.Stop_Pattern_Rec:
                    {
                        PelcoCommand[3] = 0x0D;
                        PelcoCommand[4] = 0x88;
                        break;
                    }
                case Command.Run_Pattern:
                    {
                        PelcoCommand[2] = 0x15;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = (byte)(0x80 + patternNr);
                        break;
                    }
                case Command.Autoscan_Menu:
                    {
                        PelcoCommand[2] = 0x18;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = 0x80;
                        break;
                    }
                case Command.Start_AutoScan:
                    {
                        PelcoCommand[2] = 0x17;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = (byte)(0x80 + autoScNr);
                        break;
                    }
                case Command.Tour_Menu:
                    {
                        PelcoCommand[2] = 0x14;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = 0x80;
                        break;
                    }
                case Command.Run_Tour:
                    {
                        PelcoCommand[2] = 0x13;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = (byte)(0x80 + tourNr);
                        break;
                    }
                case Command.Esc:
                    {
                        PelcoCommand[2] = 0x1F;
                        PelcoCommand[3] = 0x80;
                        PelcoCommand[4] = 0x80;
                        break;
                    }
            }
            // Set before the checksum, which includes it.
            PelcoCommand[5] = 0x55;
            PelcoCommand[6] = FastraxCheckSum(PelcoCommand);
            return PelcoCommand;
        }
        /// <summary>
        /// Function to compute the checksum for a byte array
        /// </summary>
        /// <param name="toCheckSum"></param>
        private static byte FastraxCheckSum(byte[] toCheckSum)
        {
            // Sum of bytes 0 to 5 modulo 256, start byte included. Example: address 1, Stop, not
            // in setup mode: A5 + 01 + 10 + 0D + 88 + 55 = 0x1A0, so the checksum is 0xA0.
            byte checkSumPelco = 0;
            checkSumPelco = (byte)(toCheckSum[0] + toCheckSum[1] + toCheckSum[2] +
                                    toCheckSum[3] + toCheckSum[4] + toCheckSum[5]);
            return checkSumPelco;
            
        }
        /// <summary>
        /// Integer division by 16: 37 gives 2, 255 gives 15, and any value below 16 gives 0.
        /// </summary>
        private static int getFirstIndex(byte functionNumber)
        {
            int index=functionNumber/16;
            return index;
        }
        /// <summary>
        /// Counts up to functionNumber, wrapping to 0 at 16, which yields functionNumber % 16. For
        /// 37 the count ends at 5; for 0 the loop never runs and 16 wraps back, so both give 0.
        /// </summary>
        private static int getSecondIndex(byte functionNumber)
        {
            int index = 0;
            for (int i=1;i<=functionNumber;i++)
            {
                index++;
                if (index == 16) index = 0;
            }
            return index;
        }
#endregion
    }
    #endregion
}

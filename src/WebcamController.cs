/*
 * Moves USB webcams through the native UsbControl.dll, keeping the latest command for each camera
 * and repeating it on a timer. initialize starts the native layer, reads the device names, sets
 * every camera to STOP and arms a one-shot 40 ms timer. control records a command and sends it at
 * once, and each timer pass resends every non-STOP command and re-arms itself. webcamStates_ holds
 * this shared state and is also the lock that keeps a timer pass and deInitialize apart.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace MainExe
{
    static class WebcamController
    {
        /// <summary>
        /// Values are passed to executeCommand as its control code; STOP is never sent and only
        /// marks a camera as idle.
        /// </summary>
        public enum Command
        {
            STOP = -1, MOVE_UP = 0, MOVE_DOWN = 1, MOVE_RIGHT = 2, MOVE_LEFT = 3, MOVE_UP_FAST = 4, MOVE_DOWN_FAST = 5, MOVE_RIGHT_FAST = 6, MOVE_LEFT_FAST = 7
        }

        /// <summary>
        /// Delay in milliseconds from the end of one repeat pass to the start of the next.
        /// </summary>
        private const int timerPeriod = 40;
        
        /// <summary>
        /// Latest command per camera index, null until devices are enumerated; it also serves as
        /// the lock object.
        /// </summary>
        private static Command[] webcamStates_;
        /// <summary>
        /// One-shot timer re-armed at the end of each pass, so passes never overlap.
        /// </summary>
        private static Timer commandTimer_;

        [DllImport("UsbControl.dll", EntryPoint = "setupUSB")]
        static extern int setupUSB();

        [DllImport("UsbControl.dll", EntryPoint = "endupUSB")]
        static extern int endupUSB();

        [DllImport("UsbControl.dll", EntryPoint = "getUsbNames")]
        static extern int getUsbNames(byte[] names, out int nUsbDevices);

        [DllImport("UsbControl.dll", EntryPoint = "executeCommand")]
        static extern int executeCommand(int controlCode, int deviceId);

        /// <summary>
        /// Returns null if failed.
        /// </summary>
        public static string[] initialize()
        {
            int usbStatus = 0;
            try
            {
                // Only DllNotFoundException is caught here, and setupUSB must return 1 before
                // devices are enumerated.
                usbStatus = setupUSB();
                Main_Parent.MyConsoleWriteLine("setupUSB = " + usbStatus);
            }
            catch (DllNotFoundException exc)
            {
                Main_Parent.MyConsoleWriteLine("Exception: " + exc.Message);
                Main_Parent.MyConsoleWriteLine(exc.StackTrace);
                return null;
            }
            if (usbStatus != 1)
            {
                return null;
            }

            // Enumerate USB devices.
            return enumerateUsbDevices();
        }

        /// <summary>
        /// Returns true if succeeded
        /// </summary>
        public static bool deInitialize()
        {
            // Stops and disposes the repeat timer before the native library is shut down, once a
            // running pass (which holds webcamStates_) has ended.
            if (commandTimer_ != null)
            lock (webcamStates_)
            {
                commandTimer_.Change(Timeout.Infinite, Timeout.Infinite);
                commandTimer_.Dispose();
            }

            int usbStatus;
            try
            {
                usbStatus = endupUSB();
                Main_Parent.MyConsoleWriteLine("endupUSB = " + usbStatus);
            }
            catch (DllNotFoundException exc)
            {
                Main_Parent.MyConsoleWriteLine("Exception: " + exc.Message);
                Main_Parent.MyConsoleWriteLine(exc.StackTrace);
                return false;
            }

            // True only when endupUSB reports 1.
            return usbStatus == 1;
        }

        private static string[] enumerateUsbDevices()
        {
            // Room for 16 names in fixed 260-byte slots, which the native call fills while
            // reporting the device count.
            byte[] usbNamesRaw = new byte[260 * 16];
            int nUsbDevices;
            int usbStatus = getUsbNames(usbNamesRaw, out nUsbDevices);
            Main_Parent.MyConsoleWriteLine("getUsbNames = " + usbStatus);

            // One state per reported device, all STOP, so nothing repeats until control is called.
            webcamStates_ = new Command[nUsbDevices];
            for (int i = 0; i < nUsbDevices; i++)
                webcamStates_[i] = Command.STOP;

			// The first pass fires 40 ms later and the timer does not repeat by itself;
			// onControllerEvent re-arms it.
			commandTimer_ = new Timer(onControllerEvent, null, timerPeriod, Timeout.Infinite);

            // Convert raw data to string format.
            string[] names = new string[nUsbDevices];
            for (int webcamId = 0; webcamId < nUsbDevices; webcamId++)
            {
                // Each name is separated by 0's.
                int usbNameOffset = webcamId * 260;
                // A name ends at its first zero byte or at the end of its slot; e.g. webcam 2
                // starts at offset 520, and bytes "Cam" followed by 0 give nameEnd 3 and the name
                // Cam.
                int nameEnd = 0;
                while (nameEnd < 260)
                {
                    if (usbNamesRaw[usbNameOffset + nameEnd] == 0) break;
                    nameEnd++;
                }

                names[webcamId] = Encoding.ASCII.GetString(usbNamesRaw, usbNameOffset, nameEnd);
            }
            return names;
        }
        /// <param name="webcamId">Usb webcam number on the computer, 0-based.</param>
        public static void control(int webcamId, Command command)
        {
            control(webcamId, command, true);
        }

        /// <summary>
        /// Send move command to webcam.
        /// </summary>
        /// <param name="webcamId">Usb webcam number on the computer, 0-based.</param>
        /// <param name="command">Command to send to webcam.</param>
        /// <param name="persistent">
        /// True - Send repeatedly until stop command comes.
        /// False - Send once.
        /// </param>
        public static void control(int webcamId, Command command, bool persistent)
        {
            // Calls made before devices are enumerated, or with an index past the last device, are
            // ignored.
            if (webcamStates_ == null) return;
            if (webcamId >= webcamStates_.Length) return;

            // A persistent command is kept for the timer to repeat, while a one-shot command also
            // clears any repeating command for that camera.
            if (persistent)
            {
                webcamStates_[webcamId] = command;
            }
            else
            {
                webcamStates_[webcamId] = Command.STOP;
            }
            // STOP is not sent to the device; it only ends the repetition recorded above.
            if (command != Command.STOP)
            {
                // Execute immediately to minimize latency
                executeCommand((int)command, webcamId);
            }
        }

        /// <summary>
        /// Timer callback: under the lock it halts the timer, sends each camera's non-STOP command,
        /// then re-arms for another 40 ms.
        /// </summary>
        private static void onControllerEvent(object state)
        {
            lock (webcamStates_)
            {
			// Stop the timer
			try
			{
				// Change throws once deInitialize has disposed the timer, and the pass then ends
				// without sending anything.
				commandTimer_.Change(Timeout.Infinite, Timeout.Infinite);
			}
			catch
			{
				return;
			}

            for (int webcamIndex = 0; webcamIndex < webcamStates_.Length; webcamIndex++)
            {
                // Execute the last received command
                Command lastCommand = webcamStates_[webcamIndex];
                if (lastCommand != Command.STOP)
                {
                    executeCommand((int)lastCommand, webcamIndex);
                }
            }

            // Restart the timer
            try
            {
				// A failure to re-arm is ignored, which leaves the timer stopped.
				commandTimer_.Change(timerPeriod, Timeout.Infinite);
            }
            catch { }
            }
        }
    }
}

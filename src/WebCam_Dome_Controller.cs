namespace MainExe
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    /// <summary>Used to control webcams with a dome control box.</summary>
    internal static class WebCam_Dome_Controller
    {
        /// <summary>Enumerates the possible commands to a webcam.</summary>
        public enum Command
        {
            /// <summary>Stops webcam</summary>
            STOP = -1,
            /// <summary>
            /// Values run on from STOP = -1, so MOVE_UP is 0 and MOVE_LEFT_FAST is 7. The int value
            /// is passed to executeCommand as the control code, so reordering members changes what
            /// the box is told.
            /// </summary>
            MOVE_UP,
            MOVE_DOWN,
            MOVE_RIGHT,
            MOVE_LEFT,
            MOVE_UP_FAST,
            MOVE_DOWN_FAST,
            MOVE_RIGHT_FAST,
            MOVE_LEFT_FAST
        }

        /// <summary>Contains the state of all the connected webcams.</summary>
        private static Command[] webcamStates_;

        /// <summary>Causes controller commands to run on schedule.</summary>
        private static Timer commandTimer_;

        [DllImport("UsbControl.dll", EntryPoint = "setupUSB")]
        private static extern int setupUSB();

        [DllImport("UsbControl.dll", EntryPoint = "endupUSB")]
        private static extern int endupUSB();

        [DllImport("UsbControl.dll", EntryPoint = "getUsbNames")]
        private static extern int getUsbNames(byte[] names, out int nUsbDevices);

        [DllImport("UsbControl.dll", EntryPoint = "executeCommand")]
        private static extern int executeCommand(int controlCode, int deviceId);

        public static String[] initialize()
        {
            int result;
            try
            {
                result = setupUSB();
            }
            catch (DllNotFoundException ex)
            {
                Main_Parent.MyConsoleWriteLine("Exception: " + ex.Message);
                Main_Parent.MyConsoleWriteLine(ex.StackTrace);
                return null;
            }

            // Only 1 counts as success. Any other value gives null, the same as a missing DLL.
            if (result != 1)
            {
                return null;
            }

            return enumerateUsbDevices();
        }

        public static bool deInitialize()
        {
            if (commandTimer_ != null)
            {
                // Stops further timer ticks before the driver is shut down.
                commandTimer_.Dispose();
            }

            int success;

            try
            {
                success = endupUSB();
            }
            catch (DllNotFoundException ex)
            {
                Main_Parent.MyConsoleWriteLine("Exception: " + ex.Message);
                Main_Parent.MyConsoleWriteLine(ex.StackTrace);
                return false;
            }

            return success == 1;
        }

        /// <summary>Gets an array of the names of all USB devices.</summary>
        /// <returns>Array with the names of all USB devices.</returns>
        private static String[] enumerateUsbDevices()
        {
            const int MAX_USB_DEVICES = 16;
            const int MAX_USB_NAME = 260;
            // 16 slots of 260 bytes gives a 4160-byte buffer, so at most 16 device names fit.
            byte[] names = new byte[MAX_USB_DEVICES * MAX_USB_NAME];
            int nUsbDevices;

            // The number of connected webcams sets the length of webcamStates_.
            getUsbNames(names, out nUsbDevices);

            // The states are filled before the timer starts because its first tick runs at once
            // and reads this array. With zero devices the array is empty and ticks send nothing.
            webcamStates_ = new Command[nUsbDevices];
            for (int i = 0; i < nUsbDevices; i++)
            {
                webcamStates_[i] = Command.STOP;
            }

            // Continously send the last command to the controller.
            commandTimer_ = new Timer(onControllerEvent, null, 0, 50);

            String[] serialPortNames = new String[nUsbDevices];
            for (int i = 0; i < nUsbDevices; i++)
            {
                // Each name sits in a fixed 260-byte slot, so device 2 starts at byte 520. The
                // name ends at its first zero byte.
                serialPortNames[i] = Encoding.ASCII.GetString(names, i * 260, MAX_USB_NAME).Split('\0')[0];
            }

            return serialPortNames;
        }

        /// <summary>Sends a control command to the given webcam.</summary>
        /// <param name="webcamId">The ID of the webcam to control.</param>
        /// <param name="command">The command to send to the webcam.</param>
        public static void control(int webcamId, Command command)
        {
            // Commands default to persistent, so they repeat until STOP is sent.
            control(webcamId, command, true);
        }

        /// <summary>Sends a control command to the given webcam.</summary>
        /// <param name="webcamId">The ID of the webcam to control.</param>
        /// <param name="command">The command to send to the webcam.</param>
        /// <param name="persistent">If the command is persistent.</param>
        public static void control(int webcamId, Command command, bool persistent)
        {
            // Check if the controller was initialized.
            if (webcamStates_ == null)
            {
                return;
            }

            // Check if WebCamId is within bounds.
            if (webcamId < 0 || webcamId >= webcamStates_.Length)
            {
                return;
            }

            // If persistent, then the command will be continually sent to the controller.
            // Otherwise, the command will be executed once.
            if (persistent)
            {
                webcamStates_[webcamId] = command;
            }
            else
            {
                // A one-shot command clears the stored state so the timer won't repeat it, but it
                // is still sent once below.
                webcamStates_[webcamId] = Command.STOP;
            }

            if (command != Command.STOP)
            {
                // STOP never reaches the driver. Stopping only ends the 50 ms repeat.
                executeCommand((int)command, webcamId);
            }
        }

        private static void onControllerEvent(Object state)
        {
            for (int i = 0; i < webcamStates_.Length; i++)
            {
                if (webcamStates_[i] != Command.STOP)
                {
                    executeCommand((int)webcamStates_[i], i);
                }
            }
        }
    }
}

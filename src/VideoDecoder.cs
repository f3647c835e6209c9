/*
 * Binds a native video library's exported functions for opening a file, reading its properties and
 * frames, and seeking. Open returns an integer id that the other calls take as their first
 * argument, and Close takes it last.
 */
namespace MainExe
{
    internal static class VideoDecoder
    {
        [System.Runtime.InteropServices.DllImport("Mf.dll", EntryPoint = "MF_Open")]
        public static extern int Open(string fileName);

        [System.Runtime.InteropServices.DllImport("Mf.dll", EntryPoint = "MF_Close")]
        public static extern int Close(int fileId);

        [System.Runtime.InteropServices.DllImport("Mf.dll", EntryPoint = "MF_GetInfo")]
        public static extern int GetInfo(int fileId, out VideoInfo info);

        /// <summary>
        /// The byte array is marshalled as a pointer to its data, so the native code writes into
        /// the caller's array.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Mf.dll", EntryPoint = "MF_GetFrame")]
        public static extern int GetFrame(int fileId, byte[] buffer, int deinterlaceRequest);

        [System.Runtime.InteropServices.DllImport("Mf.dll", EntryPoint = "MF_SetSeekFine")]
        public static extern int SetSeekFine(int fileId, int seekTime);

        [System.Runtime.InteropServices.DllImport("Mf.dll", EntryPoint = "MF_SetSeekFast")]
        public static extern int SetSeekFast(int fileId, int seekTime);

        [System.Runtime.InteropServices.DllImport("Mf.dll", EntryPoint = "MF_GetSeek")]
        public static extern int GetSeek(int fileId);

        /// <summary>
        /// C# structs default to sequential layout, so the field order must match the native struct
        /// filled by GetInfo.
        /// </summary>
        public struct VideoInfo
        {
            public int width;
            public int height;
            public int duration;
            public int periodNumerator;
            public int periodDenominator;
        }
    }
}

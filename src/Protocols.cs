
namespace MainExe
{
    public class Protocols
    {
        /// <summary>
        /// A public const is copied into every assembly that references it. Changing it takes
        /// effect only after both client and server are rebuilt, and it must stay within one byte.
        /// </summary>
        public const byte PROTOCOL_VERSION = 1;
        /// <summary>
        /// All members are constants or nested enums, so an instance holds no state.
        /// </summary>
        public Protocols()
        {

        }

        /// <summary>
        /// Both ends read these values straight from one byte, so each must stay unique and within
        /// 0 to 255. Renumbering an existing code breaks any peer built with the old numbering.
        /// Gaps between the groups are free for new codes.
        /// </summary>
        public enum ProtocolCodes : byte
        {
            // Generic - any client or server
            PRC_GENERIC_ACK = 1,         // Extra = 1 byte subcode
            /// <summary>
            /// Close is answered with its own acknowledgement code, so a peer can tell an
            /// acknowledged close from a dropped connection.
            /// </summary>
            PRC_CONN_CLOSE = 5,
            PRC_CONN_CLOSE_ACK = 6,

            //Authentication
            PRC_AUTH_CODE = 10,     // Client Authentication Code Packet 
            PRC_AUTH_VER = 11,     // Client Authentication Code Version
            PRC_AUTH_ERR = 12,      // Server Auth Rejected

            // Client System Information
            PRC_CLIENT_SYS = 15,    // Client sends system details

            // Version Information
            PRC_VERSION_RQST = 16,    // Client or Server can request this packet
            PRC_VERSION = 17,       // Version packet 

            // Camera handling (basic)
            PRC_CAM_AVAIL = 20,   // returns available cameras
            PRC_CAM_SEL = 25,
            PRC_CAM_SEL_ACK = 26,
            PRC_CAM_NOT_AVAIL = 27,  // server error if camera requested is not available
            PRC_CAM_ERR = 28,    // server error if camera frame cannot be gathered for any other reason

            // Camera image capture 
            PRC_CAM_FRAME_RQST = 30,    // Client Requests Currently Selected Cam's Frame - if not server assigns one
            PRC_CAM_FRAME = 31,    // Server sends images...

            // Camera Zoom - Only selected camera gets set
            PRC_CAM_ZOOM = 32,    // Client Sends Zoom X0.01-X1.00 in 0.01 Steps
            PRC_CAM_ZOOM_ACK = 33,    // Server Acknowledges 

            // Camera POSITION - Only selected camera gets set
            PRC_CAM_POS = 34,     // Client adjusts Camera Possition +/- 180 degree Horizontal/Vertical
            PRC_CAM_POS_ACK = 35,     // Server Acknowledges

            // Camera IMAGE QUALITY - only curretly selected camera gets set
            PRC_CAM_IMG_QUAL = 36,    // Client Sets Image Quality among Options of LOW/NORMAL/HIGH/MAX

            // Camera Enumeration - Get List of available cameras
            PRC_CAM_LIST = 37,    // Client asks for list of availablecameras, server sends

            // Multiple Camera Frame Functions - Added 16 May 2022
            PRC_MULTI_FRAME_RQST = 38,    // Client Requests 1 frame from each available camera in ID order
            PRC_MULTI_FRAME = 39,    // Server replies with available images, Smaller resolution

            // File Handling Format
            PRC_FRAME_HEADER = 41,                    // Frame Header Packet

            // Relays (outputs - while relay can be several things, this is the most usefull one as most local machine/GPU Automation

            // Relay Enumeration
            PRC_RELAY_NUM_STATE = 45,   // Returns number of relays and current states...
            PRC_RELAY_LIST = 46,   // Returns number of relays and current states...

            // Relay Handling (Basic)
            PRC_RELAY_SET = 47,
            PRC_RELAY_SET_ACK = 48,
            PRC_RELAY_SET_ERR = 49,


            // Alarm Status Request
            PRC_ALARM_PRIV = 55,    // returns alarm privilege, only alarm privilege users can send a relay set command at the moment 
            PRC_ALARM_STATUS = 56,    // request alarm status, returns bool if system is in alarm status not
            PRC_ALARM_STATUS_SWITCH = 57,    // Client wants to switch in/out of alarm status

            // Recording Playback Management
            PRC_REC_DATES_RQST = 60,    // Request dates that have recordings
            PRC_REC_DATES = 61,    // Return dates that have recordings
            PRC_REC_DAY_RQST = 62,    // Request hours that have recordings on a specific day
            PRC_REC_DAY = 63,    // Returns hours that have recordings on a specific day
            /// <summary>
            /// The hour request sets the server's current file list. Frame requests that follow are
            /// resolved against that list, so the order of these two requests matters.
            /// </summary>
            PRC_REC_HOUR_RQST = 64,    // Request file list and frame numbers from await 1 hour 
            // (When we get a list request, the server "Assigns" us the file list and frame numbers we are currently echanging, so if we ask for a frame of a file that is not in the list the server will switch to that file as the current one
            PRC_REC_HOUR = 65,    // Returns File List and first frames...
            PRC_REC_HOUR_ERR = 66,    // No Recordings this hour
            PRC_REC_FRAME_RQST = 67,    // Request a frame - using the file and frame number gathered on the PRC_REC_HOUR packet - Which it currently has assigned
            PRC_REC_FRAME = 68,    // Frame Returned

            PRC_REC_SEEK = 70,    // Added 29 Sept 2020
            PRC_REC_SEEK_ACK = 71,    // Added 29 Sept 2020

            // Control State (switches etc) - 25 May 2022
            PRC_CTRL_STATE = 75, // Client requests State of Individual Controlled or is sending state of controlled gathered on server
            PRC_CTRL_LIST = 76, // Client adds or refreshes file or displays the current list of controllers on the server

            // Audio Channels Request - 7th Dec 2023
            PRC_AUD_CHANNELS_RQST = 80, // Client Requests Audio Channels
            PRC_AUD_CHANNELS = 81, // Server replies with list of available audio sources as N bytes of from 0 to FF (0 to 255) in a packet that looks liek this 20 03 00 01 02 .. .. .. .. .. .. .. .. .. .. .. .. .. .. 
            PRC_AUD_START = 82, // Client requests a source to start sending PCM
            PRC_AUD_STOP = 83, // Client requests a source to stop sending PCM
            PRC_AUD_DATA = 84, // server sends a source's PCM to client


            // Streaming
            PRC_CAM_STREAM_RQST = 90,  // Streaming Socket Capture Request...                                 
            PRC_CAM_STREAM = 91,  // Stream response (A camera not A light...)                                  

            // 2nd Level Protocol
            PRC_2ND_LEVEL = 100

        };

        /// <summary>
        /// These values repeat first-level ones (10 to 12 and 15 to 16 are also authentication and
        /// system codes). A byte has to be known to be second-level before it is cast to this enum,
        /// or it will be read as the wrong message.
        /// </summary>
        public enum ProtocolCodes_2ND_LEVEL : byte
        {

            // Mouse and Keyboard Management
            PRC_SEND_MOUSE = 10, // Send Mouse Position
            /// <summary>
            /// The acknowledgement is a separate code, so mouse positions and their replies can be
            /// matched by code alone.
            /// </summary>
            PRC_SEND_MOUSE_ACK = 11, // Mouse Position Sent
            PRC_SEND_KEYS = 12, // Send Key Strokes
            PRC_SCREEN_SHOT = 15, // PC Screenshot Capture and sent to client
            PRC_SCREEN_SHOT_RQST = 16 // PC Screenshot Capture Request and sent to client

        };

    }
}

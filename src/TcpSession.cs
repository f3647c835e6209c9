/*
 * Serves one accepted TcpClient on its own background thread, started by start. session_Run loops:
 * it pushes the alarm state when update_alarm_infos_flag is set, polls for data, reads one framed
 * message and passes it to handle. It ends when the client closes, a frame is bad, handle returns
 * false or an exception occurs; close then ends any playback, closes the socket, leaves
 * Communication.sessionList_ and logs. camera_ holds the live camera chosen and recording_ the
 * recording opened. send is public and writes each message under writeLock_.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// One remote client on the PC port. Every message, both ways, is a code byte
	/// (Protocols.ProtocolCodes), the payload length as 4 bytes (little-endian), then the payload.
	/// The client authenticates first; each request then needs the user's external right for it.
	/// </summary>
	public class TcpSession
	{
		/// <summary>
		/// Public; when true, the session thread sends the current alarm state on its next turn,
		/// and only once the client has authenticated.
		/// </summary>
		public bool update_alarm_infos_flag;
		/// <summary>
		/// The upper-cased user name from a successful login; every right check and the recording
		/// hours use it.
		/// </summary>
		public string username_ = "";

		TcpClient client_;
		NetworkStream stream_;
		Thread thread_;
		bool authenticated_;
		RemoteCamera camera_;
		/// <summary>
		/// -1 means no camera chosen, so the first valid PRC_CAM_SEL always creates a RemoteCamera.
		/// </summary>
		int cameraIndex_ = -1;
		/// <summary>
		/// Playback is kept apart from camera_, so a client can view live video and a recording in
		/// the same session.
		/// </summary>
		RemoteCamera recording_;
		readonly object writeLock_ = new object();

		public TcpSession(TcpClient client)
		{
			client_ = client;
			stream_ = client.GetStream();
		}

		public void start()
		{
			thread_ = new Thread(new ThreadStart(session_Run));
			thread_.Name = "TcpSession_Thread";
			thread_.IsBackground = true;
			thread_.Start();
		}

		void log(LogView_Form.LogStrInd index, string text)
		{
			if (Sent_Main.S_LogViewer != null)
				Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)index].ToString() + text);
		}

		void session_Run()
		{
			log(LogView_Form.LogStrInd.Client_Conn, " " + client_.Client.RemoteEndPoint);
			try
			{
				while (true)
				{
					if (update_alarm_infos_flag && authenticated_)
					{
						update_alarm_infos_flag = false;
						send(Protocols.ProtocolCodes.PRC_ALARM_STATUS, new byte[] { Main_Parent.Interface_Sent.AlarmState });
					}
					// With nothing to read, Poll waits up to 100 ms (100000 microseconds). A
					// socket that is readable but has 0 bytes available means the peer closed, so
					// the loop ends; otherwise the loop goes round, checking the alarm flag about
					// every 100 ms.
					if (!stream_.DataAvailable)
					{
						if (client_.Client.Poll(100000, SelectMode.SelectRead) && client_.Client.Available == 0)
							break;
						continue;
					}
					byte code;
					byte[] payload;
					// False when the connection ends inside a message or the length is out of
					// range, which ends the session.
					if (!receive(out code, out payload))
						break;
					if (!handle((Protocols.ProtocolCodes)code, payload))
						break;
				}
			}
			catch (Exception ex)
			{
				Main_Parent.MyConsoleWriteLine("TcpSession: " + ex.Message);
			}
			// Runs after a normal end and after an exception alike.
			close();
		}

		void close()
		{
			// Open recording files are released before the socket is closed.
			if (recording_ != null)
				recording_.closeRecordings();
			client_.Close();
			Communication.sessionList_.Remove(this);
			log(LogView_Form.LogStrInd.Client_Disc, " " + username_);
		}

		bool readExactly(byte[] buffer)
		{
			// NetworkStream.Read may return fewer bytes than asked for, so the loop reads until
			// the buffer is full; 0 means the peer closed.
			int done = 0;
			while (done < buffer.Length)
			{
				int n = stream_.Read(buffer, done, buffer.Length - done);
				if (n <= 0)
					return false;
				done += n;
			}
			return true;
		}

		bool receive(out byte code, out byte[] payload)
		{
			code = 0;
			payload = null;
			byte[] header = new byte[5];
			if (!readExactly(header))
				return false;
			code = header[0];
			// The header bytes 0x10, 3, 0, 0, 0 give code 0x10 and a payload of 3 bytes.
			int length = BitConverter.ToInt32(header, 1);
			// Negative lengths and lengths over 1 << 20 (1,048,576 bytes) end the session before
			// anything is allocated for them.
			if (length < 0 || length > 1 << 20)
				return false;
			payload = new byte[length];
			return readExactly(payload);
		}

		public void send(Protocols.ProtocolCodes code, byte[] payload)
		{
			// A null payload sends the 5-byte header alone, with length 0.
			if (payload == null)
				payload = new byte[0];
			// A 3-byte payload makes an 8-byte message: the code, the length 3 in 4 bytes, then
			// the payload.
			byte[] message = new byte[5 + payload.Length];
			message[0] = (byte)code;
			Array.Copy(BitConverter.GetBytes(payload.Length), 0, message, 1, 4);
			Array.Copy(payload, 0, message, 5, payload.Length);
			// The lock covers the whole message, so two callers cannot interleave their bytes.
			lock (writeLock_)
				stream_.Write(message, 0, message.Length);
		}

		bool allowed(string token)
		{
			// The tokens are built by the callers, for example "#C_3_V#" to view camera 3.
			return Sent_Main.S_Settings_Users.GetUserPermission(username_, token);
		}

		/// <summary>Answers one request; false ends the session.</summary>
		bool handle(Protocols.ProtocolCodes code, byte[] payload)
		{
			// Only these three codes work before login; PRC_CONN_CLOSE is acknowledged and then
			// returns false, which ends the loop.
			switch (code)
			{
				case Protocols.ProtocolCodes.PRC_VERSION_RQST:
					send(Protocols.ProtocolCodes.PRC_VERSION, new byte[] { Protocols.PROTOCOL_VERSION });
					return true;
				case Protocols.ProtocolCodes.PRC_AUTH_CODE:
					authenticate(payload);
					return true;
				case Protocols.ProtocolCodes.PRC_CONN_CLOSE:
					send(Protocols.ProtocolCodes.PRC_CONN_CLOSE_ACK, null);
					return false;
			}
			// Any other request before login is refused, but the session stays open so the client
			// can log in.
			if (!authenticated_)
			{
				send(Protocols.ProtocolCodes.PRC_AUTH_ERR, null);
				return true;
			}
			switch (code)
			{
				case Protocols.ProtocolCodes.PRC_CAM_AVAIL:
				case Protocols.ProtocolCodes.PRC_CAM_LIST:
					// Both codes share one builder, and the reply carries the request's own code.
					send(code, cameraList(code == Protocols.ProtocolCodes.PRC_CAM_LIST));
					break;
				case Protocols.ProtocolCodes.PRC_CAM_SEL:
					// An empty payload becomes -1, which selectCamera rejects.
					selectCamera(payload.Length > 0 ? payload[0] : -1);
					break;
				case Protocols.ProtocolCodes.PRC_CAM_FRAME_RQST:
					sendFrame(camera_, Protocols.ProtocolCodes.PRC_CAM_FRAME);
					break;
				case Protocols.ProtocolCodes.PRC_CAM_ZOOM:
					if (camera_ == null || payload.Length < 1) { send(Protocols.ProtocolCodes.PRC_CAM_ERR, null); break; }
					camera_.scale = payload[0];
					// The pan is set again at its current point so that it is applied with the new
					// scale.
					camera_.setPanPosition(camera_.panPoint);
					send(Protocols.ProtocolCodes.PRC_CAM_ZOOM_ACK, new byte[] { camera_.scale });
					break;
				case Protocols.ProtocolCodes.PRC_CAM_POS:
					if (camera_ == null || payload.Length < 4) { send(Protocols.ProtocolCodes.PRC_CAM_ERR, null); break; }
					// X and Y are two 16-bit values at offsets 0 and 2.
					camera_.setPanPosition(new Point(BitConverter.ToInt16(payload, 0), BitConverter.ToInt16(payload, 2)));
					send(Protocols.ProtocolCodes.PRC_CAM_POS_ACK, null);
					break;
				case Protocols.ProtocolCodes.PRC_CAM_IMG_QUAL:
					if (camera_ == null || payload.Length < 1) { send(Protocols.ProtocolCodes.PRC_CAM_ERR, null); break; }
					// The acknowledgement carries the request code and the value setImageQuality
					// returns, cast to a byte.
					send(Protocols.ProtocolCodes.PRC_GENERIC_ACK, new byte[] { (byte)code, (byte)camera_.setImageQuality(payload[0]) });
					break;
				case Protocols.ProtocolCodes.PRC_RELAY_NUM_STATE:
				case Protocols.ProtocolCodes.PRC_RELAY_LIST:
					send(code, relayList(code == Protocols.ProtocolCodes.PRC_RELAY_LIST));
					break;
				case Protocols.ProtocolCodes.PRC_RELAY_SET:
					setRelay(payload);
					break;
				case Protocols.ProtocolCodes.PRC_ALARM_PRIV:
					// One byte: 1 when the user holds the alarm right, 0 when not.
					send(code, new byte[] { (byte)(allowed("#ALR_0_C#") ? 1 : 0) });
					break;
				case Protocols.ProtocolCodes.PRC_ALARM_STATUS:
					send(code, new byte[] { Main_Parent.Interface_Sent.AlarmState });
					break;
				case Protocols.ProtocolCodes.PRC_ALARM_STATUS_SWITCH:
					switchAlarm(payload);
					break;
				case Protocols.ProtocolCodes.PRC_REC_DATES_RQST:
					send(Protocols.ProtocolCodes.PRC_REC_DATES, recordingDates());
					break;
				case Protocols.ProtocolCodes.PRC_REC_DAY_RQST:
					// The day needs 8 digit bytes; a shorter payload gets the hour error.
					if (payload.Length < 8) { send(Protocols.ProtocolCodes.PRC_REC_HOUR_ERR, null); break; }
					send(Protocols.ProtocolCodes.PRC_REC_DAY, Recorder.getRecordingHours(digits(payload), username_).ToArray());
					break;
				case Protocols.ProtocolCodes.PRC_REC_HOUR_RQST:
					selectRecording(payload);
					break;
				case Protocols.ProtocolCodes.PRC_REC_FRAME_RQST:
					sendFrame(recording_, Protocols.ProtocolCodes.PRC_REC_FRAME);
					break;
				case Protocols.ProtocolCodes.PRC_REC_SEEK:
					if (recording_ == null || payload.Length < 4) { send(Protocols.ProtocolCodes.PRC_REC_HOUR_ERR, null); break; }
					// The first four payload bytes are the seek position; seek's int result is
					// sent back as 4 bytes.
					int result = recording_.seek(BitConverter.ToInt32(payload, 0));
					send(Protocols.ProtocolCodes.PRC_REC_SEEK_ACK, BitConverter.GetBytes(result));
					break;
				default:
					// Unknown codes after login get an acknowledgement with the code and 0, and
					// the session goes on.
					send(Protocols.ProtocolCodes.PRC_GENERIC_ACK, new byte[] { (byte)code, 0 });
					break;
			}
			return true;
		}

		/// <summary>"USER\nPASSWORD" against the program's users, as the login dialog checks it.</summary>
		void authenticate(byte[] payload)
		{
			// Both parts are trimmed and upper-cased before the check, so "admin\nsecret" checks
			// user ADMIN with password SECRET; a payload with no newline checks an empty password.
			string[] parts = Encoding.UTF8.GetString(payload).Split('\n');
			string user = parts[0].Trim().ToUpper();
			string password = parts.Length > 1 ? parts[1].Trim().ToUpper() : "";
			// An empty user name never authenticates.
			if (user != "" && Sent_Main.S_Settings_Users.GetUserPassword(user) == password)
			{
				authenticated_ = true;
				username_ = user;
				log(LogView_Form.LogStrInd.Auth_Successful, " " + user);
				send(Protocols.ProtocolCodes.PRC_AUTH_VER, new byte[] { Protocols.PROTOCOL_VERSION });
			}
			else
			{
				// A failed attempt also clears an earlier login, so later requests get
				// PRC_AUTH_ERR until a successful one.
				authenticated_ = false;
				log(LogView_Form.LogStrInd.Auth_Failed, " " + user);
				send(Protocols.ProtocolCodes.PRC_AUTH_ERR, null);
			}
		}

		/// <summary>The cameras the user may view: index, and with names the title after it.</summary>
		byte[] cameraList(bool withNames)
		{
			MemoryStream ms = new MemoryStream();
			// Cameras 0 to MaxCamerasFun - 1 are checked, and those the user may not view are left
			// out.
			for (int i = 0; i < Main_Parent.MaxCamerasFun; i++)
			{
				if (!allowed("#C_" + i + "_V#"))
					continue;
				ms.WriteByte((byte)i);
				if (withNames)
				{
					byte[] title = Encoding.UTF8.GetBytes(Main_Parent.Cameras[i].Title);
					// Camera 2 titled "Door" adds the bytes 2, 4, 'D', 'o', 'o', 'r'; longer
					// titles are cut to 255 bytes so that the length fits in one byte.
					ms.WriteByte((byte)Math.Min(255, title.Length));
					ms.Write(title, 0, Math.Min(255, title.Length));
				}
			}
			return ms.ToArray();
		}

		void selectCamera(int index)
		{
			if (index < 0 || index >= Main_Parent.MaxCamerasFun || !allowed("#C_" + index + "_V#"))
			{
				// Math.Max turns -1 into 0 for the reply, since a byte cannot hold -1.
				send(Protocols.ProtocolCodes.PRC_CAM_NOT_AVAIL, new byte[] { (byte)Math.Max(0, index) });
				return;
			}
			// Choosing the same camera again keeps the existing RemoteCamera, with its zoom and
			// pan.
			if (cameraIndex_ != index)
			{
				camera_ = new RemoteCamera(index);
				camera_.setDimension(Main_Parent.Cameras[index].getSize());
				cameraIndex_ = index;
			}
			send(Protocols.ProtocolCodes.PRC_CAM_SEL_ACK, new byte[] { (byte)index });
		}

		void sendFrame(RemoteCamera camera, Protocols.ProtocolCodes code)
		{
			if (camera == null)
			{
				send(Protocols.ProtocolCodes.PRC_CAM_ERR, null);
				return;
			}
			byte[] frame = null;
			camera.getFrameData(ref frame, true, false);
			// The payload is the 8-byte tick count of recordingTime_ followed by the frame bytes.
			byte[] payload = new byte[8 + frame.Length];
			Array.Copy(BitConverter.GetBytes(camera.recordingTime_.Ticks), payload, 8);
			Array.Copy(frame, 0, payload, 8, frame.Length);
			send(code, payload);
		}

		/// <summary>The relays the user may switch: index and state, with names the name.</summary>
		byte[] relayList(bool withNames)
		{
			MemoryStream ms = new MemoryStream();
			for (int i = 0; i < Sent_Main.realOutput; i++)
			{
				if (!allowed("#R_" + i + "_C#"))
					continue;
				ms.WriteByte((byte)i);
				// One state byte follows each relay index.
				ms.WriteByte((byte)Sent_Main.InstalledDO[i].GetRelayState());
				if (withNames)
				{
					byte[] name = Encoding.UTF8.GetBytes(Sent_Main.InstalledDO[i].Name);
					ms.WriteByte((byte)Math.Min(255, name.Length));
					ms.Write(name, 0, Math.Min(255, name.Length));
				}
			}
			return ms.ToArray();
		}

		void setRelay(byte[] payload)
		{
			// payload[0] is the relay index and payload[1] is nonzero to switch it on; the index
			// must be below realOutput and the user must hold that relay's right.
			if (payload.Length < 2 || payload[0] >= Sent_Main.realOutput || !allowed("#R_" + payload[0] + "_C#"))
			{
				send(Protocols.ProtocolCodes.PRC_RELAY_SET_ERR, null);
				return;
			}
			Sent_Main.InstalledDO[payload[0]].SetRelayState(payload[1] != 0);
			// The acknowledgement reports the state read back after the switch, not the state
			// requested.
			send(Protocols.ProtocolCodes.PRC_RELAY_SET_ACK, new byte[] { payload[0], (byte)Sent_Main.InstalledDO[payload[0]].GetRelayState() });
		}

		void switchAlarm(byte[] payload)
		{
			if (payload.Length < 1 || !allowed("#ALR_0_C#"))
			{
				// A short payload or a missing alarm right is answered with PRC_AUTH_ERR.
				send(Protocols.ProtocolCodes.PRC_AUTH_ERR, null);
				return;
			}
			Sent_Main main = Main_Parent.Interface_Sent;
			// Invoke runs the menu handler on the main window's thread and waits for it, so the
			// AlarmState sent afterwards already reflects the switch.
			main.Invoke((MethodInvoker)delegate
			{
				if (payload[0] != 0)
					main.ContMenu_AlarmON_Click(null, null);
				else
					main.ContMenu_AlarmOFF_Click(null, null);
			});
			// The state is sent right below, so a pending push is cleared to avoid sending it
			// twice.
			update_alarm_infos_flag = false;
			send(Protocols.ProtocolCodes.PRC_ALARM_STATUS, new byte[] { main.AlarmState });
		}

		/// <summary>Days with recordings, each "yyyyMMdd" as eight digit bytes (values 0 to 9).</summary>
		static byte[] recordingDates()
		{
			MemoryStream ms = new MemoryStream();
			foreach (string day in Recorder.getRecordingDays())
				foreach (char c in day)
					ms.WriteByte((byte)(c - '0'));
			return ms.ToArray();
		}

		static byte[] digits(byte[] payload)
		{
			byte[] date = new byte[8];
			// Only the first 8 bytes are taken; the callers check the payload length first.
			Array.Copy(payload, date, 8);
			return date;
		}

		/// <summary>Day (8 digit bytes), hour and camera: opens that recording for frames.</summary>
		void selectRecording(byte[] payload)
		{
			// The payload needs 10 bytes: 8 day digits, the hour at offset 8 and the camera at 9,
			// and the user needs that camera's "_R#" right.
			if (payload.Length < 10 || !allowed("#C_" + payload[9] + "_R#"))
			{
				send(Protocols.ProtocolCodes.PRC_REC_HOUR_ERR, null);
				return;
			}
			// Any earlier recording is closed before it is replaced.
			if (recording_ != null)
				recording_.closeRecordings();
			recording_ = new RemoteCamera();
			recording_.recordingDay = digits(payload);
			recording_.recordingHour = payload[8];
			recording_.recordingCameraIndex = payload[9];
			if (!recording_.selectRecordings())
			{
				// On failure recording_ is cleared, so later frame and seek requests are answered
				// with errors.
				recording_ = null;
				send(Protocols.ProtocolCodes.PRC_REC_HOUR_ERR, null);
				return;
			}
			// The hour and the camera are echoed back to confirm the selection.
			send(Protocols.ProtocolCodes.PRC_REC_HOUR, new byte[] { payload[8], payload[9] });
		}
	}
}

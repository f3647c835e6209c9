/*
 * Talks to the program's PC port as a remote client. Each message is one code byte, a four-byte
 * length in BitConverter's order, then the payload. listening saves a free port into the Internet
 * settings, and rita creates a user whose group rights limit what it may see and do. One test
 * checks that settings saved on the form reach Main_Parent.connectionSettings and load back. The
 * main test logs in, then checks the camera list, frame quality and zoom, relays, the alarm switch
 * and replay of this hour's recording. A last test checks that an over-long message ends the
 * session.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using MainExe;
using Xunit;
using Codes = MainExe.Protocols.ProtocolCodes;

namespace MainExe.Tests
{
	/// <summary>A remote client on the PC port, as README's framing describes it.</summary>
	[Collection("Program")]
	public class RemoteClientTests
	{
		class Client : IDisposable
		{
			/// <summary>
			/// Public so a test can write raw bytes that send's framing would not produce.
			/// </summary>
			public TcpClient tcp;
			NetworkStream stream_;

			public Client(int port)
			{
				tcp = new TcpClient("127.0.0.1", port);
				// A missing answer makes the read fail after ten seconds instead of hanging the
				// test.
				tcp.ReceiveTimeout = 10000;
				stream_ = tcp.GetStream();
			}

			public void send(Codes code, params byte[] payload)
			{
				// Code byte, then payload.Length as four bytes, then the payload, so an empty
				// payload gives a five-byte message.
				byte[] message = new byte[] { (byte)code }.Concat(BitConverter.GetBytes(payload.Length)).Concat(payload).ToArray();
				stream_.Write(message, 0, message.Length);
			}

			byte[] read(int length)
			{
				byte[] buffer = new byte[length];
				// A single Read may return fewer bytes than asked, so the loop reads until the
				// buffer is full. A return of zero means the server closed the stream.
				for (int done = 0; done < length; )
				{
					int n = stream_.Read(buffer, done, length - done);
					if (n <= 0)
						throw new EndOfStreamException();
					done += n;
				}
				return buffer;
			}

			/// <summary>The next answer, past the alarm notices the server sends on its own.</summary>
			public byte[] answer(Codes expected)
			{
				while (true)
				{
					byte[] header = read(5);
					// Bytes 1–4 of the header are the payload length.
					byte[] payload = read(BitConverter.ToInt32(header, 1));
					// The server can send alarm status at any time. It is skipped unless it is the
					// expected answer.
					if ((Codes)header[0] == Codes.PRC_ALARM_STATUS && expected != Codes.PRC_ALARM_STATUS)
						continue;
					Assert.Equal(expected, (Codes)header[0]);
					return payload;
				}
			}

			public byte[] ask(Codes code, Codes expected, params byte[] payload)
			{
				send(code, payload);
				return answer(expected);
			}

			public void Dispose() { tcp.Close(); }
		}

		static int listening()
		{
			// The port is free when checked and is then saved as the PC port, so the program
			// listens on it.
			int port = ProgramFixture.FreePort();
			Settings_Internet_Form form = Sent_Main.S_Internet;
			ProgramFixture.Ui(() =>
			{
				ProgramFixture.Get<TextBox>(form, "pcPortNumber").Text = port.ToString();
				// Saving is what applies the port; the text alone does nothing.
				ProgramFixture.Call(form, "SaveDataStructures");
			});
			return port;
		}

		static string rita()
		{
			DIOTests.lines(0, 0, 2);
			UsersTests.group("remotes", "#C_0_V#", "#C_0_R#", "#R_1_C#", "#ALR_0_C#");
			UsersTests.user("RITA", "REMOTES");
			// The password is read back from the program, so the test does not depend on how it
			// was made.
			return ProgramFixture.Ui(() => Sent_Main.S_Settings_Users.GetUserPassword("RITA"));
		}

		static byte[] login(string user, string password)
		{
			// Login payload: user name, newline, password. The test logs in as "rita" although the
			// user is "RITA".
			return Encoding.UTF8.GetBytes(user + "\n" + password);
		}

		/// <summary>The blue of the frame's bottom row: dark on the stand-in's picture, light zoomed into its top.</summary>
		static int bottomBlue(byte[] frame)
		{
			// Frame payloads start with eight bytes before the JPEG. The method averages the blue
			// channel over the image's bottom row.
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, frame.Skip(8).Take(2));
			using (Bitmap image = new Bitmap(new MemoryStream(frame, 8, frame.Length - 8)))
				return (int)Enumerable.Range(0, image.Width).Average(x => image.GetPixel(x, image.Height - 1).B);
		}

		[Fact]
		public void TheInternetSettingsReachTheRunningSettingsAndComeBack()
		{
			Settings_Internet_Form form = Sent_Main.S_Internet;
			ProgramFixture.Ui(() =>
			{
				ProgramFixture.Get<ComboBox>(form, "ConnTypeCombo").SelectedIndex = 4;
				ProgramFixture.Get<TextBox>(form, "StaticRouterIP").Text = "192.168.1.1";
				// Port 70000 is out of range and is checked below to come back as 65535. The
				// access code "12a3" loads back as "123", without the letter.
				ProgramFixture.Get<TextBox>(form, "StaticRouterPort").Text = "70000";
				ProgramFixture.Get<TextBox>(form, "accessCodeText").Text = "12a3";
				ProgramFixture.Call(form, "SaveDataStructures");
			});
			Assert.Equal(Communication.ConnectionType.Private_IP, Main_Parent.connectionSettings.connectionType);
			Assert.Equal("192.168.1.1", Main_Parent.connectionSettings.ROUTER_ADDRESS);
			Assert.Equal(65535, Main_Parent.connectionSettings.ROUTER_PORT);
			ProgramFixture.Ui(() => ProgramFixture.Call(form, "LoadDataStructures"));
			Assert.Equal("123", ProgramFixture.Ui(() => ProgramFixture.Get<TextBox>(form, "accessCodeText").Text));
			Assert.Equal(4, ProgramFixture.Ui(() => ProgramFixture.Get<ComboBox>(form, "ConnTypeCombo").SelectedIndex));
		}

		[Fact]
		public void AClientSeesOnlyWhatItsUserMaySeeAndDo()
		{
			string password = rita();
			Recorder recorder = Main_Parent.Cameras[0].recorder_;
			recorder.signal(true, true, false, "remote");
			int port = listening();
			using (Client client = new Client(port))
			{
				Assert.Equal(new byte[] { Protocols.PROTOCOL_VERSION }, client.ask(Codes.PRC_VERSION_RQST, Codes.PRC_VERSION));
				// Asking for cameras before login is refused.
				client.ask(Codes.PRC_CAM_LIST, Codes.PRC_AUTH_ERR);
				client.ask(Codes.PRC_AUTH_CODE, Codes.PRC_AUTH_ERR, login("rita", "wrong"));
				client.ask(Codes.PRC_AUTH_CODE, Codes.PRC_AUTH_VER, login("rita", password));

				// Listed among the connected users.
				ToolStripDropDownButton button = ProgramFixture.Get<ToolStripDropDownButton>(Main_Parent.Interface_Sent, "ContMenu_Users_Conn");
				// The click handler fills the drop-down with connected users, so the first item is
				// the user just logged in.
				ProgramFixture.Ui(() => ProgramFixture.Call(Main_Parent.Interface_Sent, "ContMenu_Users_Conn_Click", null, EventArgs.Empty));
				Assert.Equal("RITA", ProgramFixture.Ui(() => button.DropDownItems[0].Text));

				// Camera 1 only, at the asked zoom and quality.
				byte[] cameras = client.ask(Codes.PRC_CAM_LIST, Codes.PRC_CAM_LIST);
				Assert.Equal(0, cameras[0]);
				// Byte 1 gives the count of bytes that follow the first two.
				Assert.Equal(2 + cameras[1], cameras.Length);
				client.ask(Codes.PRC_CAM_SEL, Codes.PRC_CAM_NOT_AVAIL, 1);
				client.ask(Codes.PRC_CAM_SEL, Codes.PRC_CAM_SEL_ACK, 0);
				client.ask(Codes.PRC_CAM_IMG_QUAL, Codes.PRC_GENERIC_ACK, 0);
				// At quality 0 the frame must be smaller than at quality 4.
				byte[] fast = client.ask(Codes.PRC_CAM_FRAME_RQST, Codes.PRC_CAM_FRAME);
				client.ask(Codes.PRC_CAM_IMG_QUAL, Codes.PRC_GENERIC_ACK, 4);
				byte[] excellent = client.ask(Codes.PRC_CAM_FRAME_RQST, Codes.PRC_CAM_FRAME);
				Assert.True(excellent.Length > fast.Length);
				int wide = bottomBlue(excellent);
				// A zoom of 60 must raise the bottom row's average blue by more than 60.
				client.ask(Codes.PRC_CAM_ZOOM, Codes.PRC_CAM_ZOOM_ACK, 60);
				int zoomed = bottomBlue(client.ask(Codes.PRC_CAM_FRAME_RQST, Codes.PRC_CAM_FRAME));
				Assert.True(zoomed > wide + 60, zoomed + " against " + wide);

				// Relay 2 and the alarm, not relay 1.
				Assert.Equal(1, client.ask(Codes.PRC_RELAY_LIST, Codes.PRC_RELAY_LIST)[0]);
				// The payload is relay index then state. Index 0 is refused, index 1 is accepted
				// and shows as "1" on board0_out1.
				client.ask(Codes.PRC_RELAY_SET, Codes.PRC_RELAY_SET_ERR, 0, 1);
				client.ask(Codes.PRC_RELAY_SET, Codes.PRC_RELAY_SET_ACK, 1, 1);
				Assert.Equal("1", DIOTests.state("board0_out1"));
				// Switching the alarm off answers with its new state, 0, and then switching it on
				// restores it for later tests.
				Assert.Equal(new byte[] { 0 }, client.ask(Codes.PRC_ALARM_STATUS_SWITCH, Codes.PRC_ALARM_STATUS, 0));
				Assert.Equal(0, Main_Parent.Interface_Sent.AlarmState);
				client.ask(Codes.PRC_ALARM_STATUS_SWITCH, Codes.PRC_ALARM_STATUS, 1);

				// This hour's recording of camera 1, played from its start.
				ProgramFixture.Wait(() => recorder.videoFileName != null, 8000);
				// Closing the file makes this hour's recording available to the date and hour
				// requests below.
				recorder.closeFileCMD = true;
				byte[] today = DateTime.Now.ToString("yyyyMMdd").Select(c => (byte)(c - '0')).ToArray();
				byte[] dates = client.ask(Codes.PRC_REC_DATES_RQST, Codes.PRC_REC_DATES);
				// Dates come as eight digit bytes each, compared here as strings of digits.
				Assert.Contains(string.Concat(today), Enumerable.Range(0, dates.Length / 8).Select(i => string.Concat(dates.Skip(8 * i).Take(8))));
				byte hour = (byte)DateTime.Now.Hour;
				byte[] hours = client.ask(Codes.PRC_REC_DAY_RQST, Codes.PRC_REC_DAY, today);
				// The hours payload is pairs of bytes; the pair [0, hour] must be present.
				Assert.Contains(Enumerable.Range(0, hours.Length / 2), i => hours[2 * i] == 0 && hours[2 * i + 1] == hour);
				// The request is date, hour and camera: camera 1 is refused and camera 0 opens.
				client.ask(Codes.PRC_REC_HOUR_RQST, Codes.PRC_REC_HOUR_ERR, today.Concat(new byte[] { hour, 1 }).ToArray());
				client.ask(Codes.PRC_REC_HOUR_RQST, Codes.PRC_REC_HOUR, today.Concat(new byte[] { hour, 0 }).ToArray());
				byte[] frame = client.ask(Codes.PRC_REC_FRAME_RQST, Codes.PRC_REC_FRAME);
				// The first eight bytes of a recorded frame are DateTime ticks, and they must fall
				// on today.
				Assert.Equal(DateTime.Today, new DateTime(BitConverter.ToInt64(frame, 0)).Date);
				bottomBlue(frame);
				client.ask(Codes.PRC_REC_SEEK, Codes.PRC_REC_SEEK_ACK, BitConverter.GetBytes(1000));

				client.ask(Codes.PRC_CONN_CLOSE, Codes.PRC_CONN_CLOSE_ACK);
			}
			// Closing must also remove the session from Communication.sessionList_.
			ProgramFixture.Wait(() => Communication.sessionList_.Count == 0, 5000);
		}

		[Fact]
		public void AMessageLongerThanTheLimitEndsTheSession()
		{
			using (Client client = new Client(listening()))
			{
				// A length of 2 << 20, which is 2,097,152 bytes, is sent with no payload. A read
				// returning 0 shows the server closed the connection.
				byte[] header = new byte[] { (byte)Codes.PRC_AUTH_CODE }.Concat(BitConverter.GetBytes(2 << 20)).ToArray();
				client.tcp.GetStream().Write(header, 0, header.Length);
				Assert.Equal(0, client.tcp.GetStream().Read(new byte[1], 0, 1));
			}
		}
	}
}

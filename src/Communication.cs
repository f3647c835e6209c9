using System;
using System.Collections;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MainExe
{
	/// <summary>
	/// The program's links to the outside: remote clients on the PC port (TcpSession), the alert
	/// relay server (queued e-mails and SMS), the GSM modem, FTP uploads and the dial-up link.
	/// </summary>
	public class Communication
	{
		/// <summary>
		/// The stored connection type is the combo index, so the order is a stored format.
		/// </summary>
		public enum ConnectionType
		{
			NoConnection = 0,
			Dial_Up = 1,
			P2P_Conn = 2,
			Public_IP = 3,
			Private_IP = 4
		}

		/// <summary>True while the alert relay server answers.</summary>
		public static volatile bool isOnLine;
		public static volatile bool isOnline_PublicIP;
		public static volatile bool isFTP_OnLine;

		public static ArrayList sessionList_ = ArrayList.Synchronized(new ArrayList());
		public static ArrayList SMSList = ArrayList.Synchronized(new ArrayList());
		public static ArrayList EmailList = ArrayList.Synchronized(new ArrayList());

		/// <summary>How often the relay server and the LAN are checked, in ms.</summary>
		public const int CHECK_PERIOD = 5000;
		const int TIMEOUT = 5000;

		bool initialized_;
		TcpListener listener_;
		Thread listenThread_;
		Thread commThread_;
		volatile bool exit_;
		bool lanLost_;

		struct EmailItem
		{
			public string recipient, sender, subject, elements, body;
			public byte[] attachment;
		}

		struct SmsItem
		{
			public string recipient, text, elements;
		}

		public Communication()
		{
			initialized_ = true;
		}

		public bool getInitialized()
		{
			return initialized_;
		}

		/// <summary>
		/// Listens for remote clients on the PC port (when one is set) and starts the thread that
		/// sends the queues to the relay server and watches the LAN. A second call listens again on
		/// the port now set.
		/// </summary>
		public void startCommunication()
		{
			stopListening();
			int port = Main_Parent.connectionSettings.pcPort;
			if (port > 0 && port < 65536)
			{
				try
				{
					listener_ = new TcpListener(IPAddress.Any, port);
					listener_.Start();
					listenThread_ = new Thread(new ThreadStart(listen_Run));
					listenThread_.Name = "Listen_Thread";
					listenThread_.IsBackground = true;
					listenThread_.Start();
				}
				catch (SocketException ex)
				{
					Main_Parent.MyConsoleWriteLine("Cannot listen on port " + port + ": " + ex.Message);
					listener_ = null;
				}
			}
			if (commThread_ == null)
			{
				commThread_ = new Thread(new ThreadStart(comm_Run));
				commThread_.Name = "Comm_Thread";
				commThread_.IsBackground = true;
				commThread_.Start();
			}
		}

		void stopListening()
		{
			if (listener_ != null)
				listener_.Stop();
			listener_ = null;
		}

		void listen_Run()
		{
			TcpListener listener = listener_;
			while (listener != null)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				TcpSession session = new TcpSession(client);
				sessionList_.Add(session);
				session.start();
			}
		}

		/// <summary>Checks the relay and the LAN, then sends what the queues hold.</summary>
		void comm_Run()
		{
			while (!exit_)
			{
				checkLan();
				isOnLine = relayRequest("PING") == "PONG";
				if (isOnLine)
				{
					sendEmailQueue();
					if (Sent_Main.S_Email_SMS != null && Sent_Main.S_Email_SMS.SMSThroughtServerFlag)
						sendSmsQueue();
				}
				for (int i = 0; i < CHECK_PERIOD / 100 && !exit_; i++)
					Thread.Sleep(100);
			}
		}

		/// <summary>True while a network interface other than the loopback is up.</summary>
		static bool lanAvailable()
		{
			foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
				if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					return true;
			return false;
		}

		/// <summary>
		/// A LAN loss is no network interface up but the loopback: it raises the Lose_Lan event.
		/// </summary>
		void checkLan()
		{
			if (Main_Parent.Interface_Sent == null)
				return;
			bool lost = !lanAvailable();
			if (lost != lanLost_)
				Sent_Main.S_Relations.SetEventState(Relations_Form.EventsIndices.Lose_Lan, 0, 0, lost);
			lanLost_ = lost;
		}

		// ------------------------------------------------------------------ alert relay server

		/// <summary>The relay server's "host:port", a database setting (Connection/AlertServer).</summary>
		public static string relayAddress()
		{
			try
			{
				return DataBase.getParameter("Connection", "AlertServer");
			}
			catch (Exception)
			{
				return "";
			}
		}

		static string encode(string s)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(s == null ? "" : s));
		}

		/// <summary>
		/// Sends one line to the relay server and returns its one-line answer; "" when it cannot
		/// be reached.
		/// </summary>
		public static string relayRequest(string line)
		{
			string address = relayAddress();
			int colon = address.LastIndexOf(':');
			int port;
			if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out port))
				return "";
			try
			{
				using (TcpClient client = new TcpClient())
				{
					IAsyncResult ar = client.BeginConnect(address.Substring(0, colon), port, null, null);
					if (!ar.AsyncWaitHandle.WaitOne(TIMEOUT))
						return "";
					client.EndConnect(ar);
					client.ReceiveTimeout = TIMEOUT;
					NetworkStream stream = client.GetStream();
					byte[] data = Encoding.ASCII.GetBytes(line + "\n");
					stream.Write(data, 0, data.Length);
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string answer = reader.ReadLine();
					return answer == null ? "" : answer.Trim();
				}
			}
			catch (Exception)
			{
				return "";
			}
		}

		public static void Add_Email_To_Queue(string recipient, string sender, string subject, string elements, string body, byte[] attachment)
		{
			EmailItem item;
			item.recipient = recipient;
			item.sender = sender;
			item.subject = subject;
			item.elements = elements;
			item.body = body;
			item.attachment = attachment;
			EmailList.Add(item);
		}

		public static void Add_SMS_To_Queue(string recipient, string text, string elements)
		{
			SmsItem item;
			item.recipient = recipient;
			item.text = text;
			item.elements = elements;
			SMSList.Add(item);
		}

		/// <summary>Each queued e-mail goes to the relay; one the relay refuses stays queued.</summary>
		static void sendEmailQueue()
		{
			while (EmailList.Count > 0)
			{
				EmailItem item = (EmailItem)EmailList[0];
				Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_Email_Throught_Server].ToString());
				string answer = relayRequest("EMAIL " + encode(item.recipient) + " " + encode(item.sender) + " " + encode(item.subject) + " " +
					encode(item.elements) + " " + encode(item.body) + " " +
					(item.attachment == null ? "" : Convert.ToBase64String(item.attachment)));
				if (answer != "OK")
				{
					Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_Email_Throught_Server_Failed].ToString());
					return;
				}
				EmailList.RemoveAt(0);
				Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_Email_Throught_Server_Successful].ToString());
			}
		}

		static void sendSmsQueue()
		{
			while (SMSList.Count > 0)
			{
				SmsItem item = (SmsItem)SMSList[0];
				Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_SMS].ToString());
				string answer = relayRequest("SMS " + encode(item.recipient) + " " + encode(item.text) + " " + encode(item.elements));
				if (!answer.StartsWith("OK"))
				{
					Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_SMS_Failed].ToString());
					return;
				}
				SMSList.RemoveAt(0);
				Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_SMS_Successful].ToString());
				int left;
				if (int.TryParse(answer.Substring(2).Trim(), out left))
					Sent_Main.S_Email_SMS.Invoke((System.Windows.Forms.MethodInvoker)delegate { Sent_Main.S_Email_SMS.UpdateSMSLeft(left); });
			}
		}

		// ------------------------------------------------------------------ GSM modem

		static readonly object modemLock_ = new object();

		/// <summary>
		/// Sends the queued SMS through the first serial port whose device answers "AT" with "OK",
		/// on a thread of its own; an SMS that fails stays queued.
		/// </summary>
		public static void startModemForSMS(ArrayList smsList)
		{
			Thread t = new Thread(delegate ()
			{
				lock (modemLock_)
				{
					if (smsList.Count == 0)
						return;
					Sent_Main.S_LogViewer.AddToLog(Main_Parent.Main_Language.Messages.detectingModems);
					SerialPort modem = findModem();
					if (modem == null)
					{
						Sent_Main.S_LogViewer.AddToLog(Main_Parent.Main_Language.Messages.noModemInstalled);
						return;
					}
					using (modem)
					{
						while (smsList.Count > 0)
						{
							SmsItem item = (SmsItem)smsList[0];
							Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_SMS].ToString());
							if (!sendModemSms(modem, item.recipient, item.text))
							{
								Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_SMS_Failed].ToString());
								return;
							}
							smsList.RemoveAt(0);
							Sent_Main.S_LogViewer.AddToLog(LogView_Form.LogStr[(int)LogView_Form.LogStrInd.Sending_SMS_Successful].ToString());
						}
					}
				}
			});
			t.Name = "Modem_Thread";
			t.IsBackground = true;
			t.Start();
		}

		static SerialPort findModem()
		{
			foreach (string name in SerialPort.GetPortNames())
			{
				SerialPort port = new SerialPort(name, 9600, Parity.None, 8, StopBits.One);
				port.ReadTimeout = 2000;
				port.NewLine = "\r\n";
				try
				{
					port.Open();
					if (modemCommand(port, "AT", "OK"))
						return port;
				}
				catch (Exception)
				{
				}
				port.Close();
			}
			return null;
		}

		/// <summary>Writes a command and reads lines until one starts with the answer expected.</summary>
		static bool modemCommand(SerialPort port, string command, string expected)
		{
			port.DiscardInBuffer();
			port.Write(command + "\r");
			int until = Environment.TickCount + port.ReadTimeout;
			StringBuilder seen = new StringBuilder();
			while (Environment.TickCount - until < 0)
			{
				try
				{
					int c = port.ReadChar();
					seen.Append((char)c);
					string text = seen.ToString();
					if (text.Contains(expected))
						return true;
					if (text.Contains("ERROR"))
						return false;
				}
				catch (TimeoutException)
				{
					return false;
				}
			}
			return false;
		}

		static bool sendModemSms(SerialPort port, string number, string text)
		{
			if (!modemCommand(port, "AT+CMGF=1", "OK"))
				return false;
			if (!modemCommand(port, "AT+CMGS=\"" + number + "\"", ">"))
				return false;
			return modemCommand(port, text + "\x1A", "OK");
		}

		// ------------------------------------------------------------------ dial-up

		public static string[] rasGetEntries()
		{
			return RasDialup.GetEntries();
		}

		/// <summary>Dials the chosen dial-up entry and waits until it is connected.</summary>
		public static void waitForDialupConnection()
		{
			string[] entries = RasDialup.GetEntries();
			int index = 0;
			try
			{
				int.TryParse(DataBase.getParameter("Connection", "rasEntry"), out index);
			}
			catch (Exception) { }
			if (index < 0 || index >= entries.Length)
				return;
			int attempts = 1;
			try
			{
				int.TryParse(DataBase.getParameter("Connection", "nAttempts"), out attempts);
			}
			catch (Exception) { }
			for (int i = 0; i < Math.Max(1, attempts) && !RasDialup.IsConnected(entries[index]); i++)
				RasDialup.Dial(entries[index]);
		}

		/// <summary>Whether the connection type set gives an internet link now.</summary>
		public static bool getInternetState()
		{
			switch (Main_Parent.connectionSettings.connectionType)
			{
				case ConnectionType.NoConnection:
					return false;
				case ConnectionType.Dial_Up:
					waitForDialupConnection();
					string[] entries = RasDialup.GetEntries();
					foreach (string entry in entries)
						if (RasDialup.IsConnected(entry))
							return true;
					return false;
				default:
					return lanAvailable();
			}
		}

		// ------------------------------------------------------------------ FTP

		static Uri ftpUri(string path)
		{
			string address = Main_Parent.ftpSettings.Address.Trim();
			if (!address.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
				address = "ftp://" + address;
			string folder = Main_Parent.ftpSettings.Folder.Trim().Trim('/');
			string full = address.TrimEnd('/') + "/" + (folder == "" ? "" : folder + "/") + path;
			return new Uri(full);
		}

		static FtpWebRequest ftpRequest(string path, string method)
		{
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpUri(path));
			request.Method = method;
			request.Credentials = new NetworkCredential(Main_Parent.ftpSettings.Username, Main_Parent.ftpSettings.Password);
			request.UsePassive = true;
			request.Timeout = TIMEOUT;
			request.KeepAlive = false;
			return request;
		}

		/// <summary>
		/// Logs in with the FTP settings and lists the folder set: 0 when that works, -1 when not.
		/// </summary>
		public static int StartFTP(string arg)
		{
			try
			{
				using (FtpWebResponse response = (FtpWebResponse)ftpRequest(arg, WebRequestMethods.Ftp.ListDirectory).GetResponse())
				{
					isFTP_OnLine = true;
					return 0;
				}
			}
			catch (Exception ex)
			{
				Main_Parent.MyConsoleWriteLine("FTP: " + ex.Message);
				isFTP_OnLine = false;
				return -1;
			}
		}

		public static void StopFTP()
		{
			isFTP_OnLine = false;
		}

		/// <summary>
		/// Uploads data as file into dir ("yyyy_MM_dd/HH") under the folder set, creating the
		/// folders as needed: 1 when it is stored, 0 when not.
		/// </summary>
		public int SendFTP(string file, string dir, byte[] data)
		{
			try
			{
				string path = "";
				foreach (string part in dir.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				{
					path += part + "/";
					try
					{
						ftpRequest(path, WebRequestMethods.Ftp.MakeDirectory).GetResponse().Close();
					}
					catch (WebException)
					{
						// already there
					}
				}
				FtpWebRequest request = ftpRequest(path + file, WebRequestMethods.Ftp.UploadFile);
				request.ContentLength = data.Length;
				using (Stream stream = request.GetRequestStream())
					stream.Write(data, 0, data.Length);
				request.GetResponse().Close();
				isFTP_OnLine = true;
				return 1;
			}
			catch (Exception ex)
			{
				Main_Parent.MyConsoleWriteLine("FTP: " + ex.Message);
				isFTP_OnLine = false;
				return 0;
			}
		}
	}
}

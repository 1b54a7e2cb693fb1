using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Dalvanix.WASUP
{
	/// <summary>
	/// Talks to a DataSnap logger over an ICommStream, in two layers that share the port.
	///
	/// Packet layer (IOConnection, DalvanixStream): a request is the packet exactly as the caller
	/// built it: MCB (0), connection id, command, data length (u16, little-endian), data. The
	/// logger answers with one packet of the same header, or several when it sets MCB.More. A
	/// reply is read by the length in its header.
	///
	/// Text layer (the DataSnap commands): a request is one ASCII line ending in CR. The logger
	/// answers with lines separated by CR LF, closed by EOT (0x04). With ECHO=ON the logger first
	/// echoes the request line and CR LF; Protocol drops that echo from every reply except
	/// GetSystemConfig's, whose caller looks for it. Every reply is trimmed. The command words:
	///   VER                            MFG= MODEL= VERSION= ID=(hex)
	///   STATUS                         DATE=MM/dd/yy TIME=HH:mm SUPPLY_VOLTAGE= ... OUTPUT_CURRENT=(mA)
	///                                  ... FIRSTLOGID= LASTLOGID= MEM_USED=
	///   CONFIG [LABEL=value ...]       sets the labels given (NAME=|x| INTERVAL= STARTUP= IDLE_POWER=
	///                                  ECHO= RETRY= STATUS_LOG= DATE=dd/MM/yyyy TIME=HH:mm:ss), then
	///                                  answers DATE= TIME= NAME=|x| ... LASTLOGID=(hex)
	///   SENSORS                        one line per sensor: ID= ADDR= NAME=|x| IDENTITY=|x|
	///   FORMAT a [R1=|x| .. R5=|x|]    sets the reading descriptions given; answers R1=|x| .. R5=|x|
	///   ADDSENSOR a ID=n NAME=|x| IDENTITY=|x|   answers the sensor line (ID=0 and no identity:
	///                                  only the name changes)
	///   REMOVESENSOR a, RESET, PURGE first last (0 0 = all)   answer OK
	///   READ a                         one log line with an empty log id
	///   LOGS after max                 the log lines with an id above after, at most max
	///   FINDDALVANIX                   one line IDENTITY=|x| per Dalvanix sensor on the bus
	///   DXADDR serial b                sets the address of the Dalvanix sensor with that serial
	///   SDI12                          SDI-12 replies come as text (answers OK)
	///   any line ending in '!'         an SDI-12 command passed to the bus; the answer is the
	///                                  sensor's reply, empty when no sensor answers. aXB! and aXBW!
	///                                  are followed by the service request "a" as a second reply
	///                                  when the measurement is done; aDBn! is answered by the
	///                                  binary packet itself (no EOT). aXWt! reads the low-speed
	///                                  waveform amplitude at t (5 ps units), answer "a+amp".
	/// While the logger is busy, a command that needs the SDI-12 bus answers BUSY=ms.
	/// A reply that does not come within DefaultCommTimeout ms gives null.
	/// </summary>
	public class Protocol : IDisposable
	{
		protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public enum Command { QueryConnection = 0, OpenConnection = 1 }

		private const byte EOT = 0x04;
		private const byte UpdateSpace = 1;

		private ICommStream m_port;
		private readonly List<byte> m_rx = new List<byte>();
		private IOConnection m_fwConnection;
		private DalvanixStream m_fwStream;
		private MemoryStream m_fwImage;

		public List<IOConnection> Connections { get; } = new List<IOConnection>();
		/// <summary>
		/// Milliseconds to wait for a reply. Opening a connection sets it to the device's value.
		/// </summary>
		public int DefaultCommTimeout { get; set; } = 3000;
		public int ReceiveBufferSize { get; set; } = 1024;

		public Protocol()
		{
		}

		/// <summary>
		/// Listens on the port, which stays the caller's: Dispose neither closes nor disposes it.
		/// The flag is not used; callers pass true.
		/// </summary>
		public Protocol(ICommStream port, bool flag)
		{
			m_port = port;
			m_port.OnRxChar += Port_OnRxChar;
		}

		public void Dispose()
		{
			if (m_port != null)
			{
				m_port.OnRxChar -= Port_OnRxChar;
				m_port = null;
			}
		}

		private void Port_OnRxChar(byte data)
		{
			lock (m_rx)
			{
				m_rx.Add(data);
				Monitor.PulseAll(m_rx);
			}
		}

		/// <summary>
		/// Sends the request (none when null), then waits until measure finds a whole message at
		/// the start of the received bytes and returns it; null when the time runs out.
		/// </summary>
		private byte[] Exchange(byte[] request, int timeout, Func<List<byte>, int> measure)
		{
			if (request != null)
			{
				lock (m_rx)
				{
					m_rx.Clear();
				}
				m_port.Write(request, 0, request.Length);
			}
			DateTime end = DateTime.Now.AddMilliseconds(timeout);
			lock (m_rx)
			{
				int n;
				while ((n = measure(m_rx)) == 0)
				{
					int left = (int)(end - DateTime.Now).TotalMilliseconds;
					if (left <= 0)
						return null;
					Monitor.Wait(m_rx, left);
				}
				byte[] msg = m_rx.GetRange(0, n).ToArray();
				m_rx.RemoveRange(0, n);
				return msg;
			}
		}

		private static int PacketLength(List<byte> rx)
		{
			return (rx.Count >= 5 && rx.Count >= 5 + rx[3] + rx[4] * 256) ? 5 + rx[3] + rx[4] * 256 : 0;
		}

		private static int TextLength(List<byte> rx)
		{
			return rx.IndexOf(EOT) + 1;
		}

		#region Packet layer
		/// <summary>
		/// Sends a caller-built packet and returns the reply packet. When no reply comes in time,
		/// the result is a bare header with the Timeout bit set. The flag is not used.
		/// </summary>
		public IOBuffer SendMessage(byte[] packet, bool flag = false)
		{
			byte[] reply = Exchange(packet, DefaultCommTimeout, PacketLength);
			if (reply != null)
				return new IOBuffer(reply);

			log.DebugFormat("SendMessage timed out, command {0}", packet[2]);
			IOBuffer timeout = new IOBuffer(5);
			timeout.MCB.Timeout = true;
			return timeout;
		}

		/// <summary>
		/// Collects reply packets while each one has More set; empty when nothing arrives.
		/// </summary>
		public List<IOBuffer> SendMessageList(byte[] packet, bool flag = false)
		{
			List<IOBuffer> list = new List<IOBuffer>();
			byte[] reply = Exchange(packet, DefaultCommTimeout, PacketLength);
			while (reply != null)
			{
				IOBuffer buffer = new IOBuffer(reply);
				list.Add(buffer);
				reply = buffer.MCB.More ? Exchange(null, DefaultCommTimeout, PacketLength) : null;
			}
			return list;
		}
		#endregion

		#region Conversions
		/// <summary>
		/// Device time is seconds since 2000-01-01 00:00.
		/// </summary>
		public static DateTime LongToTime(uint seconds)
		{
			return new DateTime(2000, 1, 1).AddSeconds(seconds);
		}

		public static uint TimeToLong(DateTime time)
		{
			return (uint)(time - new DateTime(2000, 1, 1)).TotalSeconds;
		}

		/// <summary>
		/// CRC-16 with the reflected polynomial 0xA001 (the SDI-12 CRC when the seed is 0).
		/// </summary>
		public static ushort CRC16(ushort seed, byte[] data)
		{
			int crc = seed;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
			}
			return (ushort)crc;
		}

		/// <summary>
		/// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320).
		/// </summary>
		public static uint CRC32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}
		#endregion

		#region DataSnap commands
		/// <summary>
		/// Sends one command line and returns the trimmed reply, without the echoed line unless
		/// keepEcho; null when no reply comes within the timeout.
		/// </summary>
		private string Text(string line, bool keepEcho = false, int timeout = 0)
		{
			byte[] reply = Exchange(Encoding.ASCII.GetBytes(line + "\r"), timeout > 0 ? timeout : DefaultCommTimeout, TextLength);
			if (reply == null)
			{
				log.DebugFormat("No reply to {0}", line);
				return null;
			}
			string s = Encoding.ASCII.GetString(reply, 0, reply.Length - 1);
			if (!keepEcho && s.StartsWith(line + "\r\n"))
				s = s.Substring(line.Length + 2);
			return s.Trim();
		}

		private string[] Lines(string line)
		{
			string s = Text(line);
			return s == null ? null : s.Split(new string[] { "\r\n" }, StringSplitOptions.None);
		}

		public string GetVersion() { return Text("VER"); }
		public string GetStatus() { return Text("STATUS"); }
		public string GetSystemConfig() { return Text("CONFIG", true); }
		public string SetSystemConfig(string cmd) { return Text(cmd.TrimEnd('\r')); }

		public string SetSystemTime(string date, string time)
		{
			return Text(String.Format("CONFIG DATE={0} TIME={1}", date, time));
		}

		public string[] GetSensorConfig() { return Lines("SENSORS"); }

		/// <summary>
		/// With five empty descriptions this only asks for them.
		/// </summary>
		public string FormatSensor(string addr, string r1, string r2, string r3, string r4, string r5)
		{
			if (r1 + r2 + r3 + r4 + r5 == string.Empty)
				return Text("FORMAT " + addr);
			return Text(String.Format("FORMAT {0} R1=|{1}| R2=|{2}| R3=|{3}| R4=|{4}| R5=|{5}|", addr, r1, r2, r3, r4, r5));
		}

		public string AddSensor(string addr, uint id, string name, string identity)
		{
			return Text(String.Format("ADDSENSOR {0} ID={1} NAME=|{2}| IDENTITY=|{3}|", addr, id, name, identity));
		}

		public string RemoveSensor(string addr) { return Text("REMOVESENSOR " + addr); }
		public string ReadSensor(string addr) { return Text("READ " + addr); }
		public string FindSingleSensor() { return Text("?!"); }
		public string GetSensorInfo(string addr) { return Text(addr + "I!"); }

		/// <summary>
		/// No sensors gives one empty line, as the caller reads the first line unchecked.
		/// </summary>
		public string[] FindDalvanixSensors() { return Lines("FINDDALVANIX"); }

		public string ChangeAddress(string oldAddr, string newAddr) { return Text(oldAddr + "A" + newAddr + "!"); }
		public string ChangeDalvanixAddress(string serialNumber, string newAddr) { return Text("DXADDR " + serialNumber + " " + newAddr); }
		public string FactoryReset() { return Text("RESET"); }
		public string PurgeLogs(int first, int last) { return Text(String.Format("PURGE {0} {1}", first, last)); }

		/// <summary>
		/// The logs with an id above afterLogId, at most max of them; null when there are none.
		/// </summary>
		public string[] GetLogs(ulong afterLogId, int max)
		{
			string[] lines = Lines(String.Format("LOGS {0} {1}", afterLogId, max));
			return (lines == null || lines[0].Length == 0) ? null : lines;
		}
		#endregion

		#region SDI-12
		/// <summary>
		/// Low-speed waveform amplitude at time (5 ps units); -1 when the sensor does not answer.
		/// </summary>
		public int SDI12WaveAmp(string addr, int time)
		{
			string s = Text(String.Format("{0}XW{1}!", addr, time));
			int amp;
			if (s != null && s.StartsWith(addr + "+") && Int32.TryParse(s.Substring(addr.Length + 1), out amp))
				return amp;
			return -1;
		}

		/// <summary>
		/// Sends a measurement command. With wait, it then waits up to the announced time for the
		/// sensor's service request, or until cancel returns true. Null when nothing answers.
		/// </summary>
		public SDI12MeasureCmdResponse SDI12StartMeasurement(string cmd, bool wait, SDI12_CancelWaitDelegate cancel)
		{
			string s = Text(cmd);
			if (s == null)
				return null;
			SDI12MeasureCmdResponse resp = new SDI12MeasureCmdResponse(s);
			for (int ms = 0; wait && resp.Successful && ms < resp.MeasureTime * 1000; ms += 100)
			{
				if ((cancel != null && cancel()) || Exchange(null, 100, TextLength) != null)
					break;
			}
			return resp;
		}

		/// <summary>
		/// Reads data set dataSet (aDBn!) as one binary packet. The logger switches the bus to the
		/// rate the sensor announced, so baudRate is not sent. Null when no whole packet arrives.
		/// </summary>
		public byte[] SDI12GetDataBinary(string addr, int dataSet, int baudRate)
		{
			string line = String.Format("{0}DB{1}!", addr, dataSet);
			byte[] echo = Encoding.ASCII.GetBytes(line + "\r\n");
			int skip = 0;
			byte[] reply = Exchange(Encoding.ASCII.GetBytes(line + "\r"), DefaultCommTimeout, rx =>
			{
				skip = (rx.Count >= echo.Length && Encoding.ASCII.GetString(rx.GetRange(0, echo.Length).ToArray()) == line + "\r\n") ? echo.Length : 0;
				int total = rx.Count >= skip + 3 ? skip + 6 + rx[skip + 1] + rx[skip + 2] * 256 : 0;
				return (total > 0 && rx.Count >= total) ? total : 0;
			});
			if (reply == null)
				return null;
			byte[] packet = new byte[reply.Length - skip];
			Array.Copy(reply, skip, packet, 0, packet.Length);
			return packet;
		}

		/// <summary>
		/// Strips the 4-byte head (address, length, type) and the 2-byte trailer of a packet.
		/// </summary>
		public byte[] SDI12RemoveBinaryOverhead(byte[] packet)
		{
			byte[] payload = new byte[packet.Length - 6];
			Array.Copy(packet, 4, payload, 0, payload.Length);
			return payload;
		}

		/// <summary>
		/// Writes the bytes as they are and returns the reply up to its EOT; null when none comes
		/// within timeout ms. The two flags are not used.
		/// </summary>
		public byte[] SendSDI12Message(byte[] message, int timeout, bool flag1, bool flag2)
		{
			byte[] reply = Exchange(message, timeout, TextLength);
			if (reply == null)
				return null;
			byte[] text = new byte[reply.Length - 1];
			Array.Copy(reply, text, text.Length);
			return text;
		}
		#endregion

		#region Firmware
		/// <summary>
		/// Opens a connection and erases the update space; the upload then writes into it.
		/// </summary>
		public void DeleteFirmware()
		{
			m_fwConnection = IOConnection.OpenConnection(this, string.Empty, 0);
			m_fwStream = m_fwConnection.OpenStream(UpdateSpace, (byte)AccessModes.CreateWrite);
			m_fwImage = new MemoryStream();
		}

		/// <summary>
		/// Writes the next piece of the image, after the pieces before it.
		/// </summary>
		public void UploadFirmware(byte[] chunk)
		{
			m_fwStream.Write(chunk, 0, chunk.Length, m_fwStream.MaxReadWriteSize);
			m_fwImage.Write(chunk, 0, chunk.Length);
		}

		/// <summary>
		/// Commits the uploaded image with its CRC, product code and build from its header; the
		/// logger then restarts on it.
		/// </summary>
		public void ExecuteFirmwareUpgrade()
		{
			byte[] image = m_fwImage.ToArray();
			WAFF waff = new WAFF(image);
			m_fwStream.Close();
			bool ok = m_fwConnection.CommitBinaryFirmware(new SimpleBIN(image).CRC, (byte)waff.ProductCode, waff.Build);
			m_fwConnection.Close();
			if (!ok)
				throw new Exception(Resources.Resources.FirmwareCommitFail);
		}
		#endregion
	}
}

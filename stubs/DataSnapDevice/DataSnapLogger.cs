// Stand-in for a DataSnap soil-sensor logger plugged in over USB serial: an in-process ICommStream
// that answers Protocol's packets and DataSnap text commands (wire format at the top of
// Protocol.cs) from its own state. Requests whose first byte is 0 (the MCB) are packets; the rest
// are text lines ending in CR. Replies are raised through OnRxChar inside Write.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Dalvanix.WASUP;

namespace DataSnapDevice
{
	public partial class DataSnapLogger : ICommStream
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		// Settings (CONFIG)
		public string Name;
		public uint Interval;	// minutes between logs
		public uint Startup;
		public bool IdlePower, Echo, Retry, StatusLog;

		/// <summary>
		/// The logger's clock. It stands still until Run or a time command moves it.
		/// </summary>
		public DateTime Clock = new DateTime(2013, 1, 15, 12, 0, 0);
		public uint SerialId = 0xA1B2C3;
		public byte FwMajor = 1, FwMinor = 0;
		public ushort FwBuild = 12;
		public double SupplyVoltage = 12.8, BatteryVoltage = 6.4, BoxTemperature = 25;

		/// <summary>
		/// The sensors on its SDI-12 bus; those with an Id are configured in the logger.
		/// </summary>
		public readonly List<SdiSensor> Sensors = new List<SdiSensor>();
		/// <summary>
		/// Recorded log lines by log id (the id is also the line's last field).
		/// </summary>
		public readonly SortedDictionary<uint, string> Logs = new SortedDictionary<uint, string>();
		public uint LastLogId;
		/// <summary>
		/// The next this many requests get no reply (as on a dead line).
		/// </summary>
		public int IgnoreRequests;

		readonly object m_lock = new object();
		readonly List<byte> m_in = new List<byte>();
		DateTime m_busyUntil;
		uint m_nextSensorId = 1;

		public DataSnapLogger()
		{
			ResetSettings();
			foreach (FileSpace space in new[] { new FileSpace(1, "Update", 256 * 1024, 1), new FileSpace(2, "Archive", 256 * 1024, 1), new FileSpace(3, "Data", 4096, 2) })
				Spaces[space.Id] = space;
		}

		void ResetSettings()
		{
			Name = string.Empty;
			Interval = 60;
			Startup = 0;
			IdlePower = Retry = StatusLog = false;
			Echo = true;
			NetworkId = 0;
		}

		#region Test API
		public SdiSensor AddSensor(string address, uint serial, string company = "Dalvanix", string sdiVersion = "14")
		{
			SdiSensor s = new SdiSensor { Address = address, Serial = serial, Company = company, SdiVersion = sdiVersion };
			lock (m_lock)
				Sensors.Add(s);
			return s;
		}

		/// <summary>
		/// Commands that need the SDI-12 bus answer BUSY=ms for the next ms milliseconds.
		/// </summary>
		public void SetBusy(int ms)
		{
			m_busyUntil = DateTime.UtcNow.AddMilliseconds(ms);
		}

		/// <summary>
		/// Moves the clock on, logging at every interval it passes: each configured sensor's
		/// readings (an error when it is unplugged), its waveform if it logs one, and a status log
		/// when STATUS_LOG is on.
		/// </summary>
		public void Run(TimeSpan span)
		{
			lock (m_lock)
			{
				DateTime end = Clock + span;
				long step = Interval * 60;
				for (long t = (Protocol.TimeToLong(Clock) / step + 1) * step; step > 0 && t <= Protocol.TimeToLong(end); t += step)
				{
					Clock = Protocol.LongToTime((uint)t);
					Record();
				}
				Clock = end;
			}
		}
		#endregion

		void Record()
		{
			foreach (SdiSensor s in Sensors.Where(x => x.Id != 0))
			{
				if (!s.Present)
				{
					AddLog(Line(0, s, "1", "", "", "", ""));
					continue;
				}
				AddLog(Line(1, s, s.Readings(Clock).Cast<object>().ToArray()));
				if (s.LogsWaveform)
				{
					AddLog(Line(3000, s, 0, "", 20, Math.Round(s.Amplitude(Clock, 0) * 1.4648436, 1), Math.Round(s.Amplitude(Clock, 1999) * 1.4648436, 1)));
					for (int n = 0; n < 2; n++)
						AddLog(Line(3001 + n, s, Enumerable.Range(10 * n, 10).Select(i => (object)String.Format("{0:X4}{1:X4}", i * 20, s.Amplitude(Clock, i * 100))).ToArray()));
				}
			}
			if (StatusLog)
				AddLog(Line(3, null, 1.5, BatteryVoltage, 0.0002, BoxTemperature, 0.012));
		}

		void AddLog(string line)
		{
			LastLogId++;
			Logs[LastLogId] = line + LastLogId;
		}

		/// <summary>
		/// A log line up to its log id: date, time, type, sensor id, address, then the fields.
		/// </summary>
		string Line(int type, SdiSensor s, params object[] fields)
		{
			return String.Format(Inv, "{0:dd/MM/yyyy},{0:HH:mm:ss},{1},{2},{3},", Clock, type, s == null ? 0 : s.Id, s == null ? "0" : s.Address)
				+ string.Join(",", fields.Select(f => Convert.ToString(f, Inv))) + ",";
		}

		#region ICommStream
		public event RxChar OnRxChar;
		public bool IsOpen { get { return true; } }
		public bool CTS { get; set; } = true;
		public byte ReadByte() { throw new NotSupportedException(); }
		public string ReadString() { throw new NotSupportedException(); }

		public void Write(byte[] buffer, int offset, int count)
		{
			List<byte> replies = new List<byte>();
			lock (m_lock)
			{
				m_in.AddRange(buffer.Skip(offset).Take(count));
				while (true)
				{
					int n = (m_in.Count > 0 && m_in[0] == 0) ? (m_in.Count >= 5 && m_in.Count >= 5 + m_in[3] + m_in[4] * 256 ? 5 + m_in[3] + m_in[4] * 256 : 0) : m_in.IndexOf((byte)'\r') + 1;
					if (n == 0)
						break;
					byte[] req = m_in.GetRange(0, n).ToArray();
					m_in.RemoveRange(0, n);
					if (IgnoreRequests > 0)
						IgnoreRequests--;
					else if (req[0] == 0)
						replies.AddRange(Packet(req));
					else
					{
						string line = Encoding.ASCII.GetString(req, 0, n - 1);
						if (Echo)
							replies.AddRange(Encoding.ASCII.GetBytes(line + "\r\n"));
						replies.AddRange(Command(line));
					}
				}
			}
			foreach (byte b in replies)
				OnRxChar?.Invoke(b);
		}
		#endregion

		#region Text commands
		static byte[] T(string reply)
		{
			return Encoding.ASCII.GetBytes(reply + "\r\n\x04");
		}

		static string OnOff(bool on) { return on ? "ON" : "OFF"; }

		byte[] Busy()
		{
			int left = (int)(m_busyUntil - DateTime.UtcNow).TotalMilliseconds;
			return left > 0 ? T("BUSY=" + left) : null;
		}

		List<SdiSensor> OnBus(string address)
		{
			return Sensors.Where(s => s.Present && s.Address == address).ToList();
		}

		SdiSensor Configured(string address)
		{
			return Sensors.FirstOrDefault(s => s.Id != 0 && s.Address == address);
		}

		static string SensorLine(SdiSensor s)
		{
			return String.Format("ID={0} ADDR={1} NAME=|{2}| IDENTITY=|{3}|", s.Id, s.Address, s.Name, s.Identity);
		}

		byte[] Command(string line)
		{
			string[] a = line.Split(' ');
			Dictionary<string, string> labels = Regex.Matches(line, @"(\w+)=(?:\|([^|]*)\||(\S*))").Cast<Match>()
				.ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
			SdiSensor s;
			switch (a[0])
			{
				case "VER":
					return T(String.Format("MFG=Dalvanix MODEL=DataSnap VERSION={0}.{1}.{2} ID={3:X}", FwMajor, FwMinor, FwBuild, SerialId));
				case "STATUS":
					return T(String.Format(Inv, "DATE={0:MM/dd/yy} TIME={0:HH:mm} SUPPLY_VOLTAGE={1} BATTERY_VOLTAGE={2} OUTPUT_CURRENT={3:0.0} BOX_TEMP={4:0.0}:C{5:0.0}:F SDI12_POWER=ON SHORT_CIRCUIT=NO FIRSTLOGID={6} LASTLOGID={7} MEM_USED={8}",
						Clock, SupplyVoltage, BatteryVoltage, 12 * Sensors.Count(x => x.Present), BoxTemperature, BoxTemperature * 9 / 5 + 32, Logs.Keys.FirstOrDefault(), LastLogId, Logs.Count));
				case "CONFIG":
					return T(Config(labels));
				case "SENSORS":
					return T(string.Join("\r\n", Sensors.Where(x => x.Id != 0).Select(SensorLine)));
				case "FORMAT":
					if ((s = Configured(a[1])) == null)
						return T("ERROR");
					for (int i = 0; i < 5; i++)
						if (labels.ContainsKey("R" + (i + 1)))
							s.Descriptions[i] = labels["R" + (i + 1)];
					return T(string.Join(" ", s.Descriptions.Select((d, i) => String.Format("R{0}=|{1}|", i + 1, d))));
				case "ADDSENSOR":
					uint id = Convert.ToUInt32(labels["ID"]);
					string identity = labels["IDENTITY"];
					s = (id == 0 && identity.Length == 0) ? Configured(a[1]) : (Sensors.FirstOrDefault(x => x.Present && x.Identity == identity) ?? OnBus(a[1]).FirstOrDefault());
					if (s == null)
						return T("ERROR");
					if (id != 0 || identity.Length != 0)
						s.Id = id != 0 ? id : m_nextSensorId++;
					s.Name = labels["NAME"];
					return T(SensorLine(s));
				case "REMOVESENSOR":
					if ((s = Configured(a[1])) == null)
						return T("ERROR");
					s.Id = 0;
					s.Name = string.Empty;
					s.Descriptions = new[] { "", "", "", "", "" };
					return T("OK");
				case "READ":
					s = Configured(a[1]) ?? OnBus(a[1]).FirstOrDefault();
					return Busy() ?? T(s != null && OnBus(a[1]).Count == 1
						? Line(1, s, s.Readings(Clock).Cast<object>().ToArray())
						: Line(0, s ?? new SdiSensor { Address = a[1] }, "1", "", "", "", ""));
				case "LOGS":
					return T(string.Join("\r\n", Logs.Where(l => l.Key > Convert.ToUInt64(a[1])).Take(Convert.ToInt32(a[2])).Select(l => l.Value)));
				case "PURGE":
					uint first = Convert.ToUInt32(a[1]), last = Convert.ToUInt32(a[2]);
					foreach (uint key in Logs.Keys.Where(k => k >= first && (last == 0 || k <= last)).ToList())
						Logs.Remove(key);
					return T("OK");
				case "RESET":
					ResetSettings();
					Logs.Clear();
					foreach (SdiSensor x in Sensors)
						x.Id = 0;
					return T("OK");
				case "FINDDALVANIX":
					return Busy() ?? T(string.Join("\r\n", Sensors.Where(x => x.Present && x.IsDalvanix).Select(x => "IDENTITY=|" + x.Identity + "|")));
				case "DXADDR":
					if (Busy() != null)
						return Busy();
					if ((s = Sensors.FirstOrDefault(x => x.Present && x.Serial.ToString() == a[1])) != null)
						s.Address = a[2];
					return T(s == null ? string.Empty : a[2]);
				case "SDI12":
					return T("OK");
			}
			if (!line.EndsWith("!"))
				return T("ERROR");
			if (Busy() != null)
				return Busy();
			if (line.Length == 5 && line.Substring(1, 2) == "DB" && OnBus(line.Substring(0, 1)).Count == 1)
				return BinaryData(OnBus(line.Substring(0, 1))[0], line[3] == '1');
			string answer = Sdi(line);
			// A measurement answer is followed by the service request when the data is ready.
			return line.Contains("XB") && answer.Length > 0 ? T(answer).Concat(T(line.Substring(0, 1))).ToArray() : T(answer);
		}

		string Config(Dictionary<string, string> labels)
		{
			string v;
			if (labels.TryGetValue("DATE", out v))
				Clock = DateTime.ParseExact(v + " " + labels["TIME"], "dd/MM/yyyy HH:mm:ss", Inv);
			if (labels.TryGetValue("NAME", out v))
				Name = v;
			if (labels.TryGetValue("INTERVAL", out v))
				Interval = Convert.ToUInt32(v);
			if (labels.TryGetValue("STARTUP", out v))
				Startup = Convert.ToUInt32(v);
			if (labels.TryGetValue("IDLE_POWER", out v))
				IdlePower = v == "ON";
			if (labels.TryGetValue("ECHO", out v))
				Echo = v == "ON";
			if (labels.TryGetValue("RETRY", out v))
				Retry = v == "ON";
			if (labels.TryGetValue("STATUS_LOG", out v))
				StatusLog = v == "ON";
			return String.Format(Inv, "DATE={0:dd/MM/yyyy} TIME={0:HH:mm:ss} NAME=|{1}| INTERVAL={2} STARTUP={3} IDLE_POWER={4} ECHO={5} RETRY={6} STATUS_LOG={7} LASTLOGID={8:X}",
				Clock, Name, Interval, Startup, OnOff(IdlePower), OnOff(Echo), OnOff(Retry), OnOff(StatusLog), LastLogId);
		}

		/// <summary>
		/// An SDI-12 command on the bus: the sensor's answer, empty when none or several answer.
		/// </summary>
		string Sdi(string line)
		{
			if (line == "?!")
			{
				List<SdiSensor> all = Sensors.Where(x => x.Present).ToList();
				return all.Count == 1 ? all[0].Address : string.Empty;
			}
			List<SdiSensor> at = OnBus(line.Substring(0, 1));
			string cmd = line.Substring(1, line.Length - 2);
			if (cmd.Length == 2 && cmd[0] == 'A' && at.Count > 0)
			{
				at.ForEach(x => x.Address = cmd.Substring(1));
				return cmd.Substring(1);
			}
			if (at.Count != 1)
				return string.Empty;
			SdiSensor s = at[0];
			int t;
			if (cmd == "I")
				return s.Identity;
			if (cmd.StartsWith("XW") && s.IsDalvanix && Int32.TryParse(cmd.Substring(2), out t))
				return s.Address + "+" + s.Amplitude(Clock, t);
			if (cmd == "XB" && s.HasHighResolution)
				return s.Address + "001001";
			if (cmd == "XBW" && s.HasHighResolution)
				return s.Address + "0010029600";
			return string.Empty;
		}

		/// <summary>
		/// Data set 0 (serial, then moisture, temperature and permittivity x100, conductivities) or
		/// 1 (the coded waveform) as a binary packet: address, payload length, type, payload, CRC.
		/// </summary>
		byte[] BinaryData(SdiSensor s, bool waveform)
		{
			double[] r = s.Readings(Clock);
			byte[] payload = waveform ? s.EncodedWaveform(Clock) : new byte[22];
			if (!waveform)
			{
				BitConverter.GetBytes(s.Serial).CopyTo(payload, 0);
				BitConverter.GetBytes((ushort)Math.Round(r[0] * 100)).CopyTo(payload, 12);
				BitConverter.GetBytes((short)Math.Round(r[1] * 100)).CopyTo(payload, 14);
				BitConverter.GetBytes((ushort)Math.Round(r[2] * 100)).CopyTo(payload, 16);
				BitConverter.GetBytes((ushort)r[3]).CopyTo(payload, 18);
				BitConverter.GetBytes((ushort)r[4]).CopyTo(payload, 20);
			}
			List<byte> p = new List<byte> { (byte)s.Address[0], (byte)payload.Length, (byte)(payload.Length >> 8), waveform ? BinaryDataResponsePacket.DataType_UInt8 : BinaryDataResponsePacket.DataType_None };
			p.AddRange(payload);
			p.AddRange(BitConverter.GetBytes(Protocol.CRC16(0, p.ToArray())));
			return p.ToArray();
		}
		#endregion
	}
}

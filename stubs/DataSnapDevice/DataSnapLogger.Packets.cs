// Stand-in for a DataSnap logger's packet interface, as IOConnection and DalvanixStream use it:
// connections and access levels, device revision, file spaces, network devices, sensors on
// ports, clock, PC log, raw SDI-12 and the firmware commit. Part of the DataSnap logger stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalvanix.WASUP;

namespace DataSnapDevice
{
	public partial class DataSnapLogger
	{
		public const byte ProductCode = 19;
		public const byte SdiSensorType = 1;
		public const byte Ports = 4;

		/// <summary>
		/// A connection opened with another password gets access level 0: no writing.
		/// </summary>
		public string Password = string.Empty;
		public ushort RecommendedTimeout = 1000;
		public ushort MaxBufferSize = 512;
		public ushort MaxReadWriteSize = 256;
		/// <summary>
		/// 1 update (firmware), 2 archive, 3 data.
		/// </summary>
		public readonly Dictionary<byte, FileSpace> Spaces = new Dictionary<byte, FileSpace>();
		/// <summary>
		/// Devices on its network: serial number and address.
		/// </summary>
		public readonly List<KeyValuePair<uint, ulong>> NetworkDevices = new List<KeyValuePair<uint, ulong>>();
		public uint NetworkId;
		public ulong PassThru;
		public readonly List<string> PcLog = new List<string>();

		readonly Dictionary<byte, byte> m_connections = new Dictionary<byte, byte>();
		byte m_nextConnection = 1;

		static byte[] Reply(byte[] req, byte flags, params object[] parts)
		{
			List<byte> data = new List<byte>();
			foreach (object p in parts)
			{
				if (p is byte) data.Add((byte)p);
				else if (p is ushort) data.AddRange(BitConverter.GetBytes((ushort)p));
				else if (p is uint) data.AddRange(BitConverter.GetBytes((uint)p));
				else if (p is ulong) data.AddRange(BitConverter.GetBytes((ulong)p));
				else if (p is float) data.AddRange(BitConverter.GetBytes((float)p));
				else data.AddRange((byte[])p);
			}
			return new byte[] { (byte)(MCB.CF_ISACK | flags), req[1], req[2], (byte)data.Count, (byte)(data.Count >> 8) }.Concat(data).ToArray();
		}

		static byte[] Fail(byte[] req, byte code)
		{
			return Reply(req, MCB.CF_COMMAND_FAILURE, code);
		}

		byte[] ConnectionInfo(byte[] req, byte id)
		{
			return Reply(req, 0, MaxBufferSize, RecommendedTimeout, (byte)1, m_connections[id], id);
		}

		byte[] Packet(byte[] req)
		{
			int len = req[3] + req[4] * 256;
			WellKnownCommands cmd = (WellKnownCommands)req[2];
			byte level;
			if (cmd != WellKnownCommands.OpenConnection && cmd != WellKnownCommands.QueryDeviceRevision && !m_connections.TryGetValue(req[1], out level))
				return Reply(req, MCB.CF_DENIED);
			SdiSensor s;
			switch (cmd)
			{
				case WellKnownCommands.QueryConnection:
					return ConnectionInfo(req, req[1]);
				case WellKnownCommands.OpenConnection:
					m_connections[m_nextConnection] = (byte)(Encoding.Default.GetString(req, 7, len - 3) == Password ? 1 : 0);
					return ConnectionInfo(req, m_nextConnection++);
				case WellKnownCommands.CloseConnection:
					m_connections.Remove(req[1]);
					return Reply(req, 0);
				case WellKnownCommands.QueryDeviceRevision:
					return Reply(req, 0, ProductCode, (byte)1, (byte)0, ProductCode, FwMajor, FwMinor, SerialId, Encoding.ASCII.GetBytes(Name.PadRight(40, '\0').Substring(0, 40)));
				case WellKnownCommands.NetworkCommand:
					return Network(req);
				case WellKnownCommands.UseDevice:
					ulong mac = BitConverter.ToUInt64(req.Skip(6).Take(8).Reverse().ToArray(), 0);
					if (!NetworkDevices.Any(d => d.Value == mac))
						return Fail(req, 0xF0);
					PassThru = mac;
					return Reply(req, 0, req[5]);
				case WellKnownCommands.ClearDevice:
					PassThru = 0;
					return Reply(req, 0, req[5]);
				case WellKnownCommands.ResetConfig:
					ResetSettings();
					PassThru = 0;
					return Reply(req, 0);
				case WellKnownCommands.SensorCommand:
					if (len == 2)
						return (s = Sensors.FirstOrDefault(x => x.Present && x.Port == req[6] && x.Port != 0)) == null ? Fail(req, (byte)SensorCommands.Error) : Reply(req, 0, req[5], req[6], Raw(s));
					if (req[5] == (byte)SensorCommands.AddSensor)
						return AddToPort(req, req[6], req[7]);
					if ((s = Sensors.FirstOrDefault(x => x.Port == req[7] && x.Port != 0)) == null || req[6] != SdiSensorType)
						return Fail(req, (byte)SensorCommands.Error);
					if (req[5] == (byte)SensorCommands.RemoveSensor)
						s.Port = 0;
					else if (!s.Present)
						return Fail(req, (byte)SensorCommands.Error);
					return Reply(req, 0, req[5], req[6], req[7], req[5] == (byte)SensorCommands.MeasureSensor ? Raw(s) : new byte[0]);
				case WellKnownCommands.MiscCommand:
					if (req[5] == (byte)MiscCommands.PCLogCommand)
					{
						PcLog.Add(Encoding.ASCII.GetString(req, 7, 16).TrimEnd('\0'));
						return Reply(req, 0, req[5], req[6], (byte)0, Protocol.TimeToLong(Clock), (byte)PcLog.Count);
					}
					if (req[5] == (byte)MiscCommands.TimeCommand)
					{
						if (req[6] == (byte)TimeCommand.SetTime)
							Clock = Protocol.LongToTime(BitConverter.ToUInt32(req, 7));
						return Reply(req, 0, req[5], req[6], Protocol.TimeToLong(Clock));
					}
					return Reply(req, 0, req[5], Encoding.ASCII.GetBytes(Busy() != null ? string.Empty : Sdi(Encoding.ASCII.GetString(req, 6, len - 1))));
				case WellKnownCommands.FileTransferCommands:
					byte[] sync = new byte[39];
					Reply(req, 0, req[5], BitConverter.ToUInt16(req, 6), Logs.Keys.FirstOrDefault(), LastLogId, (uint)Logs.Count, Protocol.TimeToLong(Clock)).Skip(5).ToArray().CopyTo(sync, 0);
					return Reply(req, 0, sync);
				case WellKnownCommands.RevBinImage:
					return Reply(req, 0, req[5], req[6], (byte)(Commit(req) ? 1 : 0));
			}
			return File(req, len);
		}

		/// <summary>
		/// Installs the image in the update space when the product code, the CRC over the whole
		/// space and the revision match its header; the logger then runs that version.
		/// </summary>
		bool Commit(byte[] req)
		{
			FileSpace update = Spaces[1];
			if (update.Used < 64 || req[6] != ProductCode || BitConverter.ToUInt32(req, 7) != Protocol.CRC32(update.Data))
				return false;
			WAFF waff = new WAFF(update.Contents);
			if (!waff.IsValidFormat || waff.ProductCode != ProductCode || waff.Build != BitConverter.ToUInt16(req, 12))
				return false;
			FwMajor = waff.MajorRevision;
			FwMinor = waff.MinorRevision;
			FwBuild = waff.Build;
			return true;
		}

		byte[] Raw(SdiSensor s)
		{
			return s.Readings(Clock).Take(4).SelectMany(v => BitConverter.GetBytes((float)v)).ToArray();
		}

		byte[] AddToPort(byte[] req, byte type, byte port)
		{
			if (type != SdiSensorType)
				return Fail(req, (byte)SensorCommands.Error);
			if (port == (byte)References.SensorPortAuto)
				port = (byte)Enumerable.Range(1, Ports).FirstOrDefault(p => !Sensors.Any(x => x.Port == p));
			if (port == 0 || Sensors.Any(x => x.Port == port))
				return Fail(req, (byte)SensorCommands.NewSensorInstalled);
			SdiSensor s = Sensors.FirstOrDefault(x => x.Present && x.Port == 0);
			if (s == null)
				return Fail(req, (byte)SensorCommands.NoNewSensor);
			if (s.Serial == 0)
				return Fail(req, (byte)SensorCommands.SensorHardwareIdNotAvail);
			if (OnBus(s.Address).Count > 1)
				return Fail(req, (byte)SensorCommands.FailedToSetAddress);
			s.Port = port;
			return Reply(req, 0, req[5], type, req[7], port);
		}

		byte[] Network(byte[] req)
		{
			Func<int, byte[]> device = i => Reply(req, 0, req[5], req[6], NetworkDevices[i].Key, NetworkDevices[i].Value, NetworkId, (byte)(PassThru == NetworkDevices[i].Value ? 1 : 0)).Skip(5).ToArray();
			switch ((NetworkCommands)req[5])
			{
				case NetworkCommands.NetworkRequest:
					return Reply(req, 0, req[5], req[6], NetworkId, (byte)NetworkDevices.Count, (byte)(PassThru != 0 ? 1 : 0));
				case NetworkCommands.QueryNetwork:
					if (req[6] == (byte)NetQueryType.IndividualInfo)
					{
						int i = NetworkDevices.FindIndex(d => d.Key == BitConverter.ToUInt32(req, 7));
						return i < 0 ? Fail(req, 0xF0) : Reply(req, 0, device(i));
					}
					// The list comes one device a packet, More set on all but the last.
					if (NetworkDevices.Count == 0)
						return Reply(req, 0, req[5], req[6]);
					return Enumerable.Range(0, NetworkDevices.Count).SelectMany(i => Reply(req, (byte)(i < NetworkDevices.Count - 1 ? MCB.CF_MORE : 0), device(i))).ToArray();
				case NetworkCommands.SetInstallerMode:
					NetworkId = BitConverter.ToUInt32(req, 7);
					return Reply(req, 0, req[5], req[6]);
			}
			return Reply(req, MCB.CF_BAD_FORMAT);
		}

		/// <summary>
		/// The stream commands: open, close, read, write, seek and status.
		/// </summary>
		byte[] File(byte[] req, int len)
		{
			FileSpace sp;
			if (req[2] == (byte)WellKnownCommands.FSOpen)
			{
				byte mode = req[6];
				if (!Spaces.TryGetValue(req[5], out sp))
					return Fail(req, 0xF1);
				if ((mode & 1) != 0 && m_connections[req[1]] == 0)
					return Reply(req, MCB.CF_DENIED);
				if ((mode & 2) != 0)
					sp.Erase();
				sp.IsOpen = true;
				sp.AccessMode = mode;
				sp.Position = 0;
				return Reply(req, 0, sp.Id, mode, sp.Handle, (byte)0, (uint)sp.Data.Length, (ushort)1, (ushort)1, (byte)1, sp.MemoryType, MaxReadWriteSize);
			}
			if ((sp = Spaces.Values.FirstOrDefault(x => x.IsOpen && x.Handle == req[5])) == null)
				return Fail(req, 0xFD);
			int n;
			switch ((WellKnownCommands)req[2])
			{
				case WellKnownCommands.FSClose:
					sp.IsOpen = false;
					return Reply(req, 0, sp.Handle);
				case WellKnownCommands.FSRead:
					n = Math.Min(Math.Min(BitConverter.ToUInt16(req, 6), MaxReadWriteSize), sp.Used - sp.Position);
					if (n <= 0)
						return Fail(req, 0xFC);	// end of file
					sp.Position += n;
					return Reply(req, 0, sp.Handle, sp.Data.Skip(sp.Position - n).Take(n).ToArray());
				case WellKnownCommands.FSWrite:
					n = len - 1;
					if ((sp.AccessMode & 1) == 0)
						return Reply(req, MCB.CF_DENIED);
					if (sp.Position + n > sp.Data.Length)
						return Fail(req, 0xFB);	// space full
					Array.Copy(req, 6, sp.Data, sp.Position, n);
					sp.Position += n;
					sp.Used = Math.Max(sp.Used, sp.Position);
					return Reply(req, 0, sp.Handle, (ushort)n);
				case WellKnownCommands.FSSeek:
					// The library seeks by address offset (type 2), to which it adds the start: 0 from
					// the current position, 2 from the start, 4 back from the end; 0x08 seeks back.
					long to = BitConverter.ToUInt32(req, 7);
					if ((req[6] & 0x08) != 0)
						to = -to;
					if ((req[6] & 0x07) == 2)
						to += sp.Position;
					else if ((req[6] & 0x07) == 6)
						to = sp.Used - to;
					if (to < 0 || to > sp.Used)
						return Fail(req, 0xFA);
					sp.Position = (int)to;
					return Reply(req, 0, sp.Handle, req[6], (uint)to);
				case WellKnownCommands.FSCommand:
					return Reply(req, 0, sp.Handle, (byte)1, sp.Id, (uint)sp.Data.Length, (ushort)1, (ushort)1, (byte)1, sp.MemoryType, (uint)sp.Used, (uint)sp.Position, Encoding.ASCII.GetBytes(sp.Name));
			}
			return Reply(req, MCB.CF_BAD_FORMAT);
		}
	}
}

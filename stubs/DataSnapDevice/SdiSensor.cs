// Stand-in for an SDI-12 soil sensor on a DataSnap logger's bus, with the logger's
// configuration of it (id, name, reading descriptions, port). Part of the DataSnap logger stand-in.
using System;
using System.Collections.Generic;

namespace DataSnapDevice
{
	public class SdiSensor
	{
		// What the sensor is (its SDI-12 identification)
		public string Address;
		public string SdiVersion = "14";
		public string Company = "Dalvanix";
		public string Model = "TDR315";
		public string Version = "100";
		public uint Serial;
		/// <summary>
		/// False once unplugged: it no longer answers, and the logger logs errors for it.
		/// </summary>
		public bool Present = true;
		/// <summary>
		/// Soil moisture (%) and temperature (C) around which its readings swing over the day.
		/// </summary>
		public double Moisture = 25;
		public double Temperature = 20;

		// How the logger has it configured (Id 0: not configured)
		public uint Id;
		public string Name = string.Empty;
		public string[] Descriptions = { "", "", "", "", "" };
		public byte Port;
		public bool LogsWaveform;

		public string Identity
		{
			get { return Address + SdiVersion.PadRight(2) + Company.PadRight(8) + Model.PadRight(6) + Version.PadRight(3) + Serial; }
		}

		public bool IsDalvanix { get { return Company.ToLower().Contains("dalvanix"); } }
		public bool HasHighResolution { get { return Convert.ToInt32(SdiVersion) >= 14; } }

		/// <summary>
		/// Moisture, temperature, permittivity, bulk and pore water conductivity at that time.
		/// </summary>
		public double[] Readings(DateTime time)
		{
			double day = Math.Sin(2 * Math.PI * time.TimeOfDay.TotalSeconds / 86400);
			double vwc = Math.Round(Moisture + 2 * day, 2);
			double bec = Math.Round(100 + 4 * vwc);
			return new double[] { vwc, Math.Round(Temperature + 5 * day, 2), Math.Round(3 + 0.8 * vwc, 2), bec, 3 * bec };
		}

		/// <summary>
		/// Waveform amplitude (0..4095) at time (5 ps units, 0..1999): the reflection moves later
		/// as the soil gets wetter.
		/// </summary>
		public ushort Amplitude(DateTime time, int t)
		{
			double edge = 300 + 20 * Readings(time)[0];
			return (ushort)(800 + 2400 / (1 + Math.Exp(-(t - edge) / 15)));
		}

		/// <summary>
		/// The high-resolution waveform (every 10th time step) run-length coded: an absolute value
		/// (0xF0 | high nibble, low byte) first and wherever the step is too large, else a 7-bit
		/// signed difference.
		/// </summary>
		public byte[] EncodedWaveform(DateTime time)
		{
			List<byte> code = new List<byte>();
			int last = -1000;
			for (int t = 0; t < 2000; t += 10)
			{
				int v = Amplitude(time, t);
				if (v - last >= -64 && v - last <= 63)
					code.Add((byte)((v - last) & 0x7F));
				else
					code.AddRange(new byte[] { (byte)(0xF0 | (v >> 8)), (byte)v });
				last = v;
			}
			return code.ToArray();
		}
	}
}

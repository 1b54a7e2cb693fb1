/*
 * Wraps a raw packet buffer and reads its header fields in place: status flags in byte 0 through
 * MCB, a connection id in byte 1, a command code in byte 2 and a 16-bit data length in bytes 3–4.
 * Success is true only when none of the five error flags in byte 0 is set. HexString and
 * ByteString print every byte of the buffer, including any past the data length.
 */
using System;
using System.Text;

namespace Dalvanix.WASUP
{
	/// <summary>
	/// Class to help manage receive and transmit buffers for network sockets.
	/// </summary>
	public class IOBuffer
	{
		public byte[] buffer;

		public IOBuffer(int Length) { buffer = new byte[Length]; }
		/// <summary>
		/// Keeps the caller's array rather than a copy, so the setters below change that array
		/// directly.
		/// </summary>
		public IOBuffer(byte[] data) { buffer = data; }

		/// <summary>
		/// Each read builds a new MCB over the same array, so flag changes made through it land in
		/// buffer[0].
		/// </summary>
		public MCB MCB { get { return new MCB(buffer); } }
		public byte ConnectionId { get { return buffer[1]; } set { buffer[1] = value; } }
		public byte Command { get { return buffer[2]; } set { buffer[2] = value; } }
		public UInt16 DataLength
		{
			get { return BitConverter.ToUInt16(buffer, 3); }
			// GetBytes uses the host's byte order, which matches what ToUInt16 reads back on the
			// same machine.
			set { Array.Copy(BitConverter.GetBytes(value), 0, buffer, 3, 2); }
		}
		public bool Success
		{
			get
			{
				MCB MCB = this.MCB;
				return ((MCB.CommandFailure == false) && (MCB.BadCRC == false) && (MCB.Timeout == false) && (MCB.Denied == false) && (MCB.BadFormat == false));
			}
		}

		public String DecodeError()
		{
			if (this.DataLength > 0)
			{
				switch ((Protocol.Command)Command)
				{
					case Protocol.Command.QueryConnection: /* Info String */ break;
					case Protocol.Command.OpenConnection: /* Error String */ break;
				}
			}

			return string.Empty;
		}

		public string HexString
		{
			get
			{
				String s = "";
				for (int i = 0; i < buffer.Length; i++)
					s += IntelHEXRecord.ByteToHexString(buffer[i]) + " ";

				return s;
			}
		}

		public string ByteString
		{
			get
			{
				string s = string.Empty;
				for (int i = 0; i < buffer.Length; i++)
					s += buffer[i].ToString() + ",";
				return s;
			}
		}
	}
}

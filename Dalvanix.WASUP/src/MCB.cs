/*
 * Views byte 0 of a caller-owned array as eight flag bits, each exposed as a bool that tests or
 * changes one mask and leaves the other seven bits alone. The constructor keeps the array itself,
 * so setting a flag writes straight into the packet it was built on.
 */
namespace Dalvanix.WASUP
{
	// MCB (modified card basic)
	public class MCB
	{
		// Constant bits of MCB
		public const byte CF_BAD_FORMAT = 1 << 0; // 0x0001
		public const byte CF_COMMAND_FAILURE = 1 << 1; // 0x0002
		public const byte CF_DENIED = 1 << 2; // 0x0004
		public const byte CF_BAD_CRC = 1 << 3; // 0x0008
		public const byte CF_WAIT = 1 << 4; // 0x0010
		public const byte CF_MORE = 1 << 5; // 0x0020
		public const byte CF_RESERVED = 1 << 6; // 0x0040
		public const byte CF_ISACK = 1 << 7; // 0x0080

		// Member variables
		private byte[] m_buffer = null;

		public MCB(byte[] buf) { m_buffer = buf; }
		public byte ByteVal { get { return m_buffer[0]; } set { m_buffer[0] = value; } }
		/// <summary>
		/// Clearing uses an AND with the inverted mask: with ByteVal 0x0B, BadFormat=false gives
		/// 0x0B &amp; 0xFE = 0x0A. The unchecked cast is needed because ~ turns the byte into an
		/// int, here -2, which a constant byte conversion would otherwise reject.
		/// </summary>
		public bool BadFormat { get { return (ByteVal & CF_BAD_FORMAT) > 0 ? true : false; } set { if (value) { ByteVal |= CF_BAD_FORMAT; } else { ByteVal &= unchecked((byte)~CF_BAD_FORMAT); } } }
		public bool CommandFailure { get { return (ByteVal & CF_COMMAND_FAILURE) > 0 ? true : false; } set { if (value) { ByteVal |= CF_COMMAND_FAILURE; } else { ByteVal &= unchecked((byte)~CF_COMMAND_FAILURE); } } }
		public bool Denied { get { return (ByteVal & CF_DENIED) > 0 ? true : false; } set { if (value) { ByteVal |= CF_DENIED; } else { ByteVal &= unchecked((byte)~CF_DENIED); } } }
		public bool BadCRC { get { return (ByteVal & CF_BAD_CRC) > 0 ? true : false; } set { if (value) { ByteVal |= CF_BAD_CRC; } else { ByteVal &= unchecked((byte)~CF_BAD_CRC); } } }
		public bool Wait { get { return (ByteVal & CF_WAIT) > 0 ? true : false; } set { if (value) { ByteVal |= CF_WAIT; } else { ByteVal &= unchecked((byte)~CF_WAIT); } } }
		public bool More { get { return (ByteVal & CF_MORE) > 0 ? true : false; } set { if (value) { ByteVal |= CF_MORE; } else { ByteVal &= unchecked((byte)~CF_MORE); } } }
		public bool Ack { get { return (ByteVal & CF_ISACK) > 0 ? true : false; } set { if (value) { ByteVal |= CF_ISACK; } else { ByteVal &= unchecked((byte)~CF_ISACK); } } }
		/// <summary>
		/// Timeout reads and writes the bit named CF_RESERVED (0x40), so this property and that
		/// constant refer to the same bit.
		/// </summary>
		public bool Timeout { get { return (ByteVal & CF_RESERVED) > 0 ? true : false; } set { if (value) { ByteVal |= CF_RESERVED; } else { ByteVal &= unchecked((byte)~CF_RESERVED); } } }

		/// <summary>
		/// ByteVal is printed in decimal, so a value of 0x88 shows as 136 with BadCRC and Ack true.
		/// </summary>
		public override string ToString()
		{
			string str = "MCB Value: {0}. BadFormat={1} CommandFailure={2} Denied={3} BadCRC={4} Wait={5} More={6} Ack={7} Timeout={8}";
			return (string.Format(str, ByteVal, BadFormat, CommandFailure, Denied, BadCRC, Wait, More, Ack, Timeout));
		}
	}
}

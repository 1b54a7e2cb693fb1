/*
 * Handles binary data response packets whose byte list is laid out as an address character, a
 * 16-bit payload length with the low byte first in bytes 1–2, a data type code in byte 3, the
 * payload from byte 4, and two trailing bytes, so a whole packet is payload + 6 bytes. The type
 * code picks an item size, items are sliced out of the payload by index and converted with
 * BitConverter. BinaryDataResponse gathers packets and sums their item counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Dalvanix.WASUP
{
	public class BinaryDataResponsePacket
	{
		public int PayloadLength
		{
			get
			{
				if (Data == null)
				{
					return -1;
				}
				if (Data.Count < 6)
				{
					return -1;	// bad packet (can't have <6 bytes)
				}
				// The low byte is stored first: Data[1]=0x10 and Data[2]=0x01 give 1*256+16 = 272.
				// Nothing here checks that value against Data.Count; Validate does.
				int length = Data[2];
				length = length * 256 + Data[1];
				return length;
			}
			set
			{
				// Only resizes the list, padding with zeros or trimming from the end; bytes 1–2
				// are not rewritten, so the getter keeps reporting whatever length they already
				// hold. Setting 8 on an empty list adds 14 zero bytes.
				int desiredLength = value + 6;  // payloadlen + HEAD_INLEN + TERM_LEN
				if (Data == null)
				{
					Data = new List<byte>();
				}
				if (value < 0)
				{
					// clear the packet if requested length is <0
					Data.Clear();
					return;
				}
				while (Data.Count < desiredLength)
				{
					// pad packet till desired length reached
					Data.Add(0);
				}
				while (Data.Count > desiredLength)
				{
					// truncate packet till desired length achieved
					Data.RemoveAt(Data.Count - 1);
				}
			}
		}

		public string Address
		{
			get
			{
				if (Data == null)
				{
					return "";
				}
				if (Data.Count < 6)
				{
					return "";	// bad packet (can't have <6 bytes)
				}
				return Convert.ToChar(Data[0]).ToString();
			}
			set
			{
				// A missing or short packet is first replaced by six zero bytes. A null or empty
				// value then leaves the address unchanged, and only its first character is stored.
				if (Data == null || Data.Count < 6)
				{
					PayloadLength = 0;
				}
				if (!string.IsNullOrEmpty(value))
				{
					Data[0] = Convert.ToByte(value[0]);
				}
			}
		}

		public byte DataType
		{
			get
			{
				if (Data == null)
				{
					return 0;
				}
				if (Data.Count < 6)
				{
					return 0;	// bad packet (can't have <6 bytes)
				}
				return Data[3];
			}
			set
			{
				// Same short-packet setup as Address, so writing Data[3] never goes past the end
				// of the list.
				if (Data == null || Data.Count < 6)
				{
					PayloadLength = 0;	// initialize a "NULL" packet
				}
				Data[3] = value;
			}
		}

		public const byte DataType_None = 0;
		public const byte DataType_Int8 = 1;
		public const byte DataType_UInt8 = 2;
		public const byte DataType_Int16 = 3;
		public const byte DataType_UInt16 = 4;
		public const byte DataType_Int32 = 5;
		public const byte DataType_UInt32 = 6;
		public const byte DataType_Int64 = 7;
		public const byte DataType_UInt64 = 8;
		public const byte DataType_Single = 9;
		public const byte DataType_Double = 10;

		public int SizeofDataItem
		{
			get
			{
				// Codes without a case, including DataType_None, give 1 so that NumItems never
				// divides by zero.
				switch (this.DataType)
				{
					case DataType_Int8:
						return 1;
					case DataType_UInt8:
						return 1;
					case DataType_Int16:
						return 2;
					case DataType_UInt16:
						return 2;
					case DataType_Int32:
						return 4;
					case DataType_UInt32:
						return 4;
					case DataType_Int64:
						return 8;
					case DataType_UInt64:
						return 8;
					case DataType_Single:
						return 4;
					case DataType_Double:
						return 8;
					default:
						return 1;
				}
			}
		}
		public int NumItems
		{
			get
			{
				int tmpPayloadLength = this.PayloadLength;
				if (tmpPayloadLength <= 0)
				{
					return 0;
				}
				// Integer division drops a trailing partial item: a 10-byte payload of Int32 (4
				// bytes each) gives 2 items.
				return tmpPayloadLength / SizeofDataItem;
			}
		}

		public List<byte> Data;

		public bool Validate()
		{
			if (Data == null)
			{
				return false;
			}
			// Declared length must match the list exactly: a declared payload of 8 needs exactly
			// 14 bytes.
			if (PayloadLength < 0 || (PayloadLength + 6) != Data.Count)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns null once ItemIndex reaches NumItems. The byte order is reversed on big-endian
		/// hosts, so BitConverter on the result reads the packet's little-endian bytes the same way
		/// on any machine.
		/// </summary>
		public List<byte> GetItem(int ItemIndex)
		{
			if (ItemIndex >= this.NumItems)
			{
				return null;
			}

			List<byte> item = new List<byte>();
			int nSizeofItem = SizeofDataItem;

			for (int i = 0; i < nSizeofItem; i++)
			{
				int subIdx;
				if (BitConverter.IsLittleEndian)
				{
					subIdx = i;
				}
				else
				{
					subIdx = nSizeofItem - i - 1;
				}

				// Payload starts after the 4 header bytes: item 2 of a UInt16 packet reads Data[8]
				// and Data[9].
				subIdx += (ItemIndex * nSizeofItem) + 4;
				item.Add(Data[subIdx]);
			}
			return item;
		}
		public float GetItem_float(int ItemIndex)
		{
			List<byte> item = this.GetItem(ItemIndex);
			if (item == null)
			{
				return Single.NaN;
			}
			// A packet whose type code gives items of fewer than 4 bytes, such as UInt16, yields
			// NaN instead of a partly read float.
			if (item.Count < 4)
			{
				return Single.NaN;
			}

			return BitConverter.ToSingle(item.ToArray(), 0);
		}
		public ushort GetItem_UShort(int ItemIndex)
		{
			List<byte> item = this.GetItem(ItemIndex);
			if (item == null)
			{
				return 0;
			}
			if (item.Count < 2)
			{
				return 0;
			}

			return BitConverter.ToUInt16(item.ToArray(), 0);
		}
		public List<float> Extract_floats(int FirstItemIndex, int LastItemIndex)
		{
			int numItems = this.NumItems;
			// Returns null when the first index is past the end. The last index is clamped to the
			// final item, so asking for 0..99 on a packet with 3 items returns 3 values. If the
			// first index is greater than the last, the result is an empty list.
			if (FirstItemIndex >= numItems)
			{
				return null;
			}
			if (LastItemIndex >= numItems)
			{
				LastItemIndex = numItems - 1;
			}
			List<float> list = new List<float>();
			for (; FirstItemIndex <= LastItemIndex; FirstItemIndex++)
			{
				list.Add(this.GetItem_float(FirstItemIndex));
			}
			return list;
		}
		public List<ushort> Extract_UShorts(int FirstItemIndex, int LastItemIndex)
		{
			int numItems = this.NumItems;
			// Same index rules as Extract_floats, with the results read as unsigned shorts.
			if (FirstItemIndex >= numItems)
			{
				return null;
			}
			if (LastItemIndex >= numItems)
			{
				LastItemIndex = numItems - 1;
			}
			List<ushort> list = new List<ushort>();
			for (; FirstItemIndex <= LastItemIndex; FirstItemIndex++)
			{
				list.Add(this.GetItem_UShort(FirstItemIndex));
			}
			return list;
		}

		public BinaryDataResponsePacket()
		{ }
		public BinaryDataResponsePacket(List<byte> datapacket)
		{
			Data = datapacket;
		}
		public BinaryDataResponsePacket(byte[] datapacket)
		{
			Data = new List<byte>(datapacket);
		}
	}

	public class BinaryDataResponse
	{
		/// <summary>
		/// Stays null until the first Add, and NumPackets and TotalValues report 0 for that state.
		/// </summary>
		public List<BinaryDataResponsePacket> Packet = null;

		public int NumPackets
		{
			get
			{
				if (Packet == null)
				{
					return 0;
				}
				else
				{
					return Packet.Count;
				}
			}
		}
		public int TotalValues
		{
			get
			{
				if (Packet == null)
				{
					return 0;
				}
				int result = 0;
				foreach (BinaryDataResponsePacket pckt in Packet)
				{
					result += pckt.NumItems;
				}
				return result;
			}
		}

		public void Add(BinaryDataResponsePacket pckt)
		{
			if (Packet == null)
			{
				Packet = new List<BinaryDataResponsePacket>();
			}
			Packet.Add(pckt);
		}
		public void Clear()
		{
			if (Packet == null)
			{
				return;
			}
			foreach (BinaryDataResponsePacket pckt in Packet)
			{
				// Clears each packet's Data as well, which also empties lists shared through the
				// List<byte> constructor. A packet made without data has none to clear.
				pckt.Data?.Clear();
			}
			Packet.Clear();
		}

		public BinaryDataResponse() { }
	}
}

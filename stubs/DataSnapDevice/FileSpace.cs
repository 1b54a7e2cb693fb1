// Stand-in for one file space in a DataSnap logger's memory (contents, used size and the
// position of its open stream). Part of the DataSnap logger stand-in.
using System;

namespace DataSnapDevice
{
	public class FileSpace
	{
		public byte Id;
		public string Name;
		public byte MemoryType;
		public byte[] Data;
		public int Used;
		public int Position;
		public bool IsOpen;
		public byte AccessMode;

		public FileSpace(byte id, string name, int size, byte memoryType)
		{
			Id = id;
			Name = name;
			MemoryType = memoryType;
			Data = new byte[size];
			Erase();
		}

		public byte Handle { get { return (byte)(0x10 + Id); } }

		/// <summary>
		/// Erased memory reads 0xFF.
		/// </summary>
		public void Erase()
		{
			for (int i = 0; i < Data.Length; i++)
				Data[i] = 0xFF;
			Used = 0;
		}

		public byte[] Contents
		{
			get
			{
				byte[] b = new byte[Used];
				Array.Copy(Data, b, Used);
				return b;
			}
		}
	}
}

using System;
using System.IO;
using System.Reflection;

namespace Dalvanix.WASUP
{
	public class SimpleBIN
	{
		protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Fixed capacity of 256 KiB; a data array or file longer than this makes the Array.Copy in
		/// the constructors throw.
		/// </summary>
		private int m_CodeSize = 256 * 1024;
		private byte m_emptySpaceByte = 0xFF;
		public byte[] m_buffer = null;
		public int CSize = 0;

		public SimpleBIN()
		{
			ClearBuffer();
		}

		public SimpleBIN(byte[] data)
			: this()
		{
			// Bytes past data.Length keep the 0xFF fill set by ClearBuffer, so CSize marks the end
			// of real content.
			Array.Copy(data, 0, m_buffer, 0, (UInt32)data.Length);
			CSize = data.Length;
		}

		public SimpleBIN(string file)
			: this()
		{
			// Read the .bin file into our buffer.
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader rdr = new BinaryReader(fs))
				{
					// Read the rest of the file into a temp variable.
					byte[] m = rdr.ReadBytes((int)rdr.BaseStream.Length);

					Array.Copy(m, 0, m_buffer, 0, (UInt32)m.Length);
					CSize = m.Length;
				}
			}
		}

		public uint CRC
		{
			get
			{
				// CRC runs over the whole 256 KiB buffer, padding included, not just the first
				// CSize bytes.
				return Protocol.CRC32(m_buffer);
			}
		}

		public int StartAddress
		{
			get
			{
				return 0;
			}
		}

		public int EndAddress
		{
			get
			{
				return CSize;
			}
		}

		public void ClearBuffer()
		{
			// Allocate a buffer for us.
			m_buffer = new byte[m_CodeSize];

			// Set all bytes in the buffer to 0xFF, which represents
			// empty memory on the ARM processor.
			for (int i = 0; i < m_CodeSize; i++)
			{
				m_buffer[i] = m_emptySpaceByte;
			}
		}
	}
}

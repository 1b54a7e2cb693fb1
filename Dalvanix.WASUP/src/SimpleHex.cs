/*
 * Loads a SimpleHex image into a fixed 0x20000-byte buffer prefilled with the erase byte, copying
 * each record's data to its address. CRC is computed over the whole buffer, including the
 * unprogrammed filler.
 */
using System;

namespace Dalvanix.WASUP
{
    /// <summary>
    /// The simple hex file format. (SHEX)
    /// </summary>
    public class SimpleHex
    {
        /// <summary>
        /// Byte Buffer of the SimpleHex file
        /// </summary>
        public byte[] m_buffer;
        /// <summary>
        /// Variable to define the maximum size of the TT8 code.
        /// </summary>
        private int m_CodeSize = 0x20000;
        /// <summary>
        /// Variable to define the Erase value of unprogrammed bytes.
        /// </summary>
        private byte m_emptySpaceByte = 0xFF; 
        /// <summary>
        /// CRC of the buffer
        /// </summary>
        public UInt32 CRC { get { return Protocol.CRC32(m_buffer); } }
        /// <summary>
        /// Constructor of the SimpleHex file class.
        /// </summary>
        /// <param name="data">raw byte[] of simplehex file.</param>
        public SimpleHex(byte[] data)
        {
            ClearBuffer();
            // The first 14 bytes are skipped. Records then follow back to back, each made of a
            // four-byte marker 01 01 00 00, a big-endian address, a big-endian length and then the
            // data.
            int idx = 14;
            while (idx + 12 <= data.Length && data[idx] == 0x1 && data[idx + 1] == 0x1 && data[idx + 2] == 0 && data[idx + 3] == 0)
            {
                int addy = (data[idx + 4] << 24) + (data[idx + 5] << 16) + (data[idx + 6] << 8) + data[idx + 7];
                int length = (data[idx + 8] << 24) + (data[idx + 9] << 16) + (data[idx + 10] << 8) + data[idx + 11];
                // Addresses are rebased by 0x08000000; for example, 0x08000100 becomes buffer
                // offset 0x100. A record that falls outside the buffer or runs past the input
                // throws.
                addy -= 0x08000000;
                if (addy < 0 || length < 0 || (long)addy + length > m_buffer.Length || (long)idx + 12 + length > data.Length)
                    throw new Exception("Invalid record in SimpleHex file at offset " + idx.ToString());
                Array.Copy(data, idx + 12, m_buffer, addy, length);
                // Parsing stops at the first position that lacks the marker or has fewer than 12
                // bytes left.
                idx += length + 12;
            }
        }
        /// <summary>
        /// Returns the start address of the TT8 binary
        /// </summary>
        public int StartAddress { get { return 0x5600;} }
        /// <summary>
        /// Returns the end address of the TT8 binary.
        /// </summary>
        public int EndAddress { get { return m_buffer.Length; } }
        /// <summary>
        /// Default method for clearing the buffer used by the constructor.
        /// </summary>
        public void ClearBuffer()
        {
            m_buffer = new byte[m_CodeSize];
            for (int i = 0; i < m_CodeSize; i++)
                m_buffer[i] = m_emptySpaceByte;
        }
    }
}

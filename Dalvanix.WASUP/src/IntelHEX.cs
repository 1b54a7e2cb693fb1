/*
 * Parses Intel HEX text into a flat code image prefilled with an erase byte, and keeps the data
 * records so they can later be regrouped into larger contiguous records. IntelHEX owns the image
 * and the record list. IntelHEXRecord parses and checks one line, or holds a merged block, and its
 * static helpers convert between hex text and bytes. Only 16-bit addresses are handled: data must
 * fit within the configured code size, and a non-zero extended segment address is rejected. CRC
 * covers the whole image, including the erased filler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace Dalvanix.WASUP
{
    /// <summary>
    /// Overall Intel HEX file.
    /// </summary>
    public class IntelHEX
    {
        /// <summary>
        /// CRC of the current buffer
        /// </summary>
        public UInt16 CRC { get { return Protocol.CRC16(0, m_buffer); } }
        /// <summary>
        /// Data buffer
        /// </summary>
        public byte[] m_buffer;
        /// <summary>
        /// Define variable code size as some processors vary.
        /// </summary>
        private int m_CodeSize = 65536;
        /// <summary>
        /// Unused space is set as erase value. (Set after erase / before program)
        /// </summary>
        private byte m_emptySpaceByte = 0xFF; 

        /// <summary>
        /// CTOR for IntelHEXFile
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="isFile"></param>
        /// <param name="codeSize"></param>
        /// <param name="EmptySpaceByte"></param>
        public IntelHEX(string strFile, bool isFile, int codeSize, byte EmptySpaceByte)
        {
            // The size and fill byte must be set before ClearBuffer, which allocates the image
            // from them.
            m_CodeSize = codeSize;
            m_emptySpaceByte = EmptySpaceByte;
            ClearBuffer();
            // When isFile is true the string is a path, and the file's contents replace it;
            // otherwise the string is the HEX text itself.
            if (isFile)
                using (StreamReader reader = new StreamReader(strFile))
                    strFile = reader.ReadToEnd();
            StringReader sr = new StringReader(strFile);
            {
                string line;
                // Reading stops at the end of the text, at the first empty line, or at an
                // end-of-file record, so anything after those is ignored.
                while (!string.IsNullOrEmpty(line = sr.ReadLine()))
                {
                    IntelHEXRecord irec = new IntelHEXRecord(line);
                    if (irec.EOF)
                        break;
                    switch (irec.RecType)
                    {
                        case 0:
                            // A data record must end within the image. For example, with a
                            // 65536-byte image, 16 bytes at 0xFFF8 would end at 0x10008 and are
                            // rejected.
                            if (irec.Address + irec.Len > m_buffer.Length)
                                throw new Exception("Address Exceeds codeSize: " + line);
                            Array.Copy(irec.Data, 0, m_buffer, irec.Address, irec.Len);
                            // Only data records are kept, in file order. MergeRecords walks them
                            // in that order when checking that addresses are contiguous.
                            Records.Add(irec);
                            break;
                        case 2://extended segment address
                            // Any non-zero segment value throws, so only the first 64 KiB can be
                            // addressed. All other record types fall through and are ignored.
                            if(BitConverter.ToUInt16(irec.Data,0) > 0)
                                throw new Exception("Address Exceeds codeSize: " + line);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the ending address of the chunk of memory stored
        /// </summary>
        public int EndAddress { get { return Records[Records.Count - 1].Address;}}
        /// <summary>
        /// Returns the starting address of the chunk of memory stored
        /// </summary>
        public int StartAddress { get { return Records[0].Address; }}
        /// <summary>
        /// Clears the internal buffer
        /// </summary>
        public void ClearBuffer()
        {
            m_buffer = new byte[m_CodeSize];
            // Every byte starts as the erase value, so gaps between records keep that value and
            // are included in CRC.
            for (int i = 0; i < m_CodeSize; i++)
                m_buffer[i] = m_emptySpaceByte;
            // Resetting Records here means a cleared image also has no records. StartAddress and
            // EndAddress then throw ArgumentOutOfRangeException until data records are added.
            Records = new List<IntelHEXRecord>();
        }
        /// <summary>
        /// Stores the list of IntelHEXRecords
        /// </summary>
        public List<IntelHEXRecord> Records;
        /// <summary>
        /// Merges records together
        /// </summary>
        /// <param name="MaxSize">The maximum size of the records.</param>
        /// <returns></returns>
        public List<IntelHEXRecord> MergeRecords(UInt16 MaxSize)
        {
            List<IntelHEXRecord> ret = new List<IntelHEXRecord>();
            int count = 0;
            int maxLen = 0;
            // Records must be non-empty, because the first record seeds the expected next address.
            int nextAddr = Records[0].Address;
            List<IntelHEXRecord> mergeRecs = new List<IntelHEXRecord>();

            // The limit is rounded down to a multiple of 16; for example, 100 becomes 96. Anything
            // below 16 becomes 0, and every record then ends up in a group of its own.
            MaxSize = (UInt16)(((MaxSize / 16) * 16));

            foreach (IntelHEXRecord rec in Records)
            {
                if (rec.Len > maxLen)
                    maxLen = rec.Len;
                // A record joins the current group only if it starts exactly where the group ends
                // and the total stays within the limit. For example, with a limit of 32, 16-byte
                // records at 0x00, 0x10 and 0x20 give a 32-byte record at 0x00 and a new group
                // starting at 0x20.
                if ((count + rec.Data.Length <= MaxSize) && (rec.Address == nextAddr))
                {
                    mergeRecs.Add(rec);
                    nextAddr += rec.Data.Length;
                    count += rec.Data.Length;
                }
                else
                {
                    // Flushes the current group as one record at its first address, with the data
                    // concatenated in order.
                    if (mergeRecs.Count > 0)
                    {
                        UInt16 addr = mergeRecs[0].Address;
                        byte[] recdata = new byte[count];
                        int startIdx = 0;
                        foreach (IntelHEXRecord irec in mergeRecs)
                        {
                            Array.Copy(irec.Data, 0, recdata, startIdx, irec.Data.Length);
                            startIdx += irec.Data.Length;
                        }
                        ret.Add(new IntelHEXRecord(addr, recdata));
                        mergeRecs.Clear();
                    }
                    // The record that did not fit starts the next group, even if it alone exceeds
                    // the limit.
                    mergeRecs.Add(rec);
                    nextAddr = rec.Address + rec.Data.Length;
                    count = rec.Data.Length;
                }
            }
            {//Clean up last incomplete merged record section.
                // The last group is never followed by a record that fails to fit, so it is flushed
                // here.
                if (mergeRecs.Count > 0)
                {
                    UInt16 addr = mergeRecs[0].Address;
                    byte[] recdata = new byte[count];
                    int startIdx = 0;
                    foreach (IntelHEXRecord irec in mergeRecs)
                    {
                        Array.Copy(irec.Data, 0, recdata, startIdx, irec.Data.Length);
                        startIdx += irec.Data.Length;
                    }
                    ret.Add(new IntelHEXRecord(addr, recdata));
                    mergeRecs.Clear();
                }
            }
            return ret;
        }
    }
    /// <summary>
    /// Stores information about an Intel HEX Record.
    /// </summary>
    public class IntelHEXRecord
    {
        /// <summary>
        /// Number of data bytes in the Intel HEX Record
        /// </summary>
        public byte Len;
        /// <summary>
        /// Offset of the start of where the data is to be stored in address space
        /// </summary>
        public UInt16 Address;
        /// <summary>
        /// Type of Intel HEX Record. Define at: http://en.wikipedia.org/wiki/Intel_HEX
        /// </summary>
        public byte RecType;
        /// <summary>
        /// The data to be stored as part of the address space.
        /// </summary>
        public byte[] Data;
        /// <summary>
        /// Checksum of the two's compliment of everything except the checksum.
        /// </summary>
        public byte CheckSum;
        /// <summary>
        /// Flag to indicate if this is the last record.
        /// </summary>
        public bool EOF = false;
        /// <summary>
        /// CTOR for IntelHEXRecord
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        public IntelHEXRecord(UInt16 address, byte[] data)
        {
            // Builds a record from an address and data, as MergeRecords does. RecType stays 0, EOF
            // stays false, and the data is copied.
            this.Address = address;
            Len = (byte)data.Length;
            Data = new byte[Len];
            Array.Copy(data, Data, Len);
        }
        /// <summary>
        /// CTOR for IntelHEXRecord
        /// </summary>
        /// <param name="strRec"></param>
        public IntelHEXRecord(string strRec)
        {
            // A valid line begins with ':' and has at least ten hex digits after it: length, two
            // address bytes, type and checksum.
            if (strRec[0] != ':' || strRec.Length < 11)
                throw new Exception("Invalid record in Intel HEX file : " + strRec);
            // Each pair of hex digits after the colon becomes one byte, and an odd trailing
            // character is ignored.
            byte[] bytes = new byte[(strRec.Length - 1) / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = HexToByte(strRec.Substring((i * 2) + 1, 2));
            Len = bytes[0];
            // Byte 0 gives the data length, so the line needs that many data bytes plus the five
            // fixed ones.
            if (bytes.Length < Len + 5)
                throw new Exception("Invalid record in Intel HEX file : " + strRec);
            // The address is stored big-endian in the text.
            Address = (UInt16)((bytes[1] << 8) + bytes[2]);
            RecType = bytes[3];
            Data = new byte[Len];
            Array.Copy(bytes, 4, Data, 0, Len);
            CheckSum = bytes[bytes.Length - 1];
            byte CalcCheckSum = 0;
            // All bytes except the last are summed, wrapping at 256, and the sum is negated in
            // two's complement. For example, ":00000001FF" sums to 0x01, which inverts to 0xFE and
            // becomes 0xFF after adding one, so it matches.
            for (int i = 0; i < bytes.Length - 1; i++)
            {
                CalcCheckSum += bytes[i];
            }
            //Make it 2s compliment
            CalcCheckSum = (byte)(CalcCheckSum ^ 0xFF);
            CalcCheckSum = (byte)(CalcCheckSum + 1);
            if (CalcCheckSum != CheckSum)
                throw new Exception("Checksum error parsing IntelHEx Record " + strRec);
            // Type 1 marks the end of the file, and the IntelHEX constructor stops reading when it
            // sees it.
            if (RecType == 1)
                EOF = true;
        }
        /// <summary>
        /// Converts a string of two characters into a byte. ("F3")
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public static byte HexToByte(string hex)
        {
            // Throws FormatException when the text is not hex.
            return byte.Parse(hex, NumberStyles.HexNumber);
        }
        /// <summary>
        /// Converts a byte into a string of two characters. (0xF3)
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string ByteToHexString(byte b)
        {
            // Always two uppercase digits; for example, 10 becomes "0A".
            return b.ToString("X02");
        }
        /// <summary>
        /// Converts a byte[] into a string of two characters per byte. (0xF301)
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string ByteToHexString(byte[] b)
        {
            // For example, {0xF3, 0x01} gives "F301".
            string ret = string.Empty;
            for (int i = 0; i < b.Length; i++)
                ret += ByteToHexString(b[i]);
            return ret;
        }
        /// <summary>
        /// Converts a string to a byte[]
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static byte[] StringToByte(string s)
        {
            // No colon is expected, and an odd trailing character is dropped.
            byte[] ret = new byte[s.Length / 2];
            for (int i = 0; i < ret.Length; i++)
                ret[i] = HexToByte(s.Substring(i * 2, 2));
            return ret;
        }
        /// <summary>
        /// Converts a string to a UInt16.
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public static UInt16 HexToShort(string hex)
        {
            return HexToShort(hex, true);
        }
        /// <summary>
        /// Converst a string to a UInt16.
        /// </summary>
        /// <param name="hex"></param>
        /// <param name="littleEndian"></param>
        /// <returns></returns>
        public static UInt16 HexToShort(string hex, bool littleEndian)
        {
            byte[] b = new byte[2];
            // With littleEndian, the first digit pair is the low byte, so "3412" yields 0x1234 on
            // a little-endian machine. Otherwise the first pair is the high byte, and "1234"
            // yields the same value.
            if (littleEndian)
            {
                b[0] = HexToByte(hex.Substring(0, 2));
                b[1] = HexToByte(hex.Substring(2, 2));
            }
            else
            {
                b[0] = HexToByte(hex.Substring(2, 2));
                b[1] = HexToByte(hex.Substring(0, 2));
            }
            return BitConverter.ToUInt16(b, 0);
        }
    }
}

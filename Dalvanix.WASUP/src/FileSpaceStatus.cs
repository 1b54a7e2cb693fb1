/*
 * Decodes a file space status reply by copying its data bytes and reading fields at fixed offsets.
 * The fields run from handle and status, through the sizes, used space and current position, to a
 * trailing name. Multi-byte fields use BitConverter's machine byte order.
 */
using System;
using System.Text;

namespace Dalvanix.WASUP
{
    /// <summary>
    /// Structure of FileSpaceStatus readings.
    /// </summary>
    public class FileSpaceStatus
    {
        /// <summary>
        /// Holds exactly the reply's data bytes, so a reply too short for a field makes that
        /// property throw when it is read.
        /// </summary>
        byte[] buf;
        /// <summary>
        /// CTOR for FileSpaceStatus
        /// </summary>
        /// <param name="msg"></param>
        public FileSpaceStatus(IOBuffer msg)
        {
            buf = new byte[msg.DataLength];
            // The data is copied from reply offset 5 on. SpaceName takes every byte from offset 21
            // to the end of this copy. RecordsRemaining uses integer division, for example (1000 -
            // 200) / 16 = 50.
            Array.Copy(msg.buffer, 5, buf, 0, buf.Length);
        }
        /// <summary>
        /// Space File Handle
        /// </summary>
        public byte FileHandle { get { return buf[0]; } }
        /// <summary>
        /// Space File Status
        /// </summary>
        public byte FileStatus { get { return buf[1]; } }
        /// <summary>
        /// Space Id
        /// </summary>
        public byte SpaceId { get { return buf[2]; } }
        /// <summary>
        /// Total Space Size
        /// </summary>
        public UInt32 SpaceSize { get { return BitConverter.ToUInt32(buf, 3); } }
        /// <summary>
        /// Space Format Version
        /// </summary>
        public UInt16 FormatVersion { get { return BitConverter.ToUInt16(buf, 7); } }
        /// <summary>
        /// Record Size of Space
        /// </summary>
        public UInt16 RecordSize { get { return BitConverter.ToUInt16(buf, 9); } }
        /// <summary>
        /// How big each page / sector is
        /// </summary>
        public byte WriteSize { get { return buf[11]; } }
        /// <summary>
        /// The memory type: Nor, Nand, uC, etc
        /// </summary>
        public byte MemoryType { get { return buf[12]; } }
        /// <summary>
        /// How much of the space on the device has been used.
        /// </summary>
        public UInt32 UsedFileSpace { get { return BitConverter.ToUInt32(buf,13); } } 
        /// <summary>
        /// Current position in the device file.
        /// </summary>
        public uint CurrentPosition { get { return BitConverter.ToUInt32(buf, 17); } }
        /// <summary>
        /// User friendly name of the space.
        /// </summary>
        public string SpaceName { get { return Encoding.ASCII.GetString(buf, 21, buf.Length - 21); } }
        /// <summary>
        /// Useful value that tells how many sequential reads of the current RecordSize
        /// are left.
        /// </summary>
        public UInt32 RecordsRemaining { get { return (UsedFileSpace - CurrentPosition) / RecordSize; } }
    }
}

/*
 * Drives one open file space on a device over an IOConnection. It builds command messages laid out
 * as MCB, connection id, command, a 16-bit little-endian data length, the handle and then the
 * payload, and it reads the replies that come back. The constructor keeps a copy of the open
 * reply, and Handle, SpaceId and the size properties all decode fixed offsets of that one buffer.
 * Read and Write split a transfer into chunks no larger than a size the caller gives and pass each
 * chunk to UnlimitedRead or UnlimitedWrite. Those send one message and, on a timeout, seek back to
 * the tracked position before retrying. Close marks the handle so that Dispose does not close the
 * stream a second time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using log4net;
using System.Threading;

namespace Dalvanix.WASUP
{
    /// <summary>
    /// Wrapper for the WASUP File API.
    /// </summary>
    public class DalvanixStream : IDisposable
    {
        /// <summary>
        /// The file access types.
        /// </summary>
        public enum AccessType { Read = 0, Write = 1, Erase = 2 }
        /// <summary>
        /// Types of Seek operations.
        /// </summary>
        public enum SeekType { AddressIndex = 0, Data = 1, AddressOffset = 2 }
        /// <summary>
        /// Seek direction
        /// </summary>
        public enum SeekDirection { Forward = 0, Reverse = 1 }
        /// <summary>
        /// Start of next seek operation.
        /// </summary>
        public enum SeekLogStart { Current = 0, Next = 1 }
        /// <summary>
        /// Where to start the Seek operation.
        /// </summary>
        public enum SeekStart { FromCurrent = 0, FromBeginning = 2, FromEnd = 4 }
        /// <summary>
        /// Copy of the open reply. Every descriptive property and Handle read fixed offsets from
        /// it, and Close overwrites offset 7.
        /// </summary>
        byte[] m_buffer;
        IOConnection m_connection;
        /// <summary>
        /// Local file position. It is set from the device's seek reply and advanced by the byte
        /// counts of successful reads and writes. Timeout retries seek back to it.
        /// </summary>
        uint m_position=0;
        /// <summary>
        /// Set by UnlimitedRead when a reply carries fewer bytes than were asked for or reports end
        /// of file, and cleared by a full read.
        /// </summary>
        bool m_EOF = false;

        /// <summary>
        /// Accessor to IOConnection object. (Read Only)
        /// </summary>
        public IOConnection Connection { get { return m_connection; } }
        /// <summary>
        /// Accessor to the Space ID of the stream. (Read Only)
        /// </summary>
        public byte SpaceId { get { return m_buffer[5]; } }
        /// <summary>
        /// Accessor to the Access Mode of the stream. (Read Only)
        /// </summary>
        public byte AccessMode { get { return m_buffer[6]; } }
        /// <summary>
        /// Convenience accessor to whether the stream can be written to. (Read Only)
        /// </summary>
        public bool CanWrite { get { return ((AccessMode & 0x01) != 0); } }
        /// <summary>
        /// Convenience accessor to whether the stream has been erased. (Read Only)
        /// </summary>
        public bool Erased { get { return ((AccessMode & 0x02) != 0); } }
        /// <summary>
        /// Accessor to the handle of the stream. (Read Only)
        /// </summary>
        public byte Handle { get { return m_buffer[7]; } }
        /// <summary>
        /// Accessor to the space size of the stream. (Read Only)
        /// </summary>
        public UInt32 SpaceSize { get { return BitConverter.ToUInt32(m_buffer, 9); } }
        /// <summary>
        /// Accessor to the format version of the stream. (Read Only)
        /// </summary>
        public UInt16 FormatVersion { get { return BitConverter.ToUInt16(m_buffer, 13); } }
        /// <summary>
        /// Accessor to the record size of the stream. (Read Only)
        /// </summary>
        public UInt16 RecordSize { get { return BitConverter.ToUInt16(m_buffer, 15); } }
        /// <summary>
        /// Accessor to the write size of the stream. (Read Only)
        /// </summary>
        public byte WriteSize { get { return m_buffer[17]; } }
        /// <summary>
        /// Accessor to the memory type of the stream. (Read Only)
        /// </summary>
        public byte MemoryType { get { return m_buffer[18]; } }
        /// <summary>
        /// Accessor to the max read / write of the stream. (Read Only)
        /// </summary>
        public UInt16 MaxReadWriteSize { get { return BitConverter.ToUInt16(m_buffer, 19); } }
        /// <summary>
        /// Gets the EOF flag. (Read Only)
        /// </summary>
        public bool EOF { get { return m_EOF; } }
        /// <summary>
        /// Constructor for DalvanixStream. 
        /// Most often, you want to open this through the Dalvanix.WASUP.IOConnection.OpenSpace method.
        /// </summary>
        /// <param name="conn">A valid IOConnection instance</param>
        /// <param name="buf">A definiteSpaceReply message buffer.</param>
        public DalvanixStream(IOConnection conn, byte[] buf)
        {
            // Copying the array means later changes to the caller's array cannot change this
            // stream's handle or properties.
            m_buffer = new byte[buf.Length];
            Array.Copy(buf, m_buffer, buf.Length);
            m_connection = conn;
        }
        /// <summary>
        /// Accessor to the position pointer. (Read-Write)
        /// </summary>
        public uint Position
        {
            get { return m_position; }
            set { 
                // Sends an absolute seek with the value as four bytes in BitConverter's machine
                // order. The getter then returns the position the device reported, not necessarily
                // the value assigned. A failed seek throws from Seek.
                Seek( SeekType.AddressOffset,SeekStart.FromBeginning,SeekDirection.Forward,SeekLogStart.Current,BitConverter.GetBytes(value));
            }
        }
        /// <summary>
        /// Main Seek method with overloaded values.
        /// </summary>
        /// <param name="seekType">The seek type.</param>
        /// <param name="startType">The start position.</param>
        /// <param name="seekDir">The seek direction.</param>
        /// <param name="seekLog">The start of the next seek operation.</param>
        /// <param name="seekData">Seek data, which is dependent on the type of seek operation.</param>
        /// <returns>True if successful</returns>
        public bool Seek(SeekType seekType, SeekStart startType, SeekDirection seekDir, SeekLogStart seekLog, byte[] seekData)
        {
            byte[] buf = new byte[7 + seekData.Length];
            int dl = 0, retry = 0, maxtrys = 2;
            // The flag byte is built by adding the enum values. 0x08 is added for a reverse seek,
            // and 0x80 when the next seek starts from the following position.
            byte seekFlags = (byte)seekType;
            seekFlags += (byte)startType;
            if (seekDir.Equals(SeekDirection.Reverse)) seekFlags += 0x08;
            if (seekLog.Equals(SeekLogStart.Next)) seekFlags += 0x80;
            buf[0] = m_connection.MCB;
            buf[1] = m_connection.ConnectionId;
            buf[2] = (byte)WellKnownCommands.FSSeek;
            // The length counts the handle, the flag byte and the seek data, so a four-byte offset
            // gives 2 + 4 = 6.
            buf[3] = (byte)(2 + seekData.Length);
            buf[4] = 0;
            buf[5] = Handle;
            buf[6] = seekFlags;
            Array.Copy(seekData, 0, buf, 7, seekData.Length);
            IOBuffer ack;
            // At most two attempts are made, 100 ms apart. A reply that is neither a success nor a
            // one-byte command failure leads to the WASUPException below.
            while (true)
            {
                retry++;
                ack = m_connection.SendMessage(buf);
                if (ack.Success)
                {
                    // The reply's data length sits at offsets 3 and 4. On success the new position
                    // is read as four bytes starting at offset 7.
                    dl = BitConverter.ToInt16(ack.buffer, 3);
                    if (dl == 1)
                    {
                        throw new WASUPException("Seek error! Datalength less than zero!", ack);
                    }
                    // Fewer than six data bytes means no position came back, so the seek reports
                    // false and m_position is left unchanged.
                    if (dl < 6) return false;
                    m_position = BitConverter.ToUInt32(ack.buffer, 7);
                    return true;
                }
                else
                {
                    if (ack.MCB.CommandFailure)
                    {
                        dl = BitConverter.ToInt16(ack.buffer, 3);
                        // A command failure with a single data byte is reported as false rather
                        // than retried.
                        if (dl == 1) return false;
                    }
                }
                if (retry >= maxtrys) break;
                System.Threading.Thread.Sleep(100);
            }
            throw new WASUPException("Communications SEEK error # ", ack);
        }
        /// <summary>
        /// Reads a specific number of bytes from the file.
        /// </summary>
        /// <param name="bytesToRead">Number of bytes to read. Read will cut off if EOF.</param>
        /// <param name="MaxSize">The MaxSize of the Messages</param>
        /// <returns></returns>
        public byte[] Read(int bytesToRead, int MaxSize)
        {
            // Gathers chunks until bytesToRead bytes are collected. For example, 1000 bytes with
            // MaxSize 256 reads 256, 256 and 256, then a final 232 in the first branch.
            List<byte> retBytes = new List<byte>();
            int bytes = bytesToRead;
            while (bytes > 0)
            {
                if (bytes <= MaxSize)
                {
                    byte[] b = UnlimitedRead(bytes);
                    retBytes.AddRange(b);
                    // The last chunk ends the loop even if the device returned fewer bytes, so a
                    // short result here means end of file.
                    bytes = 0;
                }
                else
                {
                    byte[] b = UnlimitedRead(MaxSize);
                    retBytes.AddRange(b);
                    // Subtracting the actual count lets a short middle chunk be followed by
                    // further requests. An empty chunk stops the loop at end of file.
                    bytes -= b.Length;
                    if (b.Length == 0)
                        break;
                }
            }
            byte[] retBytesRaw = new byte[retBytes.Count];
            retBytes.CopyTo(retBytesRaw);
            return retBytesRaw;
        }
        /// <summary>
        /// Low level read method for when you know you won't send out of the MaxSize for message that remains.
        /// </summary>
        /// <param name="bytesToRead"></param>
        /// <returns></returns>
        public byte[] UnlimitedRead(int bytesToRead)
        {
            int retry = 0, maxTrys = 4;
            // The request payload is the handle plus a 16-bit byte count, hence the data length of
            // 3. Only the first two bytes of BitConverter's output are sent, which on
            // little-endian machines are the low 16 bits.
            byte[] buf = new byte[8];
            buf[0] = m_connection.MCB;
            buf[1] = m_connection.ConnectionId;
            buf[2] = (byte)WellKnownCommands.FSRead;
            buf[3] = 3;
            buf[4] = 0;
            buf[5] = Handle;
            Array.Copy(BitConverter.GetBytes(bytesToRead), 0, buf, 6, 2);
            IOBuffer ack;
            while (true)
            {
                retry++;
                ack = m_connection.SendMessage(buf);
                if (ack.Success)
                {
                    // Reply data starts at offset 5, but its first byte is skipped. The returned
                    // bytes are therefore dataLength - 1 bytes taken from offset 6; for example, a
                    // data length of 65 yields 64 bytes.
                    int dataLength = BitConverter.ToInt16(ack.buffer, 3);
                    if (dataLength == 0)
                    {
                        throw new WASUPException("Amount of Data Read was 0 ", ack);
                    }
                    // A reply shorter than the request marks end of file, so a caller can stop
                    // after this chunk.
                    if (dataLength - 1 < bytesToRead)
                        m_EOF = true;
                    else
                        m_EOF = false;
                    byte[] retBuf = new byte[dataLength - 1];
                    Array.Copy(ack.buffer, 6, retBuf, 0, (dataLength - 1));
                    m_position += (uint)retBuf.Length;
                    return retBuf;
                }
                else
                {
                    if (ack.MCB.CommandFailure)
                    {
                        int dataLength = BitConverter.ToInt16(ack.buffer, 3);
                        // A command failure whose single data byte is 0xFC counts as end of file
                        // and returns an empty array instead of throwing.
                        if (dataLength == 1 && ack.buffer[5] == 0xFC)
                        {
                            m_EOF = true;
                            byte[] retBuf = new byte[0];
                            return retBuf;
                        }
                        break;
                    }
                    else
                    {
                        // Only timeouts are retried, up to four attempts 100 ms apart. Each retry
                        // first seeks back to m_position, so the device's file pointer matches the
                        // bytes actually received before the request is repeated.
                        if (ack.MCB.Timeout && retry < maxTrys)
                        {
                            System.Threading.Thread.Sleep(100);
                            // This seek can itself throw, which ends the retry loop with Seek's
                            // exception.
                            this.Position = m_position; //resync position
                            continue;
                        }
                        break;
                    }
                }
            }
            throw new WASUPException("Communications READ error", ack);
        }
        /// <summary>
        /// Writes into the Stream object. 
        /// </summary>
        public int Write(byte[] bytes, int idx, int len, UInt16 MaxSize)
        {
            // Writes the range in chunks of at most MaxSize. For example, len 600 with MaxSize 256
            // sends 256, 256 and then 88 bytes, and returns 600.
            int bytesToWrite = len;
            int start = idx;
            int iCumulativeBytesWritten = 0;
            int written = 0;
            while (bytesToWrite > 0)
            {
                if (bytesToWrite <= MaxSize)
                {
                    byte[] startBytes = new byte[bytesToWrite];
                    Array.Copy(bytes, start, startBytes, 0, bytesToWrite);
                    iCumulativeBytesWritten += UnlimitedWrite(startBytes);
                    bytesToWrite=0;
                }
                else
                {
                    byte[] startBytes = new byte[MaxSize];
                    Array.Copy(bytes, start, startBytes, 0, MaxSize);
                    written = UnlimitedWrite(startBytes);
                    iCumulativeBytesWritten += written;
                    // The start moves by the count the device reported, and UnlimitedWrite throws
                    // unless that count equals the chunk size, so the next chunk begins right
                    // after the last one sent.
                    start += written;
                    bytesToWrite -= written;
                }
            }
            return iCumulativeBytesWritten;
        }

        /// <summary>
        /// Sends the whole array in one FSWrite message with no splitting by size; Write is the
        /// method that chunks.
        /// </summary>
        public int UnlimitedWrite(byte[] bytes)
        {
            int retry = 0, maxTrys = 4, iWrittenBytes = 0;
            byte[] buf = new byte[6 + bytes.Length];
            buf[0] = m_connection.MCB;
            buf[1] = m_connection.ConnectionId;
            buf[2] = (byte)WellKnownCommands.FSWrite;
            // The data length counts the handle byte plus the data, written as two bytes in
            // BitConverter's machine order.
            Array.Copy(BitConverter.GetBytes((UInt16)(bytes.Length + 1)), 0, buf, 3, 2);
            buf[5] = Handle;
            Array.Copy(bytes, 0, buf, 6, bytes.Length);
            IOBuffer ack;
            while (true)
            {
                retry++;
                ack = m_connection.SendMessage(buf);
                if (ack.Success)
                {
                    iWrittenBytes = BitConverter.ToInt16(ack.buffer, 3);
                    if (iWrittenBytes == 0)
                    {
                        throw new WASUPException("WRITE data length is zero", ack);
                    }
                    if (iWrittenBytes < 1)
                    {
                        return iWrittenBytes;
                    }
                    else
                    {
                        // The reply's byte count is read from offsets 6 and 7 and must match the
                        // data sent. When it matches, the local position advances by that count.
                        iWrittenBytes = BitConverter.ToInt16(ack.buffer, 6) & 0xFFFF;
                        if (iWrittenBytes != bytes.Length)
                        {
                            throw new WASUPException("Bytes Written not equal to bytes to write", ack);
                        }
                        m_position += (uint)iWrittenBytes;
                        return iWrittenBytes;
                    }
                }
                else
                {
                    //This command will loop every 100ms to try and resend the message properly.
                    if (ack.MCB.Timeout && retry < maxTrys)
                    {
                        // Before resending, the position is reset to m_position so the write is
                        // repeated from the same place.
                        System.Threading.Thread.Sleep(100);
                        Position = m_position;
                        continue;
                    }
                }
                break;
            }
            // Any failure other than a timeout, or the fourth timeout, ends here. Reply offset 5
            // is included in the message text.
            throw new WASUPException(string.Format("Communications WRITE error # {0}", ack.buffer[5].ToString()), ack);
        }
        /// <summary>
        /// Copies the requested slice and writes it as one message, without Write's MaxSize
        /// chunking.
        /// </summary>
        public int SimpleWrite(byte[] bytes, int idx, int len)
        {
            byte[] buf = new byte[len];
            Array.Copy(bytes, idx, buf, 0, len);
            return UnlimitedWrite(buf);
        }

        /// <summary>
        /// Closes the DalvanixStream object.
        /// </summary>
        public void Close()
        {
            // The close payload is just the handle, so the data length is 1.
            byte[] buf = new byte[6];
            buf[0] = m_connection.MCB;
            buf[1] = m_connection.ConnectionId;
            buf[2] = (byte)WellKnownCommands.FSClose;
            buf[3] = 1;
            buf[4] = 0;
            buf[5] = Handle;
            IOBuffer ack = m_connection.SendMessage(buf);
            // A failed close throws before the handle is marked, so a later Dispose will try to
            // close again.
            if (!ack.Success) throw new WASUPException("Communications CLOSE error " + ack.MCB.ToString(), ack);

            // Once the stream is closed, we don't want this stream to be able to be used again.
            m_buffer[7] = 0xFF;
        }

        /// <summary>
        /// Queries the file status.
        /// </summary>
        /// <returns></returns>
        public FileSpaceStatus QueryFileStatus()
        {

            // Delegates to the connection, using this stream's handle.
            return m_connection.QueryFileStatus(this.Handle);
        }
        /// <summary>
        /// ToString() for testing.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Handle: {0} SpaceId: {1} AccessMode: {2}", Handle, SpaceId, AccessMode);
        }
        /// <summary>
        /// Dispose of the IDisposable interface.
        /// </summary>
        public void Dispose()
        {
            // 0xFF is the closed marker that Close sets, so disposing an already closed stream
            // sends nothing. A close that fails here propagates its WASUPException.
            if (this.Handle != 0xFF && m_connection!=null)
            {
                this.Close();
            }
        }
    }
}

/*
 * Holds a device revision reply as a fixed 50-byte block. Hardware and firmware codes and
 * versions, a serial id and a site name are read and written as views onto fixed offsets of that
 * block.
 */
using System;
using System.Text;

namespace Dalvanix.WASUP
{
    /// <summary>
    /// Gets the firmware and hardware versions and model as well as the device's serial number and site name
    /// </summary>
    public class DeviceRevision
    {
        /// <summary>
        /// Bytes 0 to 5 are the hardware and firmware code/major/minor triples, 6 to 9 the serial
        /// id in BitConverter order, and 10 to 49 a 40-byte ASCII site name.
        /// </summary>
        byte[] buf = new byte[50];

        public DeviceRevision()
        {
        }

        public DeviceRevision(IOBuffer msg)
        {
            if (msg.DataLength < 6)
                throw new Exception("DeviceRevision command returned invalid data.");
            // The reply's data starts at offset 5. At most 50 bytes are taken, and a shorter reply
            // leaves the remaining bytes zero.
            Array.Copy(msg.buffer, 5, buf, 0, Math.Min(msg.DataLength, buf.Length));
        }

        public byte HWProductCodeNumber { get { return buf[0]; } set { buf[0]= value; } }
        public byte HWMajor { get { return buf[1]; } set { buf[1] = value; } }
        public byte HWMinor { get { return buf[2]; } set { buf[2] = value; } }
        public byte FWProductCodeNumber { get { return buf[3]; } set { buf[3] = value; } }
        public byte FWMajor { get { return buf[4]; } set { buf[4] = value; } }
        public byte FWMinor { get { return buf[5]; } set { buf[5] = value; } }
        public UInt32 SerialId { 
            get { return BitConverter.ToUInt32(buf, 6); }
            set { Array.Copy(BitConverter.GetBytes(value),0,buf,6,4); }
        }
        public string SiteName
        {
            get {
                // The name ends at the first NUL. An empty name is replaced with one built from
                // the serial id, for example "Unnamed device: [1234]".
                string sitename = TrimNullTerminator(Encoding.ASCII.GetString(buf, 10, 40));
                if (sitename.Length == 0)
                    sitename = "Unnamed device: [" + this.SerialId.ToString() + "]";
                return sitename; }
        }
        public string HWProductCode { get { return DeviceProductCode.ToString(HWProductCodeNumber); } }
        public string FWProductCode { get { return DeviceProductCode.ToString(FWProductCodeNumber); } }

        public override string ToString()
        {
            // For example, hardware 9.1.2 and firmware 9.3.0 print as "HW 9.1.2 - FW 9.3.0".
            return string.Format("HW {0}.{1}.{2} - FW {3}.{4}.{5}",
                HWProductCodeNumber, HWMajor, HWMinor, FWProductCodeNumber, FWMajor, FWMinor);
        }

        public string TrimNullTerminator(string str)
        {
            int end = str.IndexOf('\0');
            if (end < 0)
                return str;
            return str.Substring(0, end);
        }
    }
}

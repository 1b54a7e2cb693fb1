/*
 * Wraps one WMI ManagementObject that describes a serial device and exposes its properties as
 * strings or a number, reading each value from the object again on every access. Every getter
 * catches any failure, including a missing object, and falls back to an empty string, or to 1 for
 * ConfigManagerErrorCode. The ManagementObject constructor derives PortName from the Caption text.
 * CommPortWMIList is a list that fills itself from Utils.GetDataSnapsWMI when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace DataSnap.ViewModel.Objects
{
    public class CommPortWMI
    {
        /// <summary>
        /// Null after the parameterless constructor, in which case every getter below returns its
        /// fallback value.
        /// </summary>
        private ManagementObject m_MgmObject { get; set; }

        public string Availability
        {
            get
            {
                //1 Other
                //2 Unknown
                //3 Running or Full Power
                //4 Warning
                //5 In Test
                //6 Not Applicable
                //7 Power Off
                //8 Offline
                //9 Off Duty
                //10 Degraded
                //11 Not Installed
                //12 Install Error
                //13 Power Save - Unknown
                //14 Power Save - Low Power Mode
                //15 Power Save - Standby
                //16 Power Cycle
                //17 Power Save - Warning

                string ret = string.Empty;
                ushort prpValue;

                try
                {
                    ret = string.Empty;

                    // Get the value of the Availability property.
                    prpValue = (ushort)m_MgmObject["Availability"];
                    // Values outside 1 through 17 match no case and return the empty string; a
                    // null or non-ushort property value makes the cast throw, which also ends as
                    // empty.
                    switch (prpValue)
                    {
                        case 1:
                            ret = "Other";
                            break;
                        case 2:
                            ret = "Unknown";
                            break;
                        case 3:
                            ret = "Running or Full Power";
                            break;
                        case 4:
                            ret = "Warning";
                            break;
                        case 5:
                            ret = "In Test";
                            break;
                        case 6:
                            ret = "Not Applicable";
                            break;
                        case 7:
                            ret = "Power Off";
                            break;
                        case 8:
                            ret = "Offline";
                            break;
                        case 9:
                            ret = "OffDuty";
                            break;
                        case 10:
                            ret = "Degraded";
                            break;
                        case 11:
                            ret = "Not Installed";
                            break;
                        case 12:
                            ret = "Install Error";
                            break;
                        case 13:
                            ret = "Power Save - Unknown";
                            break;
                        case 14:
                            ret = "Power Save - Low Power Mode";
                            break;
                        case 15:
                            ret = "Power Save - Standby";
                            break;
                        case 16:
                            ret = "Power Cycle";
                            break;
                        case 17:
                            ret = "Power Save - Warning";
                            break;
                    }
                }
                catch
                {
                    ret = String.Empty;
                }

                return ret;
            }
        }

        /// <summary>
        /// The constructor searches this text for a port name, so its format decides whether
        /// PortName gets a value.
        /// </summary>
        public string Caption
        {
            get
            {
                string ret = string.Empty;

                try
                {
                    ret = m_MgmObject["Caption"].ToString();
                }
                catch
                {
                    ret = String.Empty;
                }

                return ret;
            }
        }

        public uint ConfigManagerErrorCode
        {
            get
            {
                // A read failure returns 1, the same as a stored code of 1, so callers cannot tell
                // the two apart.
                uint ret = 0x0001;

                try
                {
                    ret = (uint)m_MgmObject["ConfigManagerErrorCode"];
                }
                catch
                {
                    ret = 0x0001;
                }

                return ret;
            }
        }

        public string DeviceID
        {
            get
            {
                string ret = string.Empty;

                try
                {
                    ret = m_MgmObject["DeviceID"].ToString();
                }
                catch
                {
                    ret = String.Empty;
                }

                return ret;
            }
        }

        public string Description
        {
            get
            {
                string ret = string.Empty;

                try
                {
                    ret = m_MgmObject["Description"].ToString();
                }
                catch
                {
                    ret = String.Empty;
                }

                return ret;
            }
        }

        public string Name
        {
            get
            {
                string ret = string.Empty;

                try
                {
                    // Unlike Caption or Status, this getter checks for a missing object
                    // explicitly; both paths give the same empty result.
                    if (m_MgmObject == null)
                        return "";
                    ret = m_MgmObject["Name"].ToString();
                }
                catch
                {
                    ret = String.Empty;
                }

                return ret;
            }
        }

        /// <summary>
        /// Filled by the ManagementObject constructor when the caption contains "(COM", and
        /// otherwise null unless a caller sets it.
        /// </summary>
        public string PortName
        {
            get;
            set;
        }

        public string Status
        {
            get
            {
                string ret = string.Empty;

                try
                {
                    ret = m_MgmObject["Status"].ToString();
                }
                catch
                {
                    ret = String.Empty;
                }

                return ret;
            }
        }

        public string SystemName
        {
            get
            {
                string ret = string.Empty;

                try
                {
                    if (m_MgmObject == null)
                        return "";
                    ret = m_MgmObject["SystemName"].ToString();
                }
                catch
                {
                    ret = String.Empty;
                }

                return ret;
            }
        }



        public CommPortWMI()
        {

        }

        /// <summary>
        /// The object is stored first because Caption, used just below, reads from it.
        /// </summary>
        public CommPortWMI(System.Management.ManagementObject obj)
            : this()
        {
            m_MgmObject = obj;

            // Takes the text from the last "(COM" to the end and strips every parenthesis, so a
            // caption of "Serial Device (COM12)" gives "COM12". Caption re-reads the WMI object on
            // each of its uses here.
            if (this.Caption != null && this.Caption.LastIndexOf("(COM") >= 0)
                PortName = this.Caption.Substring(this.Caption.LastIndexOf("(COM")).Replace("(", String.Empty).Replace(")", String.Empty);
        }
    }

    /// <summary>
    /// The set of entries is fixed at construction, while each entry still reads its own WMI object
    /// live.
    /// </summary>
    public class CommPortWMIList : List<CommPortWMI>
    {
        public CommPortWMIList()
            : base()
        {
            // AddRange copies the returned entries into this list rather than keeping the returned
            // list itself.
            List<CommPortWMI> lst = Utils.GetDataSnapsWMI();
            AddRange(lst);
        }
    }
}

/*
 * Holds one sensor log record as a bindable view model. It is built either by splitting a
 * comma-separated text line or from values that are already decoded. The LogType number decides
 * how the type-specific fields are read: error logs fill ErrorCode and the ErrorData fields,
 * waveform data logs fill a coordinate list, and every other type fills Data1 to Data5. Date and
 * Time are kept as invariant dd/MM/yyyy and HH:mm:ss strings and are parsed back on demand into
 * LogDateTime and its display text. A text line that fails to parse becomes an error log with the
 * bad-data code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using DataSnap.Resources;
using System.Globalization;

namespace DataSnap.ViewModel
{
    public class SensorLog : VMBaseNotify
    {
        const string DATE = "DATE";
        const string TIME = "TIME";
        const string ID = "ID";
        const string ADDR = "ADDR";
        const string NAME = "NAME";

        public const float SCALE_FACTOR = 1.4648436F;

        /// <summary>
        /// Log type codes, read from the third field of a text line. Since 0 is also the default
        /// value of an int, a record whose type was never set counts as an error log.
        /// </summary>
        public const int LogType_ERROR = 0;
        public const int LogType_DATA = 1;
        public const int LogType_WAC = 2;
        public const int LogType_STATUS = 3;
        /// <summary>
        /// 3000 marks a waveform header; any larger value is treated as waveform data, and both
        /// count as waveform logs.
        /// </summary>
        public const int LogType_WAVEFORM = 3000;
        #region Members

        /// <summary>
        /// Raw date and time text; LogDateTime expects these exact layouts and throws on anything
        /// else.
        /// </summary>
        private string _Date;
        private string _Time;

        private int _LogType;

        private UInt32 _SensorId;
        private string _SensorName;
        private string _DataSnapName;

        private string _DataSnapId;

        private string _Address;

        /// <summary>
        /// Generic numeric slots; the named properties ReadTime through AvgCurrent read and write
        /// these same fields.
        /// </summary>
        private Nullable<float> _Data1;
        private Nullable<float> _Data2;
        private Nullable<float> _Data3;
        private Nullable<float> _Data4;
        private Nullable<float> _Data5;
        private UInt32 _LogId;

        /// <summary>
        /// Error fields, filled only when the record is an error log.
        /// </summary>
        private Nullable<float> _ErrorCode;
        private Nullable<float> _ErrorData1;
        private Nullable<float> _ErrorData2;
        private string _ErrorDescription;

        /// <summary>
        /// Stays null unless a waveform data line has been parsed or the property has been
        /// assigned.
        /// </summary>
        public List<WaveFormCoordinate> _WaveFormCoordinates;
        #endregion

        /// <summary>
        /// Changing the date also notifies LogDateTime and LogDateTimeLong, because both are
        /// computed from Date and Time and have no setters of their own.
        /// </summary>
        public string Date
        {
            get { return _Date; }
            set
            {
                // Comparing before assigning keeps bindings from being notified when the same
                // value is written again; most setters below follow this pattern.
                if (Date != value)
                {
                    _Date = value;
                    RaisePropertyChanged("Date");
                    RaisePropertyChanged("LogDateTime");
                    RaisePropertyChanged("LogDateTimeLong");
                }
            }
        }

        public string Time
        {
            get { return _Time; }
            set
            {
                if (Time != value)
                {
                    _Time = value;
                    RaisePropertyChanged("Time");
                    RaisePropertyChanged("LogDateTime");
                    RaisePropertyChanged("LogDateTimeLong");
                }
            }
        }

        /// <summary>
        /// Joins Date and Time with a space and parses the result exactly with the invariant
        /// culture, so both parts must be in dd/MM/yyyy and HH:mm:ss form or a FormatException is
        /// thrown. If either part is null or empty, a fixed fallback DateTime is returned instead.
        /// </summary>
        public DateTime LogDateTime
        {
            get
            {
                if (!string.IsNullOrEmpty(Date) && !string.IsNullOrEmpty(Time))
                {
                    string dateStr = Date + " " + Time;
                    return DateTime.ParseExact(dateStr, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                }
                else
                {
                    return new DateTime(2000, 1,1);
                }
            }
        }

        /// <summary>
        /// Returns empty text, rather than formatting the fallback value, when either part is
        /// missing; otherwise the day and month names follow the current culture.
        /// </summary>
        public string LogDateTimeLong
        {
            get
            {
                if (!string.IsNullOrEmpty(Date) && !string.IsNullOrEmpty(Time))
                {
                    return LogDateTime.ToString("ddd, MMM d, yyyy h:mm:ss tt", System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public int LogType
        {
            get { return _LogType; }
            set
            {
                if (LogType != value)
                {
                    _LogType = value;
                    RaisePropertyChanged("LogType");
                }
            }
        }

        public UInt32 SensorId
        {
            get { return _SensorId; }
            set
            {
                if (SensorId != value)
                {
                    _SensorId = value;
                    RaisePropertyChanged("SensorId");
                }
            }
        }

        public string SensorName
        {
            get { return _SensorName; }
            set
            {
                if (SensorName != value)
                {
                    _SensorName = value;
                    RaisePropertyChanged("SensorName");
                }
            }
        }
        public string DataSnapName
        {
            get { return _DataSnapName; }
            set
            {
                if (DataSnapName != value)
                {
                    _DataSnapName = value;
                    RaisePropertyChanged("DataSnapName");
                }
            }
        }

        public string DataSnapId
        {
            get { return _DataSnapId; }
            set
            {
                if (DataSnapId != value)
                {
                    _DataSnapId = value;
                    RaisePropertyChanged("DataSnapId");
                }
            }
        }

        public string Address
        {
            get { return _Address; }
            set
            {
                if (Address != value)
                {
                    _Address = value;
                    RaisePropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// Takes the first character of Address, so a null or empty Address throws here; the
        /// DateTime-based constructors never set Address.
        /// </summary>
        public char charAddress
        {
            get
            {
                return Address.ToString()[0];
            }
        }

        public Nullable<float> Data1
        {
            get { return _Data1; }
            set
            {
                if (Data1 != value)
                {
                    _Data1 = value;
                    RaisePropertyChanged("Data1");
                }
            }
        }

        public Nullable<float> Data2
        {
            get { return _Data2; }
            set
            {
                if (Data2 != value)
                {
                    _Data2 = value;
                    RaisePropertyChanged("Data2");
                    RaisePropertyChanged("ErrorData1");
                }
            }
        }
        public Nullable<float> Data3
        {
            get { return _Data3; }
            set
            {
                if (Data3 != value)
                {
                    _Data3 = value;
                    RaisePropertyChanged("Data3");
                    RaisePropertyChanged("ErrorData2");
                }
            }
        }
        public Nullable<float> Data4
        {
            get { return _Data4; }
            set
            {
                if (Data4 != value)
                {
                    _Data4 = value;
                    RaisePropertyChanged("Data4");
                }
            }
        }
        public Nullable<float> Data5
        {
            get { return _Data5; }
            set
            {
                if (Data5 != value)
                {
                    _Data5 = value;
                    RaisePropertyChanged("Data5");
                }
            }
        }

        /// <summary>
        /// Alias over the _Data1 field. Writing ReadTime changes Data1 too, but it raises only
        /// ReadTime, and writing Data1 raises only Data1; the four aliases below share fields with
        /// Data2 to Data5 in the same way.
        /// </summary>
        public Nullable<float> ReadTime
        {
            get { return _Data1; }
            set
            {
                if (_Data1 != value)
                {
                    _Data1 = value;
                    RaisePropertyChanged("ReadTime");
                }
            }
        }

        public Nullable<float> Voltage
        {
            get { return _Data2; }
            set
            {
                if (_Data2 != value)
                {
                    _Data2 = value;
                    RaisePropertyChanged("Voltage");
                }
            }
        }

        public Nullable<float> SleepCurrent
        {
            get { return _Data3; }
            set
            {
                if (_Data3 != value)
                {
                    _Data3 = value;
                    RaisePropertyChanged("SleepCurrent");
                }
            }
        }

        public Nullable<float> Temperature
        {
            get { return _Data4; }
            set
            {
                if (_Data4 != value)
                {
                    _Data4 = value;
                    RaisePropertyChanged("Temperature");
                }
            }
        }
        public Nullable<float> AvgCurrent
        {
            get { return _Data5; }
            set
            {
                if (_Data5 != value)
                {
                    _Data5 = value;
                    RaisePropertyChanged("AvgCurrent");
                }
            }
        }

        public UInt32 LogId
        {
            get { return _LogId; }
            set
            {
                if(LogId != value)
                {
                    _LogId = value;
                    RaisePropertyChanged("LogId");
                }
            }
        }

        /// <summary>
        /// True for LogType 0, which is also the value of a newly created instance.
        /// </summary>
        public bool IsErrorLog
        {
            get
            {
                if (LogType == LogType_ERROR)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsStatusLog
        {
            get
            {
                if (LogType == LogType_STATUS)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsDataLog
        {
            get
            {
                if (LogType == LogType_DATA)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public Nullable<float> ErrorCode
        {
            get { return _ErrorCode; }
            set
            {
                // Also notifies ErrorDescription, which is a stored value; this class sets it
                // after ErrorCode through GetErrorDescription.
                if (ErrorCode != value)
                {
                    _ErrorCode = value;
                    RaisePropertyChanged("ErrorCode");
                    RaisePropertyChanged("ErrorDescription");
                }
            }
        }
        public Nullable<float> ErrorData1
        {
            get { return _ErrorData1; }
            set
            {
                if (ErrorData1 != value)
                {
                    _ErrorData1 = value;
                    RaisePropertyChanged("ErrorData1");
                }
            }
        }
        public Nullable<float> ErrorData2
        {
            get { return _ErrorData2; }
            set
            {
                if (ErrorData2 != value)
                {
                    _ErrorData2 = value;
                    RaisePropertyChanged("ErrorData2");
                }
            }
        }

        public string ErrorDescription
        {
            get { return _ErrorDescription; }
            set
            {
                if (ErrorDescription != value)
                {
                    _ErrorDescription = value;
                    RaisePropertyChanged("ErrorDescription");
                }
            }
        }

        /// <summary>
        /// True for the header code and for every value above it.
        /// </summary>
        public bool IsWaveFormLog
        {
            get
            {
                 if(LogType < LogType_WAVEFORM)
                 {
                     return false;
                 }
                 else
                 {
                     return true;
                 }
            }
        }

        public bool IsWaveFormHeader
        {
            get
            {
                if (LogType == LogType_WAVEFORM)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Only codes above the header value. The header itself is read by the text constructor
        /// like an ordinary data line.
        /// </summary>
        public bool IsWaveFormData
        {
            get
            {
               if(LogType >LogType_WAVEFORM)
               {
                   return true;
               } 
               else
               {
                   return false;
               }

            }
        }

        /// <summary>
        /// Assigning a new list raises no change notification.
        /// </summary>
        public List<WaveFormCoordinate> WaveFormCoordinates
        {
            get { return _WaveFormCoordinates; }
            set
            {
                _WaveFormCoordinates = value;
            }
        } 
      
        /// <summary>
        /// Leaves every field at its default, so LogType is 0 and the new record reports itself as
        /// an error log.
        /// </summary>
        public SensorLog()
            : base()
        {

        }

        /// <summary>
        /// Expects at least 11 comma-separated fields: date, time, log type, sensor id and address,
        /// then type-specific fields. Waveform data lines need 16 fields. Any exception, including
        /// a missing field, is handled by the catch block below.
        /// </summary>
        public SensorLog(string data)
            : this()
        {

            // Tracks how far parsing has got; the catch block uses it only to decide whether to
            // replace the date and time.
            int strIndex = 0;
            try
            {
                // Split keeps empty entries, so a blank field stays in its position and is read
                // below as a null value.
                string[] values = data.Split(',');

                strIndex = 1;
                Date = values[0];
                strIndex = 2;
                Time = values[1];
                strIndex = 3;
                // LogType must be set before the branch below, because IsErrorLog and
                // IsWaveFormData read it.
                LogType = System.Convert.ToInt32(values[2]);
                strIndex = 4;
                SensorId = System.Convert.ToUInt32(values[3]);

                strIndex = 5;
                Address = values[4];

                strIndex = 6;

                // Error layout: field 5 holds the error code, fields 6 and 7 the error data, and
                // field 10 the log id; fields 8 and 9 are not read.
                if (IsErrorLog)
                {
                    if (string.IsNullOrEmpty(values[5]))
                    {
                        ErrorCode = null;   
                    }
                        
                    else
                    {
                        // Invariant culture means the decimal separator must be a period whatever
                        // the machine's locale.
                        ErrorCode = System.Convert.ToSingle(values[5], CultureInfo.InvariantCulture);
                    }
                   
                    strIndex = 10;

                    if (string.IsNullOrEmpty(values[6]))
                    {
                        ErrorData1 = null;   
                    }
                    else
                    {
                        ErrorData1 = System.Convert.ToSingle(values[6], CultureInfo.InvariantCulture);
                    }
                    
                    strIndex = 11;
                    if (string.IsNullOrEmpty(values[7]))
                    {
                        ErrorData2 = null;   
                    }
                    else
                    {
                        ErrorData2 = System.Convert.ToSingle(values[7], CultureInfo.InvariantCulture);
                    }
                    
                    strIndex = 12;

                    // An empty log id field means the description is computed from the code and
                    // LogId is 0. When a log id is present, ErrorDescription is not assigned here.
                    if (string.IsNullOrEmpty(values[10])) // Old error log
                    {
                        ErrorDescription = GetErrorDescription(ErrorCode);
                        LogId = 0;
                    }
                    else
                    {
                        LogId = System.Convert.ToUInt32(values[10]);   
                    }

                    strIndex = 13;
                }
                else if(IsWaveFormData)
                {
                    // Waveform data layout: fields 5 to 14 each hold one coordinate, and field 15
                    // holds the log id.
                    List<WaveFormCoordinate> waveFormCoordinates = new List<WaveFormCoordinate>();
                    for (int i = 5; i < 15; i++)
                    {
                        // Each coordinate is tried on its own. An empty, unparsable or missing
                        // field is skipped, so the list can hold fewer than ten entries.
                        try
                        {
                            if(!string.IsNullOrEmpty(values[i]))
                            { waveFormCoordinates.Add(new WaveFormCoordinate(values[i])); }
                        }
                        catch
                        {
                        }
                        
                    }

                    WaveFormCoordinates = waveFormCoordinates;
                    strIndex = 20;
                    // Unlike the coordinates, a missing field 15 throws and sends the whole line
                    // to the catch block.
                    if(string.IsNullOrEmpty(values[15]))
                    { 
                        LogId =0;
                    }
                    else
                    {
                        LogId = System.Convert.ToUInt32(values[15], CultureInfo.InvariantCulture);
                    }
                    strIndex = 21;
                }
                else
                {
                    // All other types, including status, WAC and waveform header lines, use fields
                    // 5 to 9 as Data1 to Data5 and field 10 as the log id. For example, fields 5
                    // to 10 of "12.5", "", "3", "", "", "7" give Data1 12.5, Data3 3, the other
                    // three null, and LogId 7.
                    if(string.IsNullOrEmpty(values[5]))
                    {
                        Data1 = null;
                    }
                    else
                    {
                        Data1 = System.Convert.ToSingle(values[5], CultureInfo.InvariantCulture);
                    }

                        strIndex = 30;
                    if(string.IsNullOrEmpty(values[6]))
                    { 
                        Data2 =null;
                    }
                    else
                    {
                        Data2 = System.Convert.ToSingle(values[6], CultureInfo.InvariantCulture);
                    }
                    
                    strIndex = 31;
                    if(string.IsNullOrEmpty(values[7]))
                    {
                        Data3 =null;
                    }
                    else
                    {
                        Data3 = System.Convert.ToSingle(values[7], CultureInfo.InvariantCulture);
                    }
                    
                    strIndex = 32;
                    if(string.IsNullOrEmpty(values[8]))
                    {
                        Data4 =null;
                    }
                    else
                    {
                        Data4 = System.Convert.ToSingle(values[8], CultureInfo.InvariantCulture);
                    }

                    
                    strIndex = 33;

                    if(string.IsNullOrEmpty(values[9]))
                    {
                        Data5 = null;
                    }
                    else
                    {
                        Data5 = System.Convert.ToSingle(values[9], CultureInfo.InvariantCulture);
                    }

                     strIndex = 34;
                    // An empty field 10 gives LogId 0, but the field must still exist or indexing
                    // throws.
                    if (string.IsNullOrEmpty(values[10])) // Old log
                    {
                        LogId = 0;
                    }
                    else
                    {
                        LogId = System.Convert.ToUInt32(values[10], CultureInfo.InvariantCulture);   
                    }
                     strIndex = 35;
                }

            }
            catch (Exception)
            {
                // Turns the record into an error log. LogType must be set first so that
                // GetErrorDescription below returns text instead of an empty string.
                LogType = LogType_ERROR;
                // strIndex below 4 means the failure happened no later than reading the log type,
                // for example a null line or a non-numeric third field, so the date and time are
                // replaced. From the sensor id onward, the date and time already read are kept.
                if (strIndex < 4)
                {
                    Time = "00:00:00";
                    Date = "01/01/2000";
                    
                }

                Address = "0";
                SensorId = 0;
                // Data1 mirrors ErrorCode, matching the other constructors, where an error log's
                // code is taken from data1.
                Data1 = 0.3F;
                Data2 = null;
                Data3 = null;
                Data4 = null;
                Data5 = null;

                LogId = 0;
                // 0.3 is the code that GetErrorDescription maps to the bad-data text.
                ErrorCode = 0.3F;
                ErrorData1 = null;
                ErrorData2 = null;
                ErrorDescription = GetErrorDescription(ErrorCode);
                LogId = 0;
            }

        }

        /// <summary>
        /// This constructor is used for deserializing the data that is  sent
        /// from the data snaps
        /// </summary>
        public SensorLog(DateTime time, int logtype, UInt32 sensorid, UInt32 logid, Nullable<float> data1, Nullable<float> data2
                , Nullable<float> data3, Nullable<float> data4, Nullable<float> data5)
            : this()
        {
            // Splits the timestamp into the same invariant strings that LogDateTime parses back,
            // so fractions of a second are dropped.
            Time = time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            Date = time.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

            LogType = logtype;
            SensorId = sensorid;
            LogId = logid;

            Data1 = data1;
            Data2 = data2;
            Data3 = data3;
            Data4 = data4;
            Data5 = data5;

            // LogType is assigned above, so this check sees the new type. The error code is the
            // first data value, which also stays in Data1.
            if(IsErrorLog)
            {
                ErrorCode = data1;
                ErrorDescription = GetErrorDescription(ErrorCode);
            }
        }

        /// <summary>
        /// Works like the previous constructor, but also sets the snap name, snap id and sensor
        /// name. Address is left unset here too.
        /// </summary>
        public SensorLog(string snapname, string snapid, int logtype, DateTime time, UInt32 sensorid, string sensorname, UInt32 logid, Nullable<float> data1, Nullable<float> data2
               , Nullable<float> data3, Nullable<float> data4, Nullable<float> data5)
            : this()
        {

            DataSnapName = snapname;
            DataSnapId = snapid;
            Time = time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            Date = time.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            LogType = logtype;
            SensorId = sensorid;
            SensorName = sensorname;
            LogId = logid;

            Data1 = data1;
            Data2 = data2;
            Data3 = data3;
            Data4 = data4;
            Data5 = data5;

            if (IsErrorLog)
            {
                ErrorCode = data1;
                ErrorDescription = GetErrorDescription(ErrorCode);
            }
        }

        /// <summary>
        /// Returns empty text for non-error logs, and the unknown-error text for a null or
        /// unmatched code. Matching uses exact float equality: a code parsed from "1.1" equals 1.1F
        /// because both round to the same single value, while 1.15 falls through to unknown.
        /// </summary>
        string GetErrorDescription(Nullable<float> errCode)
        {
            string errDesc = string.Empty;
            if(IsErrorLog)
            {
                if (errCode != null)
                {

                    // Each branch reads a localized string from the resources class, so the text
                    // follows the resource culture in use.
                    if (errCode == 0.1F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogRTCFail;
                    }
                    else if (errCode == 0.2F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogShortCircuit;
                    }
                    else if (errCode == 0.3F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogBadData;
                    }
                    else if (errCode == 1)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogNoResponse;
                    }
                    else if (errCode == 1.1F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogParityError;
                    }
                    else if (errCode == 1.2F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogBadSensorIdx;
                    }
                    else if (errCode == 1.3F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogBadResponse;
                    }
                    else if (errCode == 1.4F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogNoData;
                    }
                    else if (errCode == 2)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogTimeChanging;
                    }
                    else if (errCode == 2.1F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogTimeChanged;
                    }
                    else if (errCode == 2.2F)
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogPowerRestored;
                    }
                    else
                    {
                        errDesc = DataSnap.Resources.Resources.ErrLogUnknownError;
                    }
                }
                else
                {
                    errDesc = DataSnap.Resources.Resources.ErrLogUnknownError;
                }
            }

            return errDesc;
        }
    }
}

/*
 * Holds one sensor log record, either parsed from a comma-separated line or built from typed
 * values. The parsing constructor expects eleven fields in order: date, time, log type, sensor id,
 * address, five optional readings and a log id. A parse failure is caught rather than thrown, and
 * the record is rewritten as an error log, so callers always get an object. IsErrorLog, IsDataLog,
 * IsStatusLog and NumData let callers classify a record and know how many reading slots it fills.
 */
using System;
using System.Data.SqlServerCe;
using System.Globalization;

namespace DataSnap.ViewModel
{
    public class RawSensorLog
    {
        /// <summary>
        /// Values of LogType. The parsing constructor forces LogType_ERROR on any failure, and the
        /// three Is...Log properties test against these.
        /// </summary>
        public const int LogType_ERROR = 0;
        public const int LogType_DATA = 1;
        public const int LogType_WAC = 2;
        public const int LogType_STATUS = 3;

        /// <summary>
        /// Kept as the text from the log line, not parsed. The DateTime constructor writes them as
        /// dd/MM/yyyy and HH:mm:ss with the invariant culture.
        /// </summary>
        public string Date;
        public string Time;
        public int LogType;
        public UInt32 SensorId;
        public string Address;
        /// <summary>
        /// Null when the matching field is empty. Readings are parsed with the invariant culture,
        /// so a decimal point is expected, e.g. "12.5".
        /// </summary>
        public float? Data1;
        public float? Data2;
        public float? Data3;
        public float? Data4;
        public float? Data5;
        public UInt32 LogId;

        public bool IsErrorLog
        {
            get
            {
                if( LogType == LogType_ERROR )
                    return true;

                return false;
            }
        }

        public bool IsStatusLog
        {
            get
            {
                if (LogType == LogType_STATUS)
                    return true;

                return false;
            }
        }

        public bool IsDataLog
        {
            get
            {
                if (LogType == LogType_DATA)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Returns the position of the highest non-null reading, not the count of non-null ones.
        /// With Data1 and Data2 null, Data3 = 2.5 and Data4 and Data5 null, it returns 3.
        /// </summary>
        public int NumData
        {
            get
            {
                if( Data5 != default(float?) )
                {
                    return 5;
                }
                else if (Data4 != default(float?))
                {
                    return 4;
                }
                else if (Data3 != default(float?))
                {
                    return 3;
                }
                else if (Data2 != default(float?))
                {
                    return 2;
                }
                else if (Data1 != default(float?))
                {
                    return 1;
                }
                else
                    return 0;
            }
        }

        public RawSensorLog()
        {
        }

        public RawSensorLog( string data)
        {
            // Records how far parsing got, so the catch block can tell whether Date and Time were
            // read before the failure. A null line throws at Split and reaches the catch with 0. A
            // line with only ten fields fails at index 10 with 34, so it keeps its parsed Date and
            // Time but has every other field reset.
            int iFailPoint = 0;

            try
            {
                string[] dataFields = data.Split(',');

                iFailPoint = 1;
                Date = dataFields[0];
                iFailPoint = 2;
                Time = dataFields[1];
                iFailPoint = 3;
                LogType = Convert.ToInt32(dataFields[2]);
                iFailPoint = 4;
                SensorId = Convert.ToUInt32(dataFields[3]);
                iFailPoint = 5;
                Address = dataFields[4];

                iFailPoint = 6;
                if (string.IsNullOrEmpty(dataFields[5]))
                    Data1 = null;
                else
                    Data1 = Convert.ToSingle(dataFields[5], System.Globalization.CultureInfo.InvariantCulture);

                iFailPoint = 30;
                if (string.IsNullOrEmpty(dataFields[6]))
                    Data2 = null;
                else
                    Data2 = Convert.ToSingle(dataFields[6], System.Globalization.CultureInfo.InvariantCulture);

                iFailPoint = 31;
                if (string.IsNullOrEmpty(dataFields[7]))
                    Data3 = null;
                else
                    Data3 = Convert.ToSingle(dataFields[7], System.Globalization.CultureInfo.InvariantCulture);

                iFailPoint = 32;
                if (string.IsNullOrEmpty(dataFields[8]))
                    Data4 = null;
                else
                    Data4 = Convert.ToSingle(dataFields[8], System.Globalization.CultureInfo.InvariantCulture);

                iFailPoint = 33;
                if (string.IsNullOrEmpty(dataFields[9]))
                    Data5 = null;
                else
                    Data5 = Convert.ToSingle(dataFields[9], System.Globalization.CultureInfo.InvariantCulture);

                iFailPoint = 34;
                // An empty last field gives LogId 0. A missing field throws and goes to the catch.
                if (string.IsNullOrEmpty(dataFields[10]))
                    LogId = 0;
                else
                    LogId = Convert.ToUInt32(dataFields[10], CultureInfo.InvariantCulture);

                iFailPoint = 35;
            }
            catch (Exception)
            {
                // LogType is overwritten even when it parsed, so a bad reading or id turns a data
                // or status line into an error log.
                LogType = LogType_ERROR;

                // Below 4, the failure hit the split, Date, Time or LogType. From 4 on, Date and
                // Time were read and are kept.
                if( iFailPoint < 4 )
                {
                    //date and time are bad, so use a placeholder date and time.
                    Time = "00:00:00";
                    Date = "01/01/2000";
                }

                Address = "0";
                SensorId = 0;
                // Leaves exactly one reading, so NumData reports 1 for every line that failed to
                // parse.
                Data1 = 0.3f;
                Data2 = null;
                Data3 = null;
                Data4 = null;
                Data5 = null;
                LogId = 0;
            }
        }

        /// <summary>
        /// Address is not set here and stays null.
        /// </summary>
        public RawSensorLog(DateTime time, int logtype, uint sensorid, uint logid, float? data1, float? data2, float? data3, float? data4, float? data5 )
        {
            this.Time = time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            this.Date = time.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            this.LogType = logtype;
            this.SensorId = sensorid;
            this.LogId = logid;
            this.Data1 = data1;
            this.Data2 = data2;
            this.Data3 = data3;
            this.Data4 = data4;
            this.Data5 = data5;
        }

    }
}

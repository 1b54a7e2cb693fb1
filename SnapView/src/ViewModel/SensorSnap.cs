/*
 * Holds one row of snap data: a snap paired with one sensor and, optionally, one of its five
 * readings, plus a log type byte that IsStatus checks for configuration entries. The constructors
 * fill different subsets of the properties. Some take raw ids and names. Some copy the sensor's id
 * and name from a SensorCfg, plus the matching reading description. One takes the five reading
 * values as strings. UID joins the snap, sensor and reading ids with underscores, and
 * ParseUID_ReadingID reads the reading id back out of such a string.
 */
using System;
using System.Windows;
using DataSnap.ViewModel;
using DataSnap.ViewModel.Objects;

namespace SnapView.ViewModel
{
    public class SensorSnap
    {
        // fields
        public string SnapId { get; set; }
        public string SnapName { get; set; }
        public UInt32 SensorId { get; set; }
        public string SensorName { get; set; }
        public string SensorSerialNumber { get; set; }
        public Int32 ReadingId { get; set; }
        public string ReadingName { get; set; }
        public string Reading1 { get; set; }
        public string Reading2 { get; set; }
        public string Reading3 { get; set; }
        public string Reading4 { get; set; }
        public string Reading5 { get; set; }
        public byte LogType { get; set; }

        public string UID
        {
            get
            {
                // Example: snap "A", sensor 7, reading 3 gives "A_7_3"; a sensor-level row with
                // ReadingId 0 gives "A_7_0".
                return string.Format("{0}_{1}_{2}", SnapId, SensorId, ReadingId);
            }
        }

        /// <summary>
        /// Returns the reading id carried by a UID, or 0 for null, empty, non-numeric or
        /// out-of-range input, so 0 consistently means no reading, the same rule IsReading uses.
        /// </summary>
        public static int ParseUID_ReadingID(string uid)
        {
            if (uid == null) return 0;
            if (uid.Length<1) return 0;
            int id = 0;
            try
            {
                string[] parsed = uid.Split('_');
                // Taking the last segment keeps underscores inside SnapId from shifting the
                // result; "A_7_3" gives 3, while "A_7_x" makes Convert throw and the catch returns
                // 0.
                id = Convert.ToInt32(parsed[parsed.Length - 1]);
                // Only 0 to 5 are valid reading ids; "A_7_9" collapses to 0.
                if (id > 5 || id < 0) id = 0;
            }
            catch
            {
                return 0;
            }
            return id;
        }

        public bool IsStatus
        {
            get
            {
                if (LogType == (byte)DataSnapEnums.LogType.SensorConfigurationEntry)
                    return true;

                return false;
            }
        }

        public bool IsReading
        {
            get
            {
                // Reading ids run from 1 to 5, and 0, the int default when no reading id is
                // passed, marks a row for the sensor as a whole.
                if (ReadingId > 0) return true;
                return false;
            }
        }

        // methods
        public SensorSnap()
        {
            LogType = (byte)DataSnapEnums.LogType.SensorData;
        }

        public SensorSnap(string snapid, string snapname, UInt32 sensorid)
        {
            SnapId = snapid;
            SnapName = snapname;
            SensorId = sensorid;
            LogType = (byte)DataSnapEnums.LogType.SensorData; // default
        }

        public SensorSnap(string snapid, string snapname, UInt32 sensorid, byte logtype) // status
        {
            SnapId = snapid;
            SnapName = snapname;
            SensorId = sensorid;
            LogType = logtype;
        }

        public SensorSnap(string snapid, string snapname, SensorCfg sensor)
        {
            SnapId = snapid;
            SnapName = snapname;
            SensorId = sensor.Id;
            SensorName = sensor.Name;
            LogType = (byte)DataSnapEnums.LogType.SensorData;
        }

        public SensorSnap(string snapid, string snapname, SensorCfg sensor, int readingid)
        {
            SnapId = snapid;
            SnapName = snapname;
            SensorId = sensor.Id;
            SensorName = sensor.Name;

            ReadingId = readingid;
            // Only ids 1 to 5 pick a description; any other id is still stored, but ReadingName
            // stays null.
            if (readingid == 1)
                ReadingName = sensor.Reading1Description;
            else if (readingid == 2)
                ReadingName = sensor.Reading2Description;
            else if (readingid == 3)
                ReadingName = sensor.Reading3Description;
            else if (readingid == 4)
                ReadingName = sensor.Reading4Description;
            else if (readingid == 5)
                ReadingName = sensor.Reading5Description;
        }

        public SensorSnap(string snapid, string snapname, UInt32 sensorid, string sensorname,string readingname, int readingid)
        {
            SnapId = snapid;
            SnapName = snapname;
            SensorId = sensorid;
            SensorName = sensorname;
            ReadingId = readingid;
            ReadingName = readingname;
        }

        public SensorSnap(string snapid, string snapname, UInt32 sensorid, string sensorname, string sensorsn)
        {
            SnapId = snapid;
            SnapName = snapname;
            SensorId = sensorid;
            SensorName = sensorname;
            SensorSerialNumber = sensorsn;
        }


        public SensorSnap(string snapid, string snapname, UInt32 sensorid, string sensorname, string sensorsn,
            string r1, string r2, string r3, string r4, string r5)
        {
            SnapId = snapid;
            SnapName = snapname;
            SensorId = sensorid;
            SensorName = sensorname;
            SensorSerialNumber = sensorsn;

            // These are the reading values as text; ReadingId stays 0 here, so IsReading reports
            // false for this row.
            Reading1 = r1;
            Reading2 = r2;
            Reading3 = r3;
            Reading4 = r4;
            Reading5 = r5; 
        }
    }
}

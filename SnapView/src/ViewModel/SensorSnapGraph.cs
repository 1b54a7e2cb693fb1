/*
 * Defines what a chart is fed. A series bundles a sensor log list, its brush, its UID and the snap
 * it came from. Each data point holds a name split at '|' into a sub-name and sub-reading name, a
 * nullable float value, a date and a brush.
 */
using System;
using System.Windows.Media;
using DataSnap.ViewModel;

namespace SnapView.ViewModel
{
    public class SeriesDefinition
    {
        public SensorLogList Logs { get; set; }
        public Brush Color { get; set; }
        public string UID { get; set; }
        public SensorSnap Snap { get; set; }

        public SeriesDefinition()
        {
        }



    }

    public class DataPointDefinition
    {
        // fields
        public string Name { get; set; }
        public string SubName { get; set; }
        public string SubReadingName { get; set; }
        public float? Value { get; set; }
        public DateTime Date { get; set; }
        public Brush Color { get; set; }

        /// <summary>
        /// The "t" specifier prints only the first letter of the AM/PM designator.
        /// </summary>
        public string sDate { get { return Date.ToString("ddd d MMM yyyy h:mm t"); } }

        // methods
        public DataPointDefinition()
        {
        }

        public DataPointDefinition(string name, object value, object dt, Brush color)
        {
            Name = name;

            int i = Name.IndexOf('|');
            // The check is i > 0, so a name with no '|' or one starting with '|' is kept whole as
            // SubName; "Temp|Max" gives SubName "Temp" and SubReadingName "Max".
            if (i > 0)
            {
                SubName = Name.Substring(0, i);
                SubReadingName = Name.Substring(i+1, Name.Length - i - 1);
            }
            else
            {
                SubName = Name;
            }

            // A null value stays null so a missing point can be told apart from zero; anything
            // Convert.ToSingle cannot convert throws.
            if (value == null)
            {
                Value = null;
            }
            else
            {
                Value = Convert.ToSingle(value);
            }

            // A null date falls back to a fixed default date set in code instead of throwing.
            if (dt == null)
            {
                Date = new DateTime(2000, 1, 1);
            }
            else
            {
                Date = Convert.ToDateTime(dt);
            }

            Color = color;
        }
    }
}

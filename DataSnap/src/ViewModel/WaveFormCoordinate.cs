/*
 * One waveform point, a time and a voltage, set directly or parsed from an eight-character hex
 * string.
 */
namespace DataSnap.ViewModel
{
    public class WaveFormCoordinate
    {
        public int Time { get; set; }
        public float Voltage { get; set; }
        public WaveFormCoordinate()
        {

        }

        /// <summary>
        /// Reads two four-digit hex fields. For example, "000A0100" gives Time 10*5 = 50 and
        /// Voltage 256*SCALE_FACTOR. Input shorter than eight characters throws from Substring, and
        /// non-hex digits throw FormatException.
        /// </summary>
        public WaveFormCoordinate(string value)
            : this()
        {
            var time = string.Format("0x{0}", value.Substring(0, 4));
            var voltage = string.Format("0x{0}", value.Substring(4, 4));
            var t = System.Convert.ToInt32(time, 16);
            var v = System.Convert.ToInt32(voltage, 16);
            Time = t * 5;
            Voltage = v * SensorLog.SCALE_FACTOR;

        }

        public WaveFormCoordinate(int time,float voltage):this()
        {
            Time = time;
            Voltage = voltage;
        }
    }
}

namespace DataSnap.ViewModel
{
    /// <summary>
    /// Enumerations shared with the program. The LogType values match the log type numbers in
    /// SensorLog: 1 is a sensor reading and 3 a status entry.
    /// </summary>
    public static class DataSnapEnums
    {
        public enum LogType
        {
            SensorData = 1,
            SensorConfigurationEntry = 3
        }
    }
}

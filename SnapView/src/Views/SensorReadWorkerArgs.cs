using System.Collections.Generic;
using DataSnap.ViewModel.Objects;
using log4net;
using SnapView.Views;


namespace SnapView.Views
{
    /// <summary>
    /// Only Operation values 0 and 1 are recognised; any other value makes IsAllSensors and
    /// IsSelectedSensors both false.
    /// </summary>
    public class ReadWorkerArgs
    {
        /// <summary>
        /// Defaults to reading all sensors, with Sensors left null.
        /// </summary>
        public ReadWorkerArgs()
        {
            Operation = 0;
            IsCanceled = false;
        }

        /// <summary>
        /// Chains to the default constructor first so IsCanceled is reset, then switches Operation
        /// to 1. The list reference is stored as given, and an empty list still counts as a
        /// selected read.
        /// </summary>
        public ReadWorkerArgs(List<SensorCfg> sensors)
            : this()
        {
            Operation = 1;
            Sensors = sensors;
        }

        // Flag indicating reading status.
        public bool Status { get; set; }

        // Error message if reading status was not succesful.
        public string ErrMsg { get; set; }

        // Operation requested: read one or multiple sensors.
        public int Operation { get; set; }

        // List of sensors to be read. Only if operation is for the selected sensors.
        public List<SensorCfg> Sensors { get; set; }

        // Return true if operation is reading all sensors.
        public bool IsAllSensors { get { return (Operation == 0); } }

        // Return true if operation is reading only the selected sensors.
        public bool IsSelectedSensors { get { return (Operation == 1); } }

        // Flag indicating that the operation was cancelled.
        public bool IsCanceled { get; set; }

        // Return true if no error message is set.
        public bool IsSuccess { get { return ( (ErrMsg == null) || (ErrMsg.Length <= 0) ); } }     
    }



    /// <summary>
    /// IsSuccess depends only on ErrMsg, so an empty message counts as success whatever Status
    /// holds.
    /// </summary>
    public class ReadStatusWorkerArgs
    {
        public ReadStatusWorkerArgs()
        {
            Operation = 0;
            IsCanceled = false;
        }

        /// <summary>
        /// Operation becomes 1 only after this() has set it to 0.
        /// </summary>
        public ReadStatusWorkerArgs(List<string> portnames)
            : this()
        {
            Operation = 1;
            PortNames = portnames;
        }

        // Flag indicating reading status.
        public bool Status { get; set; }

        // Error message if reading status was not succesful.
        public string ErrMsg { get; set; }

        // Operation requested: read one or multiple sensors.
        public int Operation { get; set; }

        // List of port names to be read. Only if operation is for the selected sensors.
        public List<string> PortNames { get; set; }

        // Return true if operation is reading all sensors.
        public bool IsAllSensors { get { return (Operation == 0); } }

        // Return true if operation is reading only the selected sensors.
        public bool IsSelectedSensors { get { return (Operation == 1); } }

        // Flag indicating that the operation was cancelled.
        public bool IsCanceled { get; set; }

        // Return true if no error message is set.
        public bool IsSuccess { get { return ((ErrMsg == null) || (ErrMsg.Length <= 0)); } }
    }
}

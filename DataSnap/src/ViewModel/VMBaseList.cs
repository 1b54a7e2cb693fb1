using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;


namespace DataSnap.ViewModel
{
    /// <summary>
    /// Base class for all ViewModel collection objects. 
    /// This class publically exposes PropertyChanged event for two purposes.  1.  Data Model can subscribe this event to track any changes in the collection.
    /// 2.  This event will be observed by ListView or any other bindable class to sync up the view with ViewModel
    /// </summary>
    public abstract class VMBaseList<IDalvanixObject> : ObservableCollection<IDalvanixObject>, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        /// <summary>
        /// This event is declared separately from the one ObservableCollection raises for its own
        /// Count and indexer changes; OnPropertyChanged passes those on to it, so it fires for
        /// them as well as through RaisePropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        /// <summary>
        /// Method to raise the public event
        /// </summary>
        public void RaisePropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Holds the IDs of entries marked for deletion. The setter replaces the whole list, so
        /// anyone holding the old list stops seeing changes.
        /// </summary>
        private List<int> _IDsToBeDeleted = new List<int>();
        public List<int> IDsToBeDeleted 
        { 
            get { return _IDsToBeDeleted; }
            set { _IDsToBeDeleted = value; }
        }

        /// <summary>
        /// ushort.MaxValue (65535) serves as the default ID value, standing for an entry that has
        /// no ID yet.
        /// </summary>
        protected static ushort DEFAULT_ID_VALUE = ushort.MaxValue;
        #endregion

        #region Constructor
        /// <summary>
        /// Protected default constructor
        /// </summary>
        protected VMBaseList()
        {

        }
        #endregion
    }
}

namespace DataSnap.ViewModel
{
    /// <summary>
    /// Wrapper for a status command.  Returned from status data logger command
    /// </summary>
    public class StatusCommand : VMBaseNotify
    {
        #region Constants

        private const string DATE = "DATE";
        private const string TIME = "TIME";

        private const string SUPPLY_VOLTAGE = "SUPPLY_VOLTAGE";
        private const string BATTERY_VOLTAGE = "BATTERY_VOLTAGE";

        private const string OUTPUT_CURRENT = "OUTPUT_CURRENT";
        private const string BOX_TEMP = "BOX_TEMP";
        private const string SDI12_POWER = "SDI12_POWER";
        private const string SHORT_CIRCUIT = "SHORT_CIRCUIT";
        private const string FIRSTLOGID = "FIRSTLOGID";
        private const string LASTLOGID = "LASTLOGID";
        private const string MEMORY_USED = "MEM_USED";
        #endregion

        #region Member Vars
        private string _Date;
        private string _Time;

        private float _SupplyVoltage;
        private float _BatteryVoltage;

        private float _OutputCurrent;
        private string _BoxTemp;
        private bool _SDI12Power;
        private bool _ShortCircuit;
        private ulong _FirstLogId;
        private ulong _LastLogId;
        private int _MemoryUsed;
        private bool _GotData;
        #endregion

        #region Properties
        public string PortName;

        /// <summary>
        /// Setting Date or Time also raises dtStatus, because that value is built from both
        /// strings.
        /// </summary>
        public string Date { get { return _Date; } set { if (Date != value) { _Date = value; RaisePropertyChanged("Date"); RaisePropertyChanged("dtStatus"); } } }
        public string Time { get { return _Time; } set { if (Time != value) { _Time = value; RaisePropertyChanged("Time"); RaisePropertyChanged("dtStatus"); } } }
        public DateTime dtStatus
        {
            get 
            {
                string dt = this.Date + " " + this.Time;
                // The logger's date is month-first whatever the PC's regional settings are, so it
                // is parsed with the invariant culture: "01/15/13 14:46" gives 15 January 2013
                // 14:46. Throws FormatException if Date or Time is null or does not form a valid
                // date.
                return DateTime.Parse(dt, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Both voltage setters also raise InputVoltageName and InputVoltageValue, since those two
        /// read SupplyVoltage and BatteryVoltage.
        /// </summary>
        public float SupplyVoltage { get { return _SupplyVoltage; } set { if (SupplyVoltage != value) { _SupplyVoltage = value; RaisePropertyChanged("SupplyVoltage"); RaisePropertyChanged("InputVoltageName"); RaisePropertyChanged("InputVoltageValue"); } } }
        public float BatteryVoltage { get { return _BatteryVoltage; } set { if (BatteryVoltage != value) { _BatteryVoltage = value; RaisePropertyChanged("BatteryVoltage"); RaisePropertyChanged("InputVoltageName"); RaisePropertyChanged("InputVoltageValue");} } }

        public float OutputCurrent { get { return _OutputCurrent; } set { if (OutputCurrent != value) { _OutputCurrent = value; RaisePropertyChanged("OutputCurrent"); } } }
        public string BoxTemp { get { return _BoxTemp; } set { if (string.Compare(BoxTemp, value) != 0) { _BoxTemp = value; RaisePropertyChanged("BoxTemp"); } } }
        public bool SDI12Power { get { return _SDI12Power; } set { if (SDI12Power != value) { _SDI12Power = value; RaisePropertyChanged("SDI12Power"); } } }
        public bool ShortCircuit { get { return _ShortCircuit; } set { if (ShortCircuit != value) { _ShortCircuit = value; RaisePropertyChanged("ShortCircuit"); } } }

        public ulong FirstLogId { get { return _FirstLogId; } set { if (FirstLogId != value) { _FirstLogId = value; RaisePropertyChanged("FirstLogId"); } } }
        public ulong LastLogId { get { return _LastLogId; } set { if (LastLogId != value) { _LastLogId = value; RaisePropertyChanged("LastLogId"); } } }
        public int MemoryUsed { get { return _MemoryUsed; } set { if (MemoryUsed != value) { _MemoryUsed = value; RaisePropertyChanged("MemoryUsed"); } } }

        public bool GotData { get { return _GotData; } set { if (_GotData != value) { _GotData = value; RaisePropertyChanged("GotData"); } } }

        /// <summary>
        /// A negative SupplyVoltage means the reply had no supply reading (the parser stores -1),
        /// so the battery reading is shown instead.
        /// </summary>
        public string InputVoltageName
        {
            get
            {
                if (SupplyVoltage >= 0)
                    return "Supply Voltage";
                else
                    return "Battery Voltage";
            }
        }
        public string InputVoltageValue
        {
            get
            {
                // For example, SupplyVoltage 12.8 shows "12.8 V". If it is -1 and BatteryVoltage
                // is 6.4, the text is "6.4 V".
                if (SupplyVoltage >= 0)
                    return SupplyVoltage.ToString("F1") + " V";
                else
                    return BatteryVoltage.ToString("F1") + " V";
            }
        }

        /// <summary>
        /// The checks run in priority order: power off, then short, then an unknown current (-1
        /// stands for no reading, shown as plain "ON"), then the current. OutputCurrent is in
        /// milliamps, so the sample reply's 24.0 shows "24 mA".
        /// </summary>
        public string SDI12OutputStatus
        {
            get
            {
                if (!_SDI12Power)
                    return "OFF";

                if (_ShortCircuit)
                    return "SHORT!";

                if (_OutputCurrent < 0)
                    return "ON";

                float mA = _OutputCurrent;
                return mA.ToString("F0") + " mA";
            }
        }
        #endregion

        #region Constructors
        public StatusCommand()
            : base()
        {
            _GotData = false;
        }
        /// <summary>
        /// ul: PORT=CON1:0;DATE=01/15/13:DAY=FRI;TIME=14:46;SUPPLY_VOLTAGE=12.8;BATTERY_VOLTAGE=6.4;OUTPUT_CURRENT=24.0;BOX_TEMP=25.0:C77.0:F;SDI12_POWER=ON;DEBUG_MODE=ON;RACK_ALARM=YES:V>4.0;SHORT_CIRCUIT=NO;FIRSTLOGID=12;LASTLOGID=111;LOGCNT_000=35;LOGINV_000=35;MEM_USED=153
        /// </summary>
        /// <param name="data"></param>
        public StatusCommand(string data)
            : this()
        {
            // Each known label that is present sets its property and marks GotData. Missing
            // numeric labels are stored as -1 and a missing BOX_TEMP as empty, which the display
            // getters read as "no reading". Missing DATE, TIME, flags and log IDs keep their
            // defaults.
            Dictionary<string, string> dict = ParseLabelDataPairs(data);

            if (dict.ContainsKey(DATE))
            {
                Date = dict[DATE];
                GotData = true;
            }
            if (dict.ContainsKey(TIME))
            {
                Time = dict[TIME];
                GotData = true;
            }
            if (dict.ContainsKey(SUPPLY_VOLTAGE))
            {
                // Invariant culture makes "12.8" parse with a dot as the decimal point whatever
                // the PC's regional settings are. A value that is not a number throws
                // FormatException and stops the constructor.
                SupplyVoltage = Convert.ToSingle(dict[SUPPLY_VOLTAGE], System.Globalization.CultureInfo.InvariantCulture);
                GotData = true;
            }
            else
            {
                SupplyVoltage = -1;
            }
            if (dict.ContainsKey(BATTERY_VOLTAGE))
            {
                BatteryVoltage = Convert.ToSingle(dict[BATTERY_VOLTAGE], System.Globalization.CultureInfo.InvariantCulture);
                GotData = true;
            }
            else
            {
                BatteryVoltage = -1;
            }
            if (dict.ContainsKey(OUTPUT_CURRENT))
            {
                OutputCurrent = Convert.ToSingle(dict[OUTPUT_CURRENT], System.Globalization.CultureInfo.InvariantCulture);
                GotData = true;
            }
            else
            {
                OutputCurrent = -1;
            }
            if (dict.ContainsKey(BOX_TEMP))
            {
                BoxTemp = dict[BOX_TEMP];
                GotData = true;
            }
            else
                BoxTemp = "";

            if (dict.ContainsKey(SDI12_POWER))
            {
                SDI12Power = IsOn(dict[SDI12_POWER]);
                GotData = true;
            }
            if (dict.ContainsKey(SHORT_CIRCUIT))
            {
                ShortCircuit = IsYes(dict[SHORT_CIRCUIT]);
                GotData = true;
            }
            if (dict.ContainsKey(FIRSTLOGID))
            {
                // These use the current culture with no fallback. A non-numeric or negative value
                // throws, and LastLogId is not checked against FirstLogId.
                FirstLogId = Convert.ToUInt64(dict[FIRSTLOGID]);
                GotData = true;
            }
            if (dict.ContainsKey(LASTLOGID))
            {
                LastLogId = Convert.ToUInt64(dict[LASTLOGID]);
                GotData = true;
            }
            if (dict.ContainsKey(MEMORY_USED))
            {
                MemoryUsed = Convert.ToInt32(dict[MEMORY_USED]);
                GotData = true;
            }
        }
        #endregion
    }
}

/*
 * Holds a controller's system configuration as bindable properties, filled from the controller's
 * CONFIG text reply, from the syscfg database table, or both. The text last read or sent is kept
 * in OriginalMessage as a baseline. IsModified reparses that baseline into a temporary instance
 * and compares it, and CancelChanges reparses it to restore the properties. SaveToController sends
 * a command carrying only the fields that differ from the baseline, stores the edited text as the
 * new baseline and, when the controller replies, writes the properties to the database. Setters
 * raise change notifications, most of them including IsModified, so a bound view re-evaluates the
 * comparison on each edit.
 */
using System;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Reflection;

using Dalvanix.WASUP;
using GalaSoft.MvvmLight;
using log4net;

namespace DataSnap.ViewModel
{
    public class SystemCfg : VMBaseNotify
    {
        /// <summary>
        /// Labels of the controller's LABEL=value pairs. The same strings are used as lookup keys
        /// after parsing and as search text when SaveToController edits the stored message.
        /// </summary>
        const string DATE = "DATE";
        const string TIME = "TIME";
        const string NAME = "NAME";
        const string INTERVAL = "INTERVAL";
        const string STARTUP = "STARTUP";
        const string IDLE_POWER = "IDLE_POWER";
        const string ECHO = "ECHO";
        const string RETRY = "RETRY";
        const string ID = "ID";
        const string LASTLOGID = "LASTLOGID";
        const string STATUS_LOG = "STATUS_LOG";

        /// <summary>
        /// The Log instance
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Null in instances built by IsCfgModified. SaveToDB and GetFromDB read through it, so
        /// they need a non-null view model.
        /// </summary>
        private DataSnapViewModel _vm;

        private string _Date;
        private string _Time;
        private string _Name;
        private uint _Interval;
        private uint _Startup;
        private bool _IdlePower;
        private bool _Echo;
        private bool _Retry;

        // STATUS_LOG
        private bool _StatusLog;
        /// <summary>
        /// Becomes true once a parsed message contains STATUS_LOG. It gates both the StatusLogFlag
        /// comparison in IsMatch and the sending of STATUS_LOG in SaveToController.
        /// </summary>
        private bool _HasStatusLogFlag;

        // internal
        private string _OriginalMessage;

        private string _SystemId;
        private UInt64 _LastLogId;
        private UInt64 _Uid;

        /// <summary>
        /// Raw config text used as the baseline for IsModified, CancelChanges and SaveToController.
        /// It is replaced after each send, so it reflects what was last read from or written to the
        /// controller, not the edited properties.
        /// </summary>
        public string OriginalMessage
        {
            get { return _OriginalMessage; }
            set
            {
                if (OriginalMessage != value)
                {
                    _OriginalMessage = value;
                    RaisePropertyChanged("OriginalMessage");
                }
            }
        }

        public String Date
        {
            get
            {
                return _Date;
            }
            set
            {
                if (Date != value)
                {
                    _Date = value;
                    RaisePropertyChanged("Date");
                    // SysCfgDateTime is built from Date and Time, so a change to either one must
                    // refresh it.
                    RaisePropertyChanged("SysCfgDateTime");
                    RaisePropertyChanged("IsModified");
                }
            }
        }

        public String Time
        {
            get
            {
                return _Time;
            }
            set
            {
                if (Time != value)
                {
                    _Time = value;
                    RaisePropertyChanged("Time");
                    RaisePropertyChanged("SysCfgDateTime");
                    RaisePropertyChanged("IsModified");
                }
            }
        }

        /// <summary>
        /// Expects "dd/MM/yyyy" and "HH:mm:ss", as produced by SetSystemTime, e.g. "05/03/2012
        /// 14:07:09". Any other shape throws FormatException from ParseExact. Null when Date or
        /// Time was never set, as in a config loaded from the database.
        /// </summary>
        public DateTime? SysCfgDateTime
        {
            get
            {
                var timestring = Date + " " + Time;
                if (!string.IsNullOrEmpty(Date) && !string.IsNullOrEmpty(Time))
                {
                    return DateTime.ParseExact(timestring, "dd/MM/yyyy HH:mm:ss",
                                                            CultureInfo.InvariantCulture);
                }
                else
                    return null;
            }
        }


        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (Name != value)
                {
                    _Name = value;
                    RaisePropertyChanged("Name");
                    RaisePropertyChanged("IsModified");
                }
            }
        }

        public UInt32 Interval
        {
            get
            {
                return _Interval;
            }
            set
            {
                if (Interval != value)
                {
                    _Interval = value;
                    RaisePropertyChanged("Interval");
                    RaisePropertyChanged("IsModified");
                }
            }
        }

        public UInt32 Startup
        {
            get
            {
                return _Startup;
            }
            set
            {
                if (Startup != value)
                {
                    _Startup = value;
                    RaisePropertyChanged("Startup");
                    RaisePropertyChanged("IsModified");
                }
            }
        }

        public bool IdlePower
        {
            get
            {
                return _IdlePower;
            }
            set
            {
                if (this.IdlePower != value)
                {
                    _IdlePower = value;
                    RaisePropertyChanged("IdlePower");
                    RaisePropertyChanged("IsModified");
                    this.RaisePropertyChanged("IdlePowerString");
                }
            }
        }

        /// <summary>
        /// Display text for IdlePower. It has no backing field of its own, so the IdlePower setter
        /// raises its notification.
        /// </summary>
        public string IdlePowerString
        {
            get
            {
                if (_IdlePower)
                    return "ON";
                else
                    return "OFF";
            }
        }

        public bool Echo
        {
            get
            {
                return _Echo;
            }
            set
            {
                if (this.Echo != value)
                {
                    _Echo = value;
                    RaisePropertyChanged("Echo");
                    RaisePropertyChanged("IsModified");
                }
            }
        }

        public bool Retry
        {
            get
            {
                return _Retry;
            }
            set
            {
                if (this.Retry != value)
                {
                    _Retry = value;
                    RaisePropertyChanged("Retry");
                    RaisePropertyChanged("IsModified");
                }
            }
        }

        public String SystemId
        {
            get
            {
                return _SystemId;
            }
            set
            {
                if (SystemId != value)
                {
                    _SystemId = value;
                    RaisePropertyChanged("SystemId");
                }
            }
        }

        public UInt64 Uid
        {
            get
            {
                return _Uid;
            }
        }

        public UInt64 LastLogId
        {
            get
            {
                return _LastLogId;
            }
            set
            {
                if (LastLogId != value)
                {
                    _LastLogId = value;
                    RaisePropertyChanged("LastLogId");
                }
            }
        }


        /// <summary>
        /// Recomputed on every read by a full reparse of OriginalMessage. The setters raise its
        /// notification instead of keeping a cached flag.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return IsCfgModified();
            }
        }

        public bool StatusLogFlag
        {
            get
            {
                return _StatusLog;
            }
            set
            {
                // Setting the flag, even to its current value, marks the label as present. Parsing
                // STATUS_LOG=OFF leaves _StatusLog false with no notification, but still makes
                // HasStatusLogFlag true.
                if (!HasStatusLogFlag)
                {
                    HasStatusLogFlag = true;
                }

                if (_StatusLog != value)
                {
                    _StatusLog = value;
                    RaisePropertyChanged("StatusLogFlag");
                    RaisePropertyChanged("IsModified");
                    RaisePropertyChanged("StatusLoggingString");
                }
            }
        }

        public bool HasStatusLogFlag
        {
            get
            {
                return _HasStatusLogFlag;
            }
            set
            {
                if (_HasStatusLogFlag != value)
                {
                    _HasStatusLogFlag = value;
                    RaisePropertyChanged("HasStatusLogFlag");
                    RaisePropertyChanged("IsModified");
                    RaisePropertyChanged("StatusLoggingString");
                }
            }
        }

        public string StatusLoggingString
        {
            get
            {
                // Empty when the controller has not reported STATUS_LOG, so the view shows nothing
                // rather than OFF.
                if (!_HasStatusLogFlag)
                {
                    return "";
                }
                else
                {
                    if (!_StatusLog)
                        return "OFF";
                    else
                        return "ON";
                }
            }
        }

        public SystemCfg()
            : base()
        {
        }

        /// <summary>
        /// Loads from the database only. OriginalMessage stays null, so SaveToController sends
        /// nothing until a controller read sets it.
        /// </summary>
        public SystemCfg(DataSnapViewModel vm)
            : this()
        {
            _vm = vm;
            GetFromDB();
        }


        public SystemCfg(DataSnapViewModel vm, string data)
            : this()
        {

            _vm = vm;

            OriginalMessage = data;

            // Each label below is applied only when present. An absent label leaves its property
            // at the default: null for strings, 0 for numbers and false for flags.
            var labels = ParseLabelDataPairs(data);
         
            if (labels.ContainsKey(DATE))
            {
                Date = labels[DATE];
            }

            if (labels.ContainsKey(TIME))
            {
                Time = labels[TIME];
            }

            if (labels.ContainsKey(NAME))
            {
                Name = labels[NAME];
                // A NAME label with no value becomes the resource placeholder name.
                // SaveToController relies on this when it replaces NAME=|| in the text.
                if (string.IsNullOrEmpty(Name))
                {
                    Name = Resources.Resources.UnnamedDataSnap;
                }
            }

            if (labels.ContainsKey(INTERVAL))
            {
                // Convert.ToUInt32 throws on a non-numeric or negative value, and the exception
                // propagates out of the constructor.
                Interval = Convert.ToUInt32(labels[INTERVAL]);
            }

            if (labels.ContainsKey(STARTUP))
            {
                Startup = Convert.ToUInt32(labels[STARTUP]);
            }

            if (labels.ContainsKey(IDLE_POWER))
            {
                IdlePower = IsOn(labels[IDLE_POWER]);
            }

            if (labels.ContainsKey(ECHO))
            {
                Echo = IsOn(labels[ECHO]);
            }

            if (labels.ContainsKey(RETRY))
            {
                Retry = IsOn(labels[RETRY]);
            }

            if (labels.ContainsKey(STATUS_LOG))
            {
                StatusLogFlag = IsOn(labels[STATUS_LOG]);
            }
            else
            {
                // Without the label, the flag stays unknown, so IsMatch and SaveToController
                // ignore STATUS_LOG for this instance.
                HasStatusLogFlag = false;
            }

            if (labels.ContainsKey(LASTLOGID))
            {
                // The value is hexadecimal: "1F" parses to 31. This number style does not accept a
                // leading 0x.
                LastLogId = UInt64.Parse(labels[LASTLOGID], NumberStyles.AllowHexSpecifier);
            }

            // SystemId comes from the view model, not the message. With a null vm, as in
            // IsCfgModified, it stays null.
            if (vm != null)
            {
                SystemId = vm.SystemId;
            }

        }

        /// <summary>
        /// Copies the stored row. OriginalMessage, LastLogId and the status-log fields are not read
        /// here and keep their defaults.
        /// </summary>
        public SystemCfg(DataSnapViewModel vm, SyscfgDB db)
            : this()
        {
            _vm = vm;
            Echo = db.Echo.Value;
            IdlePower = db.Idlepower.Value;
            Interval = (UInt32)db.Interval.Value;
            Name = db.Name;
            Retry = db.Retry.Value;
            Startup = Convert.ToUInt32(db.Startup);
            SystemId = db.Sysid;
        }

        bool IsCfgModified()
        {
            // Both sides parse an empty NAME to the same placeholder, so an unedited config
            // reports as not modified.
            SystemCfg tempCfg = new SystemCfg(null, OriginalMessage);

            return !IsMatch(tempCfg);
        }

        /// <summary>
        /// The OriginalMessage setter does not raise IsModified, so callers can use this to refresh
        /// the binding after replacing the baseline.
        /// </summary>
        public void IsModifiedCheck()
        {
            RaisePropertyChanged("IsModified");
        }

        /// <summary>
        /// Compares only Interval, IdlePower, Name and, when this instance carries the status-log
        /// label, StatusLogFlag. A change to Startup, Echo or Retry alone still counts as a match.
        /// </summary>
        public bool IsMatch( SystemCfg cfg )
        {
            bool isDifferent = false;

            if (this.Interval != cfg.Interval) isDifferent = true;
            else if (this.IdlePower != cfg.IdlePower) isDifferent = true;
            else if (this.Name != cfg.Name) isDifferent = true;
            else if (this.HasStatusLogFlag && (this.StatusLogFlag != cfg.StatusLogFlag)) isDifferent = true;

            return !isDifferent;
        }

        bool IsOn(string data)
        {
            // Case-insensitive test for ON. Any other text, including OFF, reads as false.
            if (data.ToUpper().Equals("ON"))
                return true;
            else
                return false;
        }

        public void SetCommunicationDefaults(Protocol wasup)
        {
            string cmd;
            string data;
            int echo = 0;
            int retry = 1;

            // With echo 0 and retry 1, the command is "CONFIG ECHO=OFF RETRY=ON\r". The properties
            // are not changed, so SaveToDB stores their current values.
            cmd = GetSystemConfigCommand(echo: echo, retry: retry);
            data = wasup.SetSystemConfig(cmd);

            if (!string.IsNullOrEmpty(data))
            {
                SaveToDB();
            }

            // The sent command becomes the baseline even when the controller gave no reply.
            OriginalMessage = cmd;

            RaisePropertyChanged("IsModified");
        }

        public void SaveToController(Protocol wasup)
        {
            // Two strings are built. savemsg holds only the changed fields and goes to the
            // controller. newmsg is a copy of the baseline with the new values edited in, and it
            // becomes the next baseline.
            if( !string.IsNullOrEmpty( OriginalMessage ))
            {
                // -1 and an empty name mean "leave unchanged", and GetSystemConfigCommand omits
                // them.
                string name = "";
                int interval = -1;
                int startup = -1;
                int idlepower = -1;
                int echo = -1;
                int retry = -1;
                int statuslogflag = -1;

                // The baseline is reparsed so that each old value can be rebuilt as LABEL=value
                // text to search for in newmsg.
                SystemCfg origCfg = new SystemCfg(_vm, OriginalMessage);

                string newmsg = string.Copy(OriginalMessage);

                if (origCfg.Name != this.Name )
                {
                    name = this.Name;
                    var orig = string.Format("{0}=|{1}|", NAME, origCfg.Name);
                    var dest = string.Format("{0}=|{1}|", NAME, name);

                    // The replace only succeeds when the old value appears exactly in this form.
                    // Otherwise the text is left unchanged. An empty name, parsed as the
                    // placeholder, stands in the text as "NAME=||".
                    if (newmsg.Contains(NAME))
                    {
                        newmsg = newmsg.Replace(orig, dest).Replace(string.Format("{0}=||", NAME), dest);
                    }
                    else
                    {
                        //NAME wont exist in OriginalMessage, just append.
                        newmsg = string.Format("{0} {1}", newmsg, dest);
                    }
                }

                if (origCfg.Interval != this.Interval)
                {
                    interval = (int)this.Interval;
                    // For Interval changed from 10 to 30, savemsg gets INTERVAL=30 and newmsg has
                    // INTERVAL=10 replaced by INTERVAL=30. When the label is absent from the text,
                    // the new pair is appended after a space.
                    var orig = string.Format("{0}={1}", INTERVAL, origCfg.Interval.ToString());
                    var dest = string.Format("{0}={1}", INTERVAL, interval.ToString());

                    if (newmsg.Contains(INTERVAL))
                    {
                        newmsg = newmsg.Replace(orig, dest);
                    }
                    else
                    {
                        newmsg = string.Format("{0} {1}", newmsg, dest);
                    }
                }

                if (origCfg.Startup != this.Startup)
                {
                    startup = (int)this.Startup;
                    var orig = string.Format("{0}={1}", STARTUP, origCfg.Startup.ToString());
                    var dest = string.Format("{0}={1}", STARTUP, startup.ToString());

                    if (newmsg.Contains(STARTUP))
                    {
                        newmsg = newmsg.Replace(orig, dest);
                    }
                    else
                    {
                        newmsg = string.Format("{0} {1}", newmsg, dest);
                    }
                }

                if (origCfg.IdlePower != this.IdlePower)
                {
                    // Flags are passed to the command builder as 1 or 0 and written into the text
                    // as ON or OFF.
                    idlepower = IdlePower ? 1 : 0;
                    var orig = string.Format("{0}={1}", IDLE_POWER, origCfg.IdlePower ? "ON" : "OFF");
                    var dest = string.Format("{0}={1}", IDLE_POWER, idlepower == 1 ? "ON" : "OFF");

                    if (newmsg.Contains(IDLE_POWER))
                    {
                        newmsg = newmsg.Replace(orig, dest);
                    }
                    else
                    {
                        newmsg = string.Format("{0} {1}", newmsg, dest);
                    }
                }

                if (origCfg.Echo != this.Echo)
                {
                    echo = Echo ? 1 : 0;
                    var orig = string.Format("{0}={1}", ECHO, origCfg.Echo ? "ON" : "OFF");
                    var dest = string.Format("{0}={1}", ECHO, echo == 1 ? "ON" : "OFF");

                    if (newmsg.Contains(ECHO))
                    {
                        newmsg = newmsg.Replace(orig, dest);
                    }
                    else
                    {
                        newmsg = string.Format("{0} {1}", newmsg, dest);
                    }
                }

                if (origCfg.Retry != this.Retry)
                {
                    retry = Retry ? 1 : 0;
                    var orig = string.Format("{0}={1}", RETRY, origCfg.Retry ? "ON" : "OFF");
                    var dest = string.Format("{0}={1}", RETRY, retry == 1 ? "ON" : "OFF");

                    if (newmsg.Contains(RETRY))
                    {
                        newmsg = newmsg.Replace(orig, dest);
                    }
                    else
                    {
                        newmsg = string.Format("{0} {1}", newmsg, dest);
                    }
                }

                if( HasStatusLogFlag )
                {
                    if (origCfg.StatusLogFlag != this.StatusLogFlag)
                    {
                        statuslogflag = StatusLogFlag ? 1 : 0;
                        var orig = string.Format("{0}={1}", STATUS_LOG, origCfg.StatusLogFlag ? "ON" : "OFF");
                        var dest = string.Format("{0}={1}", STATUS_LOG, statuslogflag == 1 ? "ON" : "OFF");

                        if (newmsg.Contains(STATUS_LOG))
                        {
                            newmsg = newmsg.Replace(orig, dest);
                        }
                        else
                        {
                            newmsg = string.Format("{0} {1}", newmsg, dest);
                        }
                    }
                }

                // Fields left at -1 or empty are omitted, so the controller receives only the
                // edits, e.g. "CONFIG INTERVAL=30\r".
                var savemsg = GetSystemConfigCommand( name, interval, startup, idlepower, echo, retry, statuslogflag );                

                string data = wasup.SetSystemConfig(savemsg);

                // An empty reply skips the database write, but the baseline below is still
                // updated.
                if (!string.IsNullOrEmpty(data))
                {
                    SaveToDB();
                }

                // Makes the edited values the new baseline, so IsModified turns false for them.
                OriginalMessage = newmsg;

                RaisePropertyChanged("IsModified");
            }
        }

        /// <summary>
        /// Replaces the whole syscfg table with one row, uid 1, inside a transaction: DELETE, then
        /// INSERT. LastLogId and the status-log fields are not stored.
        /// </summary>
        public void SaveToDB()
        {
            log.Debug("saving syscfg");

            // The database is chosen by the view model's SystemId, not by this instance's.
            using (SqlCeConnection _conn = Utils.ConnectToDatabase(_vm.SystemId))
            {
                try
                {
                    _conn.Open();
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("db open error: {0}", ex.Message);
                    // An open failure is logged and rethrown to the caller.
                    throw;
                }

                SqlCeTransaction trans = _conn.BeginTransaction();

                using (SqlCeCommand cmd = _conn.CreateCommand())
                {
                    cmd.Transaction = trans;

                    // Create statement
                    cmd.CommandText = "DELETE FROM syscfg";

                    // Parameters are added before the DELETE, which ignores them, so the same
                    // command object can be reused for the INSERT.
                    cmd.Parameters.Add(new SqlCeParameter("@uid", System.Data.SqlDbType.Int));
                    cmd.Parameters.Add(new SqlCeParameter("@sysid", System.Data.SqlDbType.NVarChar));
                    cmd.Parameters.Add(new SqlCeParameter("@name", System.Data.SqlDbType.NVarChar));
                    cmd.Parameters.Add(new SqlCeParameter("@interval", System.Data.SqlDbType.Int));
                    cmd.Parameters.Add(new SqlCeParameter("@startup", System.Data.SqlDbType.Int));
                    cmd.Parameters.Add(new SqlCeParameter("@idlepower", System.Data.SqlDbType.Bit));
                    cmd.Parameters.Add(new SqlCeParameter("@echo", System.Data.SqlDbType.Bit));
                    cmd.Parameters.Add(new SqlCeParameter("@retry", System.Data.SqlDbType.Bit));

                    try
                    {
                        cmd.Prepare();
                        cmd.ExecuteNonQuery();

                        cmd.CommandText = "INSERT INTO syscfg (uid,sysid,name,interval,startup,idlepower,echo,retry) VALUES (@uid,@sysid,@name,@interval,@startup,@idlepower,@echo,@retry)";
                        // Prepared again because CommandText has changed.
                        cmd.Prepare();

                        cmd.Parameters["@uid"].Value = 1;

                        // An empty SystemId or Name is stored as NULL rather than as an empty
                        // string.
                        if (!string.IsNullOrEmpty(SystemId))
                            cmd.Parameters["@sysid"].Value = SystemId;
                        else
                            cmd.Parameters["@sysid"].Value = System.DBNull.Value;

                        if (!string.IsNullOrEmpty(Name))
                            cmd.Parameters["@name"].Value = Name;
                        else
                            cmd.Parameters["@name"].Value = System.DBNull.Value;

                        cmd.Parameters["@interval"].Value = this.Interval;

                        cmd.Parameters["@startup"].Value = this.Startup;

                        cmd.Parameters["@idlepower"].Value = this.IdlePower;

                        cmd.Parameters["@echo"].Value = this.Echo;

                        cmd.Parameters["@retry"].Value = this.Retry;

                        cmd.ExecuteNonQuery();
                        trans.Commit();
                    }
                    catch (SqlCeException ex)
                    {
                        // A SqlCeException rolls back both statements, so the old row stays. It is
                        // logged and not rethrown, so callers see no failure. Other exception
                        // types are not caught here.
                        log.ErrorFormat("LogCommandList.save logs err:{0}", ex.Message);
                        trans.Rollback();
                    }
                }
            }
        }

        public void GetFromController(Protocol wasup)
        {
            // Reads the controller's config and copies it into this instance, replacing the
            // baseline.
            string cfgstring = wasup.GetSystemConfig();

            if (cfgstring.StartsWith("CONFIG"))
            {
                // if the cfg not set yet default it
                SetCommunicationDefaults(wasup);
                // The reply from this second read, after the defaults are sent, is what gets
                // parsed below.
                cfgstring = wasup.GetSystemConfig();
            }

            // Copying through the setters raises change notifications on this bound instance.
            SystemCfg cfg = new SystemCfg(_vm, cfgstring);

            OriginalMessage = cfg.OriginalMessage;
            Echo = cfg.Echo;
            IdlePower = cfg.IdlePower;
            Interval = cfg.Interval;
            Name = cfg.Name;
            Retry = cfg.Retry;
            Startup = cfg.Startup;
            SystemId = cfg.SystemId;
            LastLogId = cfg.LastLogId;

            // The StatusLogFlag setter also sets HasStatusLogFlag. The else branch clears a true
            // value left from an earlier read.
            if (cfg.HasStatusLogFlag)
            {
                StatusLogFlag = cfg.StatusLogFlag;
            }
            else
            {
                HasStatusLogFlag = false;
            }
        }

        public static SystemCfg GetDataFromController(DataSnapViewModel vm, Protocol wasup)
        {
            // Parses into a new instance and leaves any existing one untouched.
            string cfgstring = wasup.GetSystemConfig();
            return new SystemCfg(vm,cfgstring);
        }

        /// <summary>
        /// An empty date or time defaults to the local clock, in the dd/MM/yyyy and HH:mm:ss forms
        /// that SysCfgDateTime parses. The controller's reply is returned as is.
        /// </summary>
        public static string SetSystemTime(Protocol wasup, string date="", string time="")
        {
            var now = DateTime.Now;

            if( string.IsNullOrEmpty( date ) )
            {
                date = now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            }

            if (string.IsNullOrEmpty(time))
            {
                time = now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            }

            return wasup.SetSystemTime(date, time);
        }
       
        public void GetFromDB()
        {
            // Only the first row is read. With no rows, nothing changes. OriginalMessage,
            // LastLogId and the status-log fields are left as they were.
            var sys = _vm.Context.SyscfgDBs.FirstOrDefault<SyscfgDB>();

            if (sys != null)
            {
                var cfg = new SystemCfg(_vm, sys);

                Echo = cfg.Echo;
                IdlePower = cfg.IdlePower;
                Interval = cfg.Interval;
                Name = cfg.Name;
                Retry = cfg.Retry;
                Startup = cfg.Startup;
                SystemId = cfg.SystemId;
            }
        }

        public void CancelChanges()
        { 
            // Restores the properties from the baseline text. Assigning OriginalMessage to itself
            // raises nothing, since the setter skips equal values.
            var cfg = new SystemCfg(_vm, OriginalMessage);

            OriginalMessage = OriginalMessage;
            Echo = cfg.Echo;
            IdlePower = cfg.IdlePower;
            Interval = cfg.Interval;
            Name = cfg.Name;
            Retry = cfg.Retry;
            Startup = cfg.Startup;
            SystemId = cfg.SystemId;
            LastLogId = cfg.LastLogId;
        }

        /// <summary>
        /// Builds the command from CONFIG plus one pair per supplied value, ending in a carriage
        /// return. Negative numbers and an empty name are omitted, and the on/off fields accept
        /// only 0 and 1. For example, name "Pump1" with interval 60 gives "CONFIG NAME=|Pump1|
        /// INTERVAL=60\r".
        /// </summary>
        public string GetSystemConfigCommand(string name = "",
                                             int interval = -1,
                                             int startup = -1,
                                             int idlepower = -1,
                                             int echo = -1,
                                             int retry = -1,
                                             int statuslogflag = -1 )
        {
            string msg = "CONFIG";

            try
            {
                if (!string.IsNullOrEmpty(name))
                {
                    // The name is framed in vertical bars, the same NAME=|...| form that
                    // SaveToController searches for.
                    msg = string.Format("{0} NAME=|{1}|", msg, name);
                }

                if (interval >= 0)
                {
                    msg = string.Format("{0} INTERVAL={1}", msg, interval);
                }

                if (startup >= 0)
                {
                    msg = string.Format("{0} STARTUP={1}", msg, startup);
                }

                if (idlepower == 0)
                {
                    msg = string.Format("{0} IDLE_POWER=OFF", msg);
                }
                else if (idlepower == 1)
                {
                    msg = string.Format("{0} IDLE_POWER=ON", msg);
                }

                if (echo == 0)
                {
                    msg = string.Format("{0} ECHO=OFF", msg);
                }
                else if (echo == 1)
                {
                    msg = string.Format("{0} ECHO=ON", msg);
                }

                if (retry == 0)
                {
                    msg = string.Format("{0} RETRY=OFF", msg);
                }
                else if (retry == 1)
                {
                    msg = string.Format("{0} RETRY=ON", msg);
                }

                if (statuslogflag == 0)
                {
                    msg = string.Format("{0} STATUS_LOG=OFF", msg);
                }
                else if (statuslogflag == 1)
                {
                    msg = string.Format("{0} STATUS_LOG=ON", msg);
                }

                msg += "\r";

            }
            catch (Exception ex)
            {
                // On failure, the partly built text is returned without the carriage return.
                log.ErrorFormat("GetSystemConfigMessage Failed. Err:{0}", ex.Message);
            }

            return msg;
        }

    }
}

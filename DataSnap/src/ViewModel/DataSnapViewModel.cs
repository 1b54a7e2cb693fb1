/*
 * Backs a view for one monitoring system. It opens that system's own database through Telerik
 * OpenAccess with the sqlce backend, reads and deletes the stored sensor, error, status and
 * waveform logs, and drives sensors over a Protocol link. Two BackgroundWorkers run the slow
 * device work: one checks every configured sensor, and the other adds sensors either one at a time
 * or in bulk by serial number. The worker methods report each result through ReportProgress, and
 * the progress handlers are where VerifiedSensors and Sensors actually change. The completion
 * handlers turn a string Result into a "DisplayError" message, send a completion message and, for
 * adds, save Sensors to the database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Dalvanix.WASUP;
using DataSnap.ViewModel.Objects;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Telerik.OpenAccess.Data.Common;



namespace DataSnap.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// </summary>
    public class DataSnapViewModel : ViewModelBase
    {
        /// <summary>
        /// Upper limit shared by both add paths: free slots are this minus Sensors.Count. It equals
        /// the ten candidate addresses that GetNextValidSensorAddress can hand out.
        /// </summary>
        public const int MAX_SDI12_SENSORS = 10;

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Protocol Wasup = new Protocol();
        /// <summary>
        /// Runs GetAllSensorData off the calling thread. The bulk add loop also polls this worker's
        /// CancellationPending flag.
        /// </summary>
        private BackgroundWorker ValidateSensorWorker = new BackgroundWorker();
        /// <summary>
        /// One worker serves both add paths. AddSensorArgs.IsDalvanix tells AddSensorWorker_DoWork
        /// which method to run.
        /// </summary>
        private BackgroundWorker AddSensorWorker = new BackgroundWorker();

 

        public string SystemId
        {
            get
            {
                return _SystemId;
            }

            set
            {
                // Assigning the current value returns early, so bindings are not notified again.
                // Every notifying setter in this class follows the same pattern.
                if (_SystemId == value)
                {
                    return;
                }

                _SystemId = value;
                RaisePropertyChanged(SystemIdPropertyName);
            }
        }

        public VersionCommand Version
        {
            get
            {
                return _Version;
            }

            set
            {
                if (_Version == value)
                    return;

                _Version = value;
                RaisePropertyChanged(VersionPropertyName);
            }
        }

        public StatusCommand Status
        {
            get
            {
                return _Status;
            }

            set
            {
                if (_Status == value)
                    return;

                _Status = value;
                RaisePropertyChanged(StatusPropertyName);
            }
        }

        public DataSnapEntitiesModel Context
        {
            get
            {
                return _Context;
            }

            set
            {
                if (_Context == value)
                {
                    return;
                }
                _Context = value;
                RaisePropertyChanged(ContextPropertyName);
            }
        }

        public ICommStream Port
        {
            get
            {
                return _Port;
            }

            set
            {
                if (Port == value)
                    return;

                _Port = value;
                RaisePropertyChanged(PortPropertyName);
            }
        }

        public string PortName
        {
            get
            {
                return _PortName;
            }

            set
            {
                if (_PortName == value)
                {
                    return;
                }
                _PortName = value;
                RaisePropertyChanged(PortNamePropertyName);
            }
        }

        public SystemCfg SysCfg
        {
            get
            {
                return _SysCfg;
            }

            set
            {
                if (_SysCfg == value)
                {
                    return;
                }
                _SysCfg = value;
                RaisePropertyChanged(SysCfgPropertyName);
            }
        }

        public SensorCfgList Sensors
        {
            get
            {
                return _Sensors;
            }

            set
            {
                if (_Sensors == value)
                    return;

                _Sensors = value;
                RaisePropertyChanged(SensorsPropertyName);
            }
        }

        public ObservableCollection<ValidSensor> VerifiedSensors
        {
            get
            {
                return _VerifiedSensors; 
            }

            set
            {
                if (_VerifiedSensors == value)
                    return;

                _VerifiedSensors = value;
                RaisePropertyChanged(VerifiedSensorsPropertyName);
            }
        }

        public WAFF WAFF_File
        {
            get
            {
                return _WAFF_File;
            }

            set
            {
                if (_WAFF_File == value)
                    return;

                _WAFF_File = value;
                RaisePropertyChanged(WAFF_FilePropertyName);
            }
        }

        public string Warning
        {
            get;
            set;
        }

        public bool IsWarning
        {
            get
            {
                // Reads Warning.Length, so Warning has to be assigned before this getter runs. The
                // result is true for any non-empty text.
                if (Warning.Length > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }

            set
            {
                if (_IsSelected == value)
                {
                    return;
                }
                _IsSelected = value;
                RaisePropertyChanged(IsSelectedPropertyName);
            }
        }

        string _SystemId = String.Empty;

        VersionCommand _Version;

        StatusCommand _Status;

        public const string SystemIdPropertyName = "SystemId";
        public const string VersionPropertyName = "Version";
        public const string StatusPropertyName = "Status";

        DataSnapEntitiesModel _Context;

        public const string ContextPropertyName = "Context";

        ICommStream _Port;
        public const string PortPropertyName = "Port";

        string _PortName;
        public const string PortNamePropertyName = "PortName";

        SystemCfg _SysCfg;

        public const string SysCfgPropertyName = "SysCfg";

        SensorCfgList _Sensors;

        public const string SensorsPropertyName = "Sensors";


        /// <summary>
        /// Starts as an empty collection, so the view can bind to it before any check has run.
        /// GetAllSensorDataThread clears it at the start of each new check.
        /// </summary>
        ObservableCollection<ValidSensor> _VerifiedSensors = new ObservableCollection<ValidSensor>();

        public const string VerifiedSensorsPropertyName = "VerifiedSensors";

        WAFF _WAFF_File;

        public const string WAFF_FilePropertyName = "WAFF_File";

        bool _IsSelected;
        public const string IsSelectedPropertyName = "IsSelected";





        /// <summary>
        /// Initializes a new instance of the DataSnapViewModel class.
        /// </summary>
        public DataSnapViewModel()
        {
          
           
        }


        public DataSnapViewModel(string sysid) : this()
        {
            // Set first because both the database creation and the connection string below are
            // keyed on the system id.
            SystemId = sysid;

            // Both workers allow cancellation and progress reports. Progress is the only way
            // results reach the collections, because the handlers run through the context captured
            // when RunWorkerAsync is called.
            ValidateSensorWorker.WorkerSupportsCancellation = true;
            ValidateSensorWorker.WorkerReportsProgress = true;
            ValidateSensorWorker.DoWork += ValidateSensorWorker_DoWork;
            ValidateSensorWorker.ProgressChanged += ValidateSensorWorker_ProgressChanged;
            ValidateSensorWorker.RunWorkerCompleted += ValidateSensorWorker_RunWorkerCompleted;

            AddSensorWorker.WorkerSupportsCancellation = true;
            AddSensorWorker.WorkerReportsProgress = true;
            AddSensorWorker.DoWork += AddSensorWorker_DoWork;
            AddSensorWorker.ProgressChanged += AddSensorWorker_ProgressChanged;
            AddSensorWorker.RunWorkerCompleted += AddSensorWorker_RunWorkerCompleted;

            // Creates the per-system database before the context below connects to it.
            Utils.CreateDatabase(SystemId);

            string conn = System.Configuration.ConfigurationManager.ConnectionStrings["DataSnapEntityDiagrams"].ConnectionString;
            // The configured connection string is a template. For example, a SystemId of "S7"
            // turns "@sysid@" into "S7", and the "|DataDirectory|\" prefix becomes the path from
            // Utils.GetDataPath().
            conn = conn.Replace("@sysid@", SystemId);
            conn = conn.Replace("|DataDirectory|\\", Utils.GetDataPath());

            Telerik.OpenAccess.BackendConfiguration backEndConfig = new Telerik.OpenAccess.BackendConfiguration();
            backEndConfig.Backend = "sqlce";

            // Loads the entity mapping from an embedded assembly resource instead of from a file
            // on disk.
            Telerik.OpenAccess.Metadata.MetadataSource metadataSource = Telerik.OpenAccess.Metadata.XmlMetadataSource.FromAssemblyResource("DataSnapEntityDiagrams.rlinq");

            Context = new DataSnapEntitiesModel(conn, backEndConfig, metadataSource);

            // SystemCfg and SensorCfgList are built last and receive this view model, so SystemId
            // and Context are already assigned when they are constructed.
            SysCfg = new SystemCfg(this);

            Sensors = new SensorCfgList(this);
        }

        /// <summary>
        /// Chains to the system id constructor, so the database and workers are set up before the
        /// port, port name and version are stored.
        /// </summary>
        public DataSnapViewModel(string sysid, ICommStream port, string portname, VersionCommand ver) : this(sysid)
        {
            Port = port;
            PortName = portname;
            Version = ver;
        }

        /// <summary>
        /// Releases the database context. The port belongs to the caller and stays open.
        /// </summary>
        public void Dispose()
        {
            // The check covers instances made with the parameterless constructor, which never
            // assigns Context.
            if (Context != null)
            {
                Context.Dispose();
            }
        }


        /// <summary>
        /// Each log is routed by its type flags, checked in order: a status flag first, then an
        /// error flag, otherwise the sensor table. Each log is matched by LogId. Ids with no row
        /// are skipped, and SaveChanges runs only once, at the end, and only if at least one row
        /// was marked for deletion.
        /// </summary>
        public void DeleteLogs(List<SensorLog> logs)
        {
            bool changes_made = false;
            foreach(SensorLog log in logs)
            {
                if (log.IsStatusLog)
                {
                    var stat = Context.StatuslogDBs.FirstOrDefault(o => o.Logid.Equals(log.LogId));
                    if (stat != null)
                    {
                        Context.Delete(stat);
                        changes_made = true;
                    }
                }
                else if(log.IsErrorLog)
                {
                    var err = Context.ErrorlogDBs.FirstOrDefault(o => o.Logid.Equals(log.LogId));
                    if (err != null)
                    {
                        Context.Delete(err);
                        changes_made = true;
                    }
                }
                else // sensor log
                {
                    var sen = Context.SensorlogDBs.FirstOrDefault(o => o.Logid.Equals(log.LogId));
                    if (sen != null)
                    {
                        Context.Delete(sen);
                        changes_made = true;
                    }
                }
            }
            if (changes_made)
            {
                Context.SaveChanges();
            }
        }

        public DateTime GetFirstLogTime()
        {
            // Sensorid 0 rows are left out of the overall first and last times. For example, rows
            // with sensor ids 0, 3 and 5 give the earliest time among sensors 3 and 5 only.
            return Context.SensorlogDBs.Where(o => !o.Sensorid.Equals(0)).Min(o => o.Time);
        }

        public DateTime GetLastLogTime()
        {
            return Context.SensorlogDBs.Where(o => !o.Sensorid.Equals(0)).Max(o => o.Time);
        }

        /// <summary>
        /// Null when the sensor has no logs.
        /// </summary>
        public DateTime? GetLastLogTime(uint sensorid)
        {
            // Casting Time to DateTime? makes Max return null over an empty set instead of needing
            // a value.
            return Context.SensorlogDBs.Where(o => o.Sensorid.Equals(sensorid)).Max(o => (DateTime?)o.Time);
        }

        public DateTime? GetFirstLogTime(uint sensorid)
        {
            // Same nullable cast as the per-sensor GetLastLogTime, so a sensor with no rows yields
            // null.
            return Context.SensorlogDBs.Where(o => o.Sensorid.Equals(sensorid)).Min(o => (DateTime?)o.Time);
        }

        /// <summary>
        /// Returns the highest log id across the sensor, error and status tables. For example,
        /// maxima of 40, 55 and 12 give 55. An empty table counts as 0.
        /// </summary>
        public ulong GetLastLogId()
        {
            // The nullable cast plus "?? 0" lets each empty table count as zero instead of
            // stopping the comparison.
            long sens = Context.SensorlogDBs.Max(o => (long?)o.Logid) ?? 0;
            long err = Context.ErrorlogDBs.Max(o => (long?)o.Logid) ?? 0;
            long stat = Context.StatuslogDBs.Max(o => (long?)o.Logid) ?? 0;

            long max = sens;
            if(err > max)
            {
                max = err;
            }
            if(stat > max)
            {
                max = stat;
            }

            return (uint)max;
        }

        /// <summary>
        /// Results are in time order.
        /// </summary>
        public List<SensorLog> GetSensorLogs(string snapname, string snapid,
            uint sensorId, string sensorname)
        {
            // Builds the query lazily: filter by sensor id, sort by Time, then project each row
            // into a DATA SensorLog carrying the caller's snap name, id and sensor name. ToList
            // below runs it.
            var logs = Context.SensorlogDBs
                .Where(q => q.Sensorid.Equals(sensorId))
                .OrderBy(q => q.Time)
                .Select(q => new SensorLog(snapname, snapid, SensorLog.LogType_DATA, q.Time, (uint)q.Sensorid, 
                    sensorname, (uint)q.Logid,
                    q.Data1, q.Data2,q.Data3,q.Data4,q.Data5));
            return logs.ToList();
        }


        public List<SensorLog> GetErrorLogs(string snapname, string snapid)
        {
            // Returns every error row from all sensors. The three error fields fill the first
            // three data slots, the last two slots are null, and the sensor name is empty.
            var logs = Context.ErrorlogDBs
                .OrderBy(q => q.Time)
                .Select(q => new SensorLog(snapname, snapid, SensorLog.LogType_ERROR, q.Time, (uint)q.Sensorid, 
                    String.Empty, (uint)q.Logid,
                    q.Errcode, q.Errdata1, q.Errdata2,null, null));
            return logs.ToList();
        }

        public List<SensorLog> GetStatusLogs(string snapname, string snapid)
        {
            // Returns every status row. ReadTime, Voltage, SleepCurrent, Temperature and
            // AvgCurrent fill data slots one to five, in that order.
            var logs = Context.StatuslogDBs
                .OrderBy(q => q.Time)
                .Select(q => new SensorLog(snapname, snapid, SensorLog.LogType_STATUS, q.Time, (uint)q.Sensorid, 
                    String.Empty, (uint)q.Logid,
                    q.ReadTime, q.Voltage, q.SleepCurrent, q.Temperature, q.AvgCurrent));
            return logs.ToList();
        }



        public List<SensorLog> GetSensorLogs(string snapname, string snapid,
            uint sensorId, string sensorname, DateTime start, DateTime stop)
        {
            // Both bounds are inclusive. For example, start 10:00 and stop 11:00 keep rows stamped
            // exactly 10:00 and 11:00.
            var logs = Context.SensorlogDBs
                .Where(q => q.Sensorid.Equals(sensorId))
                .Where(q => q.Time >= start)
                .Where(q => q.Time <= stop)
                .OrderBy(q => q.Time)           
                .Select(q => new SensorLog(snapname, snapid, SensorLog.LogType_DATA, q.Time, (uint)q.Sensorid, 
                    sensorname,(uint) q.Logid,  q.Data1, q.Data2, q.Data3, q.Data4, q.Data5));

            return logs.ToList();
        }

        public List<WaveheaderDB> GetWaveformHeaderLogs(uint sensorId, DateTime start, DateTime stop)
        {
            // Returns the header rows themselves instead of SensorLog objects. Both time bounds
            // are inclusive, as in the ranged GetSensorLogs.
            var logs = Context.WaveheaderDBs
                .Where(q => q.Sensorid.Equals(sensorId))
                .Where(q => q.Time >= start)
                .Where(q => q.Time <= stop)
                .OrderBy(q => q.Time);
            return logs.ToList();
        }

        public List<WaveheaderDB> GetWaveformHeaderLogs(uint sensorId)
        {
            var logs = Context.WaveheaderDBs
                .Where(q => q.Sensorid.Equals(sensorId))
                .OrderBy(q => q.Time);
            return logs.ToList();
        }


        public List<WavedataDB> GetWaveformDataLogs(long waveid)
        {
            // Data rows are sorted by Wavetime, not by the header Time used above.
            var logs = Context.WavedataDBs
                .Where(q => q.Waveid.Equals(waveid))
                .OrderBy(q => q.Wavetime);
            return logs.ToList();
        }

        public void FactoryReset(Protocol wasup)
        {
            log.Debug("Factory Reset");
            // A null or empty reply from the device counts as failure and throws with the resource
            // message. Any non-empty reply counts as success.
            string resp = wasup.FactoryReset();
            if (string.IsNullOrEmpty(resp))
            {
                throw new Exception(Resources.Resources.FactoryResetFail);
            }
            log.Debug("factory reset success");
        }

        public void PurgeLogs(Protocol wasup)
        {
            log.Debug("Purging logs");
            // Follows the same rule as FactoryReset: a null or empty reply throws, and any text
            // counts as done.
            string resp = wasup.PurgeLogs(0, 0);
            if (string.IsNullOrEmpty(resp))
            {
                throw new Exception(Resources.Resources.PurgeLogFail);
            }
            log.Debug("factory reset success");
        }


        #region Manual Read


        public void GetAllSensorDataThread(Protocol wasup)
        {
            // A call made while a check is still running is ignored. The collection is not cleared
            // and no second run starts.
            if (ValidateSensorWorker.IsBusy == false)
            {
                // Cleared before the worker starts, so the collection holds only this run's
                // results. The worker then adds to it through
                // ValidateSensorWorker_ProgressChanged.
                VerifiedSensors.Clear();

                ValidateSensorWorker.RunWorkerAsync(wasup);
            }
        }

        public void GetAllSensorData(Protocol wasup)
        {
            log.Info("---- vm get info for all sensors begin  ----");

            try
            {  
                // Runs on the worker thread. It reads Sensors but leaves changes to the UI-side
                // handlers, reporting one ValidSensor per sensor instead.
                foreach (SensorCfg foundSensor in Sensors)
                {
                    // Stops between sensors when cancellation is requested. Sensors already
                    // reported stay in VerifiedSensors.
                    if (ValidateSensorWorker.CancellationPending)
                    {
                        break;
                    }

                    SensorCfg availSensor = Sensors.GetSensorInformation(wasup, foundSensor.Address);
                    Boolean pass = true;
                    string msg = "";
                    // Outcome rules: no reply fails with NoSensorDetected; a reading that carries
                    // an error description fails with that text. The serial number is compared
                    // only when no reading came back, and a mismatch fails with SensorsDontMatch
                    // plus the serial number that was read.
                    if (availSensor != null)
                    {
                        if (availSensor.Reading != null)
                        {
                            if(String.IsNullOrEmpty(availSensor.Reading.ErrorDescription) == false)
                            {
                                pass = false;
                                msg = availSensor.Reading.ErrorDescription;
                            }
                        }
                        else if(availSensor.SerialNumber != foundSensor.SerialNumber)
                        {
                            pass = false;
                            msg = String.Format("{0} {1}", Resources.Resources.SensorsDontMatch, availSensor.SerialNumber);
                        }
                    }
                    else
                    {
                        pass = false;
                        msg = Resources.Resources.NoSensorDetected;
                    }

                    ValidSensor sens = new ValidSensor(foundSensor.Name, foundSensor.Id, pass, msg);
                    // The progress value is always 0; only the ValidSensor payload matters to the
                    // handler.
                    ValidateSensorWorker.ReportProgress(0, sens);
                }
              
            }
            catch (Exception ex)
            {
                log.ErrorFormat("vm.GetAllSensorData err:{0}", ex.Message);
                // Logged here and rethrown, so ValidateSensorWorker_DoWork can turn the message
                // into e.Result.
                throw ex;
            }

            log.DebugFormat("Exit vm.GetAllSensorData");
        }

        /// <summary>
        /// Handler method for when the operation has been started from the RunWorkerAsync method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateSensorWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, with the Protocol passed to RunWorkerAsync as e.Argument.
            BackgroundWorker worker = sender as BackgroundWorker;
            Protocol wasup = e.Argument as Protocol;
            // Checked once, before any device traffic. After that, cancellation is seen only
            // inside the GetAllSensorData loop.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            try
            {
                GetAllSensorData(wasup);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so e.Error stays null and the completion handler
                // treats a non-null Result as the failure text.
                e.Result = ex.Message;
                log.ErrorFormat("Manual Read failed. err:{0}", ex.Message);
            }
        }

        private void ValidateSensorWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Debug("inside ValidateSensorWorker_RunWorkerCompleted");
            // Cancelled and errored runs return without sending "ValidateComplete", so listeners
            // get no completion message in those cases.
            if (e.Cancelled == true)
            {
                return;
            }
            else if (e.Error != null)
            {
                return;
            }
            else
            {
                if (e.Result != null)
                {
                    string err = Resources.Resources.SensorReadError;
                    // Starts from the generic SensorReadError text and keeps it if Result is not a
                    // string.
                    try
                    {
                        err = (string)e.Result;
                    }
                    catch { }
                    Messenger.Default.Send(err, "DisplayError");
                }

               // Sent after any error message, so a listener sees "DisplayError" first and then
               // the completion.
               Messenger.Default.Send("", "ValidateComplete");
            }
        }

        /// <summary>
        /// Handler method for when an asynchronous action we have started calls ReportProgress. This adds
        /// the reported sensor check result to the ViewModel collection of verified sensors.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateSensorWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                ValidSensor sensor = e.UserState as ValidSensor;
                // Runs on the context that started the worker, so the bound collection is changed
                // from there and not from the worker thread. A failure is logged and does not stop
                // the run.
                VerifiedSensors.Add(sensor);
                RaisePropertyChanged(VerifiedSensorsPropertyName);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("ValidateSensorWorker_ProgressChanged. err:{0}", ex.Message);
            }

        }
        #endregion

        #region Add Sensor

        /// <summary>
        /// Trigger the Background Worker
        /// </summary>
        public void AddSingleSensorThread(Protocol wasup, List<ReadingDescription> descrs)
        {
            // Only run the thread if it is not currently busy
            if (AddSensorWorker.IsBusy == false)
            {
                AddSensorArgs parms;
                // False makes AddSensorWorker_DoWork call AddSingleSensor. A call made while the
                // worker is busy is dropped.
                bool IsDalvanix = false;
                parms = new AddSensorArgs(wasup, descrs, IsDalvanix);
                AddSensorWorker.RunWorkerAsync(parms);
            }
        }

        public void AddSingleSensor(Protocol wasup, List<ReadingDescription> descrs)
        {
            log.Info("---- vm add single sensor begin  ----");

            // Free slots. For example, 7 configured sensors leave 3, and 10 leave 0, which throws
            // MaxSensorCountReached below.
            int availcount = MAX_SDI12_SENSORS - Sensors.Count;
            if (availcount > 0)
            {
                SensorCfg foundSensor = Sensors.FindSingleSensor(wasup);
                uint sn = 0;
                // A serial number that does not parse as uint takes this branch, and the
                // controller assigns the sensor id. A numeric serial number takes the else branch
                // and becomes the id itself.
                if (!uint.TryParse(foundSensor.SerialNumber, out sn))
                {

                    int cnt = Sensors.Where(o => o.Address.Equals(foundSensor.Address)).Count();
                    // Address "0" is always moved, and so is any address already used by a
                    // configured sensor. For example, with sensors on "1" and "2", a new sensor on
                    // "0" moves to "3".
                    if ((foundSensor.Address == "0") || (cnt > 0)) // don't use special addresses
                    {
                    
                        string address = GetNextValidSensorAddress();
                        // The device address is changed before the stored value, so foundSensor
                        // keeps the old address if ChangeSensorAddress throws.
                        ChangeSensorAddress(wasup, foundSensor.Address, address);
                        foundSensor.Address = address;
                    }
                    foundSensor.SetDefaultName();

                    // The reading labels come from the description whose Name matches the sensor's
                    // CompanyModel. With no match, the labels are left as they were.
                    ReadingDescription desc = descrs.FirstOrDefault(o => o.Name.Equals(foundSensor.CompanyModel));
                    if (desc != null)
                    {
                        foundSensor.Reading1Description = desc.Reading1;
                        foundSensor.Reading2Description = desc.Reading2;
                        foundSensor.Reading3Description = desc.Reading3;
                        foundSensor.Reading4Description = desc.Reading4;
                        foundSensor.Reading5Description = desc.Reading5;
                    }

                    // The id comes back from the controller and is stored before the report, so
                    // AddSensorWorker_ProgressChanged can match on it.
                    uint id = foundSensor.AddToController(wasup);
                    foundSensor.Id = id;   // auto generated
                    AddSensorWorker.ReportProgress(0, foundSensor);
                }
                else
                {
                    // With a numeric serial number, an already configured id means the sensor is
                    // known. The only possible change then is to its address.
                    SensorCfg findId = Sensors.FirstOrDefault(o => o.Id.Equals(foundSensor.Id));
                    if (findId == null)
                    {
                        int cnt = Sensors.Where(o => o.Address.Equals(foundSensor.Address)).Count();
                        // As above, the address is replaced if it is "0" or if a configured sensor
                        // already uses it.
                        if ((foundSensor.Address == "0") || (cnt > 0)) // don't use special addresses
                        {
                            string address = GetNextValidSensorAddress();
                            ChangeSensorAddress(wasup, foundSensor.Address, address);
                            foundSensor.Address = address;
                        }

                        // The numeric serial number becomes the id. For example, serial "12345"
                        // gives Id 12345.
                        foundSensor.Id = sn;
                        foundSensor.SetDefaultName();

                        ReadingDescription desc = descrs.FirstOrDefault(o => o.Name.Equals(foundSensor.CompanyModel));
                        if (desc != null)
                        {
                            foundSensor.Reading1Description = desc.Reading1;
                            foundSensor.Reading2Description = desc.Reading2;
                            foundSensor.Reading3Description = desc.Reading3;
                            foundSensor.Reading4Description = desc.Reading4;
                            foundSensor.Reading5Description = desc.Reading5;
                        }

                        foundSensor.AddToController(wasup);
                        AddSensorWorker.ReportProgress(0, foundSensor);
                    }
                    else if (foundSensor.Address != findId.Address)
                    {
                        string newAddr = GetNextValidSensorAddress();
                        ChangeSensorAddress(wasup, foundSensor.Address, newAddr);
                        findId.Address = newAddr;
                        AddSensorWorker.ReportProgress(0, findId);
                    }                    
                }

            }
            else
            {
                throw new Exception(String.Format(Resources.Resources.MaxSensorCountReached, MAX_SDI12_SENSORS));
            }
            log.DebugFormat("Exit vm.AddDalvanixSensor");
        }

        /// <summary>
        /// Retries only on replies that contain "BUSY". For example, "BUSY=500" splits on "=" into
        /// a second part "500", so the thread sleeps 500 ms and tries again, up to three times. Any
        /// other non-null reply ends the loop at once and is returned. A null reply throws
        /// ChangeAddressError.
        /// </summary>
        public string ChangeSensorAddress(Protocol wasup, string oldAddr, string newAddr)
        {
            int MAXTRIES = 3;
            int trycnt = 0;
            string readval = string.Empty;
            while (trycnt < MAXTRIES)
            {
                log.DebugFormat("ChangeSensorAddress oldAddr:{0} newAddr:{1} TryCnt:{2}", oldAddr, newAddr, trycnt);
                // write the new address and get the response
                readval = wasup.ChangeAddress(oldAddr, newAddr);
                if (readval == null)
                {
                    throw new Exception(Resources.Resources.ChangeAddressError);
                }

                if (readval.Contains("BUSY")) // from controller
                {
                    log.DebugFormat("ChangeSensorAddress got a BUSY response");
                    string[] nums = Regex.Split(readval, @"=");
                    int sleeptime_ms = 0;
                    if (Int32.TryParse(nums[1], out sleeptime_ms))
                    {
                        log.DebugFormat("sleeping for {0} ms", sleeptime_ms);
                        Thread.Sleep(sleeptime_ms);
                        trycnt++;
                    }
                }
                else  // read address was done
                {
                    // Setting the counter to the limit ends the loop on the first reply that is
                    // not BUSY.
                    trycnt = MAXTRIES;
                    log.DebugFormat("ChangeSensorAddress successful addr:{0}", readval);
                }
            }

            // After three BUSY replies, the last BUSY text is returned instead of an address.
            return readval;
        }


        public void AddDalvanixSensorsThread(Protocol wasup, List<ReadingDescription> descrs)
        {
            // Only run the thread if it is not currently busy
            if (AddSensorWorker.IsBusy == false)
            {
                AddSensorArgs parms;
                // True selects AddDalvanixSensors in AddSensorWorker_DoWork.
                bool IsDalvanix = true;
                parms = new AddSensorArgs(wasup, descrs, IsDalvanix);
                AddSensorWorker.RunWorkerAsync(parms);
            }
        }


        /// <summary>
        /// Bulk add by serial number. It finds all matching sensors on the bus, keeps as many new
        /// ones as there are free slots, and picks them by Id in descending order. Those and the
        /// configured sensors are then given non-clashing addresses and added or updated. Any new
        /// sensors beyond the free slots are set to address "0" at the end.
        /// </summary>
        public void AddDalvanixSensors(Protocol wasup, List<ReadingDescription> descrs)
        {
            log.Info("---- vm add dalvanix sensors begin  ----");

            // Free slots, computed the same way as in AddSingleSensor. No slots left throws before
            // any bus search.
            int availcount = MAX_SDI12_SENSORS - Sensors.Count;
            if (availcount > 0)
            {
                SensorCfgList foundSensors = Sensors.FindAllDalvanixSensors(wasup);

                SensorCfgList availSensors = new SensorCfgList();

                SensorCfgList largestIDs = new SensorCfgList();

                // find not in config the largest ids first
                foreach (SensorCfg foundSensor in foundSensors.OrderByDescending(o => o.Id))
                {
                    SensorCfg availSensor = Sensors.FirstOrDefault(o => o.SerialNumber.Equals(foundSensor.SerialNumber));
                    if (availSensor == null)
                    {
                        if (availSensors.Count < availcount)
                        {
                            availSensors.Add(foundSensor);
                        }
                        else
                        {
                            largestIDs.Add(foundSensor);
                        }
                    }
                }

                // all available sensors is either not in the configuretion present (available) or already configured (auto is a no op)
                availSensors.AddRange(Sensors);
                // The progress reports below add to Sensors on the UI thread, so the loop reads a copy.
                SensorCfgList configured = new SensorCfgList();
                configured.AddRange(Sensors);
               
                foreach (SensorCfg availSensor in availSensors)
                {
                    // This checks the check worker's cancellation flag, not AddSensorWorker's.
                    if (ValidateSensorWorker.CancellationPending)
                    {
                        break;
                    }

                    // Entries without the flag are skipped without any change or report.
                    if (availSensor.IsDalvanixSensor)
                    {
                        SensorCfg exists = configured.FirstOrDefault(o => o.SerialNumber.Equals(availSensor.SerialNumber));

                        if (exists == null)
                        {
                            // cnt counts the sensor itself, so "> 1" means another bus sensor
                            // shares its address. acccnt > 0 means a configured sensor already
                            // uses that address.
                            int cnt = foundSensors.Where(o => o.Address.Equals(availSensor.Address)).Count();
                            int acccnt = configured.Where(o => o.Address.Equals(availSensor.Address)).Count();
                            if ((availSensor.Address == "0") || (cnt > 1) || (acccnt >0)) // don't use special addresses                            
                            {
                                // The new address must be free among bus sensors and configured
                                // sensors, and GetNextValidSensorAddress also checks Sensors.
                                SensorCfgList inUseAddrs = new SensorCfgList();
                                inUseAddrs.AddRange(foundSensors);
                                inUseAddrs.AddRange(configured);
                                string newaddr = GetNextValidSensorAddress(inUseAddrs);
                                // Assigned to the object before the device call. That object is in
                                // foundSensors, so later passes of this loop already see the
                                // address as taken.
                                availSensor.Address = newaddr;
                                ChangeDalvanixSensorAddress(wasup, availSensor.SerialNumber, newaddr);
                            }
                        
                            // Convert.ToUInt32 throws on a serial number that is not numeric. That
                            // exception reaches AddSensorWorker_DoWork and becomes the Result
                            // message.
                            availSensor.Id = Convert.ToUInt32(availSensor.SerialNumber);
                            availSensor.SetDefaultName();

                            ReadingDescription desc = descrs.FirstOrDefault(o => o.Name.Equals(availSensor.CompanyModel));
                            if (desc != null)
                            {
                                availSensor.Reading1Description = desc.Reading1;
                                availSensor.Reading2Description = desc.Reading2;
                                availSensor.Reading3Description = desc.Reading3;
                                availSensor.Reading4Description = desc.Reading4;
                                availSensor.Reading5Description = desc.Reading5;
                            }

                            // The description lookup and the progress report follow the same order
                            // as AddSingleSensor, so the handler adds the sensor by its new Id.
                            availSensor.AddToController(wasup);
                            AddSensorWorker.ReportProgress(0, availSensor);
                        }
                        else if (availSensor.Address != exists.Address)
                        {
                            // Existing sensor found at a different address: a fresh address is
                            // chosen against bus sensors and Sensors, and the configured entry is
                            // reported with it.
                            string newAddr = GetNextValidSensorAddress(foundSensors);
                            ChangeDalvanixSensorAddress(wasup, availSensor.SerialNumber, newAddr);
                            exists.Address = newAddr;
                            AddSensorWorker.ReportProgress(0, exists);
                        }
                    }
                }

                // change the large id addresses
                foreach (SensorCfg change in largestIDs)
                {
                    // Overflow sensors not kept above are moved to address "0", the address the
                    // add logic treats as reserved.
                    ChangeDalvanixSensorAddress(wasup, change.SerialNumber, "0");
                }
            }
            else
            {
                throw new Exception(String.Format(Resources.Resources.MaxSensorCountReached, MAX_SDI12_SENSORS));
            }
            log.DebugFormat("Exit vm.AddDalvanixSensor");
        }

        /// <summary>
        /// Uses the same retry rules as ChangeSensorAddress but addresses the sensor by serial
        /// number: a reply with "BUSY" and a number after "=" sleeps that many ms and retries up to
        /// three times; any other reply returns at once; null throws ChangeDalvanixAddressError.
        /// </summary>
        public string ChangeDalvanixSensorAddress(Protocol wasup, string serialnumber, string newAddr)
        {
            int MAXTRIES = 3;
            int trycnt = 0;
            string readval = string.Empty;
            while (trycnt < MAXTRIES)
            {
                log.DebugFormat("ChangeDalvanixSensorAddress sn:{0} newAddr:{1} TryCnt:{2}", serialnumber, newAddr, trycnt);
                // write the new address and get the response
                readval = wasup.ChangeDalvanixAddress(serialnumber, newAddr);
                if (readval == null)
                {
                    throw new Exception(Resources.Resources.ChangeDalvanixAddressError);
                }

                if (readval.Contains("BUSY")) // from controller
                {
                    log.DebugFormat("ChangeDalvanixSensorAddress got a BUSY response");
                    string[] nums = Regex.Split(readval, @"=");
                    int sleeptime_ms = 0;
                    if (Int32.TryParse(nums[1], out sleeptime_ms))
                    {
                        log.DebugFormat("sleeping for {0} ms", sleeptime_ms);
                        Thread.Sleep(sleeptime_ms);
                        trycnt++;
                    }
                }
                else  // read address was done
                {
                    trycnt = MAXTRIES;
                    log.DebugFormat("ChangeDalvanixSensorAddress successful addr:{0}", readval);
                }
            }

            return readval;
        }

        // an address is valid if it doesn't exist in the given configuration or the current one
        private string GetNextValidSensorAddress(SensorCfgList foundSensors = null)
        {
            // Ten candidates, tried in this order, so the lowest free one wins. For example,
            // Sensors on "1" and "3" with foundSensors on "2" gives "4".
            string[] addrs = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "A" };

            string ret = null;

            foreach (string addr in addrs)
            {
                // An address used in Sensors is always excluded. foundSensors, when passed,
                // excludes more.
                var inUse = Sensors.FirstOrDefault(o => o.Address.Equals(addr));
                if (inUse == null)
                {
                    if (foundSensors != null)
                    {
                        var found = foundSensors.FirstOrDefault(o => o.Address.Equals(addr));
                        if (found == null)
                        {
                            ret = addr;
                            break;
                        }
                    }                    
                    else
                    {
                        ret = addr;
                        break;
                    }
                }
            }

            // Null when all ten candidates are taken.
            return ret;
        }

        private void AddSensorWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // Checked only before starting. The add methods themselves do not poll this worker's
            // flag.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // IsDalvanix picks the bulk serial-number path or the single-sensor path. In both cases
            // exceptions become the Result message, not the worker's Error.
            AddSensorArgs args = (AddSensorArgs)e.Argument;

            if (args.IsDalvanix)
            {
                try
                {
                    AddDalvanixSensors(args.Wasup, args.ReadingDescriptions);
                }
                catch (Exception ex)
                {
                    e.Result = ex.Message;
                    log.ErrorFormat("AddDalvanixSensors failed. err:{0}", ex.Message);
                }
            }
            else
            {
                try
                {
                    AddSingleSensor(args.Wasup, args.ReadingDescriptions);
                }
                catch (Exception ex)
                {
                    e.Result = ex.Message;
                    log.ErrorFormat("AddSingleSensor failed. err:{0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs on the context that started the worker. It matches by Id: an unknown Id is appended
        /// to Sensors, and a known Id gets only its Address replaced, which covers the
        /// address-change reports from both add paths.
        /// </summary>
        private void AddSensorWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                SensorCfg newSensor = e.UserState as SensorCfg;
                log.Debug("AddSensorWorker_ProgressChanged");

                // Relies on the add paths setting Id before reporting. A sensor whose Id is
                // already present is never added twice.
                SensorCfg exists = Sensors.FirstOrDefault(o=>o.Id.Equals(newSensor.Id));
                if (exists == null)
                {
                    Sensors.Add(newSensor);
                }
                else
                {
                    exists.Address = newSensor.Address;
                }
                RaisePropertyChanged(SensorsPropertyName);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("AddSensorWorker_ProgressChanged. err:{0}", ex.Message);
            }
        }

        private void AddSensorWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Debug("inside AddSensorWorker_RunWorkerCompleted");

            // Cancelled or faulted runs return without saving and without sending "AddComplete".
            if (e.Cancelled == true)
            {
                return;
            }
            else if (e.Error != null)
            {
                return;
            }
            else
            {
                if (e.Result == null) // no errors
                {
                    // Sensors are written to the database only when no message came back. After a
                    // failed run, the sensors already reported stay in Sensors without being saved
                    // here.
                    Sensors.SaveToDB();
                }
                else
                {
                    // Default text kept when Result is not a string.
                    string err = Resources.Resources.ErrLogParityError;
                    try
                    {
                        err = (string)e.Result;
                    }
                    catch { }
                    Messenger.Default.Send(err, "DisplayError");
                }

                // Sent on success and on a reported failure alike, after any "DisplayError".
                Messenger.Default.Send("", "AddComplete");
            }            
        }

        #endregion

        #region Edit Sensor
        public void DeleteSensorFromDB(long id)
        {
            // Context.Delete only marks the config row, and it is written by the SaveChanges at
            // the end. The two raw commands below run right away on the context's connection.
            var sensor = Context.SensorcfgDBs.FirstOrDefault(o => o.Id.Equals(id));
            if (sensor != null)
            {
                Context.Delete(sensor);
            }
            int cnt = 0;
            using(var cmd = Context.Connection.CreateCommand())
            {
                // The id is passed as the @id parameter rather than built into the SQL text.
                // ExecuteNonQuery returns the number of error rows removed, which is logged below.
                cmd.CommandText = "DELETE from errorlog where sensorid=@id";

                OAParameter param = cmd.CreateParameter();
                param.ParameterName = "@id";
                param.Value = id;
                cmd.Parameters.Add(param);
                cnt = cmd.ExecuteNonQuery();
            }
            int cntSensor = 0;
            using (var cmd = Context.Connection.CreateCommand())
            {
                // Removes the sensor's data logs in the same way. The count is used only for the
                // debug log line.
                cmd.CommandText = "DELETE from sensorlog where sensorid=@id";
                OAParameter param = cmd.CreateParameter();
                param.ParameterName = "@id";
                param.Value = id;
                cmd.Parameters.Add(param);
                cntSensor = cmd.ExecuteNonQuery();
            }
            log.DebugFormat("deleted {0} sensorlogs and {1} errorlogs for sensor id: {2}", cntSensor, cnt, id);
            // Commits the marked config row delete. When no config row matched, the raw log
            // deletes above have still run.
            Context.SaveChanges();
        }

        #endregion
    }
}

/*
 * Keeps the data behind the main window: an ORM context over a local SQL CE database, the timeline
 * ranges the graph binds to, the sync status flags, and a background firmware upgrade. A sync
 * polls every serial port. For each device whose version reply says it is a DataSnap, it reads
 * status, system config and sensors, then pages new log records into the database. A sync runs on
 * its own background thread, started by the constructor, by the repeating timer or by a manual
 * call. The static oLock lets only one sync run at a time, and IsSyncDisabled is checked between
 * steps so DisableSync can pause syncing before GetDataSnaps or GetDataSnapVMs take the ports.
 * Firmware upgrades run on FirmwareUpgradeWorker and report progress and completion through
 * Messenger under the "fw_progress" and "fw_complete" tokens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;

using Dalvanix;
using Dalvanix.WASUP;

using DataSnap;
using DataSnap.ViewModel;
using DataSnap.ViewModel.Objects;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using log4net;

using System.Windows;
using SnapView.Views;

namespace SnapView.ViewModel
{
    using SnapView.Resources;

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
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// One logger for the whole type, named after the declaring type found through reflection,
        /// so every instance writes under the MainViewModel logger.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Runs UpgradeFirmware off the UI thread. Its handlers are attached in the constructor,
        /// and UpgradeFirmware reads this worker's CancellationPending and calls its
        /// ReportProgress, so UpgradeFirmware is meant to run inside this worker's DoWork.
        /// </summary>
        private BackgroundWorker FirmwareUpgradeWorker = new BackgroundWorker();

        /// <summary>
        /// Static, so it is shared by every instance: at most one Sync body runs in the process at
        /// a time. Sync waits only 100 ms for it, so an overlapping request is dropped rather than
        /// queued.
        /// </summary>
        private static object oLock = new object();
        //default to 60 second
        public static uint SyncInterval = 60;
        //Make sure To set the timer interval based on SyncInterval
        private static System.Timers.Timer SyncTimer = new System.Timers.Timer();

        #region properties
        /// <summary>
        /// The <see cref="IsSyncActive" /> property's name.
        /// </summary>
        public const string IsSyncActivePropertyName = "IsSyncActive";

        /// <summary>
        /// True from the moment Sync takes the lock until the end of its finally block. DisableSync
        /// polls it to know when a running sync has stopped. It is written from the sync thread, so
        /// PropertyChanged for it is raised on that thread.
        /// </summary>
        private bool _IsSyncActive = false;

        /// <summary>
        /// Sets and gets the IsSyncActive property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsSyncActive
        {
            get
            {
                return _IsSyncActive;
            }

            set
            {
                // The equality check means bindings only get PropertyChanged on a real change; the
                // same guard is used by every property below.
                if (_IsSyncActive == value)
                {
                    return;
                }

                _IsSyncActive = value;
                log.DebugFormat("IsSyncActive set to:{0}", value.ToString());
                RaisePropertyChanged(IsSyncActivePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="IsSyncDisabled" /> property's name.
        /// </summary>
        public const string IsSyncDisabledPropertyName = "IsSyncDisabled";

        /// <summary>
        /// Cooperative stop flag. Sync checks it before taking the lock and between each device
        /// step and log batch, but a call already in progress on the port finishes before the next
        /// check sees it.
        /// </summary>
        private bool _IsSyncDisabled = false;

        /// <summary>
        /// Sets and gets the IsSyncDisabled property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsSyncDisabled 
        {
            get
            {
                return _IsSyncDisabled;
            }

            set
            {
                if (_IsSyncDisabled == value)
                {
                    return;
                }

                _IsSyncDisabled = value;
                RaisePropertyChanged(IsSyncDisabledPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="IsLogsToSync" /> property's name.
        /// </summary>
        public const string IsLogsToSyncPropertyName = "IsLogsToSync";

        /// <summary>
        /// Sync writes this through Globals.vm in most places and through this in the no-new-logs
        /// branch, and reads this at the end to decide whether to reset SyncStatusText. Those are
        /// the same value only when Globals.vm is this instance.
        /// </summary>
        private bool _IsLogsToSync = false;

        /// <summary>
        /// Sets and gets the IsLogsToSync property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsLogsToSync
        {
            get
            {
                return _IsLogsToSync;
            }

            set
            {
                if (_IsLogsToSync == value)
                {
                    return;
                }

                _IsLogsToSync = value;
                RaisePropertyChanged(IsLogsToSyncPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="SyncStatusText" /> property's name.
        /// </summary>
        public const string SyncStatusTextPropertyName = "SyncStatusText";

        /// <summary>
        /// During a log download Sync replaces this with a "remaining count" message, and puts this
        /// inactive text back only when no logs are left to sync.
        /// </summary>
        private string _SyncStatusText = App.SyncStatusInactive;

        /// <summary>
        /// Sets and gets the SyncStatusText property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string SyncStatusText
        {
            get
            {
                return _SyncStatusText;
            }

            set
            {
                if (_SyncStatusText == value)
                {
                    return;
                }

                _SyncStatusText = value;
                RaisePropertyChanged(SyncStatusTextPropertyName);
            }
        }
        /// <summary>
        /// The <see cref="ContextSnapView" /> property's name.
        /// </summary>
        public const string ContextSnapViewPropertyName = "ContextSnapView";

        /// <summary>
        /// Built once in the constructor. The folder and reading queries at the end of the class
        /// all read through this context.
        /// </summary>
        private SnapViewEntitiesModel _ContextSnapView = null;

        /// <summary>
        /// Sets and gets the ContextSnapView property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public SnapViewEntitiesModel ContextSnapView
        {
            get
            {
                return _ContextSnapView;
            }

            set
            {
                if (_ContextSnapView == value)
                {
                    return;
                }

                _ContextSnapView = value;
                RaisePropertyChanged(ContextSnapViewPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="PeriodStart" /> property's name.
        /// </summary>
        public const string PeriodStartPropertyName = "PeriodStart";

        /// <summary>
        /// PeriodStart and PeriodEnd hold the whole timeline range, VisiblePeriod holds the last
        /// month of it and Selection holds the last week. All six start at the construction time
        /// until SetTimeLinePeriods runs.
        /// </summary>
        private DateTime _PeriodStart = System.DateTime.Now;

        /// <summary>
        /// Sets and gets the PeriodStart property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime PeriodStart
        {
            get
            {
                return _PeriodStart;
            }

            set
            {
                if (_PeriodStart == value)
                {
                    return;
                }

                _PeriodStart = value;
                RaisePropertyChanged(PeriodStartPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="PeriodEnd" /> property's name.
        /// </summary>
        public const string PeriodEndPropertyName = "PeriodEnd";

        private DateTime _PeriodEnd = System.DateTime.Now;

        /// <summary>
        /// Sets and gets the PeriodEnd property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime PeriodEnd
        {
            get
            {
                return _PeriodEnd;
            }

            set
            {
                if (_PeriodEnd == value)
                {
                    return;
                }

                _PeriodEnd = value;
                RaisePropertyChanged(PeriodEndPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="VisiblePeriodStart" /> property's name.
        /// </summary>
        public const string VisiblePeriodStartPropertyName = "VisiblePeriodStart";

        private DateTime _VisiblePeriodStart = System.DateTime.Now;

        /// <summary>
        /// Sets and gets the VisiblePeriodStart property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime VisiblePeriodStart
        {
            get
            {
                return _VisiblePeriodStart;
            }

            set
            {
                if (_VisiblePeriodStart == value)
                {
                    return;
                }

                _VisiblePeriodStart = value;
                RaisePropertyChanged(VisiblePeriodStartPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="VisiblePeriodEnd" /> property's name.
        /// </summary>
        public const string VisiblePeriodEndPropertyName = "VisiblePeriodEnd";

        private DateTime _VisiblePeriodEnd = System.DateTime.Now;

        /// <summary>
        /// Sets and gets the VisiblePeriodEnd property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime VisiblePeriodEnd
        {
            get
            {
                return _VisiblePeriodEnd;
            }

            set
            {
                if (_VisiblePeriodEnd == value)
                {
                    return;
                }

                _VisiblePeriodEnd = value;
                RaisePropertyChanged(VisiblePeriodEndPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="SelectionStart" /> property's name.
        /// </summary>
        public const string SelectionStartPropertyName = "SelectionStart";

        private DateTime _SelectionStart = System.DateTime.Now;

        /// <summary>
        /// Sets and gets the SelectionStart property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime SelectionStart
        {
            get
            {
                return _SelectionStart;
            }

            set
            {
                if (_SelectionStart == value)
                {
                    return;
                }

                _SelectionStart = value;
                RaisePropertyChanged(SelectionStartPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="SelectionEnd" /> property's name.
        /// </summary>
        public const string SelectionEndPropertyName = "SelectionEnd";

        private DateTime _SelectionEnd = System.DateTime.Now;

        /// <summary>
        /// Sets and gets the SelectionEnd property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DateTime SelectionEnd
        {
            get
            {
                return _SelectionEnd;
            }

            set
            {
                if (_SelectionEnd == value)
                {
                    return;
                }

                _SelectionEnd = value;
                RaisePropertyChanged(SelectionEndPropertyName);
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
            // The database is created before the context is built, since the connection string
            // below points at a file in the data folder.
            Utils.CreateDatabase("snapview");

            string connString = System.Configuration.ConfigurationManager.ConnectionStrings["SnapViewEntityDiagrams"].ConnectionString;
            // Only the "|DataDirectory|\" form with the trailing backslash is replaced; the token
            // without a backslash would pass through unchanged.
            connString = connString.Replace("|DataDirectory|\\", Utils.GetDataPath());
            
            log.DebugFormat("SnapView.ConnString: {0}", connString);

            // The backend is SQL CE, and the mapping metadata comes from the embedded
            // SnapViewEntityDiagrams.rlinq resource rather than from attributes.
            var backendConfig = new Telerik.OpenAccess.BackendConfiguration() { Backend = "sqlce" };
            var metadataSource = Telerik.OpenAccess.Metadata.XmlMetadataSource.FromAssemblyResource("SnapViewEntityDiagrams.rlinq");

            ContextSnapView = new SnapViewEntitiesModel(connString, backendConfig, metadataSource);

            // The worker is wired before the design-mode return, so even a designer instance has
            // working handlers.
            FirmwareUpgradeWorker.WorkerSupportsCancellation = true;
            FirmwareUpgradeWorker.WorkerReportsProgress = true;
            FirmwareUpgradeWorker.DoWork += new DoWorkEventHandler(FirmwareUpgradeWorker_DoWork);
            FirmwareUpgradeWorker.ProgressChanged += new ProgressChangedEventHandler(FirmwareUpgradeWorker_ProgressChanged);
            FirmwareUpgradeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FirmwareUpgradeWorker_RunWorkerCompleted);

            // In design mode no sync runs, the timer is not started and the timeline keeps its
            // construction-time defaults.
            if (IsInDesignMode)
            {
                // Code runs in Blend --> create design time data.
                return;
            }
            
            //If there is already a datasnap plugged in when we start, let's do an initial sync.
            //perform a sync now...
            SyncTimed();

            //Setup the sync timer - eventhandler then interval ~60 sec then start
            SyncTimer.Elapsed += new System.Timers.ElapsedEventHandler(SyncTimer_Elapsed);
            // The interval is in milliseconds, so the default of 60 gives 60000. The first sync
            // was already started on its own thread just above, so the constructor does not wait
            // for it, and the timer adds one every interval after that.
            SyncTimer.Interval = SyncInterval * 1000;
            SyncTimer.AutoReset = true;  //repeat the timer
            SyncTimer.Start();

            // The initial view shows the last six months ending at tomorrow's midnight.
            SetTimeLinePeriods("timeline_6mo");
        }

        #endregion

        #region timeline Shifting

        /// <summary>
        /// Moves the whole range by a number of months, where a negative value moves it back.
        /// Visible always becomes the last month of the new range. The selection is kept only if
        /// both of its ends fall inside the new range; otherwise it becomes the last seven days.
        /// AddMonths clamps to month length, so an end on the 31st moved back one month from March
        /// lands on the last day of February.
        /// </summary>
        public void ShiftTimeLinePeriod(int months)
        {
            DateTime dtStartDest = this.PeriodStart.AddMonths(months);
            DateTime dtEndDest = this.PeriodEnd.AddMonths(months);
            bool resetSelection = false;
            // Either end of the selection outside the destination range forces a reset; the
            // else-if only adds the check on SelectionEnd.
            if (this.SelectionStart < dtStartDest || this.SelectionStart > dtEndDest)
            {
                resetSelection = true;
            }
            else if (this.SelectionEnd < dtStartDest || this.SelectionEnd > dtEndDest)
            {
                resetSelection = true;
            }

            // Period and Visible are always replaced, and the selection only when needed, so
            // listeners see the period change before any selection change.
            this.PeriodStart = dtStartDest;
            this.PeriodEnd = dtEndDest;
            this.VisiblePeriodStart = dtEndDest.AddMonths(-1);
            this.VisiblePeriodEnd = dtEndDest;

            if (resetSelection)
            {
                this.SelectionStart = dtEndDest.AddDays(-7);
                this.SelectionEnd = dtEndDest;
            }
        }
        /// <summary>
        /// Same rule as ShiftTimeLinePeriod with an explicit range. dtStart is not checked against
        /// dtEnd, and Visible and the reset selection are measured back from dtEnd.
        /// </summary>
        public void SetCustomTimeLinePeriod(DateTime dtStart, DateTime dtEnd)
        {
            bool resetSelection = false;
            if (this.SelectionStart < dtStart || this.SelectionStart > dtEnd)
            {
                resetSelection = true;
            }
            else if (this.SelectionEnd < dtStart || this.SelectionEnd > dtEnd)
            {
                resetSelection = true;
            }

            this.PeriodStart = dtStart;
            this.PeriodEnd = dtEnd;
            this.VisiblePeriodStart = dtEnd.AddMonths(-1);
            this.VisiblePeriodEnd = dtEnd;

            if (resetSelection)
            {
                this.SelectionStart = dtEnd.AddDays(-7);
                this.SelectionEnd = dtEnd;
            }
        }

        /// <summary>
        /// Picks a preset range by key. Unknown keys, and "timeline_seek", leave every property
        /// unchanged. Any exception in a branch falls back to a fixed twelve-month layout.
        /// </summary>
        public void SetTimeLinePeriods(string type = "timeline_12mo")
        {
            try
            {
                if (type == "timeline_6mo")
                {
                    // Midnight after today is used as the end, so all of today is inside the
                    // range. At 15:20 on day D, dt is 00:00 on D+1, and dtStart is the same time
                    // six months earlier.
                    DateTime dt = System.DateTime.Now.Date.AddDays(1);
                    DateTime dtStart = dt.AddMonths(-6);
                    bool resetSelection = false;
                    if (this.SelectionStart < dtStart || this.SelectionStart > dt)
                    {
                        resetSelection = true;
                    }
                    else if (this.SelectionEnd < dtStart || this.SelectionEnd > dt)
                    {
                        resetSelection = true;
                    }

                    this.PeriodStart = dtStart;
                    this.PeriodEnd = dt;
                    this.VisiblePeriodStart = dt.AddMonths(-1);
                    this.VisiblePeriodEnd = dt;

                    if (resetSelection)
                    {
                        this.SelectionStart = dt.AddDays(-7);
                        this.SelectionEnd = dt;
                    }
                }
                else if (type == "timeline_12mo")
                {
                    // Same as the six-month branch, but twelve months back from tomorrow's
                    // midnight.
                    DateTime dt = System.DateTime.Now.Date.AddDays(1);
                    DateTime dtStart = dt.AddMonths(-12);
                    bool resetSelection = false;
                    if (this.SelectionStart < dtStart || this.SelectionStart > dt)
                    {
                        resetSelection = true;
                    }
                    else if (this.SelectionEnd < dtStart || this.SelectionEnd > dt)
                    {
                        resetSelection = true;
                    }

                    this.PeriodStart = dtStart;
                    this.PeriodEnd = dt;
                    this.VisiblePeriodStart = dt.AddMonths(-1);
                    this.VisiblePeriodEnd = dt;

                    if (resetSelection)
                    {
                        this.SelectionStart = dt.AddDays(-7);
                        this.SelectionEnd = dt;
                    }
                }
                else if (type == "timeline_seek")
                {
                    //should already have the viewmodel postion all set.
                }
                else
                {
                    // Year stays -1 for any key not matched below, and the year > 0 test then
                    // skips the update entirely.
                    int year = -1;
                    if (type == "timeline_curyr")
                    {
                        year = System.DateTime.Now.Year;
                    }
                    else if (type == "timeline_yrminus1")
                    {
                        year = System.DateTime.Now.AddYears(-1).Year;
                    }
                    else if (type == "timeline_yrminus2")
                    {
                        year = System.DateTime.Now.AddYears(-2).Year;
                    }
                    else if (type == "timeline_yrminus3")
                    {
                        year = System.DateTime.Now.AddYears(-3).Year;
                    }
                    if (year > 0)
                    {
                        // The calendar-year range ends at 00:00 on 31 December, so records later
                        // on that last day fall after PeriodEnd. Visible becomes the month before
                        // that midnight and a reset selection becomes the last seven days.
                        DateTime dt = new DateTime(year, 12, 31);
                        DateTime dtStart = new DateTime(year, 01, 01);
                        bool resetSelection = false;
                        if (this.SelectionStart < dtStart || this.SelectionStart > dt)
                        {
                            resetSelection = true;
                        }
                        else if (this.SelectionEnd < dtStart || this.SelectionEnd > dt)
                        {
                            resetSelection = true;
                        }
                        this.PeriodStart = dtStart;
                        this.PeriodEnd = dt;
                        this.VisiblePeriodStart = dt.AddMonths(-1);
                        this.VisiblePeriodEnd = dt;

                        if (resetSelection)
                        {
                            this.SelectionStart = dt.AddDays(-7);
                            this.SelectionEnd = dt;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fallback layout: twelve months, last month visible and last week selected, all
                // ending at tomorrow's midnight. The selection is overwritten here without the
                // usual inside-range check.
                log.ErrorFormat("MainViewModel.SetTimeLinePeriod err:{0}", ex.Message);
                DateTime dt = System.DateTime.Now.Date.AddDays(1);
                this.PeriodEnd = dt;
                this.VisiblePeriodEnd = dt;
                this.SelectionEnd = dt;
                this.PeriodStart = dt.AddYears(-1);
                this.VisiblePeriodStart = dt.AddMonths(-1);
                this.SelectionStart = dt.AddDays(-7);
            }
        }
        #endregion

        #region DataSnap

        /// <summary>
        /// Runs on a thread-pool thread and only starts another sync thread, so the timer callback
        /// returns at once.
        /// </summary>
        void SyncTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            //perform sync to database
            SyncTimed();
        }

        /// <summary>
        /// Each sync gets a fresh background thread, so it does not keep the process alive. The
        /// thread name is passed as the argument Sync logs as its type label.
        /// </summary>
        public void SyncManual()
        {
            log.Debug("Manual sync begin");
            Thread t = new Thread(Sync);
            t.IsBackground = true;
            t.Name = "ManSyn";
            t.Start(t.Name);
        }

        /// <summary>
        /// Same as SyncManual but labelled "TmrSyn"; the constructor and the timer both call it.
        /// </summary>
        public void SyncTimed()
        {
            log.Debug("timed sync begin");
            Thread t = new Thread(Sync);
            t.IsBackground = true;
            t.Name = "TmrSyn";
            t.Start(t.Name);
        }


        /// <summary>
        /// Full sync pass. It checks the disable flag, takes the lock, and visits each port: open
        /// at 115200 8N1, ask for the version, and for a DataSnap save config and sensors, then
        /// page logs into the database. The port is always closed afterwards. The finally block
        /// releases the lock, updates the snap folder and clears the active flag.
        /// </summary>
        private void Sync(object oType)
        {
            int snapCount = 0;
            string type = Convert.ToString(oType);
            string logLastId = string.Empty;

            DateTime dt = System.DateTime.Now;

            // This check happens before the lock, so a disabled request leaves IsSyncActive and
            // the status text untouched.
            if (this.IsSyncDisabled)
            {
                log.Debug("Sync is currently disabled. aborting request to sync");
                return;
            }


            // Gives up after 100 ms if another sync holds the lock, and goes to the else branch
            // that only logs.
            if (Monitor.TryEnter(oLock, 100))
            {
                this.IsSyncActive = true;
                log.InfoFormat("---- sync begin - {0} ----", type);
                try
                {
                    CommPortWMIList ports = new CommPortWMIList();
                    // With no ports, the thrown message goes to the outer catch and is logged
                    // there. The finally block still releases the lock and resets status.
                    if (ports.Count == 0)
                    {
                        Globals.vm.IsLogsToSync = false;
                        throw new Exception(App.NoDataSnaps);
                    }
                    //for each comm port available (VCP = virtual com port)
                    foreach (CommPortWMI port in ports)
                    {
                        // Created per port and null until opened, so the inner finally only closes
                        // what was actually created. A break on the disable flag leaves the
                        // foreach but still runs that port's finally.
                        DalvanixSerialPort serialPort = null;
                        Protocol prot = null;
                        if (this.IsSyncDisabled)
                            break;
                        try
                        {
                            //open up the virtual com port            
                            serialPort = new DalvanixSerialPort(port.PortName, 115200, Parity.None, 8, StopBits.One);
                            serialPort.Open();
                            prot = new Protocol(serialPort, true);
                            //sent the verion command
                            VersionCommand version = new VersionCommand(prot.GetVersion());

                            // Ports whose version reply is not a DataSnap are opened and closed
                            // with no other traffic, but the graph refresh in the finally still
                            // runs for them.
                            if (version.IsDataSnap)
                            {
                                if (this.IsSyncDisabled)
                                    break;
                                log.DebugFormat("connected to port: {0} snapid:{1}", port.PortName, version.Id);
                                snapCount++;
                                //see if are at the right place in the datasnap log
                                DataSnapViewModel dsVM = new DataSnapViewModel(version.HexId, serialPort, port.PortName, version);
                                if (this.IsSyncDisabled)
                                    break;
                                // Status is read first because its LastLogId decides whether logs
                                // are fetched. Config and sensors are read from the device and
                                // saved before any log paging.
                                dsVM.Status = new StatusCommand(prot.GetStatus());
                                dsVM.SysCfg.GetFromController(prot);
                                dsVM.SysCfg.SaveToDB();
                                if (this.IsSyncDisabled)
                                    break;
                                dsVM.Sensors.GetFromController(prot);
                                dsVM.Sensors.SaveToDB();
                                int intReadCount = 0;
                                ulong ulReadCount = 0;
                                // The highest log id already stored for this device is where the
                                // next log request starts.
                                ulong dbMaxLogId = dsVM.GetLastLogId();
                                if (dsVM.Status.LastLogId > dbMaxLogId)
                                {
                                    // For example, a device LastLogId of 1250 and a stored maximum
                                    // of 1000 gives 250 records to get.
                                    ulong ulRecsToGet = dsVM.Status.LastLogId - dbMaxLogId;
                                    log.DebugFormat("Sync Logs. begin logid:{0}   end logid:{1}", dbMaxLogId, dsVM.Status.LastLogId);
                                    Globals.vm.IsLogsToSync = true;
                                    // Keeps requesting batches of up to 100 while the last batch
                                    // returned rows. A null reply sets the count to 0 and ends the
                                    // loop, and the disable flag breaks out of it.
                                    do
                                    {
                                        // The remaining count uses the stored maximum updated
                                        // after each batch. With the 1000→1250 example, after a
                                        // batch whose highest id is 1100 it shows 150.
                                        Globals.vm.SyncStatusText = string.Format("{0} {1} {2}", dsVM.Status.LastLogId - dbMaxLogId, App.LogsLeftToSyncFromDataSnap,dsVM.SysCfg.Name);
                                        if (this.IsSyncDisabled)
                                            break;
                                        //get the next N-recs request this number of records at a time
                                        string[] datagramLogs = prot.GetLogs(dbMaxLogId, 100);
                                        if (datagramLogs != null)
                                        {
                                            //get an object we can use to write to the database.
                                            SensorLogList logList = new SensorLogList(dsVM.SystemId, datagramLogs);
                                            // Records are saved before dbMaxLogId moves, so the
                                            // next request starts from the highest id that was
                                            // actually written.
                                            logList.Save();
                                            //update the Max Log ID processed.
                                            dbMaxLogId = logList.Max(o => o.LogId);
                                            //keep track of total records requested
                                            intReadCount = logList.Count;

                                            //update the total count processed
                                            ulReadCount = ulReadCount + (ulong)intReadCount;
                                            // intReadCount is the current batch and ulReadCount
                                            // the running total for this device.
                                            log.DebugFormat("Sync Logs cur:{0}  total:{1}", intReadCount, ulReadCount);
                                        }
                                        else
                                        {
                                            intReadCount = 0;
                                        }
                                    } while (intReadCount > 0);
                                    // The flag is cleared only if enough records arrived or the
                                    // stored maximum caught up to the device. Otherwise it stays
                                    // true, and the finally block keeps the progress text instead
                                    // of the inactive text.
                                    if( ulReadCount >= ulRecsToGet || dsVM.Status.LastLogId == dbMaxLogId)
                                        Globals.vm.IsLogsToSync = false;
                                    log.DebugFormat("Total logs read:{0}", ulReadCount);
                                }
                                else
                                {
                                    log.DebugFormat("no need to sync logs. logid:{0} end logid:{1}", dbMaxLogId, dsVM.Status.LastLogId);
                                    this.IsLogsToSync = false;
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one port is logged and the loop moves to the next port.
                            log.ErrorFormat("sync error:{0}", ex.Message);
                        }
                        finally
                        {
                            // Runs for every visited port, DataSnap or not. It releases the port
                            // and protocol, and asks the graph to refresh only when the graph view
                            // is active and a refresh callback is set.
                            if (serialPort != null)
                                serialPort.Close();
                            if (prot != null)
                                prot.Dispose();
                            if (Globals.ActiveView is GraphView && Globals.RefreshGraphAsync != null)
                            {
                                Globals.RefreshGraphAsync();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Also catches the "no ports" exception thrown above.
                    log.ErrorFormat("Sync err:{0}", ex.Message);
                }

                finally
                {
                    try
                    {
                        log.Debug("Monitor.Exit - releasing lock");
                        // Released here so a timed or manual sync can start as soon as this one
                        // has logged its end.
                        Monitor.Exit(oLock);
                    }
                    catch
                    { 
                        Monitor.Exit(oLock); 
                    }

                    DateTime dtNow = System.DateTime.Now;
                    TimeSpan tsLength = dtNow - dt;
                    // Time to the next sync is the start time plus the interval, minus now. If the
                    // sync ran long, whole intervals are added until it is not negative: with 60 s
                    // and a 130 s sync, -70 becomes -10, then 50.
                    TimeSpan tsTillNextSync = dt.AddSeconds(Convert.ToDouble(SyncInterval)) - dtNow;
                    int totalSeconds = (int)tsTillNextSync.TotalSeconds;
                    while (totalSeconds < 0)
                        totalSeconds = totalSeconds + Convert.ToInt32(SyncInterval);
                    // Built from whole seconds only, and used just for the log line below.
                    tsTillNextSync = new TimeSpan(0, 0, totalSeconds);
                    log.DebugFormat("sync Length: {0} secs. next sync time: {1} [in {2} mins {3} secs]", tsLength.TotalSeconds, System.DateTime.Now.Add(tsTillNextSync), tsTillNextSync.Minutes, tsTillNextSync.Seconds);

                    // Runs after every sync that got the lock, including ones that found no ports
                    // or failed.
                    Utils.UpdateSnapFolder();

                    log.InfoFormat("---- sync end - {0} ----", type);

                    

                    // Cleared last, after the folder update, so DisableSync's wait also covers
                    // that step.
                    this.IsSyncActive = false;
                    if (!this.IsLogsToSync)
                    {
                        SyncStatusText = App.SyncStatusInactive;
                    }
                }
            }
            else
                log.Error("Sync aborted - a sync is currently in progress (locked)");
        }

        /// <summary>
        /// Returns false instead of throwing if starting the timer fails. A sync thread already
        /// running is not affected.
        /// </summary>
        public bool StartTimer()
        {
            try
            {
                SyncTimer.Start();
                return true;
            }
            catch (Exception ex)
            {
                log.DebugFormat("StartTimer err:{0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Stopping the timer only prevents future ticks; a sync already started keeps running
        /// until it ends or sees IsSyncDisabled.
        /// </summary>
        public bool StopTimer()
        {
            try
            {
                SyncTimer.Stop();
                return true;
            }
            catch (Exception ex)
            {
                log.DebugFormat("StopTimer err:{0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets the flag first so a running sync breaks at its next check, then waits up to 5000 ms
        /// for IsSyncActive to clear. It returns true when no sync is active at the end. The flag
        /// stays set even when false is returned.
        /// </summary>
        public bool DisableSync()
        {
            log.Debug("**** user disabled Sync ****");
            this.IsSyncDisabled = true;
            DateTime dt = System.DateTime.Now;
            log.DebugFormat("before wait. IsSyncActive:{0}", this.IsSyncActive);
            while (this.IsSyncActive && System.DateTime.Now.Subtract(dt).TotalMilliseconds < 5000)
            {
                // Sleep(0) only gives up the rest of the time slice, so this loop keeps the thread
                // running while it waits.
                System.Threading.Thread.Sleep(0);
            }
            log.DebugFormat("after wait. IsSyncActive:{0}", this.IsSyncActive);

            if (this.IsSyncActive == true)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only clears the flag; no sync is started here, so the next one comes from the timer or a
        /// manual call.
        /// </summary>
        public void EnableSync()
        {
            log.Debug("**** user enabled Sync ****");
            this.IsSyncDisabled = false;
        }

        /// <summary>
        /// One entry per folder row, ordered by snap name then sensor id. Sensorid is converted to
        /// uint, which throws if a stored value is negative or out of range.
        /// </summary>
        public List<SensorSnap> GetSensorSnapsFromFolderDB()
        {
            var oQuery = ContextSnapView.DatafolderDBs.OrderBy(q => q.Snapname).ThenBy(q => q.Sensorid);
            var query = from q in oQuery
                        select new SensorSnap(q.Snapid, q.Snapname, Convert.ToUInt32(q.Sensorid), q.Sensorname, q.Sensorsn);
            return query.ToList();
        }

        /// <summary>
        /// Each snap appears once, built from the first row of its id group, with sensor id 0.
        /// </summary>
        public List<SensorSnap> GetUniqueSnapsFromFolderDB()
        {
            var query = from q in ContextSnapView.DatafolderDBs
                        select new SensorSnap(q.Snapid, q.Snapname, 0);
            // SensorSnap has no value equality, so the loggers are told apart by their id.
            return query.GroupBy(s => s.SnapId).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// Rows for a single snap id in sensor order, including the five R1–R5 reading values for
        /// each sensor.
        /// </summary>
        public List<SensorSnap> GetSensorsFromFolderDB(string snapid)
        {
            var oQuery = ContextSnapView.DatafolderDBs.Where(q => q.Snapid.Equals(snapid)).OrderBy(q => q.Sensorid);
            var query = from q in oQuery
                        select new SensorSnap(q.Snapid, q.Snapname, Convert.ToUInt32(q.Sensorid), q.Sensorname, q.Sensorsn, q.R1, q.R2, q.R3, q.R4, q.R5);
            return query.ToList();
        }

        /// <summary>
        /// Pauses sync, then opens every port and reads its system config to pair the device name
        /// with the port name. Ports that fail are logged and skipped. There is no version check,
        /// so any port that answers the config request is listed. If sync could not be paused, the
        /// list is returned empty. Sync is re-enabled on both paths.
        /// </summary>
        public ObservableCollection<DataSnapPort> GetDataSnaps()
        {
            log.Debug("Inside GetDataSnaps");
            ObservableCollection<DataSnapPort> oColDSPorts = new ObservableCollection<DataSnapPort>();
            if (Globals.vm.DisableSync())
            {
                CommPortWMIList ports = new CommPortWMIList();
                foreach (CommPortWMI port in ports)
                {
                    log.DebugFormat("opening port:{0}", port.PortName);
                    DalvanixSerialPort serialPort = null;
                    Protocol prot = null;
                    try
                    {
                        //open up the virtual com port            
                        serialPort = new DalvanixSerialPort(port.PortName, 115200, Parity.None, 8, StopBits.One);
                        serialPort.Open();
                        log.DebugFormat("serialport:{0} is open", port.PortName);
                        prot = new Protocol(serialPort, true);
                        SystemCfg dp = SystemCfg.GetDataFromController(null, prot);
                        oColDSPorts.Add(new DataSnapPort(dp.Name, port.PortName));
                    }
                    catch (Exception ex)
                    {
                        log.ErrorFormat("GetDataSnaps port:{0} err:{1}", port.PortName, ex.Message);
                    }
                    finally
                    {
                        if (serialPort != null)
                            serialPort.Close();
                        if (prot != null)
                            prot.Dispose();
                    }
                }
            }
            else
            {
                log.ErrorFormat("unable to disable sync");
            }
            Globals.vm.EnableSync();
            return oColDSPorts;
        }

        /// <summary>
        /// Like GetDataSnaps, but only devices whose version reply is a DataSnap are added, each
        /// marked selected with config and sensors loaded. The serial port handed to each view
        /// model is closed in the finally, so later users such as UpgradeFirmware reopen by
        /// PortName.
        /// </summary>
        public DataSnapViewModelList GetDataSnapVMs()
        {
            log.Debug("Inside GetDataSnaps");
            DataSnapViewModelList colDSVM = new DataSnapViewModelList();

            if (Globals.vm.DisableSync())
            {
                CommPortWMIList ports = new CommPortWMIList();
                foreach (CommPortWMI port in ports)
                {
                    log.DebugFormat("opening port:{0}", port.PortName);
                    DalvanixSerialPort serialPort = null;
                    Protocol prot = null;
                    try
                    {
                        //open up the virtual com port            
                        serialPort = new DalvanixSerialPort(port.PortName, 115200, Parity.None, 8, StopBits.One);
                        serialPort.Open();
                        prot = new Protocol(serialPort, true);
                        VersionCommand version = new VersionCommand(prot.GetVersion());
                        if (version.IsDataSnap)
                        {
                            DataSnapViewModel dp = new DataSnapViewModel(version.HexId, serialPort, port.PortName, version);
                            dp.IsSelected = true;
                            dp.SysCfg.GetFromController(prot);
                            dp.Sensors.GetFromController(prot); 
                            colDSVM.Add(dp);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.ErrorFormat("GetDataSnapVMs port:{0} err:{1}", port.PortName, ex.Message);
                    }
                    finally
                    {
                        if (serialPort != null)
                            serialPort.Close();
                        if (prot != null)
                            prot.Dispose();
                    }
                }
            }
            else
            {
                log.ErrorFormat("unable to get DataSnapVMs");
            }
            Globals.vm.EnableSync();
            return colDSVM;
        }


        /// <summary>
        /// Reading descriptions are sorted by name, each carrying its five R1–R5 values.
        /// </summary>
        public List<ReadingDescription> GetDefaultReadingDescriptions()
        {
            var query = from q in ContextSnapView.ReadingDBs
                        orderby q.Name
                        select new ReadingDescription(q.Name, q.R1, q.R2, q.R3, q.R4, q.R5);

            return query.ToList();
        }
        #endregion

        /// <summary>
        /// Runs on the worker thread. Exceptions are turned into e.Result text, so
        /// RunWorkerCompleted sees them as a result, not as e.Error. Cancellation is checked here
        /// before the start and again after UpgradeFirmware, which checks for each logger and each
        /// chunk and stops early, so a stopped upgrade is reported as cancelled.
        /// </summary>
        void FirmwareUpgradeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // get the list of selected datasnaps passed in.
            ObservableCollection<DataSnapViewModel> oSnaps = e.Argument as ObservableCollection<DataSnapViewModel>;

            if (worker.CancellationPending == true)
            {
                e.Cancel = true;
                return;
            }
            try
            {
                UpgradeFirmware(oSnaps);
                if (worker.CancellationPending)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                e.Result = ex.Message;
                log.ErrorFormat("Firware Upgrade failed. err:{0}", ex.Message);
            }
        }

        /// <summary>
        /// Turns the worker outcome into one "fw_complete" message. Cancelled or e.Error sends
        /// App.Error, a result sends its text, and no result sends an empty string. Because DoWork
        /// catches exceptions into e.Result, a failed upgrade arrives through the result branch.
        /// </summary>
        void FirmwareUpgradeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Debug("inside FirmwareUpgradeWorker_RunWorkerCompleted");
            if (e.Cancelled == true)
            {
                Messenger.Default.Send<string>(App.Error, "fw_complete");
            }
            else if (e.Error != null)
            {
                Messenger.Default.Send<string>(App.Error, "fw_complete");
            }
            else if (e.Result != null)
            {
                // If ToString throws, the empty string is sent.
                string result = "";
                try
                {
                    result = e.Result.ToString();
                }
                catch
                {
                }

                Messenger.Default.Send<string>(result, "fw_complete");
            }
            else
            {
                Messenger.Default.Send<string>("", "fw_complete");
            }
        }

        /// <summary>
        /// Raised through the synchronization context captured when RunWorkerAsync was called, and
        /// forwards the percentage as an int under "fw_progress".
        /// </summary>
        void FirmwareUpgradeWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                Messenger.Default.Send<int>(e.ProgressPercentage, "fw_progress");
            }
            catch (Exception ex)
            {
                log.ErrorFormat("FirmwareUpgradeWorker_ProgressChanged. err:{0}", ex.Message);
            }
        }

        /// <summary>
        /// Calls made while an upgrade is already running are ignored without notice.
        /// </summary>
        public void UpgradeFirmwareThread(ObservableCollection<DataSnapViewModel> snaps)
        {
            if (!FirmwareUpgradeWorker.IsBusy)
            {
                FirmwareUpgradeWorker.RunWorkerAsync(snaps);
            }
        }

        /// <summary>
        /// Upgrades each selected device in turn. For each one it opens the port, deletes the
        /// firmware, uploads the image in 1024-byte chunks and executes the upgrade. It then polls
        /// the port list for up to 10 seconds until the same port name shows up again. Cancellation
        /// stops it between devices or between chunks, and any exception stops the remaining
        /// devices.
        /// </summary>
        public void UpgradeFirmware(ObservableCollection<DataSnapViewModel> snaps)
        {
            log.Info("---- firmware upgrade begin  ----");
            int bufferSize = 1024;
            int bytesRead = 0;
            int percent = 0;
            float percentage = 0;
            float increment = 0;

            foreach (DataSnapViewModel snap in snaps)
            {
                if (FirmwareUpgradeWorker.CancellationPending)
                    break;
                DalvanixSerialPort serialPort = null;
                Protocol prot = null;
                try
                {
                    serialPort = new DalvanixSerialPort(snap.PortName, 115200, Parity.None, 8, StopBits.One);
                    serialPort.Open();
                    prot = new Protocol(serialPort, true);
                    prot.DeleteFirmware();
                    // Progress 1 signals that the delete finished, before any chunk is sent.
                    this.FirmwareUpgradeWorker.ReportProgress(1);

                    FileInfo fi = new FileInfo(snap.WAFF_File.Filename);
                    log.DebugFormat("Upgrading firmware. file :{0}", fi.FullName);
                    SimpleBIN waff = new SimpleBIN(fi.FullName);
                    // EndAddress is used as the byte count copied from the start of m_buffer.
                    int remainder = waff.EndAddress;
                    bytesRead = 0;

                    // Computed once from the first device's image size and reused for every
                    // device. With 2 devices and 50000 bytes, 50000/1024 is 48 by integer
                    // division, plus 3 gives 51, times 2 gives 102, so each chunk adds about 0.98.
                    // The percentage also carries over from one device to the next.
                    if (increment == 0)
                        //some multiplier to account for command length and non-data packet occurances
                        increment = 100f / (snaps.Count * ((remainder / bufferSize) + 3));
                    while (remainder > 0)
                    {
                        if (FirmwareUpgradeWorker.CancellationPending)
                            break;
                        // The last chunk is shorter: 50000 bytes gives 48 full chunks and one of
                        // 848.
                        int iRead = remainder > bufferSize ? bufferSize : remainder;
                        byte[] buffer = new byte[iRead];
                        Array.Copy(waff.m_buffer, bytesRead, buffer, 0, iRead);
                        prot.UploadFirmware(buffer);
                        bytesRead += buffer.Length;
                        remainder = remainder - buffer.Length;
                        percentage += increment;
                        percent = Convert.ToInt32(percentage);
                        FirmwareUpgradeWorker.ReportProgress(percent);
                    }

                    // A cancel during the upload leaves only part of the image, so the upgrade
                    // command is not sent.
                    if (FirmwareUpgradeWorker.CancellationPending)
                        break;

                    // The port and protocol are released right after the execute command, before
                    // the wait below. The finally block releases them again.
                    prot.ExecuteFirmwareUpgrade();
                    if (serialPort != null)
                    {
                        serialPort.Close();
                    }
                    if (prot != null)
                        prot.Dispose();
                    //need to wait here until the datasnap reboots to refreh the cmd port list in the upgrade datasnap view.
                    bool found = false;
                    // Each try sleeps 1 s, re-reads the port list and adds 1 to the reported
                    // percent. The first check comes after the first sleep, and a matching port
                    // name counts as found.
                    int iMaxTries = 0;


                    //give the data snap at least 10 seconds to reboot.
                    while (found==false && iMaxTries < 10)
                    {
                        FirmwareUpgradeWorker.ReportProgress(percent);
                        log.DebugFormat("UpgradeFW sleeping 1 sec try:{0}", iMaxTries);
                        System.Threading.Thread.Sleep(1000);
                        CommPortWMIList ports = new CommPortWMIList();
                        foreach (CommPortWMI port in ports)
                        {
                            if (port.PortName == snap.PortName)
                            {
                                found = true;
                                break;
                            }
                        }
                        iMaxTries++;
                        percent++;
                    }
                    //if the new port does not show up after 10 seconds throw an expection.
                    if (!found)
                        throw new Exception(App.FirmwareUpgradeUnplugUSB);
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("UpgradeFirmware error:{0}", ex.Message);
                    // Rethrowing ends the foreach, so remaining devices are not touched. DoWork
                    // turns the message into e.Result.
                    throw ex; //if we get an error, we probably have a flash corruption and should stop
                }
                finally
                {
                    // Releases the port and protocol on every exit, including a cancel break or a
                    // thrown error.
                    if (serialPort != null)
                    {
                        serialPort.Close();
                    }
                    if (prot != null)
                        prot.Dispose();
                }
            }
        }
    }
}

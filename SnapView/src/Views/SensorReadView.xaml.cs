/*
 * Reads sensor values and logger status over serial ports from a WPF page without blocking the UI.
 * Each button handler proceeds only when Globals.vm.DisableSync returns true. A *Thread method
 * then builds the work list, sets IsReading and starts one of two BackgroundWorkers. The worker
 * bodies open one port per logger, read each item and pass every result through ReportProgress, so
 * the progress handlers update Sensors or Snaps on the UI thread. The completion handlers send any
 * error text to the "DisplayError" messenger channel, clear IsReading and call EnableSync; because
 * both workers are checked for IsBusy before either starts, only one runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Dalvanix.WASUP;
using DataSnap.ViewModel;
using DataSnap.ViewModel.Objects;
using GalaSoft.MvvmLight.Messaging;
using log4net;

namespace SnapView.Views {
    public partial class SensorReadView : System.Windows.Controls.Page, INotifyPropertyChanged {
        /// <summary>
        /// One logger for the page, named after its declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The dependency property backs the Sensors wrapper, whose setter also raises
        /// PropertyChanged so INotifyPropertyChanged listeners see the same change.
        /// </summary>
        public static DependencyProperty SensorsProperty =
            DependencyProperty.Register("Sensors",
            typeof(ObservableCollection<SensorCfg>),
            typeof(SensorReadView));

        /// <summary>
        /// Holds only the sensors of the current read. The *Thread methods clear and refill it, the
        /// sensor progress handler matches results against it, and Copy Data exports it.
        /// </summary>
        public ObservableCollection<SensorCfg> Sensors {
            get { return (ObservableCollection<SensorCfg>)GetValue(SensorsProperty); }
            set {
                SetValue(SensorsProperty, value);
                NotifyPropertyChanged("Sensors");
            }
        }

        public static DependencyProperty SnapsProperty =
            DependencyProperty.Register("Snaps",
            typeof(DataSnapViewModelList),
            typeof(SensorReadView));

        /// <summary>
        /// Holds the logger view models from Globals.vm. Their PortName, SystemId, Sensors and
        /// Status are what the read methods and the checkbox handlers work on.
        /// </summary>
        public DataSnapViewModelList Snaps {
            get { return (DataSnapViewModelList)GetValue(SnapsProperty); }
            set {
                SetValue(SnapsProperty, value);
                NotifyPropertyChanged("Snaps");
            }
        }

        public static DependencyProperty IsReadingProperty =
            DependencyProperty.Register("IsReading",
            typeof(Boolean),
            typeof(SensorReadView));

        /// <summary>
        /// Set to true just before a worker starts, and cleared in the completion handlers or when
        /// a read is rejected for having nothing selected.
        /// </summary>
        public Boolean IsReading {
            get { return (Boolean)GetValue(IsReadingProperty); }
            set {
                SetValue(IsReadingProperty, value);
                NotifyPropertyChanged("IsReading");
            }
        }

        /// <summary>
        /// ReadWorker reads sensor values and ReadStatusWorker reads logger status. The two share
        /// the IsBusy guard, IsReading and the Cancel button.
        /// </summary>
        private BackgroundWorker ReadWorker = new BackgroundWorker();
        private BackgroundWorker ReadStatusWorker = new BackgroundWorker();

        public SensorReadView() {
            InitializeComponent();

            // Registered under the "DisplayError" token so the completion handlers can show errors
            // by sending a plain string.
            Messenger.Default.Register<String>(this, "DisplayError", DisplayError);

            Sensors = new ObservableCollection<SensorCfg>();
            // With the page as its own DataContext, XAML bindings resolve to Sensors, Snaps and
            // IsReading.
            DataContext = this;

            // Both flags are required: without them BackgroundWorker throws
            // InvalidOperationException from CancelAsync and ReportProgress.
            ReadWorker.WorkerSupportsCancellation = true;
            ReadWorker.WorkerReportsProgress = true;
            ReadWorker.DoWork += ReadWorker_DoWork;
            ReadWorker.ProgressChanged += ReadWorker_ProgressChanged;
            ReadWorker.RunWorkerCompleted += ReadWorker_RunWorkerCompleted;

            ReadStatusWorker.WorkerSupportsCancellation = true;
            ReadStatusWorker.WorkerReportsProgress = true;
            ReadStatusWorker.DoWork += ReadStatusWorker_DoWork;
            ReadStatusWorker.ProgressChanged += ReadStatusWorker_ProgressChanged;
            ReadStatusWorker.RunWorkerCompleted += ReadStatusWorker_RunWorkerCompleted;
        }

        #region helpers
        /// <summary>
        /// A null or empty message is ignored, and any exception from the dialog is swallowed, so a
        /// failed display cannot break a completion handler.
        /// </summary>
        private void DisplayError(string sMsg) {
            try {
                if (!String.IsNullOrEmpty(sMsg)) {
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, sMsg, "");
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Reloads the logger list and resets status. A logger with no Status gets a new
        /// StatusCommand; an existing one keeps its object but has GotData cleared.
        /// </summary>
        private void GetSnaps() {
            Snaps = Globals.vm.GetDataSnapVMs();
            foreach (var snap in Snaps) {
                if (snap.Status == null)
                    snap.Status = new StatusCommand();
                else
                    snap.Status.GotData = false;
            }
            NotifyPropertyChanged("Snaps");
        }
        #endregion

        /// <summary>
        /// When DisableSync returns false nothing happens. Otherwise the Thread method or the
        /// completion handler calls EnableSync later.
        /// </summary>
        private void btnReadSensors_Click(object sender, RoutedEventArgs e) {
            if (Globals.vm.DisableSync()) {
                GetSelectedSensorDataThread();
            }
        }

        private void btnReadAllSensors_Click(object sender, RoutedEventArgs e) {
            // Same pairing as Read Sensors: GetAllSensorData and the completed handler enable
            // sync again.
            if (Globals.vm.DisableSync()) {
                GetAllSensorDataThread();
            }
        }

        /// <summary>
        /// Builds one text block: the header line, then a newline and one line per sensor in
        /// Sensors. With two sensors the result is header + "\n" + line1 + "\n" + line2. Only the
        /// sensors of the last read are included.
        /// </summary>
        private void btnCopyData_Click(object sender, RoutedEventArgs e) {
            try {
                String results = SensorCfg.CopyReadingDataHeader();
                foreach (var sensor in Sensors) {
                    results += String.Format("\n{0}", sensor.CopyReadingData());
                }
                Clipboard.SetData(DataFormats.Text, results);
                cTaskDialog.MessageBoxInfo(SnapView.Resources.App.Success, SnapView.Resources.App.SuccessfulSensorDataCopy, null);
            }
            catch (Exception ex) {
                log.ErrorFormat("btnCopyData_Click err:{0}", ex.Message);
                cTaskDialog.MessageBoxError(SnapView.Resources.App.Failure, SnapView.Resources.App.FailedSensorDataCopy, ex.Message);
            }
        }

        /// <summary>
        /// Runs on a pool thread. Every exception is caught and stored in ErrMsg, so e.Result
        /// always holds a ReadWorkerArgs and e.Error stays null.
        /// </summary>
        private void ReadWorker_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker worker = sender as BackgroundWorker;
            ReadWorkerArgs results = new ReadWorkerArgs();
            if (worker.CancellationPending) {
                e.Cancel = true;
            }
            else {
                ReadWorkerArgs args = (ReadWorkerArgs)e.Argument;
                try {
                    // ReadWorkerArgs() asks for all sensors, ReadWorkerArgs(list) for the list.
                    results = args.IsAllSensors ? GetAllSensorData() : GetSelectedSensorData(args.Sensors);
                    // Setting e.Cancel makes RunWorkerCompleted see Cancelled as true, and then no
                    // message is shown.
                    if (results.IsCanceled)
                        e.Cancel = true;
                    // Copies the request's Operation onto the result so the completion side can
                    // tell which request it belongs to.
                    results.Operation = args.Operation;
                }
                catch (Exception ex) {
                    log.ErrorFormat("Manual Read failed. err:{0}", ex.Message);
                    results.ErrMsg = ex.Message;
                }
            }
            e.Result = results;
        }

        /// <summary>
        /// Runs on the UI thread. A cancelled run shows nothing; otherwise a result that is not
        /// IsSuccess has its ErrMsg sent to DisplayError.
        /// </summary>
        private void ReadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            log.Debug("inside ReadWorker_RunWorkerCompleted");
            try {
                if (!e.Cancelled) {
                    if (e.Error != null) {
                        if (e.Result is ReadWorkerArgs) {
                            Messenger.Default.Send<string>(((ReadWorkerArgs)e.Result).ErrMsg.Substring(0, 25), "DisplayError");
                        }
                        else {
                            Messenger.Default.Send<string>(SnapView.Resources.App.ErrorReadingSensor, "DisplayError");
                        } 
                    }
                    else {
                        if (e.Result is ReadWorkerArgs) {
                            ReadWorkerArgs results = (ReadWorkerArgs)e.Result;
                            if (!results.IsSuccess && !results.IsSuccess) {
                                Messenger.Default.Send<string>(results.ErrMsg, "DisplayError");
                            }
                        }
                    }
                }
            }
            catch {
            }
            finally {
                // The finally block clears IsReading even when sending the message throws, so the
                // page never stays in the reading state.
                IsReading = false;
            }
            Globals.vm.EnableSync();
        }

        /// <summary>
        /// Runs on the UI thread for each sensor the worker reports. The result is matched by
        /// SerialNumber against Sensors and its Reading is copied onto the listed instance; a
        /// report with no match is dropped.
        /// </summary>
        private void ReadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            try {
                SensorCfg newSensor = (SensorCfg)e.UserState;
                SensorCfg match = new SensorCfg();
                bool foundExisting = false;
                foreach (var sensor in Sensors) {
                    if (sensor.SerialNumber == newSensor.SerialNumber) {
                        match = sensor;
                        foundExisting = true;
                        break;
                    }
                }
                if (foundExisting) {
                    match.Reading = newSensor.Reading;
                }

                NotifyPropertyChanged("Snaps");
            }
            catch (Exception ex) {
                log.ErrorFormat("ReadWorker_ProgressChanged. err:{0}", ex.Message);
            }
        }

        /// <summary>
        /// For each port name, opens the port at 115200 baud, no parity, 8 data bits and one stop
        /// bit, wraps it in a Protocol, requests status and reports it as a StatusCommand. A
        /// failure on one port is logged and stored in ErrMsg, where a later error overwrites an
        /// earlier one, and the loop moves on to the next port.
        /// </summary>
        public ReadStatusWorkerArgs GetSelectedStatusData(List<String> ListOfPorts) {
            ReadStatusWorkerArgs results = new ReadStatusWorkerArgs();
            foreach (var PortName in ListOfPorts) {
                // Checked before each port so that Cancel stops the loop between loggers.
                if (ReadStatusWorker.CancellationPending) {
                    results.IsCanceled = true;
                    break;
                }
                DalvanixSerialPort port = null;
                Protocol protocol = null;
                try {
                    port = new DalvanixSerialPort(
                                        PortName,
                                        115200,
                                        Parity.None,
                                        8,
                                        StopBits.One);
                    port.Open();
                    protocol = new Protocol(port, true);
                    // A second check after opening skips the status request if Cancel came while
                    // the port was opening; break still runs the finally block, which closes the
                    // port.
                    if (ReadStatusWorker.CancellationPending) {
                        results.IsCanceled = true;
                        break;
                    }
                    else {
                        StatusCommand status = new StatusCommand(protocol.GetStatus());
                        // The port name is the key the status progress handler uses to find the
                        // matching logger.
                        status.PortName = PortName;
                        ReadStatusWorker.ReportProgress(0, status);
                    }
                }
                catch (Exception ex) {
                    log.ErrorFormat("GetSelectedStatusData err:{0}", ex.Message);
                    results.ErrMsg = ex.Message;
                }
                finally {
                    // Runs for every port, including failed and cancelled ones, so each opened
                    // port is closed before the next one is opened.
                    if (port != null)
                        port.Close();
                    if (protocol != null)
                        protocol.Dispose();
                }
            }
            return results;
        }

        /// <summary>
        /// Uses the same pattern as ReadWorker_DoWork: exceptions are stored in ErrMsg, and a
        /// cancelled result sets e.Cancel.
        /// </summary>
        private void ReadStatusWorker_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker worker = sender as BackgroundWorker;
            ReadStatusWorkerArgs results = new ReadStatusWorkerArgs();
            if (worker.CancellationPending) {
                e.Cancel = true;
            }
            else {
                ReadStatusWorkerArgs args = (ReadStatusWorkerArgs)e.Argument;
                try {
                    results = GetSelectedStatusData(args.PortNames);
                    if (results.IsCanceled)
                        e.Cancel = true;
                    results.Operation = args.Operation;
                }
                catch (Exception ex) {
                    log.ErrorFormat("Manual Status Read failed. err:{0}", ex.Message);
                    results.ErrMsg = ex.Message;
                }
            }
            e.Result = results;
        }

        /// <summary>
        /// Mirrors the sensor completion handler, with a status-specific fallback message;
        /// IsReading is cleared and sync is enabled again either way.
        /// </summary>
        private void ReadStatusWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            log.Debug("inside ReadStatusWorker_RunWorkerCompleted");
            try {
                if (!e.Cancelled) {
                    if (e.Error != null) {
                        if (e.Result is ReadStatusWorkerArgs) {
                            Messenger.Default.Send<string>(((ReadStatusWorkerArgs)e.Result).ErrMsg.Substring(0, 25), "DisplayError");
                        }
                        else {
                            Messenger.Default.Send<string>(SnapView.Resources.App.ErrorReadingSnap, "DisplayError");
                        }
                    }
                    else {
                        if (e.Result is ReadStatusWorkerArgs) {
                            ReadStatusWorkerArgs results = (ReadStatusWorkerArgs)e.Result;
                            if (!results.IsSuccess && !results.IsSuccess) {
                                Messenger.Default.Send<string>(results.ErrMsg, "DisplayError");
                            }
                        }
                    }
                }
            }
            catch {
            }
            finally {
                IsReading = false;
            }

            Globals.vm.EnableSync();
        }

        /// <summary>
        /// Matches the reported status to a logger by PortName and replaces that logger's Status
        /// object as a whole; a status from an unknown port is dropped.
        /// </summary>
        private void ReadStatusWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            try {
                StatusCommand newStatus = (StatusCommand)e.UserState;
                DataSnapViewModel match = null;
                bool foundExisting = false;
                foreach (var snap in Snaps) {
                    // Equals is called on the logger's PortName, so a logger with a null PortName
                    // throws here, and the catch only logs it.
                    if (snap.PortName.Equals(newStatus.PortName)) {
                        match = snap;
                        foundExisting = true;
                        break;
                    }
                }
                if (foundExisting) {
                    match.Status = newStatus;
                }
                NotifyPropertyChanged("Snaps");
            }
            catch (Exception ex) {
                log.ErrorFormat("ReadStatusWorker_ProgressChanged. err:{0}", ex.Message);
            }
        }

        /// <summary>
        /// Both workers share IsReading and the Cancel button, so neither can start while the other
        /// is busy. With no loggers selected, IsReading is reset, sync is enabled again and a
        /// warning is shown.
        /// </summary>
        private void GetSelectedStatusDataThread() {
            // When either worker is busy the request is dropped silently, unlike the sensor reads,
            // which show an error.
            if ((!ReadWorker.IsBusy) && (!ReadStatusWorker.IsBusy)) {
                IsReading = true;
                List<String> PortNames = new List<string>();
                foreach (var snap in Snaps) {
                    // Only the ports of checked loggers are read.
                    if (snap.IsSelected)
                        PortNames.Add(snap.PortName);
                }
                if (PortNames.Count > 0) {
                    ReadStatusWorker.RunWorkerAsync(new ReadStatusWorkerArgs(PortNames));
                }
                else {
                    IsReading = false;
                    Globals.vm.EnableSync();
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Warning, SnapView.Resources.App.NoDataSnapsSelected, "");
                }
            }
        }

        /// <summary>
        /// Sensors is cleared and refilled with only the selected sensors. Progress matching and
        /// Copy Data therefore cover just this read. With no sensors selected, no worker runs, so
        /// sync is enabled again here.
        /// </summary>
        private void GetSelectedSensorDataThread() {
            if ((!ReadWorker.IsBusy) && (!ReadStatusWorker.IsBusy)) {
                IsReading = true;
                List<SensorCfg> SensorList = new List<SensorCfg>();
                Sensors.Clear();
                foreach (var snap in Snaps) {
                    foreach (var sensor in snap.Sensors) {
                        if (sensor.IsSelected) {
                            // Stamping the logger's port name on the sensor lets
                            // GetSelectedSensorData group the sensors by port.
                            sensor.DataSnapName = snap.PortName;
                            SensorList.Add(sensor);
                            Sensors.Add(sensor);
                        }
                    }
                }
                if (SensorList.Count() > 0) {
                    ReadWorker.RunWorkerAsync(new ReadWorkerArgs(SensorList));
                }
                else {
                    IsReading = false;
                    Globals.vm.EnableSync();
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Warning, SnapView.Resources.App.NoSensorsSelected, "");
                }
            }
            else {
                // The request is refused while either worker is running.
                cTaskDialog.MessageBoxError(SnapView.Resources.App.CommunicationError, SnapView.Resources.App.SensorReadFail, "");
            }
        }

        /// <summary>
        /// Groups the sensors by DataSnapName so each port is opened once. For example, A on COM3,
        /// B on COM4 and C on COM3 give COM3:[A,C] and COM4:[B]. An exception on a port abandons
        /// that port's remaining sensors and moves on to the next port; ErrMsg keeps only the last
        /// error.
        /// </summary>
        public ReadWorkerArgs GetSelectedSensorData(List<SensorCfg> SensorList) {
            ReadWorkerArgs results = new ReadWorkerArgs();
            Dictionary<String, List<SensorCfg>> ports = new Dictionary<string, List<SensorCfg>>();
            List<SensorCfg> sensorList;
            foreach (var sensor in SensorList) {
                if (!ports.ContainsKey(sensor.DataSnapName)) {
                    sensorList = new List<SensorCfg>();
                    sensorList.Add(sensor);
                    ports.Add(sensor.DataSnapName, sensorList);
                }
                else {
                    ports[sensor.DataSnapName].Add(sensor);
                }
            }

            foreach (var portSensors in ports) {
                // Checked before each port so that Cancel stops before the next port is opened.
                if (ReadWorker.CancellationPending) {
                    results.IsCanceled = true;
                    break;
                }
                DalvanixSerialPort port = null;
                Protocol protocol = null;
                String PortName = portSensors.Key;
                
                try {
                    port = new DalvanixSerialPort(
                                        PortName,
                                        115200,
                                        Parity.None,
                                        8,
                                        StopBits.One);
                    port.Open();
                    protocol = new Protocol(port, true);

                    foreach (var sensor in portSensors.Value) {
                        // This break leaves only the inner loop. The outer check then stops the
                        // remaining ports on its next pass.
                        if (ReadWorker.CancellationPending) {
                            results.IsCanceled = true;
                            break;
                        }
                        else {
                            // Read updates the sensor in place; the same object is then passed to
                            // the progress handler.
                            sensor.Read(protocol);
                            ReadWorker.ReportProgress(0, sensor);
                        }
                    }
                }
                catch (Exception ex) {
                    log.ErrorFormat("GetSelectedSensorData err:{0}", ex.Message);
                    results.ErrMsg = ex.Message;
                }
                finally {
                    if (port != null)
                        port.Close();
                    if (protocol != null)
                        protocol.Dispose();
                }
            }
            return results;
        }

        /// <summary>
        /// Unlike the selected read, this starts the worker even when no logger has sensors;
        /// GetAllSensorData then simply finds nothing to read.
        /// </summary>
        private void GetAllSensorDataThread() {
            if ((!ReadWorker.IsBusy) && (!ReadStatusWorker.IsBusy)) {
                Sensors.Clear();
                // Every sensor is listed, so the progress handler and Copy Data cover all of them.
                foreach (var snap in Snaps) {
                    foreach (var sensor in snap.Sensors) {
                        Sensors.Add(sensor);
                    }
                }
                IsReading = true;
                ReadWorker.RunWorkerAsync(new ReadWorkerArgs());
            }
            else {
                cTaskDialog.MessageBoxError(SnapView.Resources.App.CommunicationError, SnapView.Resources.App.SensorReadFail, "");
            }
        }

        /// <summary>
        /// Walks Snaps directly rather than Sensors. It opens each logger's port, reads its sensors
        /// in DisplayName order and stamps each one with the port name. Unlike the other readers,
        /// errors from different ports are joined with a space: "timeout" followed by "denied"
        /// gives "timeout denied".
        /// </summary>
        public ReadWorkerArgs GetAllSensorData() {
            ReadWorkerArgs results = new ReadWorkerArgs();
            log.Info("---- SensorReadView Manual Read All Sensors begin  ----");
            try {
                // The outer try catches failures outside the per-port block, such as while
                // enumerating Snaps.
                foreach (var snap in Snaps) {
                    if (ReadWorker.CancellationPending) {
                        results.IsCanceled = true;
                        break;
                    }

                    DalvanixSerialPort port = null;
                    Protocol protocol = null;
                    try {
                        port = new DalvanixSerialPort(
                                            snap.PortName,
                                            115200,
                                            Parity.None,
                                            8,
                                            StopBits.One);
                        port.Open();
                        protocol = new Protocol(port, true);

                        foreach (var sensor in snap.Sensors.OrderBy(o => o.DisplayName)) {
                            if (ReadWorker.CancellationPending) {
                                results.IsCanceled = true;
                                break;
                            }
                            else {
                                sensor.DataSnapName = snap.PortName;
                                sensor.Read(protocol);
                                ReadWorker.ReportProgress(0, sensor);
                            }
                        }

                    }
                    catch (Exception ex) {
                        log.ErrorFormat("SensorReadView.ReadAllSensors error:{0}", ex.Message);
                        if (String.IsNullOrEmpty(results.ErrMsg)) {
                            results.ErrMsg = ex.Message;
                        }
                        else {
                            results.ErrMsg = results.ErrMsg + " " + ex.Message;
                        }
                    }
                    finally {
                        if (port != null)
                            port.Close();
                        if (protocol != null)
                            protocol.Dispose();
                    }
                }
            }
            catch (Exception ex) {
                log.ErrorFormat("SensorReadView.ReadAllSensors err:{0}", ex.Message);
                results.ErrMsg = ex.Message;
            }
            finally {
                // Runs on the worker thread whether the loop finished, was cancelled or failed.
                Globals.vm.EnableSync();
            }
            log.DebugFormat("Exit GetAllSensorData");
            return results;
        }
        
        /// <summary>
        /// CancelAsync only sets CancellationPending. The loops check it between ports and sensors,
        /// so a read already in progress finishes first.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            //cancel stuff here
            ReadWorker.CancelAsync();
            ReadStatusWorker.CancelAsync();
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying is not needed here, because every handler runs on the UI thread.
        /// </summary>
        private void NotifyPropertyChanged(String info) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e) {
        }

        /// <summary>
        /// The logger list is reloaded every time the page is loaded.
        /// </summary>
        private void SensorRead_Loaded(object sender, RoutedEventArgs e) {
            GetSnaps();
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e) {
            GetSnaps();
        }

        /// <summary>
        /// The checkbox's Tag carries the logger's SystemId. Checking it selects every sensor of
        /// that logger; an unknown id changes nothing.
        /// </summary>
        private void chkSnapSelected_Checked(object sender, RoutedEventArgs e) {
            System.Windows.Controls.CheckBox chkSnap = e.Source as System.Windows.Controls.CheckBox;
            String sysid = chkSnap.Tag.ToString();
            //find the snap that matches that id
            DataSnapViewModel snap = Snaps.FirstOrDefault(o => o.SystemId.Equals(sysid));
            if (snap != null) {
                foreach (var sensor in snap.Sensors) {
                    sensor.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Clears the selection of every sensor of the logger whose SystemId is in the Tag.
        /// </summary>
        private void chkSnapSelected_Unchecked(object sender, RoutedEventArgs e) {
            System.Windows.Controls.CheckBox chkSnap = e.Source as System.Windows.Controls.CheckBox;
            String sysid = chkSnap.Tag.ToString();
            //find the snap that matches that id
            DataSnapViewModel snap = Snaps.FirstOrDefault(o => o.SystemId.Equals(sysid));
            if (snap != null) {
                foreach (var sensor in snap.Sensors) {
                    sensor.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Uses the same DisableSync gate as the sensor reads; GetSelectedStatusDataThread or the
        /// status completion handler calls EnableSync later.
        /// </summary>
        private void btnReadStatus_Click(object sender, RoutedEventArgs e) {
            if (Globals.vm.DisableSync()) {
                GetSelectedStatusDataThread();
            }
        }
    }
}

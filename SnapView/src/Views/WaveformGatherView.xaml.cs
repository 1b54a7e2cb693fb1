/*
 * Drives a page that finds attached devices and their sensors, collects waveforms from a chosen
 * sensor over a serial link, and plots them on a Telerik chart with a legend. The Refresh button
 * runs WaveformListWorker, which probes each device's sensors and fills the tree through
 * TreeNodeAction. Selecting a tree node shows either the low-speed or the high-speed panel, and
 * the visible panel picks the mode WaveformWorker uses when Get Waveform is pressed. Both workers
 * run on background threads, marshal tree and chart changes back through the dispatcher, and share
 * the ActiveWaveform field with the UI thread. On unload the waveforms are compressed into
 * Globals.PersistentWaveforms, and the constructor rebuilds them.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dalvanix.WASUP;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using GalaSoft.MvvmLight.Threading;
using GalaSoft.MvvmLight.Messaging;

using log4net;


namespace SnapView.Views
{
    public partial class WaveformGatherView : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Delegate types used to re-invoke the matching public method on the UI thread when a
        /// worker thread calls it.
        /// </summary>
        private delegate void TreeNodeActionDelegate(DataSnap.ViewModel.DataSnapViewModel snap, WaveformSensor sensor, int actionID);

        private delegate void WaveChartActionDelegate(int timeps, int ampl, int actionID);

        private delegate void WaveChartAddImageDelegate(byte[] data);

        /// <summary>
        /// Upper limit enforced by btnGetWaveform_Click before a new collection starts; loading
        /// from CSV does not check it.
        /// </summary>
        public const int MAX_WAVEFORMS = 12;

        /// <summary>
        /// Both the dependency property and INotifyPropertyChanged are raised on set, so bindings
        /// of either kind see a replaced collection.
        /// </summary>
        public ObservableCollection<WaveformSeries> ActiveWaveforms
        {
            get { return (ObservableCollection<WaveformSeries>)GetValue(ActiveWaveformsProperty); }
            set 
            {
                SetValue(ActiveWaveformsProperty, value);
                NotifyPropertyChanged("ActiveWaveforms");
            }
        }

        private BackgroundWorker WaveformWorker = new BackgroundWorker();
        private BackgroundWorker WaveformListWorker = new BackgroundWorker();
        /// <summary>
        /// The waveform currently being collected. It is set on the UI thread before WaveformWorker
        /// starts, filled from the worker through the dispatcher, and cleared by the completion
        /// handler if it received no points.
        /// </summary>
        public WaveformSeries ActiveWaveform;

        /// <summary>
        /// Palette scanned in order by GetNextColor. It holds 14 brushes, two more than
        /// MAX_WAVEFORMS.
        /// </summary>
        public static readonly List<Brush> SeriesBrushes = new List<Brush> { 
            Brushes.Red, Brushes.Aqua, Brushes.Lime, Brushes.Orange, Brushes.Fuchsia,
            Brushes.Yellow, Brushes.Silver, Brushes.Teal, Brushes.Purple, Brushes.Green,
            Brushes.Maroon, Brushes.Gray, Brushes.Black, Brushes.Olive
        };

        public static DependencyProperty ActiveWaveformsProperty = DependencyProperty.Register("ActiveWaveforms", typeof(ObservableCollection<WaveformSeries>), typeof(WaveformGatherView), null);

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        public WaveformGatherView()
        {
            InitializeComponent();

            // Any component can raise an error dialog by sending a string with the "DisplayError"
            // token; the workers' completion handlers do this.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, "DisplayError", DisplayError);

            // Both collections must exist before the legend's ItemsSource is assigned below and
            // before any restored waveform is added.
            ActiveWaveforms = new ObservableCollection<WaveformSeries>();
            LegendItems = new ObservableCollection<WvLegendDefinition>();

            // Set the data context of the page to itself since I have setup all the
            // dependency properties in here also
            this.DataContext = this;

            WaveformWorker.WorkerSupportsCancellation = true;
            WaveformWorker.WorkerReportsProgress = true;
            WaveformWorker.DoWork += new DoWorkEventHandler(WaveformWorker_DoWork);
            WaveformWorker.ProgressChanged += new ProgressChangedEventHandler(WaveformWorker_ProgressChanged);
            WaveformWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WaveformWorker_RunWorkerCompleted);

            WaveformListWorker.WorkerSupportsCancellation = true;
            WaveformListWorker.WorkerReportsProgress = true;
            WaveformListWorker.DoWork += new DoWorkEventHandler(WaveformListWorker_DoWork);
            WaveformListWorker.ProgressChanged += new ProgressChangedEventHandler(WaveformListWorker_ProgressChanged);
            WaveformListWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WaveformListWorker_RunWorkerCompleted);

            // The legend control shows the same collection instance that the add, load and remove
            // handlers change.
            wvLegend.ItemsSource = LegendItems;

            // check to see if persistent list has been set and has waveforms, if so reload them onto page
            if (Globals.PersistentWaveforms != null && Globals.PersistentWaveforms.Count > 0)
            {
                // Each restored waveform is added to the list, the chart and the legend, the same
                // three places a freshly collected one ends up.
                WaveformSeries newWaveform;
                foreach (CompactWaveform cw in Globals.PersistentWaveforms)
                {
                    newWaveform = new WaveformSeries(cw);
                    ActiveWaveforms.Add(newWaveform);
                    WaveformChart.Series.Add(newWaveform.series);
                    LegendItems.Add(newWaveform.CreateLegendEntry());
                }
            }
        }

        

        /// <summary>
        /// Empty or null messages are ignored, and any exception from the dialog is swallowed so an
        /// error report cannot itself throw.
        /// </summary>
        private void DisplayError(string sMsg)
        {
            try
            {
                if (!String.IsNullOrEmpty(sMsg))
                {
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, sMsg, "");
                }
            }
            catch { }
        }

        /// <summary>
        /// Called from WaveformWorker for every sampled point. Off the UI thread it re-invokes
        /// itself synchronously through the dispatcher, so the worker waits until the point is on
        /// the chart before requesting the next one.
        /// </summary>
        public void WaveChartAction(int timeps, int ampl, int actionID)	//actionID: 1=add new series, 0=add data point
        {
            if (WaveformChart.CheckAccess())
            {
                //create new series on first data point
                if (actionID < 0 || ActiveWaveform == null)
                {
                    DisplayError("Error collecting waveform data.");
                }

                // The point goes into the series before the series is attached, so the chart never
                // receives an empty series.
                ActiveWaveform.AddWaveampDataPoint((ushort)timeps, (ushort)ampl);

                // Only the first point (actionID 1) attaches the series and creates its legend
                // entry; later points (actionID 0) just extend it.
                if (actionID == 1)
                {
                    WaveformChart.Series.Add(ActiveWaveform.series);
                    LegendItems.Add(ActiveWaveform.CreateLegendEntry());
                }
            }
            else
            {
                WaveformChart.Dispatcher.Invoke(new WaveChartActionDelegate(WaveChartAction), timeps, ampl, actionID);
            }
        }

        /// <summary>
        /// Image-mode counterpart of WaveChartAction: the whole response is handed to the series in
        /// one call, and then the series and its legend entry are attached, marshalled to the UI
        /// thread the same way.
        /// </summary>
        public void WaveChartAddImage(byte[] data)
        {
            if (WaveformChart.CheckAccess())
            {
                ActiveWaveform.SetToImageResponse(data);
                WaveformChart.Series.Add(ActiveWaveform.series);
                LegendItems.Add(ActiveWaveform.CreateLegendEntry());
            }
            else
            {
                WaveformChart.Dispatcher.Invoke(new WaveChartAddImageDelegate(WaveChartAddImage), data);
            }
        }

        private bool WaveformWorker_Cancel()
        {
            if (WaveformWorker.CancellationPending)
                return true;
            return false;
        }

        /// <summary>
        /// Runs on a background thread with the WaveWorkerArgs built by btnGetWaveform_Click.
        /// Sampled mode requests one amplitude per time step, and image mode runs a measurement and
        /// reads two binary data blocks. The result always carries a WaveWorkerArgs unless an
        /// exception escapes, in which case the completion handler sees e.Error instead.
        /// </summary>
        private void WaveformWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            WaveWorkerArgs inputargs = (WaveWorkerArgs)e.Argument;
            WaveWorkerArgs returnArgs = new WaveWorkerArgs();
            bool firstTime = true;

            // The port is opened at 115200 baud, no parity, 8 data bits, one stop bit, and only
            // for this collection.
            DalvanixSerialPort theComPort = new DalvanixSerialPort(inputargs.snapPortName,
                115200, Parity.None, 8, StopBits.One);

            theComPort.Open();

            Protocol myCommProtocol = new Protocol(theComPort, true);
            try
            {
                if (inputargs.IsWaveAmp)
                {
                    // Steps from StartTime up to but not including StopTime; for example start 0,
                    // stop 10, step 4 requests times 0, 4 and 8. These are the raw slider values,
                    // not the multiples of five shown in the text boxes. The loop also stops on a
                    // cancel request or once returnArgs reports failure.
                    for (int timeps = inputargs.StartTime; timeps < inputargs.StopTime &&
                            !bw.CancellationPending && returnArgs.IsSuccess; timeps += inputargs.StepTime)
                    {
                        int ampl = myCommProtocol.SDI12WaveAmp(inputargs.sensorAddr, timeps);
                        // A negative amplitude marks a failed request. The error is returned at
                        // once with whatever points were already plotted, and the finally block
                        // still runs on this return.
                        if (ampl < 0)
                        {
                            theComPort.Close();
                            returnArgs.ErrMsg = "Error collecting sampled waveform data.";
                            e.Result = returnArgs;
                            return;

                        }

                        // The first point uses actionID 1 so the series is attached to the chart
                        // only once it has data.
                        if (firstTime)
                        {
                            WaveChartAction(timeps, ampl, 1);
                            firstTime = false;
                        }
                        else
                            WaveChartAction(timeps, ampl, 0);
                    }

                }
                else
                {
                    //startmeasurement cmd
                    SDI12MeasureCmdResponse startmeasresponse = myCommProtocol.SDI12StartMeasurement(
                        inputargs.sensorAddr + "XBW!", true, null);

                    // The measurement must succeed and announce more than one value before the
                    // binary data is requested.
                    if (startmeasresponse != null && startmeasresponse.Successful &&
                        startmeasresponse.NumValues > 1 && !bw.CancellationPending)
                    {
                        // Block 0 is decoded into the sensor's reading. This assignment runs on
                        // the worker thread, whereas the chart update for block 1 goes through the
                        // dispatcher.
                        byte[] xbValues = myCommProtocol.SDI12GetDataBinary(inputargs.sensorAddr, 0, startmeasresponse.BaudRate);
                        if (xbValues != null && !bw.CancellationPending)
                        {
                            xbValues = myCommProtocol.SDI12RemoveBinaryOverhead(xbValues);
                            ActiveWaveform.Sensor.reading = new BinaryXBReading();
                            ActiveWaveform.Sensor.reading.DecodeXBReading(xbValues);
                        }

                        // Block 1 carries the waveform image. A null reply is reported as an error
                        // only when the null did not come from a cancel.
                        byte[] values = myCommProtocol.SDI12GetDataBinary(inputargs.sensorAddr, 1, startmeasresponse.BaudRate);
                        if (values != null && !bw.CancellationPending)
                        {
                            values = myCommProtocol.SDI12RemoveBinaryOverhead(values);
                            WaveChartAddImage(values);
                        }
                        else if (!bw.CancellationPending)
                        {
                            returnArgs.ErrMsg = "Error collecting high resolution waveform data.";
                        }
                    }
                    else if (!bw.CancellationPending)
                    {
                        returnArgs.ErrMsg = "Error starting waveform measurement.";
                    }
                }
            }
            finally
            {
                // Closed on every way out, so a failed collection does not leave the port
                // open for the next one.
                theComPort.Close();
            }
            
            // Setting e.Cancel makes RunWorkerCompletedEventArgs.Cancelled true, which the
            // completion handler uses to skip all error reporting.
            if (bw.CancellationPending)
            {
                e.Cancel = true;
                returnArgs.IsCanceled = true;
            }
            e.Result = returnArgs;
           
        }

        /// <summary>
        /// Runs on the UI thread after WaveformWorker ends. It discards a waveform that got no
        /// points, reports the first error source found, and always clears IsReading.
        /// </summary>
        private void WaveformWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Debug("inside WaveformWorker_RunWorkerCompleted");
            try
            {
                
                try
                {
                    // If the last datapoint failed remove this entry 
                    if (ActiveWaveform != null)
                    {
                        // if there are no points remove entry
                        if ((null == ActiveWaveform.series) || (null == ActiveWaveform.series.DataPoints)  || 
                            ActiveWaveform.series.DataPoints.Count <= 0)
                        {
                            ActiveWaveforms.Remove(ActiveWaveform);
                            ActiveWaveform = null;
                        }
                    }

                    // Cancelled is checked before Error, and Result is read only when neither is
                    // set, because reading Result on a cancelled or failed run throws.
                    if (!e.Cancelled)
                    {
                        if (e.Error != null)
                        {
                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<String>(
                                        "Error in waveform collection.\n\n" +
                                        "Please check your USB and SDI-12 connections.\n" +
                                        "If problem persists, press \"Refresh List.\"", "DisplayError");
                        }
                        else
                        { // sometimes we get an "error" from thread even if read was successful
                            if (e.Result is WaveWorkerArgs)
                            {
                                WaveWorkerArgs args = (WaveWorkerArgs)e.Result;
                                if (!args.IsSuccess)
                                {
                                    // The worker's own message is shown with the connection
                                    // advice, routed through the Messenger to DisplayError.
                                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<String>(
                                        args.ErrMsg + "\n\n" +
                                        "Please check your USB and SDI-12 connections.\n" +
                                        "If problem persists, press \"Refresh List.\"", "DisplayError");
                                }
                            }
                        }
                    }
                    
                }
                catch { }
            }
            finally
            {
                // In a finally block so the busy state is cleared even if the cleanup above throws
                // past its inner catch.
                IsReading = false;
            }
            // Pairs with the DisableSync call in btnWvDsRefresh_Click.
            Globals.vm.EnableSync();
        }

        private void WaveformWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        // Scan devices methods
        private void StartScan()
        {
            // StartScan and EndScan bracket a device scan: IsReading and the list caption are set
            // at its start and restored by the -1 action at its end.
            IsReading = true;
            WvDeviceList.Text = "Working...";
        }

        private void EndScan()
        {
            WvDeviceList.Text = "Attached compatible devices:";
            IsReading = false;
        }

        /// <summary>
        /// Single entry point for changing the sensor tree, safe to call from either worker. With
        /// snap null, actionID selects a command: 0 clears the tree, -1 ends the scan, and any
        /// other value expands all nodes, with 2 also swapping the no-sensors panel for the upgrade
        /// panel. With snap set, the action is always an add, and actionID is not read.
        /// </summary>
        public void TreeNodeAction(DataSnap.ViewModel.DataSnapViewModel snap,  WaveformSensor sensor, int actionID)
        {
            if (treeWvSensor.CheckAccess())
            {
                if (snap == null)
                {
                    if (actionID == 0)
                        treeWvSensor.Items.Clear();
                    else if (actionID == -1)
                        EndScan();
                    else
                        treeWvSensor.ExpandAll();

                    if (actionID == 2)
                    {
                        WaveformNoSensors.Visibility = Visibility.Collapsed;
                        WaveformUpgrade.Visibility = Visibility.Visible;
                    }
                }
                else
                //  Add items to controls
                {
                    if (sensor == null)
                    {
                        Style sty = Application.Current.FindResource("RadTreeViewItemDataLight") as Style;
                        // A device becomes a root node keyed by its system name, and its Tag holds
                        // the view model; btnGetWaveform_Click reads the port name from that Tag
                        // through the sensor's parent.
                        RadTreeViewItem item = treeWvSensor.AddItemByPath(snap.SysCfg.Name);
                        item.ItemContainerStyle = sty;
                        item.ToolTip = snap.SysCfg.SystemId;
                        item.Tag = snap;
                        treeWvSensor.ExpandAll();
                    }
                    else
                    {
                        Style sty = Application.Current.FindResource("RadTreeViewItemDataLight") as Style;
                        // Sensor nodes are added under their device's path using a backslash as
                        // the separator, and their Tag holds the WaveformSensor. A node stays
                        // disabled unless the sensor reports it can provide waveforms.
                        RadTreeViewItem item = treeWvSensor.AddItemByPath(snap.SysCfg.Name +
                                                                            "\\" + sensor.Name);
                        item.ItemContainerStyle = sty;
                        item.ToolTip = sensor.cfg.SerialNumber;
                        item.IsEnabled = sensor.CanProvideWaveforms();
                        item.Tag = sensor;
                        treeWvSensor.ExpandAll();
                    }
                }
            }
            else //treeWvSensor.CheckAccess()
            {
                TreeNodeActionDelegate tND = new TreeNodeActionDelegate(TreeNodeAction);

                // Dispatcher.Invoke is synchronous, so the scan thread waits until each tree
                // change has been applied.
                this.treeWvSensor.Dispatcher.Invoke(tND, snap, sensor, actionID);
            }
        }

        private bool WaveformListWorker_Cancel()
        {
            if (WaveformListWorker.CancellationPending)
                return true;
            return false;
        }

        /// <summary>
        /// Runs on a background thread. It clears the tree, then for each device resets its status,
        /// adds its node, opens its port and probes every sensor for sampled and image support
        /// before adding the sensor's node. The final action is 2 if any device failed the first
        /// probe, otherwise 1.
        /// </summary>
        private void WaveformListWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool suppressSDI12 = false;
            DalvanixSerialPort myComPort = null;
            Protocol myProtocol = null;

            TreeNodeAction(null, null, 0);

            DataSnap.ViewModel.DataSnapViewModelList snapVMs = Globals.vm.GetDataSnapVMs();
            foreach (DataSnap.ViewModel.DataSnapViewModel vm in snapVMs)
            {
                try
                {
                    // A device without a status object gets a new one; an existing one has GotData
                    // reset before the probe.
                    if (vm.Status == null)
                        vm.Status = new DataSnap.ViewModel.StatusCommand();
                    else
                        vm.Status.GotData = false;

                    TreeNodeAction(vm, null, 0);

                    // The variable is reused for every device; the finally block below closes the
                    // current device's port before the next one is opened.
                    myComPort = new DalvanixSerialPort(vm.PortName,
                                115200, Parity.None, 8, StopBits.One);
                    myComPort.Open();
                    myProtocol = new Protocol(myComPort, true);

                    // Suppress any SDI12 messages on this interface.  We do this by
                    // sending a random command to SDI12.  The protocol will then
                    // suppress SDI12 messages being transmitted in Binary
                    byte[] command = System.Text.Encoding.ASCII.GetBytes("SDI12\r");
                    // A null reply within the 2000 timeout sets suppressSDI12. The flag is never
                    // reset, so one device failing here makes the whole scan end with the upgrade
                    // panel.
                    if (myProtocol.SendSDI12Message(command, 2000, false, false) == null)
                    {
                        // Error sending in SDI12
                        suppressSDI12 = true;
                    }

                    foreach (DataSnap.ViewModel.Objects.SensorCfg sensorCfg in vm.Sensors)
                    {
                        // A cancel request only ends the current device's sensor loop. Remaining
                        // devices still have their ports opened and probed, but their sensor loops
                        // exit at once.
                        if (WaveformListWorker.CancellationPending)
                            break;
                        WaveformSensor sensor = new WaveformSensor(sensorCfg);
                        // See if sensor supports waveamp
                        if (sensorCfg.IsDalvanixSensor && myProtocol.SDI12WaveAmp(sensorCfg.Address, 0) >= 0)
                        {
                            sensor.isWaveAmpEnabled = true;
                            // Check for XB?! support of measurements
                            try
                            {
                                // This break leaves the sensor loop, so the current sensor is not
                                // added to the tree.
                                if (WaveformListWorker.CancellationPending)
                                    break;

                                // Convert.ToByte throws on text that is not a number from 0 to
                                // 255. The empty catch below then leaves image support off, and
                                // the sensor is still added.
                                if (Convert.ToByte(sensorCfg.SDIVersion) >= 14)
                                {
                                    SDI12MeasureCmdResponse resp = myProtocol.SDI12StartMeasurement(
                                                                                sensorCfg.Address + "XB!",
                                                                                true,
                                                                                null);
                                    if (resp.Successful)
                                    {
                                        sensor.isImageEnabled = true;
                                    }
                                }
                            }
                            catch { }
                        }

                        // Every sensor gets a node, including ones with neither mode;
                        // TreeNodeAction disables those that cannot provide waveforms.
                        TreeNodeAction(vm, sensor, 0);
                    } // end foreach sensor

                }
                finally
                {
                    if (myComPort != null && myComPort.IsOpen)
                        myComPort.Close();
                }
            } // end foreach vm

            if (suppressSDI12)
                TreeNodeAction(null, null, 2);
            else
                TreeNodeAction(null, null, 1);
        }

        /// <summary>
        /// Errors thrown inside the scan surface here as e.Error. Sync is re-enabled and the
        /// caption restored whether or not the scan failed or was canceled.
        /// </summary>
        private void WaveformListWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            log.Debug("inside WaveformListWorker_RunWorkerCompleted");
            if (e.Error != null)
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<String>(
                            "Error while scanning sensors.\n\n" +
                            "Check connections and try again.", "DisplayError");

            IsReading = false;
            Globals.vm.EnableSync();
            TreeNodeAction(null, null, -1);
        }

        private void WaveformListWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

#region PropertyChanged Notifier
        /// <summary>
        /// Backing field for the custom event accessors below.
        /// </summary>
        private PropertyChangedEventHandler wvGvPropChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The add and remove accessors use a lock-free retry loop. Each pass reads the field,
            // builds the combined list, and swaps it in only if the field still holds the value
            // that was read; otherwise the loop retries with the newer value.
            add
            {
                PropertyChangedEventHandler handler = wvGvPropChanged;
                PropertyChangedEventHandler newHandler;
                do
                {
                    newHandler = handler;
                    PropertyChangedEventHandler combinedHandler = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref wvGvPropChanged, combinedHandler, newHandler);
                } while (handler != newHandler);
            }

            remove
            {
                PropertyChangedEventHandler handler = wvGvPropChanged;
                PropertyChangedEventHandler newHandler;
                do
                {
                    newHandler = handler;
                    PropertyChangedEventHandler removeHandler = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref wvGvPropChanged, removeHandler, newHandler);
                } while (handler != newHandler);
            }
        }

        /// <summary>
        /// The handler field is null until something subscribes, in which case no event is raised.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (wvGvPropChanged != null)
            {
                wvGvPropChanged(this, new PropertyChangedEventArgs(info));
            }
        }
#endregion

        /// <summary>
        /// The dependency property behind this is registered under the name "LegendItems" even
        /// though its field is named DataPointsProperty.
        /// </summary>
        public ObservableCollection<WvLegendDefinition> LegendItems
        {
            get { return (ObservableCollection<WvLegendDefinition>)GetValue(DataPointsProperty); }
            set 
            {
                SetValue(DataPointsProperty, value);
                NotifyPropertyChanged("LegendItems");
            }
        }

        // Using a DependencyProperty as the backing store for LegendItems.  This enables animation, styling, binding, etc...
        public static DependencyProperty DataPointsProperty =
            DependencyProperty.Register("LegendItems",
            typeof(ObservableCollection<WvLegendDefinition>), typeof(WaveformGatherView), null);

        /// <summary>
        /// True while either worker runs. It is a dependency property so controls can bind to it.
        /// </summary>
        public bool IsReading
        {
            get { return (bool)GetValue(IsReadingProperty); }
            set
            {
                SetValue(IsReadingProperty, value);
                NotifyPropertyChanged("IsReading");
            }
        }

        public static DependencyProperty IsReadingProperty =
            DependencyProperty.Register("IsReading",
            typeof(bool), typeof(WaveformGatherView), null);

        // Slide Control Methods //
        private void SlideStop_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The stop slider works in units of five: a slider value of 2000 shows as 10000. If
            // start would reach or pass stop, start is set one step below; for example stop moved
            // to 100 with start at 100 sets start to 99, shown as 495.
            if (SlideStop != null && txtWaveStopTime != null)
            {
                int val = ((int)SlideStop.Value) * 5;
                txtWaveStopTime.Text = val.ToString();

                // change start to be less than stop if it would be greater
                if (SlideStart.Value >= SlideStop.Value)
                    SlideStart.Value = SlideStop.Value - 1;
            }
        }

        private void SlideStart_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Mirror of the stop handler: moving start to or past stop pushes stop one step above
            // it. The null checks guard against the named controls not yet being assigned.
            if (SlideStart != null && txtWaveStartTime != null)
            {
                int val = ((int)SlideStart.Value) * 5;
                txtWaveStartTime.Text = val.ToString();

                // change stop to be greater than start if it would be less
                if (SlideStop.Value <= SlideStart.Value)
                    SlideStop.Value = SlideStart.Value + 1;
            }
        }

        private void SlideResolution_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (SlideResolution != null && txtWaveResolution != null)
            {
                // Resolution is shown as five times the slider value; the worker receives the raw
                // slider value as its step.
                int val = ((int)SlideResolution.Value) * 5;
                txtWaveResolution.Text = val.ToString();
            }

        }

        private void rbWaveImage_Checked(object sender, RoutedEventArgs e)
        {
            // Only the sampled-mode panel needs its detail controls; image mode hides them.
            if (WaveampDetail != null)
            {
                WaveampDetail.Visibility = Visibility.Collapsed;
            }
        }

        private void rbWaveamp_Checked(object sender, RoutedEventArgs e)
        {
            if (WaveampDetail != null)
            {
                WaveampDetail.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Turns typed text back into a slider position by dividing by five (integer division
        /// truncates), clamping to the slider range, and rewriting the text as that multiple of
        /// five. For example, "1234" gives 246, which is stored in the slider and shown as "1230".
        /// </summary>
        private void txtWaveStopTime_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SlideStop != null)
            {
                int timeVal = 0;
                try
                {
                    timeVal = Convert.ToInt32(txtWaveStopTime.Text);
                    timeVal /= 5;
                    if (timeVal > SlideStop.Maximum)
                        timeVal = (int)SlideStop.Maximum;
                    if (timeVal < SlideStop.Minimum)
                        timeVal = (int)SlideStop.Minimum;

                    txtWaveStopTime.Text = (timeVal * 5).ToString();
                    SlideStop.Value = timeVal;
                }
                catch
                {
                    this.txtWaveStopTime.Text = "10000";
                    SlideStop.Value = 2000;
                }
            }
        }

        /// <summary>
        /// Same conversion as the stop box. Invalid text resets both the text and the slider to 0.
        /// </summary>
        private void txtWaveStartTime_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SlideStart != null)
            {
                int timeVal = 0;
                try
                {
                    timeVal = Convert.ToInt32(txtWaveStartTime.Text);
                    timeVal /= 5;
                    if (timeVal > SlideStart.Maximum)
                        timeVal = (int)SlideStart.Maximum;
                    if (timeVal < SlideStart.Minimum)
                        timeVal = (int)SlideStart.Minimum;

                    txtWaveStartTime.Text = (timeVal * 5).ToString();
                    SlideStart.Value = timeVal;
                }
                catch
                {
                    // Setting the slider also fires SlideStart_ValueChanged, which pushes stop up
                    // if needed.
                    this.txtWaveStartTime.Text = "0";
                    SlideStart.Value = 0;
                }
            }
        }

        /// <summary>
        /// Same conversion for the step size. Invalid text falls back to 20 shown and 4 on the
        /// slider.
        /// </summary>
        private void txtWaveResolution_LostFocus(object sender, RoutedEventArgs e)
        {
            if (SlideResolution != null)
            {
                int timeVal = 0;
                try
                {
                    timeVal = Convert.ToInt32(txtWaveResolution.Text);
                    timeVal /= 5;
                    if (timeVal > SlideResolution.Maximum)
                        timeVal = (int)SlideResolution.Maximum;
                    if (timeVal < SlideResolution.Minimum)
                        timeVal = (int)SlideResolution.Minimum;

                    txtWaveResolution.Text = (timeVal * 5).ToString();
                    SlideResolution.Value = timeVal;
                }
                catch
                {
                    txtWaveResolution.Text = "20";
                    SlideResolution.Value = 4;
                }
            }

        }

        // Button Methods //

        private void btnWvDsRefresh_Click(object sender, RoutedEventArgs e)
        {
            // A new scan is refused while either worker is busy, because RunWorkerAsync throws on
            // a busy worker.
            if ((WaveformWorker != null && WaveformWorker.IsBusy) ||
                (WaveformListWorker != null && WaveformListWorker.IsBusy))
                return;

            // The scan starts only if DisableSync returns true;
            // WaveformListWorker_RunWorkerCompleted re-enables it.
            if (Globals.vm.DisableSync())
            {
                StartScan();
                WaveformListWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Starts one collection on the selected sensor node. The checks run in order: waveform
        /// limit, a selection exists, and the selection is not a device node. The visible panel,
        /// set by treeWvSensor_PreviewSelected, then picks sampled or image mode; if neither panel
        /// is visible, nothing is started and the new series is discarded.
        /// </summary>
        private void btnGetWaveform_Click(object sender, RoutedEventArgs e)
        {
            if (ActiveWaveforms.Count >= MAX_WAVEFORMS)
            {
                DisplayError("You have reached the maximum of " + MAX_WAVEFORMS.ToString() + " waveforms.");
                return;
            }

            if (treeWvSensor.SelectedItem == null)
                return;

            RadTreeViewItem treeItem = (RadTreeViewItem)treeWvSensor.SelectedItem;
            if (treeItem.IsRootItem)
                return;

            // The Tag of a non-root node is the WaveformSensor stored by TreeNodeAction, and the
            // parent's Tag is the device view model that supplies the port name.
            WaveformSeries waveAmp = new WaveformSeries((WaveformSensor)treeItem.Tag, GetNextColor());
            WaveWorkerArgs workerArgs = new WaveWorkerArgs();

            workerArgs.StartTime = Convert.ToInt32(SlideStart.Value);
            workerArgs.StopTime = Convert.ToInt32(SlideStop.Value);
            workerArgs.StepTime = Convert.ToInt32(SlideResolution.Value);
            workerArgs.sensorAddr = waveAmp.Sensor.cfg.Address;
            workerArgs.snapPortName = ((DataSnap.ViewModel.DataSnapViewModel)treeItem.ParentItem.Tag).PortName;

            if (WaveformLowspeed.Visibility == Visibility.Visible)
            {
                // The series is added to ActiveWaveforms at once but reaches the chart only when
                // data arrives, and the completion handler removes it again if none did.
                ActiveWaveforms.Add(waveAmp);
                ActiveWaveform = waveAmp;

                workerArgs.IsWaveAmp = true;
                IsReading = true;
                WaveformWorker.RunWorkerAsync(workerArgs);
            }
            else if (WaveformHighspeed.Visibility == Visibility.Visible)
            {
                ActiveWaveforms.Add(waveAmp);
                ActiveWaveform = waveAmp;

                workerArgs.IsWaveAmp = false;
                IsReading = true;
                WaveformWorker.RunWorkerAsync(workerArgs);
            }

        }

        /// <summary>
        /// Returns the first palette brush not used as any active waveform's LineColor, compared
        /// with == (by reference), or White if all 14 are in use. From btnGetWaveform_Click at most
        /// 11 waveforms exist at this point, so at least three palette entries are still free
        /// there.
        /// </summary>
        public Brush GetNextColor()
        {
            bool contains;
            foreach (Brush color in SeriesBrushes)
            {
                contains = false;
                foreach (WaveformSeries ws in ActiveWaveforms)
                {
                    if (ws.LineColor == color)
                    {
                        contains = true;
                        break;
                    }
                }
                if (!contains)
                    return color;
            }
            return Brushes.White;
        }


        private void btnStopWaveform_Click(object sender, RoutedEventArgs e)
        {
            // CancelAsync only sets CancellationPending. The workers poll it between serial
            // requests, so a request already in progress finishes first.
            WaveformWorker.CancelAsync();
            WaveformListWorker.CancelAsync();
        }

        /// <summary>
        /// Decides which collection panel is shown for the node about to be selected. While the
        /// upgrade panel is showing, all selection is blocked. Device nodes are never selectable
        /// and show the no-sensors panel, and for sensors image support takes precedence over
        /// sampled support.
        /// </summary>
        private void treeWvSensor_PreviewSelected(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            RadTreeViewItem item = (RadTreeViewItem)e.Source;

            // dont let select if upgrade warning is displayed
            if (WaveformUpgrade.Visibility == Visibility.Visible)
            {
                e.Handled = true;
            }
            else if (item.IsRootItem)
            {
                WaveformLowspeed.Visibility = System.Windows.Visibility.Collapsed;
                WaveformHighspeed.Visibility = System.Windows.Visibility.Collapsed;
                WaveformNoSensors.Visibility = System.Windows.Visibility.Visible;
                btnGetWaveform.Visibility = System.Windows.Visibility.Hidden;
                e.Handled = true;
            }
            else
            {
                // The panel set here is what btnGetWaveform_Click later reads to choose the
                // collection mode.
                WaveformSensor sensor = (WaveformSensor)item.Tag;
                if (sensor.isImageEnabled)
                {
                    WaveformLowspeed.Visibility = System.Windows.Visibility.Collapsed;
                    WaveformHighspeed.Visibility = System.Windows.Visibility.Visible;
                    WaveformNoSensors.Visibility = System.Windows.Visibility.Collapsed;
                    btnGetWaveform.Visibility = System.Windows.Visibility.Visible;
                }
                else if (sensor.isWaveAmpEnabled)
                {
                    WaveformLowspeed.Visibility = System.Windows.Visibility.Visible;
                    WaveformHighspeed.Visibility = System.Windows.Visibility.Collapsed;
                    WaveformNoSensors.Visibility = System.Windows.Visibility.Collapsed;
                    btnGetWaveform.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    WaveformLowspeed.Visibility = System.Windows.Visibility.Collapsed;
                    WaveformHighspeed.Visibility = System.Windows.Visibility.Collapsed;
                    WaveformNoSensors.Visibility = System.Windows.Visibility.Visible;
                    btnGetWaveform.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        private void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }


        private void btnWvUpgrade_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Globals.MainWindow).ShowView("fwupgrade");
            e.Handled = true;
        }


        private void btnSaveWaveforms_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SnapView.Helpers.CSV_Converter srlzr = new SnapView.Helpers.CSV_Converter();
            // Saving and loading both work directly on ActiveWaveforms.
            srlzr.Save(ActiveWaveforms);
        }

        private void btnLoadWaveforms_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SnapView.Helpers.CSV_Converter srlzr = new SnapView.Helpers.CSV_Converter();
            // The count is taken before loading so only the appended waveforms are attached. For
            // example, with 3 present and 2 loaded, indices 3 and 4 are added to the chart and
            // legend.
            int startindex = ActiveWaveforms.Count;
            srlzr.Load(ActiveWaveforms);

            // load each loaded waveform onto the chart
            for (; startindex < ActiveWaveforms.Count; startindex++)
            {
                WaveformChart.Series.Add(ActiveWaveforms[startindex].series);
                LegendItems.Add(ActiveWaveforms[startindex].CreateLegendEntry());
            }
        }

        #region Memento / Restore of waveforms

        /// <summary>
        /// When page is unloaded make sure to save currently loaded waveforms in memory so they can be reloaded if we return to the page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GatherWaveform_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stop any asynch methods currently running
            if (WaveformWorker.IsBusy)
                WaveformWorker.CancelAsync();

            // Cancellation is only requested, so a worker may still be finishing after the page
            // unloads.
            if (WaveformListWorker.IsBusy)
                WaveformListWorker.CancelAsync();


            // set our persistent variable to empty if not allocated or null
            if (Globals.PersistentWaveforms == null)
                Globals.PersistentWaveforms = new List<CompactWaveform>();
            else
                Globals.PersistentWaveforms.Clear();

            // Loop through each loaded waveform and verify it has gathered data
            CompactWaveform savedWaveform;
            foreach (WaveformSeries ws in this.ActiveWaveforms)
            {
                // A waveform whose Compress returns null is not stored and will not be restored by
                // the constructor.
                savedWaveform = ws.Compress();
                if (savedWaveform != null)
                    Globals.PersistentWaveforms.Add(savedWaveform);
            }
        }
        #endregion

        /// <summary>
        /// Removes the waveform specified by the sender button's tag field
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveWaveform_Click(object sender, RoutedEventArgs e)
        {
            if (sender == null)
                return;

            // The button's Tag holds the WaveformSeries it removes, which is taken out of the
            // legend, the chart and ActiveWaveforms.
            Button b = (Button)sender;
            WaveformSeries waveform = (WaveformSeries)b.Tag;
            foreach (WvLegendDefinition legend in LegendItems)
            {
                if (legend.wvseries == waveform)
                {
                    LegendItems.Remove(legend);
                    // Breaking right after Remove is required: changing an ObservableCollection
                    // while enumerating it with foreach throws.
                    break;
                }
            }
            WaveformChart.Series.Remove(waveform.series);
            ActiveWaveforms.Remove(waveform);
        }

        /// <summary>
        /// Updates the controls data bound stats regarding the visible chart range and max waveform point
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChartTrackBallBehavior_WvTrackInfoUpdated(object sender, Telerik.Windows.Controls.ChartView.TrackBallInfoEventArgs e)
        {
            // For every point under the trackball, finds the WaveformSeries that owns the chart
            // series and then its legend entry, and passes the point's X and Y to that entry. Each
            // inner break stops at the first match.
            ScatterLineSeries series;
            Telerik.Charting.ScatterDataPoint wvpoint;
            foreach (DataPointInfo point in e.Context.DataPointInfos)
            {
                series = (ScatterLineSeries)point.Series;
                // get the corresponding series info
                foreach (WaveformSeries ws in ActiveWaveforms)
                {
                    if (ws.series == series)
                    {
                        //get corresponding legend item
                        foreach (WvLegendDefinition legend in this.LegendItems)
                        {
                            if (legend.wvseries == ws)
                            {
                                wvpoint = (Telerik.Charting.ScatterDataPoint)point.DataPoint;
                                legend.Update(wvpoint.XValue, wvpoint.YValue);
                                NotifyPropertyChanged("LegendItems");
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            // The legend entries are changed in place rather than replaced, so the items control
            // is refreshed explicitly to redraw them.
            this.wvLegend.Items.Refresh();
        }

        private void btnWvResetZoom_Click(object sender, RoutedEventArgs e)
        {
            // A zoom of 1 by 1 with no pan offset returns the chart to its unzoomed view.
            this.WvPandAndZoomBehavior.Chart.Zoom = new Size(1, 1);
            this.WvPandAndZoomBehavior.Chart.PanOffset = new Point(0, 0);
        }

    }
}

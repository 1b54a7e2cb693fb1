/*
 * Runs a four-step page for connecting to a logger over a serial port, then editing its system
 * configuration and its sensors. The page is its own DataContext and exposes dependency properties
 * for the snap list, the view model, the selected sensor, and the busy and navigation flags.
 * tabConfig_SelectionChanged recomputes those flags whenever the tab index changes.
 * btnConnect_Click opens the port once to read the version, system config and sensors into a new
 * DataSnapViewModel, then closes it but keeps the Port object. Each later device action follows
 * the same order: disable sync, reopen Port, wrap it in a fresh Protocol, call the view model,
 * then ClosePort, which re-enables sync, closes the port and disposes the Protocol; three of them
 * instead finish when a Messenger message with the AddComplete or ValidateComplete token arrives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using DataSnap.ViewModel.Objects;
using Dalvanix.WASUP;
using DataSnap.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using System.Text.RegularExpressions;
using Telerik.Windows.Controls;

namespace SnapView.Views
{
    public partial class ConfigView : Page, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Logger named after the declaring type and shared by all instances; the handlers below
        /// log only the exception message, not the stack.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created by btnConnect_Click and kept after ClosePort closes it, so later device actions
        /// can call Port.Open on the same object; it stays null until the first connect attempt.
        /// </summary>
        private DalvanixSerialPort Port;
        /// <summary>
        /// Replaced with a new Protocol each time the port is reopened, because ClosePort disposes
        /// the current one but leaves this reference in place.
        /// </summary>
        private Protocol Wasup;

        /// <summary>
        /// Registered with null metadata, so like the other properties here it starts at its type's
        /// default (null for references, false for bool) until the constructor sets it. The CLR
        /// wrapper below also raises PropertyChanged; a value written through SetValue directly, as
        /// a binding does, skips that notification.
        /// </summary>
        public static DependencyProperty SnapsProperty = DependencyProperty.Register("Snaps", typeof(ObservableCollection<ViewModel.DataSnapPort>), typeof(ConfigView), null);
        public ObservableCollection<ViewModel.DataSnapPort> Snaps
        {
            get { return (ObservableCollection<ViewModel.DataSnapPort>)GetValue(SnapsProperty); }
            set
            {
                SetValue(SnapsProperty, value);
                NotifyPropertyChanged("Snaps");
            }
        }

        /// <summary>
        /// Replaced on each successful connect, with the previous instance disposed first, and set
        /// back to null by Disconnect.
        /// </summary>
        public static DependencyProperty VMProperty = DependencyProperty.Register("VM", typeof(DataSnapViewModel), typeof(ConfigView), null);
        public DataSnapViewModel VM
        {
            get { return (DataSnapViewModel)GetValue(VMProperty); }
            set
            {
                SetValue(VMProperty, value);
                NotifyPropertyChanged("VM");
            }
        }

        /// <summary>
        /// Kept in step with lstSensors by lstSensors_SelectionChanged; the save, remove and cancel
        /// sensor handlers act on whatever it holds at the moment of the click.
        /// </summary>
        public static DependencyProperty SelectedSensorProperty = DependencyProperty.Register("SelectedSensor", typeof(SensorCfg), typeof(ConfigView), null);
        public SensorCfg SelectedSensor
        {
            get { return (SensorCfg)GetValue(SelectedSensorProperty); }
            set
            {
                SetValue(SelectedSensorProperty, value);
                NotifyPropertyChanged("SelectedSensor");
            }
        }

        /// <summary>
        /// On the connect step this mirrors IsSnapConnected; tabConfig_SelectionChanged sets it for
        /// the other steps and turns it off only on the last one.
        /// </summary>
        public static DependencyProperty IsNextAvailableProperty = DependencyProperty.Register("IsNextAvailable", typeof(bool), typeof(ConfigView), null);
        public bool IsNextAvailable
        {
            get { return (bool)GetValue(IsNextAvailableProperty); }
            set
            {
                SetValue(IsNextAvailableProperty, value);
                NotifyPropertyChanged("IsNextAvailable");
            }
        }

        public static DependencyProperty IsPreviousAvailableProperty = DependencyProperty.Register("IsPreviousAvailable", typeof(bool), typeof(ConfigView), null);
        public bool IsPreviousAvailable
        {
            get { return (bool)GetValue(IsPreviousAvailableProperty); }
            set
            {
                SetValue(IsPreviousAvailableProperty, value);
                NotifyPropertyChanged("IsPreviousAvailable");
            }
        }

        public static DependencyProperty IsSnapConnectedProperty = DependencyProperty.Register("IsSnapConnected", typeof(bool), typeof(ConfigView), null);
        public bool IsSnapConnected
        {
            get { return (bool)GetValue(IsSnapConnectedProperty); }
            set
            {
                SetValue(IsSnapConnectedProperty, value);
                // Going false also clears both navigation flags, but going true sets neither;
                // btnConnect_Click and tabConfig_SelectionChanged turn IsNextAvailable on
                // themselves.
                if (!value)
                {
                    IsNextAvailable = false;
                    IsPreviousAvailable = false;
                }
                NotifyPropertyChanged("IsSnapConnected");
            }
        }

        /// <summary>
        /// After tabConfig_SelectionChanged handles any index from 0 to 3, exactly one of the four
        /// Is...Active flags is true, marking the current step; before the first selection change
        /// all four are false.
        /// </summary>
        public static DependencyProperty IsConnectActiveProperty = DependencyProperty.Register("IsConnectActive", typeof(bool), typeof(ConfigView), null);
        public bool IsConnectActive
        {
            get { return (bool)GetValue(IsConnectActiveProperty); }
            set
            {
                SetValue(IsConnectActiveProperty, value);
                NotifyPropertyChanged("IsConnectActive");
            }
        }

        public static DependencyProperty IsConfigActiveProperty = DependencyProperty.Register("IsConfigActive", typeof(bool), typeof(ConfigView), null);
        public bool IsConfigActive
        {
            get { return (bool)GetValue(IsConfigActiveProperty); }
            set
            {
                SetValue(IsConfigActiveProperty, value);
                NotifyPropertyChanged("IsConfigActive");
            }
        }

        public static DependencyProperty IsSensorsActiveProperty = DependencyProperty.Register("IsSensorsActive", typeof(bool), typeof(ConfigView), null);
        public bool IsSensorsActive
        {
            get { return (bool)GetValue(IsSensorsActiveProperty); }
            set
            {
                SetValue(IsSensorsActiveProperty, value);
                NotifyPropertyChanged("IsSensorsActive");
            }
        }

        public static DependencyProperty IsValidateActiveProperty = DependencyProperty.Register("IsValidateActive", typeof(bool), typeof(ConfigView), null);
        public bool IsValidateActive
        {
            get { return (bool)GetValue(IsValidateActiveProperty); }
            set
            {
                SetValue(IsValidateActiveProperty, value);
                NotifyPropertyChanged("IsValidateActive");
            }
        }

        public static DependencyProperty SensorReadsProperty = DependencyProperty.Register("SensorReads", typeof(ObservableCollection<SensorCfg>), typeof(ConfigView), null);
        public ObservableCollection<SensorCfg> SensorReads
        {
            get { return (ObservableCollection<SensorCfg>)GetValue(SensorReadsProperty); }
            set
            {
                SetValue(SensorReadsProperty, value);
                NotifyPropertyChanged("SensorReads");
            }
        }

        /// <summary>
        /// Set before a device action and cleared when it ends or fails; for the two adds and
        /// validation it is cleared only by AddComplete, ValidateComplete or the catch in the
        /// handler that started them.
        /// </summary>
        public static DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(ConfigView), null);
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set
            {
                SetValue(IsBusyProperty, value);
                NotifyPropertyChanged("IsBusy");
            }
        }

        public ConfigView()
        {
            InitializeComponent();
            // Navigation stays off until a logger connects, and both collections exist before
            // Page_Loaded replaces Snaps, so bindings start with empty lists.
            IsNextAvailable = false;
            IsPreviousAvailable = false;
            IsSnapConnected = false;
            IsBusy = false;
            // initialize the Snaps
            Snaps = new ObservableCollection<ViewModel.DataSnapPort>();
            SensorReads = new ObservableCollection<SensorCfg>();
            // With the page as its own DataContext, bindings in its XAML resolve against the
            // properties declared here.
            this.DataContext = this;
            LayoutRoot.Background = Brushes.Transparent;
            SnapView.Helpers.AutoScrollBehavior.SetAllowAutoScroll(ScrollViewer, true);
            // Passing true for handledEventsToo makes OnMouseWheel run even after the list has
            // marked the wheel event handled, so wheel input over the sensor list still scrolls
            // the outer ScrollViewer.
            lstSensors.AddHandler(MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheel), true);
        }

        private void OnMouseWheel(Object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel turns away from the user, so negating it scrolls
            // up: a Delta of 120 with the offset at 300 asks for 180.
            int delta = -e.Delta;
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + delta);
        }

        #region Navigation Methods
        private void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        #endregion Navigation Methods

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The searching message shows only while the synchronous GetDataSnaps call runs and is
            // cleared right after it returns.
            Globals.ModifyStatusText(SnapView.Resources.App.SearchingForDataSnaps);
            Snaps = Globals.vm.GetDataSnaps();
            Globals.ModifyStatusText("");
            // register for various messaging
            Messenger.Default.Register<string>(this, "DisplayError", DisplayError);
            // Together with the DisplayError registration above, each token routes a string
            // message to one handler; Page_Unloaded removes all three at once, so a page that
            // loads again registers afresh instead of twice.
            Messenger.Default.Register<string>(this, "AddComplete", AddComplete);
            Messenger.Default.Register<string>(this, "ValidateComplete", ValidateComplete);
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // unregister from various messaging
                Messenger.Default.Unregister(this);
                // Disconnect closes the port, re-enables sync and disposes the view model when the
                // page leaves; any exception is logged instead of escaping the unload event.
                log.Debug("Config_Unloaded");
                Disconnect();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Config_Unloaded err:{0}",ex.Message);
            }

        }

        private void DisplayError(string sMsg)
        {
            try
            {
                // Null or empty messages are ignored, so no dialog appears for them; a failure
                // while showing the dialog is swallowed.
                if (!String.IsNullOrEmpty(sMsg))
                {
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, sMsg, "");
                }
            }
            catch
            {
            }
        }

        private void AddComplete(string sMsg)
        {
            try
            {
                // The message text is not used; arriving here ends an add started by
                // btnAddAllDalvanix_Click or btnAddSingleSensor_Click by clearing busy and
                // releasing the port they left open.
                IsBusy = false;
                ClosePort();
            }
            catch
            {
            }
        }

        private void ValidateComplete(string sMsg)
        {
            try
            {
                // Ends the read started by btnValidate_Click the same way: busy cleared, sync
                // re-enabled, port closed and Protocol disposed.
                IsBusy = false;
                ClosePort();
            }
            catch
            {
            }
        }

        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext must be a DataSnapPort naming the logger; with any
            // other DataContext the click does nothing.
            Button b = (Button)sender;
            if (b.DataContext is ViewModel.DataSnapPort)
            {
                ViewModel.DataSnapPort ds = b.DataContext as ViewModel.DataSnapPort;
                bool bConnect = true;
                // With a port already open, the user chooses: close it and go on to connect to the
                // clicked logger, or cancel and leave the open port alone.
                if (Port != null && Port.IsOpen)
                {
                    // A return of 0 is the first command, closing the current connection and
                    // opening the new one; any other result leaves the open port as it is and
                    // skips the connect.
                    int mr = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Connect, SnapView.Resources.App.DataSnapAlreadyConnected, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.CloseCurConnOpenNew, SnapView.Resources.App.Cancel }, false, 1);
                    if (mr == 0)
                    {
                        Port.Close();
                        ds.IsConnected = false;
                        IsSnapConnected = false;
                    }
                    else
                    {
                        ds.IsConnected = false;
                    }
                    bConnect = (mr == 0);
                }
                if (bConnect)
                {
                    try
                    {
                        // Fixed serial settings of 115200 baud, no parity, 8 data bits and one
                        // stop bit; the Port field points at this new object even if opening it
                        // then fails.
                        Port = new DalvanixSerialPort(ds.Port, 115200, Parity.None, 8, StopBits.One);
                        Port.Open();
                        Wasup = new Protocol(Port, true);
                        log.DebugFormat("connected to {0}", ds.Port);
                        // The version reply supplies the HexId that keys the new view model.
                        VersionCommand vc = new VersionCommand(Wasup.GetVersion());
                        // The previous view model is disposed before it is replaced, so only one
                        // is live at a time.
                        if (VM != null)
                        {
                            VM.Dispose();
                        }
                        VM = new DataSnapViewModel(vc.HexId, Port, ds.Port, vc);
                        // System config and sensors are both read while the port is still open,
                        // and IsModifiedCheck runs only after both reads have returned.
                        VM.SysCfg.GetFromController(Wasup);
                        VM.Sensors.GetFromController(Wasup);
                        VM.SysCfg.IsModifiedCheck();
                        // Reached only when every step above succeeded; on failure the catch
                        // clears Next and Previous indirectly through the IsSnapConnected setter.
                        IsNextAvailable = true;
                        ds.IsConnected = true;
                        IsSnapConnected = true;
                    }
                    catch (Exception ex)
                    {
                        ds.IsConnected = false;
                        IsSnapConnected = false;
                        log.ErrorFormat("btnConnect_Click err:{0}",ex.Message);
                        cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, SnapView.Resources.App.UnableToConnect, ex.Message);
                    }
                    finally
                    {
                        // The port is closed whether or not the connect worked; later actions
                        // reopen the same Port object when they need it.
                        ClosePort();
                    }
                    // Entries are matched on Name and Port together. Only the matching one is
                    // flagged connected, and only if the connect succeeded; all the others are
                    // cleared.
                    foreach (ViewModel.DataSnapPort d in Snaps)
                    {
                        if (IsSnapConnected && d.Name == ds.Name && d.Port == ds.Port)
                        {
                            d.IsConnected = true;
                        }
                        else
                        {
                            d.IsConnected = false;
                        }
                    }
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            // Skips raising the event when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Replaces the collection instance instead of updating it, so this code does not
                // carry over the IsConnected flags set on the old entries; any error from the
                // refresh is ignored.
                Snaps = Globals.vm.GetDataSnaps();
                tabConfig.Focus();
            }
            catch
            {
            }
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Only moves the tab index; tabConfig_SelectionChanged then recomputes the step and
            // navigation flags.
            tabConfig.SelectedIndex--;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            tabConfig.SelectedIndex++;
        }

        private void Disconnect_Click(object sender, RoutedEventArgs e)
        {
            Disconnect();
            // Going back to index 0 runs the connect branch of tabConfig_SelectionChanged; VM is
            // already null there, so no save prompt appears.
            tabConfig.SelectedIndex = 0;
        }

        /// <summary>
        /// Closes the port and re-enables sync, then disposes and drops the view model so the tabs
        /// bound to IsSnapConnected become disabled.
        /// </summary>
        private void Disconnect()
        {
            log.Debug("Disconnect port");
            ClosePort();
            if (VM != null)
            {
                VM.Dispose();
            }
            VM = null;
            // The setter also turns off Next and Previous.
            IsSnapConnected = false;
            foreach (ViewModel.DataSnapPort d in Snaps)
            {
                d.IsConnected = false;
            }
        }

        private void ClosePort()
        {
            // Sync is re-enabled first, on every call, even when no port was ever created.
            Globals.vm.EnableSync();
            if (Port != null)
            {
                // The Port object is only closed, not discarded, so the next action can reopen it.
                Port.Close();
            }
            if (Wasup != null)
            {
                // The field keeps its reference after disposal; every action builds a fresh
                // Protocol before using the port again.
                Wasup.Dispose();
            }
        }

        private void tabConfig_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            // Entering index 0 or 2 first offers to save unsaved system config; an index outside 0
            // to 3 leaves every flag unchanged.
            switch (tabConfig.SelectedIndex)
            {
                case 0: //connect
                    // VM is checked for null here because this step is reached after Disconnect;
                    // any failure in the prompt or the save is swallowed so the flags below still
                    // update.
                    try
                    {
                        // check if they have saved system cfg
                        if (VM != null && VM.SysCfg.IsModified)
                        {
                            SaveSysCfg(SnapView.Resources.App.SaveCfgDataBeforeContinue);
                        }
                    }
                    catch
                    {
                    }
                    IsPreviousAvailable = false;
                    // Next from the first step needs a live connection.
                    IsNextAvailable = IsSnapConnected;
                    IsConnectActive = true;
                    IsConfigActive = false;
                    IsSensorsActive = false;
                    IsValidateActive = false;
                    break;
                case 1: //config
                    IsPreviousAvailable = true;
                    IsNextAvailable = true;
                    IsConnectActive = false;
                    IsConfigActive = true;
                    IsSensorsActive = false;
                    IsValidateActive = false;
                    break;
                case 2://sensors
                    // Any exception from the check or the save is swallowed, so the step flags
                    // below are always set.
                    try
                    {
                        // check if they have saved system cfg
                        if (VM.SysCfg.IsModified)
                        {
                            SaveSysCfg(SnapView.Resources.App.SaveCfgDataBeforeContinue);
                        }
                    }
                    catch
                    {
                    }
                    IsPreviousAvailable = true;
                    IsNextAvailable = true;
                    IsConnectActive = false;
                    IsConfigActive = false;
                    IsSensorsActive = true;
                    IsValidateActive = false;
                    break;
                case 3: //validate
                    IsPreviousAvailable = true;
                    // The validate step is the last one, so Next is off.
                    IsNextAvailable = false;
                    IsConnectActive = false;
                    IsConfigActive = false;
                    IsSensorsActive = false;
                    IsValidateActive = true;
                    break;
            }
        }

        private void btnSaveConfig_Click(object sender, RoutedEventArgs e)
        {
            // Same save path as the prompt on tab changes, asking a different question.
            SaveSysCfg(SnapView.Resources.App.AreYouSureSaveCfgData);
        }

        private void SaveSysCfg(string msg)
        {
            // A return of 0 means Yes; any other value skips the save without touching sync or the
            // port.
            int mr = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Save, msg, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
            if (mr == 0)
            {
                try
                {
                    Cursor = Cursors.Wait;
                    IsBusy = true;
                    // Pumps pending window messages so the wait cursor and busy state can show
                    // before the blocking serial work below.
                    System.Windows.Forms.Application.DoEvents();
                    // If sync cannot be disabled, the save stops before the port is opened; the
                    // catch reports the thrown message and the finally still runs ClosePort.
                    if (!Globals.vm.DisableSync())
                    {
                        IsBusy = false;
                        throw new Exception(SnapView.Resources.App.CantDisableSync);
                    }
                    Port.Open();
                    Wasup = new Protocol(Port, true);
                    VM.SysCfg.SaveToController(Wasup);
                    // Runs only after SaveToController returns, since an exception there jumps
                    // straight to the catch.
                    Utils.UpdateSnapFolder();
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (Exception ex)
                {
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                    log.ErrorFormat("SaveSysCfg err:{0}",ex.Message);
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.SaveConfiguration, SnapView.Resources.App.SaveConfigFail, ex.Message);
                }
                finally
                {
                    // Runs on success and failure alike: sync back on, port closed, Protocol
                    // disposed.
                    ClosePort();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }


        private void btnAddAllDalvanix_Click(object sender, RoutedEventArgs e)
        {
            // As in every confirmation here, 0 is the Yes button and anything else does nothing.
            int mr = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Add, SnapView.Resources.App.OnlyDalvanixSensorsConnected, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
            if (mr == 0)
            {
                try
                {
                    IsBusy = true;
                    if (!Globals.vm.DisableSync())
                    {
                        IsBusy = false;
                        throw new Exception(SnapView.Resources.App.CantDisableSync);
                    }
                    // Same order as the other device actions: sync off first, then the same Port
                    // reopened and a fresh Protocol wrapped around it.
                    Port.Open();
                    Wasup = new Protocol(Port, true);
                    // This call does not wait for the add to finish, so there is no finally here.
                    // The port stays open and IsBusy stays set until the "AddComplete" message
                    // reaches AddComplete. If the add cannot start, the catch releases them.
                    VM.AddDalvanixSensorsThread(Wasup, Globals.vm.GetDefaultReadingDescriptions());

                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    ClosePort();
                    log.ErrorFormat("btnAddAllDalvanix_Click err:{0}",ex.Message);
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, SnapView.Resources.App.AddDalvanixSensorsFailed, ex.Message);
                }
            }
        }

        private void btnAddSingleSensor_Click(object sender, RoutedEventArgs e)
        {
            int mr = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Add, SnapView.Resources.App.OnlySingleSensorConnected, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
            if (mr == 0)
            {
                try
                {
                    IsBusy = true;
                    if (!Globals.vm.DisableSync())
                    {
                        IsBusy = false;
                        throw new Exception(SnapView.Resources.App.CantDisableSync);
                    }
                    Port.Open();
                    Wasup = new Protocol(Port, true);
                    // As with the bulk add, the port is closed and busy cleared when
                    // "AddComplete" arrives, or in the catch if the add cannot start.
                    VM.AddSingleSensorThread(Wasup, Globals.vm.GetDefaultReadingDescriptions());

                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    ClosePort();
                    log.ErrorFormat("btnAddSingleSensor_Click err:{0}",ex.Message);
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, SnapView.Resources.App.AddSensorFailed, ex.Message);
                }
            }
        }

        private void lstSensors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // No selection, or an item that is not a SensorCfg, yields null through the as
                // cast.
                SelectedSensor = lstSensors.SelectedItem as SensorCfg;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("lstSensors_SelectionChanged err:{0}",ex.Message);
            }
        }

        private void btnRemoveSensor_Click(object sender, RoutedEventArgs e)
        {
            int mr = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Remove, SnapView.Resources.App.AreYouSureRemoveSensor, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
            if (mr == 0)
            {
                try
                {
                    Cursor = Cursors.Wait;
                    IsBusy = true;
                    System.Windows.Forms.Application.DoEvents();
                    if (!Globals.vm.DisableSync())
                    {
                        IsBusy = false;
                        throw new Exception(SnapView.Resources.App.CantDisableSync);
                    }
                    // The sensor removed is whatever SelectedSensor holds at this moment.
                    Port.Open();
                    Wasup = new Protocol(Port, true);
                    VM.Sensors.RemoveSensor(Wasup, SelectedSensor);
                    IsBusy = false;
                    Cursor = Cursors.Arrow;
                }
                catch (Exception ex)
                {
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                    log.ErrorFormat("btnRemoveSensor_Click err:{0}", ex.Message);
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, SnapView.Resources.App.RemoveSensorFailed, ex.Message);
                }
                finally
                {
                    ClosePort();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void btnSaveSensor_Click(object sender, RoutedEventArgs e)
        {
            int mr = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Save, SnapView.Resources.App.AreYouSuresSaveSensorCfg, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
            if (mr == 0)
            {
                try
                {
                    Cursor = Cursors.Wait;
                    IsBusy = true;
                    System.Windows.Forms.Application.DoEvents();
                    //See if this sensor is in our list of descriptions
                    var reading = Globals.vm.ContextSnapView.ReadingDBs.Where(o => o.Name.Equals(SelectedSensor.CompanyModel)).FirstOrDefault();
                    if (reading == null)
                    {
                        // Offers to store defaults only when no entry exists for this model and at
                        // least one of the five descriptions is filled; a sensor with only
                        // Reading3Description set still qualifies.
                        if (!String.IsNullOrEmpty(SelectedSensor.Reading1Description) || !String.IsNullOrEmpty(SelectedSensor.Reading2Description) || !String.IsNullOrEmpty(SelectedSensor.Reading3Description) || !String.IsNullOrEmpty(SelectedSensor.Reading4Description) || !String.IsNullOrEmpty(SelectedSensor.Reading5Description))
                        {
                            int mr2 = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Save, SnapView.Resources.App.SetReadingsAsDefault, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
                            if (mr2 == 0)
                            {
                                ReadingDB r = new ReadingDB()
                                {
                                    Name = SelectedSensor.CompanyModel,
                                    R1 = SelectedSensor.Reading1Description,
                                    R2 = SelectedSensor.Reading2Description,
                                    R3 = SelectedSensor.Reading3Description,
                                    R4 = SelectedSensor.Reading4Description,
                                    R5 = SelectedSensor.Reading5Description
                                };
                                // The defaults are saved to the database before sync is disabled
                                // and the port opened, so they stay stored even if the controller
                                // update below fails.
                                Globals.vm.ContextSnapView.Add(r);
                                Globals.vm.ContextSnapView.SaveChanges();
                            }
                        }
                    }
                    if (!Globals.vm.DisableSync())
                    {
                        IsBusy = false;
                        throw new Exception(SnapView.Resources.App.CantDisableSync);
                    }
                    Port.Open();
                    Wasup = new Protocol(Port, true);
                    // The edited sensor is written through the freshly opened Protocol; the
                    // finally closes the port afterwards.
                    VM.Sensors.ModifySensor(Wasup, SelectedSensor);
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (Exception ex)
                {
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                    log.ErrorFormat("btnSaveSensor_Click err:{0}", ex.Message);
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, SnapView.Resources.App.SaveSensorFailed, ex.Message);
                }
                finally
                {
                    ClosePort();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void btnCancelSensor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reverts edits on the selected sensor; with nothing selected, the resulting
                // exception is only logged.
                SelectedSensor.CancelChanges();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("btnCancelSensor_Click err:{0}",ex.Message);
            }
        }

        private void btnValidate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Busy is set with no wait cursor or DoEvents, and it stays set after this handler
                // returns until ValidateComplete clears it.
                IsBusy = true;
                if (!Globals.vm.DisableSync())
                {
                    IsBusy = false;
                    throw new Exception(SnapView.Resources.App.CantDisableSync);
                }
                Port.Open();
                Wasup = new Protocol(Port, true);
                // The port stays open until the "ValidateComplete" message runs ValidateComplete,
                // or until the catch if the read cannot start.
                VM.GetAllSensorDataThread(Wasup);

            }
            catch (Exception ex)
            {
                IsBusy = false;
                ClosePort();
                log.ErrorFormat("btnValidate_Click err:{0}",ex.Message);
                cTaskDialog.MessageBoxError(SnapView.Resources.App.SensorValidate, SnapView.Resources.App.SensorValidateFail, ex.Message);
            }
        }

        private void btnGetTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the other actions this one sets neither IsBusy nor the wait cursor; it
                // only clears IsBusy when sync cannot be disabled.
                if (!Globals.vm.DisableSync())
                {
                    IsBusy = false;
                    throw new Exception(SnapView.Resources.App.CantDisableSync);
                }
                Port.Open();
                Wasup = new Protocol(Port, true);
                // The time dialog receives the open Protocol, and ShowDialog blocks until it
                // closes; only then does the finally close the port.
                Window tw = new TimeSetWindow(VM, Wasup);
                tw.Owner = Globals.MainWindow;
                tw.ShowDialog();
            }
            catch (Exception ex)
            {
                // Logged at debug level, not error like the other handlers.
                log.DebugFormat("btnGetTime_Click err:{0}",ex.Message);
                cTaskDialog.MessageBoxError(SnapView.Resources.App.SetSysTime, SnapView.Resources.App.SetSysTimeFail, ex.Message);
            }
            finally
            {
                ClosePort();
            }
        }

        private void btnCancelConfig_Click(object sender, RoutedEventArgs e)
        {
            // Reverts unsaved system config edits in the view model; nothing is sent to the
            // device.
            VM.SysCfg.CancelChanges();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled rejects the typed text before it reaches the TextBox.
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(String text)
        {
            // IsMatch succeeds when the text holds at least one character other than ! and |, so
            // typing ! alone is rejected and a letter is accepted.
            Regex regex = new Regex(@"[^!|]+");// allow everything but ! and |
            return regex.IsMatch(text);
        }

        private void PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            // Non-string data is refused outright; string data without ! or | falls through and
            // pastes normally.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (text.Contains("!") || text.Contains("|"))
                {
                    // The pasted text, with ! and | removed, replaces the TextBox's whole Text, so
                    // pasting a|b!c gives abc.
                    e.CancelCommand();
                    text = text.Replace("!", "");
                    text = text.Replace("|", "");
                    if (e.Source is TextBox)
                    {
                        ((TextBox)e.Source).Text = text;
                    }
                    return;
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        private void btnFactoryReset_Click(object sender, RoutedEventArgs e)
        {
            int mr = cTaskDialog.ShowCommandBox(SnapView.Resources.App.FactoryReset, SnapView.Resources.App.AreYouSureFactoryReset, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
            if (mr == 0)
            {
                try
                {
                    Cursor = Cursors.Wait;
                    IsBusy = true;
                    System.Windows.Forms.Application.DoEvents();
                    if (!Globals.vm.DisableSync())
                    {
                        IsBusy = false;
                        throw new Exception(SnapView.Resources.App.CantDisableSync);
                    }
                    Port.Open();
                    Wasup = new Protocol(Port, true);
                    // A success box appears only if the reset call returns without throwing; the
                    // port is closed in the finally either way.
                    VM.FactoryReset(Wasup);
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.FactoryReset, SnapView.Resources.App.FactoryResetSuccess, "");
                }
                catch (Exception ex)
                {
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                    log.ErrorFormat("btnFactoryReset_Click err:{0}", ex.Message);
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, SnapView.Resources.App.FactoryResetFailed, ex.Message);
                }
                finally
                {
                    ClosePort();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void btnPurgeLogs_Click(object sender, RoutedEventArgs e)
        {
            int mr = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Delete, SnapView.Resources.App.AreYouSurePurgeLogs, SnapView.Resources.App.ClickAction, new string[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
            if (mr == 0)
            {
                try
                {
                    Cursor = Cursors.Wait;
                    IsBusy = true;
                    System.Windows.Forms.Application.DoEvents();
                    if (!Globals.vm.DisableSync())
                    {
                        IsBusy = false;
                        throw new Exception(SnapView.Resources.App.CantDisableSync);
                    }
                    Port.Open();
                    Wasup = new Protocol(Port, true);
                    // Same pattern as the factory reset: the success box only on a normal return,
                    // the port closed in the finally.
                    VM.PurgeLogs(Wasup);
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.PurgeLogs, SnapView.Resources.App.PurgeLogsSuccess, "");
                }
                catch (Exception ex)
                {
                    Cursor = Cursors.Arrow;
                    IsBusy = false;
                    System.Windows.Forms.Application.DoEvents();
                    log.ErrorFormat("btnPurgeLogs_Click err:{0}", ex.Message);
                    cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, SnapView.Resources.App.PurgeLogsFailed, ex.Message);
                }
                finally
                {
                    ClosePort();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void cmdChangeIdlePower_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the view model's flag; nothing is written to the device here.
            VM.SysCfg.IdlePower = !VM.SysCfg.IdlePower;
        }

        private void cmdChangeStatusLogging_Click(object sender, RoutedEventArgs e)
        {
            // The toggle is ignored when the config reports no status log flag.
            if (VM.SysCfg.HasStatusLogFlag)
            {
                VM.SysCfg.StatusLogFlag = !VM.SysCfg.StatusLogFlag;
            }
        }
    }
}

/*
 * Shows a controller's clock in a window and keeps it ticking locally between reads. On load, the
 * time is read through SystemCfg.GetDataFromController into the SysTime dependency property, and a
 * threading timer then adds one second per tick on the UI thread. The sync button passes the
 * protocol to SystemCfg.SetSystemTime, wraps the returned string in a SystemCfg with the view
 * model, and takes its date as the new SysTime. Closing disposes the timer. Failures are logged
 * rather than rethrown.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using log4net;
using DataSnap.ViewModel;
using GalaSoft.MvvmLight.Threading;
using System.Threading;

using Dalvanix.WASUP;

namespace SnapView
{
    public partial class TimeSetWindow : Window, INotifyPropertyChanged
    {
        private DataSnapViewModel _vm;
        private Protocol _wasup;

        /// <summary>
        /// Registered with no metadata, so SysTime holds default(DateTime) until load or sync sets
        /// it.
        /// </summary>
        public static DependencyProperty SysTimeProperty = DependencyProperty.Register("SysTime", typeof(DateTime), typeof(TimeSetWindow), null);

        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public DateTime SysTime
        {
            get
            {
                return (DateTime)GetValue(SysTimeProperty);
            }

            set
            {
                SetValue(SysTimeProperty, value);
                NotifyPropertyChanged("SysTime");
            }
        }

        public TimeSetWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to the parameterless constructor builds the XAML first; the stored view model
        /// and protocol are used later by the load and sync handlers.
        /// </summary>
        public TimeSetWindow(DataSnapViewModel vm, Protocol wasup)
            : this()
        {
            _vm = vm;
            _wasup = wasup;
        }

        private Timer SystemTimeTimer;

        /// <summary>
        /// Runs on a thread-pool thread, so the increment is posted to the UI dispatcher, which
        /// owns the dependency property; for example, 10:00:00 becomes 10:00:01 after one tick.
        /// </summary>
        private void OnTimerCallback(object obj)
        {
            try
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => { SysTime = SysTime.AddSeconds(1); });
            }
            catch (Exception ex)
            {
                log.ErrorFormat("TimeSetWindow.OnTimerCallback err:{0}", ex.Message);
            }
        }

        private void btnSyncTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string cmdStr = SystemCfg.SetSystemTime(_wasup, "", "");

                SystemCfg sysCfg = new SystemCfg(_vm, cmdStr);

                // Value throws when no date came back; the catch logs it and SysTime keeps its
                // last value, which the timer goes on advancing.
                SysTime = sysCfg.SysCfgDateTime.Value;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("TimeSetWindow.btnSyncTime_Click err:{0}", ex.Message);
            }
        }

        private void btnCloseTime_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises OnClosed, where the timer is disposed.
            this.Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private void TimeSet_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SystemCfg sysCfg = SystemCfg.GetDataFromController(null, _wasup);

                // The timer starts only after this first read, so ticks count from the
                // controller's time. Value throws if no date came back; the catch logs it, and
                // Sync Time can still set the clock.
                SysTime = sysCfg.SysCfgDateTime.Value;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("TimeSetWindow.TimeSet_Loaded err:{0}", ex.Message);
            }

            // Created with both times set to Timeout.Infinite, so no tick can fire until Change
            // starts it.
            SystemTimeTimer = new Timer(OnTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            // The first tick comes one second after the read, then one every 1000 ms.
            SystemTimeTimer.Change(1000, 1000);
        }

        /// <summary>
        /// The timer is released with the window, so it stops ticking once the window is closed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // The timer is null if the window closes before Loaded has run.
            if (SystemTimeTimer != null)
                SystemTimeTimer.Dispose();
            base.OnClosed(e);
        }
    }
}

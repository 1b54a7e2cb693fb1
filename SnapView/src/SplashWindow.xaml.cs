using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Reflection;

namespace SnapView
{
    /// <summary>
    /// This is the WPF splash window that appears before the main application window.
    /// </summary>
    public partial class SplashWindow : Window
    {
        #region private static variables

        /// <summary>
        /// The window is built the first time this class is used, so that first use must be on the
        /// UI thread. Once EndDisplay closes it, the same window cannot be shown again.
        /// </summary>
        private static SplashWindow splash = new SplashWindow();
        #endregion

        #region public properties
        public static DependencyProperty AppVersionProperty = DependencyProperty.Register("AppVersion", typeof(string), typeof(SplashWindow));
        public string AppVersion
        {
            get { return (string)GetValue(AppVersionProperty); }
            set
            {
                SetValue(AppVersionProperty, value);
                NotifyPropertyChanged("AppVersion");
            }
        }
        #endregion

        /// <summary>
        /// Forces the dispatcher to process pending render work so that changes become visible.
        /// Called by the static functions in this class.
        /// </summary>
        private static void Refresh(DependencyObject obj)
        {
            // Invoking an empty delegate at Render priority blocks until the queued layout and
            // render work has run, so new text shows while startup keeps the UI thread busy.
            obj.Dispatcher.Invoke(DispatcherPriority.Render, new RefreshDelegate(() => { }));
        }

        private delegate void RefreshDelegate();


        /// <summary>
        /// Create our Splash Window.
        /// </summary>
        public SplashWindow()
        {
            InitializeComponent();
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();

            AppVersion = string.Format("{0}.{1}.{2}", assemblyName.Version.Major, assemblyName.Version.Minor, assemblyName.Version.Build);
        }


        /// <summary>
        /// Show the Splash Window.
        /// </summary>
        public static void BeginDisplay()
        {
            splash.Show();
        }

        /// <summary>
        /// Close the Splash Window.
        /// </summary>
        public static void EndDisplay()
        {
            splash.Close();
        }

        /// <summary>
        /// Set the Version message displayed in the Splash Window.
        /// </summary>
        public static void SetVersion(string ver)
        {
            // Setting Text directly replaces the binding to AppVersion, so later AppVersion
            // changes no longer appear.
            splash.txtVersion.Text = ver;
            Refresh(splash.txtVersion);
        }

        /// <summary>
        /// Set the MultiLine Loading Message displayed in the Splash Window.
        /// </summary>
        public static void Loading(string text)
        {
            splash.txtStatus.Text = text;
            Refresh(splash.txtStatus);
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}

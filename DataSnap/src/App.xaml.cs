using System.Data.SqlServerCe;
using System.Windows;
using DataSnap.Resources;
using DataSnap.ViewModel;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Threading;

namespace DataSnap
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Runs once before any App instance exists, so dispatcher-bound helpers are ready before
        /// the first window opens.
        /// </summary>
        static App()
        {
            // log4net takes its appenders from the "log4net" section of the program's config
            // file, which writes trace\Snap.trc.
            log4net.Config.XmlConfigurator.Configure();

            // Captures the UI thread's dispatcher so background work can marshal property changes
            // back onto it.
            DispatcherHelper.Initialize();
        }
    }
}

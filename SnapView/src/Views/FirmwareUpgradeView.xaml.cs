using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalvanix.WASUP;
using DataSnap.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Microsoft.Win32;
using SnapView.Resources;

namespace SnapView.Views
{
    /// <summary>
    /// Upgrades the firmware of the loggers found on the serial ports. MainViewModel runs the
    /// upgrade in its worker and reports through the "fw_progress" and "fw_complete" messages.
    /// </summary>
    public partial class FirmwareUpgradeView : Page
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static DependencyProperty SnapsProperty = DependencyProperty.Register("Snaps",
            typeof(DataSnapViewModelList), typeof(FirmwareUpgradeView), null);
        public DataSnapViewModelList Snaps { get { return (DataSnapViewModelList)GetValue(SnapsProperty); } set { SetValue(SnapsProperty, value); } }

        public static DependencyProperty FirmwareFileProperty = DependencyProperty.Register("FirmwareFile",
            typeof(String), typeof(FirmwareUpgradeView), null);
        public String FirmwareFile { get { return (String)GetValue(FirmwareFileProperty); } set { SetValue(FirmwareFileProperty, value); } }

        public static DependencyProperty ProgressProperty = DependencyProperty.Register("Progress",
            typeof(int), typeof(FirmwareUpgradeView), null);
        public int Progress { get { return (int)GetValue(ProgressProperty); } set { SetValue(ProgressProperty, value); } }

        /// <summary>
        /// fileName is a firmware file to offer and snaps the loggers to list. An empty name leaves
        /// the choice to Browse, and null loggers are looked up when the page loads.
        /// </summary>
        public FirmwareUpgradeView(String fileName, DataSnapViewModelList snaps)
        {
            InitializeComponent();
            DataContext = this;
            FirmwareFile = fileName;
            Snaps = snaps;
            LayoutRoot.Background = Brushes.Transparent;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Register<int>(this, "fw_progress", HandleProgress);
            Messenger.Default.Register<string>(this, "fw_complete", HandleComplete);
            if (Snaps == null)
            {
                GetSnaps();
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
        }

        private void GetSnaps()
        {
            Snaps = Globals.vm.GetDataSnapVMs();
            if (!String.IsNullOrEmpty(FirmwareFile))
            {
                SetFirmwareFile(FirmwareFile);
            }
        }

        /// <summary>
        /// Each logger gets its own WAFF of the file, compared with the logger's version and model,
        /// so its Warning says whether the image matches or does not fit the logger.
        /// </summary>
        private void SetFirmwareFile(String fileName)
        {
            try
            {
                foreach (DataSnapViewModel snap in Snaps)
                {
                    WAFF waff = new WAFF(fileName);
                    waff.SetVersionComparison(snap.Version.Version, snap.Version.Model);
                    snap.WAFF_File = waff;
                }
                FirmwareFile = fileName;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("FirmwareUpgradeView.SetFirmwareFile err:{0}", ex.Message);
                cTaskDialog.MessageBoxError(App.FirmwareUpgrade, App.FirmwareUpgradeFailed, ex.Message);
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            GetSnaps();
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = App.FirmwareFilter;
            ofd.FilterIndex = 1;
            if (ofd.ShowDialog() == true)
            {
                SetFirmwareFile(ofd.FileName);
            }
        }

        /// <summary>
        /// Upgrades the ticked loggers. Sync stays disabled and the buttons stay off until the
        /// "fw_complete" message, so nothing else opens the ports or changes the file meanwhile.
        /// </summary>
        private void btnUpgrade_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(FirmwareFile))
            {
                cTaskDialog.MessageBoxInfo(App.FirmwareUpgrade, App.SelectFirmwareFile, "");
                return;
            }
            ObservableCollection<DataSnapViewModel> selected = new ObservableCollection<DataSnapViewModel>(Snaps.Where(o => o.IsSelected));
            if (selected.Count == 0)
            {
                cTaskDialog.MessageBoxInfo(App.FirmwareUpgrade, App.NoDataSnapsSelected, "");
                return;
            }
            if (!Globals.vm.DisableSync())
            {
                Globals.vm.EnableSync();
                cTaskDialog.MessageBoxError(App.FirmwareUpgrade, App.CantDisableSync, "");
                return;
            }
            spButtons.IsEnabled = false;
            Progress = 0;
            Globals.vm.UpgradeFirmwareThread(selected);
        }

        private void HandleProgress(int percent)
        {
            Progress = percent;
        }

        /// <summary>
        /// An empty message means every ticked logger was upgraded; any other text is the error
        /// that stopped the upgrade.
        /// </summary>
        private void HandleComplete(string sMsg)
        {
            spButtons.IsEnabled = true;
            Globals.vm.EnableSync();
            if (String.IsNullOrEmpty(sMsg))
            {
                Progress = 100;
                cTaskDialog.MessageBoxInfo(App.FirmwareUpgrade, App.FirmwareUpgradeSuccess, "");
            }
            else
            {
                cTaskDialog.MessageBoxError(App.FirmwareUpgrade, App.FirmwareUpgradeFailed, sMsg);
            }
        }
    }
}

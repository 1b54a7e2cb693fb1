/*
 * Main application window: the constructor shows a splash, merges the stored skin dictionary,
 * records the assembly version in the AppDomain and labels the timeline year menu items.
 * Window_Loaded then creates the shared MainViewModel, publishes the window and its frame through
 * Globals, syncs the theme menu checks and opens the start page. Clicks on menu items, buttons and
 * radio buttons are read through GetTag and go to MenuClick or OpenView, then to ShowView, which
 * builds a new page on every visit and hands it to Globals.SwitchView. Status text arrives over
 * the MvvmLight messenger under the "update_status" token; it is registered on load and
 * unregistered on closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using System.Diagnostics;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using SnapView.ViewModel;
using SnapView.Views;

namespace SnapView
{
    /// <summary>
    /// Main view main top-level application window.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Constants

        /// <summary>
        /// Section keys are compared with a lowercased Tag, because both MenuClick and ShowView
        /// lowercase the tag before matching, so these values must stay lowercase to be reached.
        /// </summary>
        private const String START = "start";
        private const String READ = "read";
        private const String CONFIG = "config";
        private const String DATA = "data";
        private const String GRAPH = "graph";
        private const String EXPORT = "export";
        private const String READING_DESCR = "readingdescr";
        private const String DELETE_SENSOR = "delsensor";
        private const String FW_UPGRADE = "fwupgrade";
        private const String EXPORT_WAVEFORM = "exportwaveform";
        private const String WAVEFORMS = "waveforms";

        #endregion


        /// <summary>
        /// Holds the last tag chosen through OpenView. It is set before ShowView runs, even for
        /// tags that match no section.
        /// </summary>
        public String ActiveSection { get; set; }

        /// <summary>
        /// Log for the class.
        /// </summary>
        public static log4net.ILog log = log4net.LogManager.GetLogger(
        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// MainWindow constructor
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // The splash stays up until Window_Loaded has finished and calls EndDisplay.
            SplashWindow.BeginDisplay();
            SplashWindow.Loading("Loading...");

            // The stored skin is applied here only, so a change from the Theme menu takes effect
            // after a restart. As in Window_Loaded, any skin other than "whiteskin" is BlueSkin.
            String skin = Properties.Settings.Default.Skin.ToLower().Equals("whiteskin") ? "WhiteSkin" : "BlueSkin";
            // The skin dictionary is looked up by key among the application resources and merged
            // after the existing dictionaries. FindResource throws if no resource has that key,
            // and nothing in the constructor catches it.
            Application.Current.Resources.MergedDictionaries.Add((ResourceDictionary)Application.Current.FindResource(skin));

            // get the version to set in AppDomain for use in obtaining AppData directory
            System.Reflection.AssemblyName assembly = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            String appVersion = String.Format("{0}.{1}.{2}", assembly.Version.Major, assembly.Version.Minor, assembly.Version.Build);
            AppDomain.CurrentDomain.SetData("AppVersion", appVersion);

            // The headers are computed once at construction and show the current year and the
            // three before it. A window left open past New Year keeps the old labels.
            mnuTimeLineCurrentYear.Header = DateTime.Now.Year;
            mnuTimeLineYearMinus1.Header = DateTime.Now.AddYears(-1).Year;
            mnuTimeLineYearMinus2.Header = DateTime.Now.AddYears(-2).Year;
            mnuTimeLineYearMinus3.Header = DateTime.Now.AddYears(-3).Year;

        }

        #region Window_Loaded

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The wait cursor covers the whole load. It is reset at the end on both paths, because
            // the catch does not rethrow.
            this.Cursor = Cursors.Wait;

            // The handler is registered before anything in the try runs, so it is in place even if
            // loading fails partway.
            Messenger.Default.Register<StatusMsg>(this, "update_status", HandleStatusUpdate);

            try
            {
                SplashWindow.Loading("Initializing Main Window...");

                // The window and its navigation frame are published before the view model and
                // first page are created, so code run during their creation can already reach
                // them.
                Globals.MainWindow = this; // icky hack!!!
                Globals.MainWindowFrame = frameMain;
                
                //
                // initialize viewmodel and set data context
                //
                Globals.vm = new MainViewModel();
                // Pages that take Globals.vm as their DataContext, such as ReadingDescrView, bind
                // to this same instance.
                this.DataContext = Globals.vm;

                // This uses the same test as the constructor, so the checked theme item matches
                // the skin that was actually merged.
                if (Properties.Settings.Default.Skin.ToLower().Equals("whiteskin"))
                {
                    mnuDarkSkin.IsChecked = false;
                    mnuLightSkin.IsChecked = true;
                }
                else
                {
                    mnuDarkSkin.IsChecked = true;
                    mnuLightSkin.IsChecked = false;
                }

                ShowView(START);

                SplashWindow.EndDisplay();

            }
            catch (Exception ex)
            {
                // The splash is closed before the error dialog is shown. The window stays open
                // with whatever was set up before the exception.
                SplashWindow.EndDisplay();
                cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, SnapView.Resources.App.AppLaunchError, ex.Message);
            }

            this.Cursor = Cursors.Arrow;
        }
        #endregion

        /// <summary>
        /// Returns the Tag of a Button, RadMenuItem or RadioButton as text. Any other type gives an
        /// empty string, and so does a null Tag, whose ToString throws and is caught. An empty
        /// string matches no case in ShowView or MenuClick.
        /// </summary>
        private String GetTag(Object obj)
        {
            String retval = String.Empty;

            try
            {
                if (obj is Button)
                {
                    Button btn = obj as Button;
                    retval = btn.Tag.ToString();
                }
                else if (obj is RadMenuItem)
                {
                    RadMenuItem item = obj as RadMenuItem;
                    retval = item.Tag.ToString();
                }
                else if (obj is RadioButton)
                {
                    RadioButton radBtn = obj as RadioButton;
                    retval = radBtn.Tag.ToString();
                }
            }
            catch 
            {
                retval = String.Empty;
            }

            return retval;
        }

        #region HandleStatusUpdate

        /// <summary>
        /// Shows the text of a status message, such as the one Globals.ModifyStatusText sends, in
        /// the status line at the bottom of the window. The senders keep the UI thread busy, so
        /// the pending render work is run here, as SplashWindow does, for the text to appear.
        /// </summary>
        private void HandleStatusUpdate(StatusMsg sMsg)
        {
            txtStatus.Text = sMsg.Text;
            txtStatus.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() => { }));
        }

        #endregion


        #region ShowView

        /// <summary>
        /// Matching ignores case, and a null type throws at ToLower. START and the menu-opened
        /// pages clear every section radio button so none appears selected. The other sections
        /// leave the radio check as the user set it. Only GRAPH shows the graph menu, and an
        /// unknown key leaves the current page in place.
        /// </summary>
        public void ShowView(String type)
        {
            switch (type.ToLower())
            {
                
                case START:
                    Globals.SwitchView(new StartupView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    rdoConfig.IsChecked = false;
                    rdoData.IsChecked = false;
                    rdoExport.IsChecked = false;
                    rdoGraph.IsChecked = false;
                    rdoRead.IsChecked = false;
                    rdoWaveforms.IsChecked = false;
                    break;
                case READ:
                    Globals.SwitchView(new SensorReadView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    break;
                case CONFIG:
                    Globals.SwitchView(new ConfigView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    break;
                case GRAPH:
                    Globals.SwitchView(new GraphView());
                    mnuGraphMain.Visibility = Visibility.Visible;
                    break;
                case DATA:
                    Globals.SwitchView(new DataView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    break;
                
                case EXPORT:
                    Globals.SwitchView(new ExportDataView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    break;
                
                case READING_DESCR:
                    Globals.SwitchView(new ReadingDescrView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    rdoConfig.IsChecked = false;
                    rdoData.IsChecked = false;
                    rdoExport.IsChecked = false;
                    rdoGraph.IsChecked = false;
                    rdoRead.IsChecked = false;
                    rdoWaveforms.IsChecked = false;
                    break;
                
                case DELETE_SENSOR:
                    Globals.SwitchView(new DeleteSensorView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    rdoConfig.IsChecked = false;
                    rdoData.IsChecked = false;
                    rdoExport.IsChecked = false;
                    rdoGraph.IsChecked = false;
                    rdoRead.IsChecked = false;
                    rdoWaveforms.IsChecked = false;
                    break;
                
                case FW_UPGRADE:
                    Globals.SwitchView(new FirmwareUpgradeView("", null));
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    rdoConfig.IsChecked = false;
                    rdoData.IsChecked = false;
                    rdoExport.IsChecked = false;
                    rdoGraph.IsChecked = false;
                    rdoRead.IsChecked = false;
                    rdoWaveforms.IsChecked = false;
                    break;
                
                case EXPORT_WAVEFORM:
                    Globals.SwitchView(new ExportWaveformView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    rdoConfig.IsChecked = false;
                    rdoData.IsChecked = false;
                    rdoExport.IsChecked = false;
                    rdoGraph.IsChecked = false;
                    rdoRead.IsChecked = false;
                    rdoWaveforms.IsChecked = false;
                    break;
                
                case WAVEFORMS:
                    Globals.SwitchView(new WaveformGatherView());
                    mnuGraphMain.Visibility = Visibility.Hidden;
                    break;
                                    
                default:
                    break;

            }
        }

        #endregion

        #region MenuClick

        private void MenuClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // The tag is read from the element that raised the routed event and is lowercased
            // once. The same string is then used for matching and passed on to ShowView or the
            // view model.
            String tag = GetTag(e.OriginalSource).ToLower();

            switch (tag)
            {
                case "syncmanual":
                    Globals.vm.SyncManual();
                    break;

                case "help":
                    try
                    {
                        // The manual is opened by file name. If starting it throws, for example
                        // because the file is missing, the About box is shown instead.
                        Process.Start("DataSnapUserManual700mA.pdf");
                    }
                    catch
                    {
                        new AboutWindow() { Owner = this }.ShowDialog();
                    }
                    
                    break;
                case "helpsolar":
                    try
                    {
                        Process.Start("SolarDataSnapUserManual.pdf");
                    }
                    catch
                    {
                        new AboutWindow() { Owner = this }.ShowDialog();
                    }

                    break;
                case "terminal":
                    try
                    {
                        // Unlike the help cases, a failure here is logged and shown as an error
                        // dialog instead of falling back to another window.
                        Process.Start("snapterminal.exe");
                    }
                    catch (Exception ex)
                    {
                        log.ErrorFormat("MenuClick terminal err:{0}", ex.Message);
                        cTaskDialog.MessageBoxError(SnapView.Resources.App.Error, ex.Message, "");
                    }

                    break;

                case "devmgr":
                    Process.Start("devmgmt.msc");
                    break;

                case "about":
                    new AboutWindow() { Owner = this }.ShowDialog();
                    break;

                case "trace":

                    // The trace path is wrapped in quotes so spaces in it stay one argument.
                    // GetTracePath is joined straight to "Snap.trc", so it has to end in a
                    // separator: a trace path of C:\Logs\ gives "C:\Logs\Snap.trc".
                    String startupPath = SnapView.Utils.GetTracePath();
                    String arg = String.Format(@"""{0}Snap.trc""", startupPath);
                    try
                    {
                        Process.Start(SnapView.Utils.GetPath() + @"bin\baretail.exe", arg);
                    }
                    catch 
                    {
                        // If the bundled viewer cannot be started, the same file is opened in
                        // Notepad. A failure of this second call is not caught.
                        Process.Start("notepad.exe", arg);
                    }

                    break;
                
                case "datadir":
                    String dataPath = Utils.GetDataPath();
                    var fileopener = new System.Diagnostics.Process();
                    fileopener.StartInfo.FileName = "explorer.exe";
                    // With "/select," Explorer opens the parent folder with the data path
                    // highlighted, instead of opening the path itself.
                    fileopener.StartInfo.Arguments = "/select,\"" + dataPath + "\"";
                    fileopener.Start();
                    break;

                case "timeline_6mo":
                case "timeline_12mo":
                case "timeline_curyr":
                case "timeline_yrminus1":
                case "timeline_yrminus2":
                case "timeline_yrminus3":
                    // The tag is passed on as it is, so the view model receives these exact
                    // lowercase strings.
                    Globals.vm.SetTimeLinePeriods(tag);
                    break;

                // global sections
                case READING_DESCR:
                case DELETE_SENSOR:
                case FW_UPGRADE:
                case START:
                    ShowView(tag);
                    break;

                case "darkskin":
                    // The check marks change at once but the look does not, because ChangeSkin
                    // only stores the choice.
                    ChangeSkin("dark");
                    mnuDarkSkin.IsChecked = true;
                    mnuLightSkin.IsChecked = false;
                    break;

                case "lightskin":
                    ChangeSkin("light");
                    mnuDarkSkin.IsChecked = false;
                    mnuLightSkin.IsChecked = true;
                    break;

                // single-instance (user-selected) sections
                case EXPORT_WAVEFORM:
                    ShowView(tag);
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region ChangeSkin

        /// <summary>
        /// "light" in any case stores WhiteSkin, and anything else stores BlueSkin, which matches
        /// the "whiteskin" test used at startup. The setting is saved immediately and the user is
        /// told to restart, because nothing here replaces the merged dictionary.
        /// </summary>
        private void ChangeSkin(String skin)
        {
            if (skin.ToLower().Equals("light"))
            {
                SnapView.Properties.Settings.Default.Skin = "WhiteSkin";
            }
            else
            {
                SnapView.Properties.Settings.Default.Skin = "BlueSkin";
            }

            SnapView.Properties.Settings.Default.Save();

            cTaskDialog.MessageBoxInfo(SnapView.Resources.Menu.Theme, SnapView.Resources.App.ThemeChangeOnRestart, SnapView.Resources.App.RestartApp);
        }

        #endregion

        #region OpenView

        /// <summary>
        /// Handler for the section buttons. A missing or unknown tag leaves the page unchanged, but
        /// any exception thrown while ShowView builds or switches a page falls back to a new
        /// DataView.
        /// </summary>
        private void OpenView(object sender, RoutedEventArgs e)
        {
            try
            {
                String tag = GetTag(e.OriginalSource);
                ActiveSection = tag;

                ShowView(ActiveSection);
            }

            catch
            {
                Globals.SwitchView(new DataView());
            }
        }
        #endregion

        #region Window_Closing

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Removes every messenger registration held by this window, including the status
            // handler, so no status message reaches a closing window.
            Messenger.Default.Unregister(this);

            // SAVE SETTINGS
            SnapView.Properties.Settings.Default.Save();
        }

        #endregion

        private void imgSync_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A manual sync is started only when none is active, so repeated clicks on the image
            // do not start a second sync. The "syncmanual" menu item calls SyncManual without this
            // check.
            if (!Globals.vm.IsSyncActive)
            {
                Globals.vm.SyncManual();
            }
        }
    }
}

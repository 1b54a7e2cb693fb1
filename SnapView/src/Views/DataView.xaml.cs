/*
 * Shows logged sensor data from snap databases, using a checkable tree and three grids for sensor,
 * error and status rows. The tree holds snaps, then their sensors and readings, then a Status node
 * and an Errors node. LoadTree builds the tree when the page loads. Checking or unchecking a node
 * calls AddSensorData or DeleteSensorData, which fill or empty the matching ObservableCollection
 * through a DataSnapViewModel for that snap, and then resize the grid rows with
 * AdjustDataViewTableSizes. Refresh clears all three collections and reloads them from every
 * checked node. Delete removes the selected rows from each snap's database, grouped by DataSnapId,
 * before taking them out of the collections, while Save and Copy work on grdLog only.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System;
using System.Linq;
using System.Data;
using Telerik.Windows.Controls;
using log4net;
using System.Reflection;

using Microsoft.Win32;

using SnapView.Helpers;
using SnapView.ViewModel;

using DataSnap.ViewModel;
using SnapView.Resources;
using Telerik.Windows.Controls.GridView;



namespace SnapView.Views
{
    public partial class DataView : Page
    {
        /// <summary>
        /// Named after DataView's type; every catch on this page writes only the exception message
        /// through it, not the stack trace.
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Registered with null metadata, so the value is null until the constructor assigns a
        /// collection. Rows from checked sensor and reading nodes are appended here, and the
        /// wrapper's setter also raises PropertyChanged.
        /// </summary>
        public static DependencyProperty SensorLogsProperty = DependencyProperty.Register("SensorLogs",
            typeof(ObservableCollection<SensorLog>), typeof(DataView), null);
        public ObservableCollection<SensorLog> SensorLogs { get { return (ObservableCollection<SensorLog>)GetValue(SensorLogsProperty); } set { SetValue(SensorLogsProperty, value); NotifyPropertyChanged("SensorLogs"); } }

        /// <summary>
        /// Holds the rows loaded for checked Errors nodes; it is filled and emptied by the SensorId
        /// == 0 branches.
        /// </summary>
        public static DependencyProperty ErrorLogsProperty = DependencyProperty.Register("ErrorLogs",
            typeof(ObservableCollection<SensorLog>), typeof(DataView), null);
        public ObservableCollection<SensorLog> ErrorLogs { get { return (ObservableCollection<SensorLog>)GetValue(ErrorLogsProperty); } set { SetValue(ErrorLogsProperty, value); NotifyPropertyChanged("ErrorLogs"); } }

        /// <summary>
        /// Holds the rows loaded for checked Status nodes.
        /// </summary>
        public static DependencyProperty StatusLogsProperty = DependencyProperty.Register("StatusLogs",
           typeof(ObservableCollection<SensorLog>), typeof(DataView), null);
        public ObservableCollection<SensorLog> StatusLogs { get { return (ObservableCollection<SensorLog>)GetValue(StatusLogsProperty); } set { SetValue(StatusLogsProperty, value); NotifyPropertyChanged("StatusLogs"); } }

        /// <summary>
        /// Bound to the grids' IsBusy; true while logs are being loaded into the tables.
        /// </summary>
        public static DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy",
           typeof(bool), typeof(DataView), null);
        /// <summary>
        /// Defaults to false because of the null metadata. AddSensorData and GetSensorDataOrig set
        /// it to true before loading and back to false after their catch, so it is also cleared
        /// when a load fails.
        /// </summary>
        public bool IsBusy { get { return (bool)GetValue(IsBusyProperty); } set { SetValue(IsBusyProperty, value); NotifyPropertyChanged("IsBusy"); } }

        /// <summary>
        /// Star heights are relative, so a lone 1* row takes all the spare height and two rows at
        /// 2* each split it evenly. NoScreen is zero pixels, which hides a row or splitter.
        /// </summary>
        private GridLength FullScreen = new GridLength(1, GridUnitType.Star);
        private GridLength HalfScreen = new GridLength(2, GridUnitType.Star);
        private GridLength ThirdScreen = new GridLength(3, GridUnitType.Star);
        private GridLength NoScreen = new GridLength(0);

        public DataView()
        {
            InitializeComponent();

            AutoScrollBehavior.SetAllowAutoScroll(ScrollViewer, true);
            // Registered with handledEventsToo set, so OnMouseWheel runs even when the tree has
            // already handled the wheel event itself.
            treeSensor.AddHandler(MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheel), true);

            // The collections must exist before LoadTree or any handler runs, because
            // AdjustDataViewTableSizes and the add and delete paths read their Count and call
            // their methods directly.
            SensorLogs = new ObservableCollection<SensorLog>();
            ErrorLogs = new ObservableCollection<SensorLog>();
            StatusLogs = new ObservableCollection<SensorLog>();

            LayoutRoot.Background = Brushes.Transparent;
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel turns away from the user, so it is negated before
            // use. One notch toward the user gives a Delta of -120, which moves the vertical
            // offset down by 120.
            int wheelDelta = -e.Delta;
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + wheelDelta);
        }


       /// <summary>
       /// Builds one node per snap, ordered by name, each holding its sensors ordered by name, each
       /// sensor's non-empty readings, then a Status node and an Errors node. It only adds to
       /// treeSensor.Items and never clears them. An exception is logged and stops the build, and
       /// the snaps already added stay in the tree.
       /// </summary>
       public void LoadTree()
    {
        try
        {
                // Nodes show check boxes, and checking a node is what loads its rows into a grid.
                this.treeSensor.ItemsOptionListType = OptionListType.CheckList;

            List<SensorSnap> snaps = Globals.vm.GetUniqueSnapsFromFolderDB();
                Style SensorStyle = Application.Current.FindResource("RadTreeViewItemDataLight") as Style;

            foreach (SensorSnap snap in snaps.OrderBy(o => o.SnapName))
            {
                RadTreeViewItem item = new RadTreeViewItem();
                item.Header = snap.SnapName;
                    // Snap nodes carry the bare id in Tag, not a SensorSnap, so the Checked and
                    // Unchecked handlers and the refresh all pass over them.
                    item.Tag = snap.SnapId;
                    item.ToolTip = String.Format("{0}\n{1} {2}", snap.SnapName, App.NumberAbbrev, snap.SnapId);

                    item.ItemContainerStyle = SensorStyle;
                    item.ItemsOptionListType = OptionListType.Default;

                    item.IsExpanded = true;


                List<SensorSnap> sensors = Globals.vm.GetSensorsFromFolderDB(snap.SnapId);
                foreach (SensorSnap sensor in sensors.OrderBy(o => o.SensorName))
                {
                    RadTreeViewItem sensorItem = new RadTreeViewItem();
                    sensorItem.Header =  sensor.SensorName ; 
                    // A sensor node's tag is the SensorSnap returned by the folder query itself,
                    // while the reading nodes below it get newly built tags.
                    sensorItem.Tag = sensor;
                        sensorItem.ToolTip = String.Format("{0}\n{1} {2}", sensor.SensorName, App.SNColon, sensor.SensorSerialNumber);
                        sensorItem.ItemContainerStyle = SensorStyle;
                    item.Items.Add(sensorItem);

                    //get the readings
                    if (!String.IsNullOrEmpty(sensor.Reading1))
                    {
                        // A reading becomes a child only when its text is non-empty, and there are
                        // at most five. The header prefixes the reading's index, so a Reading2 of
                        // "Temp" shows as "2: Temp". The tag repeats the snap and sensor and
                        // passes that index as the last argument.
                        RadTreeViewItem item1 = new RadTreeViewItem();
                        item1.Header = "1: " + sensor.Reading1 ;
                        item1.Tag = new SensorSnap(snap.SnapId, snap.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading1, 1);
                        item1.ItemContainerStyle = SensorStyle;
                        sensorItem.Items.Add(item1);
                    }

                    if (!String.IsNullOrEmpty(sensor.Reading2))
                    {
                        RadTreeViewItem item2 = new RadTreeViewItem();
                        item2.Header = "2: " + sensor.Reading2 ;
                        item2.Tag = new SensorSnap(snap.SnapId, snap.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading2, 2);
                        item2.ItemContainerStyle = SensorStyle;
                        sensorItem.Items.Add(item2);
                    }

                    if (!String.IsNullOrEmpty(sensor.Reading3))
                    {
                        RadTreeViewItem item3 = new RadTreeViewItem();
                        item3.Header = "3: " + sensor.Reading3 ;
                        item3.Tag = new SensorSnap(snap.SnapId, snap.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading3, 3);
                        item3.ItemContainerStyle = SensorStyle;
                        sensorItem.Items.Add(item3);
                    }

                    if (!String.IsNullOrEmpty(sensor.Reading4))
                    {
                        RadTreeViewItem item4 = new RadTreeViewItem();
                        item4.Header = "4: " + sensor.Reading4 ;
                        item4.Tag = new SensorSnap(snap.SnapId, snap.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading4, 4);
                        item4.ItemContainerStyle = SensorStyle;
                        sensorItem.Items.Add(item4);
                    }

                    if (!String.IsNullOrEmpty(sensor.Reading5))
                    {
                        RadTreeViewItem item5 = new RadTreeViewItem();
                        item5.Header = "5: " + sensor.Reading5 ;
                        item5.Tag = new SensorSnap(snap.SnapId, snap.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading5, 5);
                        item5.ItemContainerStyle = SensorStyle;
                        sensorItem.Items.Add(item5);
                    }
                }

                // The tag carries LogType SensorConfigurationEntry, the value GetSensorDataOrig
                // tests for to send a tag to the status table. This node and the Errors node use
                // the RadTreeViewItemData style rather than the lighter one.
                RadTreeViewItem statusItem = new RadTreeViewItem();
                statusItem.Header = App.Status;
                    statusItem.Tag = new SensorSnap(snap.SnapId, snap.SnapName, 0, (byte)DataSnapEnums.LogType.SensorConfigurationEntry);
                    statusItem.ItemContainerStyle = Application.Current.FindResource("RadTreeViewItemData") as Style;
                    item.Items.Add(statusItem);

                // The Status and Errors nodes both use the four-argument tag with zeros. The add,
                // delete and refresh paths test for status before their SensorId == 0 error
                // branch, so that order decides which table a zero-sensor tag fills.
                RadTreeViewItem errorItem = new RadTreeViewItem();
                errorItem.Header = App.Errors;
                    errorItem.Tag = new SensorSnap(snap.SnapId, snap.SnapName, 0, 0);
                    errorItem.ItemContainerStyle = Application.Current.FindResource("RadTreeViewItemData") as Style;
                    item.Items.Add(errorItem);
                
                // The snap node is added to the tree only after all its children are built.
                treeSensor.Items.Add(item);
            }

        }
        catch (Exception err)
        {
            log.ErrorFormat("DataView.LoadTree err:{0}", err.Message);
        }
    }


       private void treeSensor_Checked(object sender, Telerik.Windows.RadRoutedEventArgs e)
       {
        // e.Source is the node whose check changed. A node whose tag is not a SensorSnap, such as
        // a snap node, does nothing here.
        RadTreeViewItem item = e.Source as RadTreeViewItem;
        if (item.Tag is SensorSnap)
        {
            SensorSnap ss = item.Tag as SensorSnap;
            // Tags with IsReading set load nothing, and Unchecked likewise removes nothing for
            // them.
            if (!ss.IsReading)
            {
                AddSensorData(ss);
            }
        }
    }

       private void treeSensor_Unchecked(object sender, Telerik.Windows.RadRoutedEventArgs e)
       {
           // Mirrors treeSensor_Checked, so each row loaded on check is removed on uncheck.
           RadTreeViewItem item = e.Source as RadTreeViewItem;
           if (item.Tag is SensorSnap)
           {
               SensorSnap ss = item.Tag as SensorSnap;
               if (!ss.IsReading)
               {
                   DeleteSensorData(ss);
               }
           }
       }

       /// <summary>
       /// Gives every non-empty table the same share of the height and hides the empty ones and any
       /// splitter not needed.
       /// </summary>
       private void AdjustDataViewTableSizes()
       {
           int visibleSections = 0;
           // raisedSplitters counts the sensor and error tables, and restrictedSplitters counts
           // the error and status tables. A splitter shows only when both tables in its count are
           // non-empty.
           int raisedSplitters = 0;
           int restrictedSplitters = 0;

           if (SensorLogs.Count > 0)
           {
               visibleSections++;
               raisedSplitters++;
           }

           if (ErrorLogs.Count > 0)
           {
               visibleSections++;
               raisedSplitters++;
               restrictedSplitters++;
           }

           if (StatusLogs.Count > 0)
           {
               visibleSections++;
               restrictedSplitters++;
           }

           //set splitter %
           GridLength gridSplitter = new GridLength(3);

           GridLength gridSection;
           if (visibleSections > 0)
           {
               // Every visible row gets the same star value, so the value itself never changes the
               // proportions. With sensor and status rows only, visibleSections is 2, both rows
               // get 2* and split the height in half, and both splitters are hidden since raised
               // and restricted are each 1.
               gridSection = new GridLength(visibleSections, GridUnitType.Star);
           }
           else
           {
               gridSection = NoScreen;
           }

           if (raisedSplitters > 1)
           {
               // A shown splitter is a fixed 3 pixels high.
               rowSplitter.Height = gridSplitter;
           }
           else
           {
               rowSplitter.Height = NoScreen;
           }

           if (restrictedSplitters > 1)
           {
               rowSplitter2.Height = gridSplitter;
           }
           else
           {
               rowSplitter2.Height = NoScreen;
           }

           if (SensorLogs.Count > 0)
           {
               rowSensor.Height = gridSection;
           }
           else
           {
               rowSensor.Height = NoScreen;
           }

           if (StatusLogs.Count > 0)
           {
               rowStatus.Height = gridSection;
           }
           else
           {
               rowStatus.Height = NoScreen;
           }

           if (ErrorLogs.Count > 0)
           {
               rowError.Height = gridSection;
           }
           else
           {
               rowError.Height = NoScreen;
           }
       }

       /// <summary>
       /// Removes a just-unchecked node's rows from one table, chosen the same way AddSensorData
       /// chooses it. The database is not touched.
       /// </summary>
       private void DeleteSensorData(SensorSnap ss)
       {
           try
           {
                DataSnapViewModel dsvm = new DataSnapViewModel(ss.SnapId);

               if (ss.IsStatus)
               {
                       // ToList takes a snapshot of the matches before removal, since removing
                       // from the collection while enumerating the lazy Where would throw. Status
                       // rows are matched on snap only, so every status row of that snap goes.
                       var logs = StatusLogs.Where(o => o.DataSnapId.Equals(ss.SnapId)).ToList();
                       foreach (var log in logs)
                           StatusLogs.Remove(log);

               }
               else if (ss.SensorId == 0)
               {
                       // Every error row of the snap is removed, in the same way as the status
                       // rows.
                       var logs = ErrorLogs.Where(o => o.DataSnapId.Equals(ss.SnapId)).ToList();
                       foreach (var log in logs)
                           ErrorLogs.Remove(log);
               }
               else
               {
                       // Sensor rows are matched on snap and SensorId, so the same sensor id
                       // under another checked snap keeps its rows.
                       var logs = SensorLogs.Where(o => o.DataSnapId.Equals(ss.SnapId) && o.SensorId.Equals(ss.SensorId)).ToList();
                       foreach (var log in logs)
                           SensorLogs.Remove(log);
               }

               // Resizing after removal hides a table that is now empty.
               AdjustDataViewTableSizes();

           }
           catch (Exception err)
           {
               log.ErrorFormat("DataView.GetSensorData err:{0}", err.Message);
           }
       }
       
       /// <summary>
       /// Fetches the node's rows through a DataSnapViewModel built for its snap id and appends
       /// them, unchanged, to one table. The status test comes before the SensorId == 0 error test.
       /// </summary>
       private void AddSensorData(SensorSnap ss)
        {
            IsBusy = true;
            try
            {
                DataSnapViewModel dsvm = new DataSnapViewModel(ss.SnapId);

                if (ss.IsStatus)
                {
                    List<SensorLog> statusLogs = dsvm.GetStatusLogs(ss.SnapName, ss.SnapId);
                    foreach (SensorLog sl in statusLogs)
                    {
                        StatusLogs.Add(sl);
                    }

                }
                else if (ss.SensorId == 0)
                {
                    List<SensorLog> errorLogs = dsvm.GetErrorLogs(ss.SnapName, ss.SnapId);
                    foreach (SensorLog sl in errorLogs)
                    {
                        ErrorLogs.Add(sl);
                    }
                }
                else
                {
                    // The sensor query adds the sensor's id and name to the snap name and id.
                    List<SensorLog> sensorLogs = dsvm.GetSensorLogs(ss.SnapName, ss.SnapId, ss.SensorId, ss.SensorName);
                    foreach (SensorLog sl in sensorLogs)
                    {
                        SensorLogs.Add(sl);
                    }
                }

                // The rows are resized once, after every row has been appended.
                AdjustDataViewTableSizes();


            }
            catch (Exception err)
            {
                log.ErrorFormat("DataView.GetSensorData err:{0}", err.Message);
            }
            IsBusy = false;
        }

       /// <summary>
       /// The Refresh path empties all three tables, then reloads every checked node from
       /// treeSensor.CheckedItems. It picks status tags by LogType rather than IsStatus. A failure
       /// partway through keeps the rows loaded so far.
       /// </summary>
       private void GetSensorDataOrig()
        {
            SensorLogs.Clear();
            ErrorLogs.Clear();
            StatusLogs.Clear();
            IsBusy = true;

            try
            {

                // Every checked node whose tag is a SensorSnap is reloaded here, except tags with
                // IsReading set, which the Checked handler skips too. Snap nodes hold a bare id
                // in Tag, so they fail the type test.
                foreach (RadTreeViewItem rsi in treeSensor.CheckedItems)
                {
                    if (rsi.Tag is SensorSnap && !(rsi.Tag as SensorSnap).IsReading)
                    {
                        SensorSnap ss = rsi.Tag as SensorSnap;

                        DataSnapViewModel dsvm = new DataSnapViewModel(ss.SnapId);

                        // This matches the LogType that LoadTree puts on each Status node's tag.
                        if (ss.LogType == (byte)DataSnapEnums.LogType.SensorConfigurationEntry)
                        {
                            List<SensorLog> statusLogs = dsvm.GetStatusLogs(ss.SnapName, ss.SnapId);
                            foreach (SensorLog sl in statusLogs)
                            {
                                StatusLogs.Add(sl);
                            }


                        }
                        else if (ss.SensorId == 0)
                        {
                            List<SensorLog> errorLogs = dsvm.GetErrorLogs(ss.SnapName, ss.SnapId);
                            foreach (SensorLog sl in errorLogs)
                            {
                                ErrorLogs.Add(sl);
                            }
                        }
                        else
                        {
                            List<SensorLog> sensorLogs = dsvm.GetSensorLogs(ss.SnapName, ss.SnapId, ss.SensorId, ss.SensorName);
                            foreach (SensorLog sl in sensorLogs)
                            {
                                SensorLogs.Add(sl);
                            }
                        }

                    }
                }

                // Only the sensor and error rows and the first splitter are sized here, so the
                // status row and the second splitter keep their heights. When both tables are
                // empty, no height changes.
                if (SensorLogs.Count > 0 && ErrorLogs.Count == 0)
                {
                    rowSplitter.Height = NoScreen;
                    rowSensor.Height = FullScreen;
                    rowError.Height = NoScreen;
                }
                else if (SensorLogs.Count == 0 && ErrorLogs.Count > 0)
                {
                    rowSplitter.Height = NoScreen;
                    rowSensor.Height = NoScreen;
                    rowError.Height = FullScreen;
                }
                else if (SensorLogs.Count > 0 && ErrorLogs.Count > 0)
                {
                    // GridLength equality compares both value and unit. The rows are reset to even
                    // halves only when they were in a one-table layout of 1* and 0. Any other
                    // pair, such as 3* and 3* left by AdjustDataViewTableSizes or sizes from
                    // dragging the splitter, is kept.
                    if ((rowSensor.Height == FullScreen && rowError.Height == NoScreen) || (rowSensor.Height == NoScreen && rowError.Height == FullScreen))
                    {
                        rowSensor.Height = HalfScreen;
                        rowError.Height = HalfScreen;
                        rowSplitter.Height = new GridLength(3);
                    }
                }

            }
            catch (Exception err)
            {
                log.ErrorFormat("DataView.GetSensorData err:{0}", err.Message);
            }
            IsBusy = false;
        }

        #region buttons
        /// <summary>
        /// Exports grdLog to a CSV file the user picks, and cancelling the dialog does nothing. The
        /// cursor is reset after the catch, so both success and failure restore it.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = App.CSVExtension;
                sfd.Filter = App.CSVFilter;
                sfd.FilterIndex = 1;
                sfd.AddExtension = true;
                // The default name is the DataSnapExport text, an underscore, a 12-digit
                // day-month-year-hour-minute stamp and the extension, with the dot added by the
                // format string.
                sfd.FileName = String.Format("{0}_{1}.{2}", App.DataSnapExport, DateTime.Now.ToString("ddMMyyyyHHmm"), App.CSVExtension);

                // ShowDialog returns a bool?, and only an explicit true goes on to export.
                bool? userClickedOK = sfd.ShowDialog();
                if (userClickedOK == true)
                {
                    this.Cursor = Cursors.Wait;

                    GridViewExportOptions options = new GridViewExportOptions();
                    options.Format = ExportFormat.Csv;
                    options.ShowColumnHeaders = true;
                    options.ShowColumnFooters = false;
                    options.ShowGroupFooters = false;

                    // The using disposes the stream even when Export throws, and the catch then
                    // shows ExportFailure with the message.
                    using (System.IO.Stream stream = sfd.OpenFile())
                    {
                        grdLog.Export(stream, options);
                    }

                    cTaskDialog.MessageBoxInfo(App.Save, App.SaveDataSuccess, "");
                }
            }
            catch(Exception err)
            {
                log.ErrorFormat("DataView.btnSave_Click err:{0}", err.Message);
                cTaskDialog.MessageBoxError(App.Save, App.ExportFailure, err.Message);
            }

            this.Cursor = Cursors.Arrow;
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The mode is set on every click, so a copy always includes the header and footer
                // along with the cells.
                this.grdLog.ClipboardCopyMode = GridViewClipboardCopyMode.Cells | GridViewClipboardCopyMode.Header | GridViewClipboardCopyMode.Footer;

                // Routes the standard Copy command to grdLog, so the grid's own clipboard handling
                // runs with the modes set above.
                ApplicationCommands.Copy.Execute(null, grdLog);
            }
            catch(Exception err)
            {
                log.ErrorFormat("DataView.btnCopy_Click err:{0}", err.Message);
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // GetSensorDataOrig catches its own exceptions, so this catch only covers what
                // escapes it.
                GetSensorDataOrig();
            }
            catch (Exception err)
            {
                log.ErrorFormat("DataView.btnRefresh_Click err:{0}", err.Message);
            }
        }

        /// <summary>
        /// Deletes the rows selected in any of the three grids, first from their databases and then
        /// from the tables.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Dictionary<string, List<SensorLog>> logs = new Dictionary<string, List<SensorLog>>();

                List<SensorLog> readingsToDelete = new List<SensorLog>();
                List<SensorLog> errorsToDelete = new List<SensorLog>();
                List<SensorLog> statusToDelete = new List<SensorLog>();

                // The selections are captured before the confirmation dialog appears.
                foreach (object o in grdLog.SelectedItems)
                {
                    SensorLog sl = o as SensorLog;
                    readingsToDelete.Add(sl);
                }

                foreach (object o in grdLogError.SelectedItems)
                {
                    SensorLog sl = o as SensorLog;
                    errorsToDelete.Add(sl);
                }

                foreach (object o in grdLogStatus.SelectedItems)
                {
                    SensorLog sl = o as SensorLog;
                    statusToDelete.Add(sl);
                }

                int totalToDelete = errorsToDelete.Count + readingsToDelete.Count + statusToDelete.Count;
                // Returning inside the try still runs the finally, which resets the cursor.
                if (totalToDelete == 0)
                    return;

                // A result of 0 is the first button, Yes, and any other result leaves both the
                // data and the tables as they were.
                int result = cTaskDialog.ShowCommandBox(App.Delete, App.AreYouSureLogDelete, App.ClickAction, new string[] { App.Yes, App.Cancel }, false, 1);
                if (result == 0)
                {
                    this.Cursor = Cursors.Wait;
                    // DoEvents processes pending window messages, so the wait cursor takes effect
                    // before the database work starts.
                    System.Windows.Forms.Application.DoEvents();

                    // The rows are grouped by DataSnapId across all three lists. For example, 3
                    // readings and 1 error from snap A and 2 status rows from snap B give two
                    // entries: A with 4 rows and B with 2.
                    foreach (SensorLog sl in readingsToDelete)
                    {
                        if (!logs.ContainsKey(sl.DataSnapId))
                        {
                            List<SensorLog> temp = new List<SensorLog>();
                            temp.Add(sl);
                            logs.Add(sl.DataSnapId, temp);
                        }
                        else
                        {
                            logs[sl.DataSnapId].Add(sl);
                        }
                    }

                    foreach (SensorLog error in errorsToDelete)
                    {
                        if (!logs.ContainsKey(error.DataSnapId))
                        {
                            List<SensorLog> temp = new List<SensorLog>();
                            temp.Add(error);
                            logs.Add(error.DataSnapId, temp);
                        }
                        else
                        {
                            logs[error.DataSnapId].Add(error);
                        }
                    }

                    foreach (SensorLog status in statusToDelete)
                    {
                        if (!logs.ContainsKey(status.DataSnapId))
                        {
                            List<SensorLog> temp = new List<SensorLog>();
                            temp.Add(status);
                            logs.Add(status.DataSnapId, temp);
                        }
                        else
                        {
                            logs[status.DataSnapId].Add(status);
                        }
                    }


                    log.DebugFormat("Deleting {0} logs", totalToDelete);
                    // There is one DataSnapViewModel per snap and one DeleteLogs call with all of
                    // that snap's rows. If a call throws, the groups already processed stay
                    // deleted, the tables keep every row and the catch shows DeleteLogsFailed.
                    foreach (KeyValuePair<string, List<SensorLog>> kvp in logs)
                    {
                        DataSnapViewModel dsvm = new DataSnapViewModel(kvp.Key);
                        dsvm.DeleteLogs(kvp.Value);
                    }

                    // The collections change only after every database delete has returned.
                    foreach (SensorLog sl in readingsToDelete)
                        SensorLogs.Remove(sl);

                    foreach (SensorLog sl in errorsToDelete)
                        ErrorLogs.Remove(sl);

                    foreach (SensorLog sl in statusToDelete)
                        StatusLogs.Remove(sl);

                }
            }
            catch (Exception err)
            {
                log.ErrorFormat("btnDelete_Click err:{0}", err.Message);
                cTaskDialog.MessageBoxError(App.Error, App.DeleteLogsFailed, err.Message);
            }
            finally
            {
                // Restores the cursor on every path, including the early return and a cancelled
                // confirmation.
                this.Cursor = Cursors.Arrow;
                System.Windows.Forms.Application.DoEvents();
            }

        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            Globals.SwitchView(new ExportDataView());
        }

        /// <summary>
        /// Rebuilds the datafolder table from every logger database in the data folder, as a sync
        /// does at its end, then reopens the page so the tree shows the rebuilt table.
        /// </summary>
        private void btnRepair_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Utils.UpdateSnapFolder();
                // LoadTree never clears the tree, so a fresh DataView is shown instead, and its
                // Loaded handler builds its tree from scratch.
                Globals.SwitchView(new DataView());
            }
            catch (Exception err)
            {
                log.ErrorFormat("DataView.btnRepair_Click err:{0}", err.Message);
            }
        }

        /// <summary>
        /// Selects every row of the three tables and deletes them through the Delete button's
        /// path, with its confirmation.
        /// </summary>
        private void btnDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            grdLog.SelectAll();
            grdLogError.SelectAll();
            grdLogStatus.SelectAll();
            // If the user cancels the confirmation, every row stays selected.
            btnDelete_Click(sender, e);
        }

        /// <summary>
        /// The grids' context menu item; it deletes the selected rows as the Delete button does.
        /// </summary>
        private void mnuDelSystem_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            btnDelete_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// The tree is built on each Loaded event rather than in the constructor.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            LoadTree();
        }

        private void treeSensor_PreviewSelected(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Selecting a node by clicking it toggles its check box, which raises Checked or
            // Unchecked and so loads or removes its rows. The lifted bool negation leaves a null,
            // indeterminate state as null.
            RadTreeViewItem item = (RadTreeViewItem)e.Source;

            bool? isChecked = ((RadTreeViewItem)e.Source).IsChecked;
            item.IsChecked = !isChecked;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called only from the CLR wrappers' setters. A value set straight on a dependency
        /// property through SetValue, as a binding does, raises no PropertyChanged.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

    }
}

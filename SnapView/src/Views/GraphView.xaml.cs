/*
 * Code-behind for a WPF page that plots logged sensor readings as line series on a Telerik chart.
 * LoadTree fills a three-level check tree (snap folder, sensor, reading); checking a reading calls
 * AddSeries, which loads that reading's logs for the shared selection window in Globals.vm, picks
 * a free colour and records the series in ActiveSeries by UID. The time bar, the refresh and shift
 * buttons, and the Globals.RefreshGraphAsync callback all go through UpdateSeries, which reloads
 * every active series for the current window. SetChartYView rescales the Y axis after each change,
 * the trackball fills the DataPoints list, and the chart can be exported to CSV or printed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DataSnap.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using SnapView.Resources;
using SnapView.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using TD=cTaskDialog;

namespace SnapView.Views
{
    /// <summary>
    /// Displays a GraphView instance in a Navigation Frame.
    /// </summary>
    public partial class GraphView : Page
    {
        private static ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Smallest span the Y axis is given; SetChartYView pads a narrower data range equally on
        /// both sides to reach it.
        /// </summary>
        public const float MinYRange = 10;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Dependency property backing DataPoints; it has no default value, so the constructor
        /// assigns the collection before lstDataPoint binds to it.
        /// </summary>
        public static DependencyProperty DataPointsProperty =
            DependencyProperty.Register("DataPoints", typeof(ObservableCollection<DataPointDefinition>), typeof(GraphView));
        public ObservableCollection<DataPointDefinition> DataPoints {
            get {
                return (ObservableCollection<DataPointDefinition>)GetValue(DataPointsProperty); 
            }
            set {
                SetValue(DataPointsProperty, value);
                this.NotifyPropertyChanged("DataPoints");
            }
        }
        /// <summary>
        /// Colour pool for series, tried in this order by GetNextColor, so the first free brush in
        /// the list is always the one reused.
        /// </summary>
        List<Brush> SeriesBrushes = new List<Brush>() { Brushes.Red, Brushes.Aqua, Brushes.Lime, Brushes.Orange, Brushes.Fuchsia, Brushes.Yellow, Brushes.Silver, Brushes.Teal, Brushes.Purple, Brushes.Green, Brushes.Maroon, Brushes.Gray, Brushes.Black, Brushes.Olive, Brushes.White };
        /// Key=uid, Value=series definition of the plotted reading
        Dictionary<string, SeriesDefinition> ActiveSeries = new Dictionary<string,SeriesDefinition>();

        /// <summary>
        /// Constructs a GraphView instance.
        /// </summary>
        public GraphView()
        {
            InitializeComponent();
            // Cleared here so that nothing triggers a refresh until AddSeries registers
            // RefreshAsync for the first plotted series.
            Globals.RefreshGraphAsync = null;
            Helpers.AutoScrollBehavior.SetAllowAutoScroll(this.ScrollViewer, true);
            // Registered with handledEventsToo set to true so wheel events the tree has already
            // handled still reach OnMouseWheel and scroll the outer ScrollViewer.
            this.treeData.AddHandler(RadTreeViewItem.MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheel), true);  
            DataContext = Globals.vm;
            this.LayoutRoot.Background = Brushes.Transparent;
            LoadTree();
            // The time bar selection is kept between one day and sixty days.
            this.timeBarChart.MinSelectionRange = new TimeSpan(1, 0, 0, 0);
            this.timeBarChart.MaxSelectionRange = new TimeSpan(60, 0, 0, 0);
            this.DataPoints = new ObservableCollection<DataPointDefinition> { };
            this.lstDataPoint.ItemsSource = DataPoints;
        }
        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel turns away from the user, so negating it scrolls
            // up; one notch reported as 120 moves the offset by 120 units.
            double offset = -e.Delta;
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + offset);
        }

        /// <summary>
        /// Builds the tree from the database: a folder per unique snap sorted by name with its
        /// SnapId as Tag, under it each sensor sorted by name with its SensorSnap as Tag, and under
        /// each sensor one checkable item per non-empty reading name. Any exception is logged and
        /// leaves the tree partly filled.
        /// </summary>
        public void LoadTree() {
            try {
            this.treeData.ItemsOptionListType = OptionListType.CustomList;

        //folder
            List<SensorSnap> folders = Globals.vm.GetUniqueSnapsFromFolderDB();

            foreach (var folder in folders.OrderBy(o=>o.SnapName)) {
                RadTreeViewItem rfolder = new RadTreeViewItem();
                rfolder.Header = folder.SnapName;
                rfolder.Tag = folder.SnapId;
                // Tooltip shows the snap name and, on a second line, the number label followed by
                // the snap id.
                rfolder.ToolTip = string.Format("{0}\n{1} {2}", folder.SnapName, App.NumberAbbrev, folder.SnapId);
                // The style is looked up again for every folder and is shared by all items below
                // it.
                var ltstyle = Application.Current.FindResource("RadTreeViewItemDataLight") as Style;
                rfolder.ItemContainerStyle = ltstyle;
                rfolder.IsExpanded = true;
            //name
                List<SensorSnap> sensors = Globals.vm.GetSensorsFromFolderDB(folder.SnapId);
                foreach (var sensor in sensors.OrderBy(o => o.SensorName)) {
                    RadTreeViewItem rsensor = new RadTreeViewItem();
                    rsensor.Header = sensor.SensorName;
                    rsensor.Tag = sensor;
                    rsensor.ToolTip = string.Format("{0}\n{1} {2}", sensor.SensorName, App.SNColon, sensor.SensorSerialNumber);
                    rsensor.ItemContainerStyle = ltstyle;
                    rsensor.ItemsOptionListType = OptionListType.None;
                    rfolder.Items.Add(rsensor);
                //readings
                    if (!string.IsNullOrEmpty(sensor.Reading1)) {
                        RadTreeViewItem rreading = new RadTreeViewItem();
                        rreading.Header = sensor.Reading1;
                        rreading.Tag = new SensorSnap(folder.SnapId, folder.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading1, 1);
                        rreading.ItemContainerStyle = ltstyle;
                        rsensor.Items.Add(rreading);
                    }
                    if (!string.IsNullOrEmpty(sensor.Reading2)) {
                        RadTreeViewItem rreading = new RadTreeViewItem();
                        rreading.Header = sensor.Reading2;
                        rreading.Tag = new SensorSnap(folder.SnapId, folder.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading2, 2);
                        rreading.ItemContainerStyle = ltstyle;
                        rsensor.Items.Add(rreading);
                    }
                    if (!string.IsNullOrEmpty(sensor.Reading3)) {
                        RadTreeViewItem rreading = new RadTreeViewItem();
                        rreading.Header = sensor.Reading3;
                        rreading.Tag = new SensorSnap(folder.SnapId, folder.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading3, 3);
                        rreading.ItemContainerStyle = ltstyle;
                        rsensor.Items.Add(rreading);
                    }
                    if (!string.IsNullOrEmpty(sensor.Reading4)) {
                        RadTreeViewItem rreading = new RadTreeViewItem();
                        rreading.Header = sensor.Reading4;
                        rreading.Tag = new SensorSnap(folder.SnapId, folder.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading4, 4);
                        rreading.ItemContainerStyle = ltstyle;
                        rsensor.Items.Add(rreading);
                    }
                    if (!string.IsNullOrEmpty(sensor.Reading5)) {
                        RadTreeViewItem rreading = new RadTreeViewItem();
                        rreading.Header = sensor.Reading5;
                        rreading.Tag = new SensorSnap(folder.SnapId, folder.SnapName, sensor.SensorId, sensor.SensorName, sensor.Reading5, 5);
                        rreading.ItemContainerStyle = ltstyle;
                        rsensor.Items.Add(rreading);
                    }
                }
                this.treeData.Items.Add(rfolder);
            }
            } catch (Exception ex) { log.ErrorFormat("GraphView.LoadTree err:{0}", ex.Message); }
        }

        private void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
        /// <summary>
        /// Adds a series when a tree item carrying a SensorSnap is checked and colours the item's
        /// text like its line. At 14 active series the event is marked handled and a warning dialog
        /// is shown instead of plotting.
        /// </summary>
        private void treeData_Checked(object sender, Telerik.Windows.RadRoutedEventArgs e) {
            try {
                var tvi = (RadTreeViewItem)e.Source;
                if (tvi.Tag is SensorSnap) {
                    if (ActiveSeries.Count < 14) {
                        SensorSnap ssnap = tvi.Tag as SensorSnap;
                        var nc = this.AddSeries(ssnap);
                        tvi.Foreground = nc;
                    } else {
                        e.Handled = true;
                        TD.MessageBoxWarn(App.Warning, App.MaxDataItemsReached, App.MaxDataItemsReachedDescr);
                    }
                }
            } catch (Exception ex) { log.ErrorFormat("GraphView.treeData_Checked. err{0}", ex.Message); }
        }
    
        /// <summary>
        /// Computes the Y axis range over all active series from each log list's min and max for
        /// its reading id. With no series the sentinels stay crossed (max below min) and the axis
        /// is left alone. Example: data 20 to 24 gives a span of 4, below 10, so 3 is added on each
        /// side for 17 to 27; data 20.5 to 22.5 pads by 4 to 16.5 to 26.5 and the floored minimum
        /// becomes 16.
        /// </summary>
        private void SetChartYView() {
            float maxaxisvalue = -1000000;
            float minaxisvalue = 1000000;
            foreach (var item in this.ActiveSeries) {
                // The reading index is parsed back out of the dictionary key (the UID) to pick
                // which column GetMinMax measures.
                int rid = SensorSnap.ParseUID_ReadingID(item.Key);
                List<float> mm = item.Value.Logs.GetMinMax(rid);
                if (mm[0] < minaxisvalue) { minaxisvalue = mm[0]; }
                if (mm[1] > maxaxisvalue) { maxaxisvalue = mm[1]; }
            }
            if (maxaxisvalue >= minaxisvalue) {
                var d = maxaxisvalue-minaxisvalue;
                if (d < MinYRange) {
                    d = (MinYRange - d)/2;
                    minaxisvalue -= d;
                    maxaxisvalue += d;
                }
                this.chartYAxis.Maximum = maxaxisvalue;
                // Only the minimum is floored; the maximum keeps its fractional value.
                this.chartYAxis.Minimum = Math.Floor(minaxisvalue);
            }
        }
        /// <summary>
        /// Adds a chart series for the reading of the snap id.
        /// Only readings are plotted; for anything else black is returned and no series is added.
        /// </summary>
        private Brush AddSeries(SensorSnap ids)  {
            try {
                // Non-reading tags fall through to the black return value without touching the
                // chart.
                if (ids.IsReading) {
                    SensorLogList ldata = new global::DataSnap.ViewModel.SensorLogList();
                    DataSnapViewModel folderPage = new DataSnapViewModel(ids.SnapId);
                    // When nothing is plotted yet, the shared selection window is moved to the
                    // seven days ending at this sensor's last log, so the first series opens on
                    // recent data; later series reuse whatever window is current.
                    if (ActiveSeries.Count == 0) {//first series
                        DateTime? last = folderPage.GetLastLogTime(ids.SensorId);
                        if (last != null) {
                            DateTime dtLast = last.Value;
                            // A last log time in or before the year 2000 leaves the window
                            // unchanged.
                            if (dtLast.Year > 2000) {
                                Globals.vm.SelectionStart = dtLast.AddDays(-7);
                                Globals.vm.SelectionEnd = dtLast;
                            }
                        }
                    }
                    ldata.AddRange(folderPage.GetSensorLogs(ids.SnapName, ids.SnapId, ids.SensorId, ids.SensorName, Globals.vm.SelectionStart, Globals.vm.SelectionEnd));
                    LineSeries newSeries = new LineSeries();
                    newSeries.DisplayName = String.Format("{0}|{1}", ids.SensorName, ids.ReadingName);
                    newSeries.Stroke = GetNextColor();
                    newSeries.StrokeThickness = 1;
                    // The UID in Tag is the link between the chart series and its ActiveSeries
                    // entry; GetSeries and the trackball handler look it up by Tag.ToString().
                    newSeries.Tag = ids.UID;
                    // Every series uses the log time as category; the value selector below maps
                    // reading index 1 to 5 onto Data1 to Data5, and any other index leaves
                    // ValueBinding unset.
                    newSeries.CategoryBinding = new PropertyNameDataPointBinding() { PropertyName = "LogDateTime" };
                    if (ids.ReadingId==1) {
                        newSeries.ValueBinding = new GenericDataPointBinding<SensorLog, float?>() { ValueSelector = (o => o.Data1) };
                    } else if (ids.ReadingId==2) {
                        newSeries.ValueBinding = new GenericDataPointBinding<SensorLog, float?>() { ValueSelector = (o => o.Data2) };
                    } else if (ids.ReadingId==3) {
                        newSeries.ValueBinding = new GenericDataPointBinding<SensorLog, float?>() { ValueSelector = (o => o.Data3) };
                    } else if (ids.ReadingId==4) {
                        newSeries.ValueBinding = new GenericDataPointBinding<SensorLog, float?>() { ValueSelector = (o => o.Data4) };
                    } else if (ids.ReadingId==5) {
                        newSeries.ValueBinding = new GenericDataPointBinding<SensorLog, float?>() { ValueSelector = (o => o.Data5) };
                    }
                    newSeries.ItemsSource = ldata;
                    this.chart.Series.Add(newSeries);
                    var ss = new SeriesDefinition {
                        Logs = ldata,
                        UID = ids.UID,
                        Color = newSeries.Stroke,
                        Snap = ids,
                    };
                    // Dictionary.Add throws on a duplicate UID; that exception is caught below,
                    // logged, and black is returned.
                    this.ActiveSeries.Add(ids.UID, ss);
                    // Publishes RefreshAsync so other code can ask this page to reload its series.
                    Globals.RefreshGraphAsync = new Globals.RefreshGraphAsyncDelegate(RefreshAsync);
                    SetChartYView();
                    return newSeries.Stroke;
                }
            } catch (Exception ex) {
                log.ErrorFormat("GraphView.AddSeries. err:{0}", ex.Message);
            }
            return Brushes.Black;
        }

        /// <summary>
        /// Updates all series in ActiveSeries to use the new time range
        /// </summary>
        private void UpdateSeries() {
            // For each active series, reloads its logs for the Globals.vm selection window, swaps
            // the new list into both the SeriesDefinition and the chart series, then rescales Y
            // once at the end. The old list is cleared first, so anything still holding it sees it
            // empty.
            try {
                foreach (var item in this.ActiveSeries) {
                        SensorLogList ldata = new global::DataSnap.ViewModel.SensorLogList();
                        item.Value.Logs.Clear();
                        DataSnapViewModel folderPage = new DataSnapViewModel(item.Value.Snap.SnapId);
                        ldata.AddRange(folderPage.GetSensorLogs(item.Value.Snap.SnapName, item.Value.Snap.SnapId, item.Value.Snap.SensorId, item.Value.Snap.SensorName, Globals.vm.SelectionStart, Globals.vm.SelectionEnd));
                        item.Value.Logs = ldata;
                        var s = GetSeries(item.Value.UID);
                        s.ItemsSource = ldata;
                }
                SetChartYView();
            } catch (Exception ex) { log.ErrorFormat("GraphView.UpdateSeries. err:{0}", ex.Message); }
        }

        /// <summary>
        /// Removes the unchecked reading's series from the chart and from ActiveSeries, resets the
        /// item's text to white, and drops its trackball entry. That entry is found by the "sensor
        /// reading" name format the trackball handler uses, so both formats must stay in step.
        /// </summary>
        private void treeData_Unchecked(object sender, Telerik.Windows.RadRoutedEventArgs e) {
            try {
                var tvi = (RadTreeViewItem)e.Source;
                if (tvi.Tag is SensorSnap) {
                    SensorSnap ids = (tvi.Tag as SensorSnap);
                    if (ids.IsReading) {
                        SeriesDefinition ss = ActiveSeries[ids.UID];
                        CartesianSeries gds = GetSeries(ids.UID);
                        if (gds != null) { chart.Series.Remove(gds); }
                        ActiveSeries.Remove(ids.UID);
                        tvi.Foreground = Brushes.White;
                        try {
                            var dels = this.DataPoints.FirstOrDefault(o => o.Name.Equals(String.Format("{0} {1}", ids.SensorName, ids.ReadingName)));
                            if (dels != null) { this.DataPoints.Remove(dels); }
                        } catch { }
                    }
                }
                // With nothing left plotted, any remaining trackball values are cleared.
                if (ActiveSeries.Count == 0) {
                    DataPoints.Clear();
                }
                SetChartYView();
            } catch (Exception ex) { log.ErrorFormat("GraphView.treeData_Unchecked. err:{0}", ex.Message); }
        }

        /// <summary>
        /// Linear search of the chart's series by Tag text; returns null when no series carries
        /// that UID.
        /// </summary>
        public CartesianSeries GetSeries(string uid) {
            CartesianSeries foundSeries = null;
            foreach (CartesianSeries series in this.chart.Series) {
                if (series.Tag.ToString() == uid) {
                    foundSeries = series;
                    break;
                }
            }
            return foundSeries;
        }
        /// <summary>
        /// From the SeriesBrushes list returns the first brush not used by an active series
        /// </summary>
        public Brush GetNextColor() {
            Brush foundbrush = null;
            foreach (var item in SeriesBrushes) {
                var foundseries = false;
                foreach (var item2 in ActiveSeries) {
                    if (item2.Value.Color == item) {
                        foundseries = true;
                        break;
                    }
                }
                if (foundseries==false) { 
                    foundbrush = item;
                    break;
                }
            }
            return foundbrush;
        }
        private void timeBarChart_SelectionChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Copies the time bar selection into the shared view model before reloading, because
            // UpdateSeries reads the window only from Globals.vm.
            Globals.vm.SelectionStart = timeBarChart.SelectionStart;
            Globals.vm.SelectionEnd = timeBarChart.SelectionEnd;
            UpdateSeries();
        }
        /// <summary>
        /// Fills the list above the chart with each plotted reading's value at the trackball. An
        /// entry is named "sensor reading", the name treeData_Unchecked removes it by.
        /// </summary>
        private void ChartTrackBallBehavior_TrackInfoUpdated(object sender, TrackBallInfoEventArgs e) {
            // The list is rebuilt from scratch on every trackball move, one entry per series under
            // the trackball, each carrying the value, time and line colour.
            this.DataPoints.Clear();
            foreach (DataPointInfo point in e.Context.DataPointInfos) {
                // Series are matched to their definition through the UID stored in Tag.
                SeriesDefinition sd = ActiveSeries[point.Series.Tag.ToString()];
                var dp = (Telerik.Charting.CategoricalDataPoint)point.DataPoint;
                this.DataPoints.Add(new DataPointDefinition(String.Format("{0} {1}", sd.Snap.SensorName, sd.Snap.ReadingName), dp.Value, dp.Category, sd.Color));
            }
        }
        /// <summary>
        /// Writes the plotted series to a CSV file, one line per point: time, logger, sensor,
        /// reading and the value the series plots at that time.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The default file name combines the export label with the current day, month,
                // year, hour and minute.
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                sfd.DefaultExt = App.CSVExtension;
                sfd.Filter = App.CSVFilter;
                sfd.FilterIndex = 1;
                sfd.AddExtension = true;
                sfd.FileName = String.Format("{0}_{1}.{2}", App.DataSnapExport, DateTime.Now.ToString("ddMMyyyyHHmm"), App.CSVExtension);
                if (sfd.ShowDialog() == true)
                {
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(sfd.FileName))
                    {
                        // Writes a header row from the resource labels, then per active series one
                        // row per loaded log, so only data inside the current selection window is
                        // exported.
                        sw.WriteLine(String.Format("{0},{1},{2},{3},{4}", App.Time, App.DataSnapName, App.SensorName, App.Reading, App.Value));
                        foreach (var item in this.ActiveSeries)
                        {
                            LineSeries series = (LineSeries)GetSeries(item.Key);
                            foreach (SensorLog sl in item.Value.Logs)
                            {
                                // The value comes from the series' own ValueBinding, so each row
                                // holds the same Data column the chart plots for that reading.
                                sw.WriteLine(String.Format("{0},{1},{2},{3},{4}", sl.LogDateTime, item.Value.Snap.SnapName, item.Value.Snap.SensorName, item.Value.Snap.ReadingName, series.ValueBinding.GetValue(sl)));
                            }
                        }
                    }
                    TD.MessageBoxInfo(App.Export, App.ExportSuccess, "");
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("GraphView.btnExport_Click err:{0}", ex.Message);
                TD.MessageBoxError(App.Export, App.ExportFailure, ex.Message);
            }
        }
        /// <summary>
        /// Prints the chart as it is shown.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PrintDialog pd = new PrintDialog();
                if (pd.ShowDialog() == true)
                {
                    // Prints the chart control's current visual, using the resource string as the
                    // print job description.
                    pd.PrintVisual(this.chart, App.DataSnap);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("GraphView.btnPrint_Click err:{0}", ex.Message);
            }
        }

        /// <summary>
        /// Selecting an item toggles its check state, so clicking a row checks or unchecks it and
        /// raises the Checked/Unchecked handlers.
        /// </summary>
        private void treeSensor_PreviewSelected(object sender, Telerik.Windows.RadRoutedEventArgs e) {
            var flip = ((RadTreeViewItem)e.Source);
            flip.IsChecked = !((RadTreeViewItem)e.Source).IsChecked;
        }

        /// <summary>
        /// Same path as a time bar selection change: copy the selection into Globals.vm, then
        /// reload all series.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e) {
            Globals.vm.SelectionStart = timeBarChart.SelectionStart;
            Globals.vm.SelectionEnd = timeBarChart.SelectionEnd;
            UpdateSeries();
        }

        public void RefreshAsync() {
            // Callers on another thread are marshalled onto the page's dispatcher with the
            // synchronous Invoke, so the caller waits until the reload has finished on the UI
            // thread.
            if (!Dispatcher.CheckAccess()) {
                // here we are on a different thread. Invoke the same method but on the correct thread
                Globals.RefreshGraphAsyncDelegate d = RefreshAsync;
                Dispatcher.Invoke(d, new object[] { });
            } else {
                Globals.vm.SelectionStart = timeBarChart.SelectionStart;
                Globals.vm.SelectionEnd = timeBarChart.SelectionEnd;
                UpdateSeries();
            } 
        }

        private void btnDateLeft_Click(object sender, RoutedEventArgs e) {
            // Moves the shared timeline by six units in the negative direction; the units are
            // defined by ShiftTimeLinePeriod, and the series are reloaded for the moved window.
            Globals.vm.ShiftTimeLinePeriod(-6);
            UpdateSeries();
        }
        private void btnDateRight_Click(object sender, RoutedEventArgs e) {
            Globals.vm.ShiftTimeLinePeriod(6);
            UpdateSeries();
        }

        /// <summary>
        /// Shows the time range for all sensors selected
        /// </summary>
        private void btnSeekData_Click(object sender, RoutedEventArgs e) {
            // Scans every sensor that has at least one checked reading and widens [start, end]
            // with that sensor's first and last log times. The sentinels start 300 years ahead and
            // behind, so with no logs found start stays after end and nothing changes.
            if (this.treeData == null) { return; }
            if (this.treeData.Items.Count <= 0) {
                return;
            }
            DateTime start = DateTime.Now.AddYears(300);
            DateTime end = DateTime.Now.AddYears(-300);
            foreach (RadTreeViewItem trv in this.treeData.Items)
            {
                foreach (RadTreeViewItem trs in trv.Items)
                {
                    // The flag makes each sensor's log times be queried once even when several of
                    // its readings are checked.
                    bool first = false;
foreach (RadTreeViewItem trr in trs.Items) {
    if (trr.CheckState == ToggleState.On && !first) {
        first = true;
// Log times are looked up by the sensor item's tag, since first and last times are per sensor
// rather than per reading.
SensorSnap ids = (SensorSnap)trs.Tag;
                    DataSnapViewModel folderPage = new DataSnapViewModel(ids.SnapId);
                    var dt1 = folderPage.GetFirstLogTime(ids.SensorId);
                        if (dt1 != null) {
                            DateTime dtfirst = dt1.Value;
                            if (dtfirst < start) { start = dtfirst; }
                            if (dtfirst > end) { end = dtfirst; }
                        }
                        var dt2 = folderPage.GetLastLogTime(ids.SensorId);
                        if (dt2 != null) {
                            DateTime dtlast = dt2.Value;
                            if (dtlast < start) { start = dtlast; }
                            if (dtlast > end) { end = dtlast; }
                        }
                    }
}
                }
            }
            // The timeline spans at most a year and at least 14 days back from the last log.
            // Example: logs from 1 Jan to 15 Mar give 73 days, so the timeline runs 1 Jan to 16
            // Mar and the selection covers 15 Feb to 15 Mar plus one minute.
            if (start < end) {
                var adjusteddate = start;
                var delta = end.Subtract(adjusteddate);
                if (delta.TotalDays > 365) {
                    adjusteddate = end.AddYears(-1);
                } else if (delta.TotalDays < 14) {
                    adjusteddate = end.AddDays(-14);
                }
                Globals.vm.SetCustomTimeLinePeriod(adjusteddate, end.AddDays(1));
                //selection chart within range
                var custom = end.AddMonths(-1);
                // The one-month selection is clamped so it never starts before the earliest log.
                if (custom < start) { custom = start; }
                this.timeBarChart.SelectionStart = custom;
                this.timeBarChart.SelectionEnd = end.AddMinutes(1);
            }
        }
    }
}

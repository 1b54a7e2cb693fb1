/*
 * Exports logged sensor readings to a CSV file. On load it fills a check-list tree with one node
 * per snap, sorted by name, whose children are sensor nodes carrying SensorSnap objects. The
 * export handler checks the selection, the optional date range and the destination, creating the
 * folder if the user agrees. It then writes a header and one row per log of each checked sensor
 * node, passing every value through CsvField. The browse button only fills the destination text
 * box, and the mouse wheel over the tree scrolls the outer ScrollViewer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using log4net;
using DataSnap.ViewModel;
using Microsoft.Win32;
using Telerik.Windows.Controls;

namespace SnapView.Views
{
    public partial class ExportDataView : Page
    {
        /// <summary>
        /// Logger for the declaring type; both catch blocks record the exception message here.
        /// </summary>
        private static readonly ILog log =
           LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ExportDataView()
        {
            InitializeComponent();

            LayoutRoot.Background = Brushes.Transparent;
            SnapView.Helpers.AutoScrollBehavior.SetAllowAutoScroll(ScrollViewer, true);
            // Passing true for handledEventsToo makes OnMouseWheel run even after the tree has
            // already handled the wheel event, so the page still scrolls while the pointer is over
            // the tree.
            treeSensor.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(this.OnMouseWheel), true);
        }

        private void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel turns forward, so it is negated: a Delta of 120
            // moves the offset up by 120 and scrolls toward the top.
            int val = -e.Delta;
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + val);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            LoadTree();
            // Only the end date gets a default, the current time.
            radDateTimePickerEnd.SelectedValue = DateTime.Now;
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {

            // isValid gates each later check, so only the first failed check shows a message and
            // nothing is written once any check fails.
            bool isValid = true;
            string exportFilename = txtDestination.Text;

            try
            {
                if (treeSensor.CheckedItems.Count == 0)
                {
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning, SnapView.Resources.App.MustSelectSensor, "");
                    isValid = false;
                }
                // IsChecked is a nullable bool, hence the comparison with true; missing dates are
                // caught first, so the else-if below compares two set values.
                if (isValid &&
                    chkExportByDate.IsChecked == true &&
                    (radDateTimePickerBegin.SelectedValue == null ||
                     radDateTimePickerEnd.SelectedValue == null))
                {
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning, SnapView.Resources.App.ExportDatesNotSet, "");
                    isValid = false;
                }
                else if (isValid && chkExportByDate.IsChecked == true &&
                    (radDateTimePickerBegin.SelectedValue > radDateTimePickerEnd.SelectedValue))
                {
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning, SnapView.Resources.App.BeginDateAfterEndDate, "");
                    isValid = false;
                }
                if (isValid && exportFilename.Length == 0)
                {
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning, SnapView.Resources.App.SpecifyDestFolder, "");
                    isValid = false;
                }
                else if (isValid)
                {
                    // Only the folder part of the destination is checked; if it does not exist the
                    // user chooses between creating it and cancelling.
                    string destinationFolder = System.IO.Path.GetDirectoryName(exportFilename);

                    if (!Directory.Exists(destinationFolder))
                    {
                        int iResult = cTaskDialog.ShowCommandBox(
                        SnapView.Resources.App.InvalidDestFolder,
                        SnapView.Resources.App.InvalidDestFolderDescr,
                        SnapView.Resources.App.ClickAction,
                        new string[] { SnapView.Resources.App.CreateNewFolder, SnapView.Resources.App.CancelExport },
                        false, 1);

                        // Result 0 is the first button, CreateNewFolder; any other result cancels
                        // the export.
                        if (iResult == 0)
                        {
                            Directory.CreateDirectory(destinationFolder);
                            // The folder is checked again after creation, and a failure is
                            // reported instead of attempting the write.
                            if (!Directory.Exists(destinationFolder))
                            {
                                cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning, SnapView.Resources.App.DestFolderCreateFailed, "");
                                isValid = false;
                            }
                        }
                        else
                        {
                            isValid = false;
                        }
                    }
                }

                //Write the export file...
                if (isValid)
                {
                    // The cursor is restored after the try/catch, so it returns to the arrow on
                    // success, on a failed check and on an exception.
                    this.Cursor = Cursors.Wait;
                    string filenameOnly = System.IO.Path.GetFileName(exportFilename);
                    // A destination ending in a path separator has no file name, so a name built
                    // from the export prefix and a day, month, year, hour, minute, second
                    // timestamp is appended, with a .csv extension.
                    if (string.IsNullOrEmpty(filenameOnly))
                    {
                        exportFilename = System.IO.Path.Combine(exportFilename,
                            string.Format("{0}_{1}.csv",SnapView.Resources.App.DataSnapExport, DateTime.Now.ToString("ddMMyyyyHHmmss")));
                    }
                    FileInfo f = new FileInfo(exportFilename);
                    // CreateText creates the file or overwrites an existing one.
                    StreamWriter filestream = f.CreateText();

                    try
                    {
                        // Ten header columns, matching the ten values written for each row below.
                        string headerLine = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                            SnapView.Resources.App.Time, SnapView.Resources.App.DataSnapId, SnapView.Resources.App.DataSnapName,
                            SnapView.Resources.App.SensorId,
                            SnapView.Resources.App.SensorName, SnapView.Resources.App.Reading1, SnapView.Resources.App.Reading2,
                            SnapView.Resources.App.Reading3, SnapView.Resources.App.Reading4, SnapView.Resources.App.Reading5);
                        filestream.WriteLine(headerLine);
                        foreach (RadTreeViewItem item in treeSensor.CheckedItems)
                        {
                            // Only sensor nodes carry a SensorSnap tag; snap nodes are tagged with
                            // the snap id, so a checked snap node adds no rows of its own.
                            if (item.Tag is SnapView.ViewModel.SensorSnap)
                            {
                                SensorLogList logList = new SensorLogList();
                                SnapView.ViewModel.SensorSnap snap = item.Tag as SnapView.ViewModel.SensorSnap;
                                // A separate view model is built for each sensor, keyed by its
                                // snap id.
                                DataSnapViewModel vmSnap = new DataSnapViewModel(snap.SnapId);
                                if (chkExportByDate.IsChecked == true)
                                {
                                    // The casts rely on the null checks made during validation;
                                    // without the date option every log of the sensor is exported.
                                    logList.AddRange(vmSnap.GetSensorLogs(
                                        snap.SnapName, snap.SnapId, snap.SensorId, snap.SensorName,
                                        (DateTime)radDateTimePickerBegin.SelectedValue, (DateTime)radDateTimePickerEnd.SelectedValue));
                                }
                                else
                                {
                                    logList.AddRange(vmSnap.GetSensorLogs(
                                        snap.SnapName, snap.SnapId, snap.SensorId, snap.SensorName));
                                }
                                foreach (SensorLog s in logList)
                                {
                                    string line = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                                    CsvField(s.LogDateTime), CsvField(snap.SnapId), CsvField(snap.SnapName),
                                    CsvField(snap.SensorId), CsvField(snap.SensorName), CsvField(s.Data1), CsvField(s.Data2),
                                    CsvField(s.Data3), CsvField(s.Data4), CsvField(s.Data5));
                                    filestream.WriteLine(line);
                                }
                            }

                        }
                    }
                    finally
                    {
                        // Disposing in finally closes the file even when a log query or write
                        // throws; the exception then reaches the outer catch and the success
                        // message is skipped.
                        if (filestream != null)
                            filestream.Dispose();
                    }
                    // Shown only after the file has been closed.
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.Export, SnapView.Resources.App.ExportSuccess, "");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the user sees the same text in the error
                // dialog.
                log.ErrorFormat("btnExport_Click err:{0}", ex.Message);
                cTaskDialog.MessageBoxError(SnapView.Resources.App.Export, SnapView.Resources.App.ExportFailure, ex.Message);
            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// A field holding a comma, a quote or a line break is quoted, with its quotes doubled, so
        /// that a name or a decimal comma does not add columns to the row.
        /// </summary>
        private static string CsvField(object value)
        {
            // A null value becomes an empty field. For example, Probe, "A" contains a comma and
            // quotes, so it is written as "Probe, ""A""" and stays one column.
            string field = Convert.ToString(value);
            if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return field;
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// The suggested file name carries a timestamp down to minutes; the text box changes only
        /// when the dialog is confirmed.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.DefaultExt = SnapView.Resources.App.CSVExtension;
            saveFileDialog1.Filter = SnapView.Resources.App.CSVFilter;
            saveFileDialog1.AddExtension = true;
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.FileName = string.Format("{0}_{1}.{2}",SnapView.Resources.App.DataSnapExport,
                DateTime.Now.ToString("ddMMyyyyHHmm"),SnapView.Resources.App.CSVExtension);
            if (saveFileDialog1.ShowDialog() == true)
            {
                txtDestination.Text = saveFileDialog1.FileName;
            }
        }

        public void LoadTree()
        {
            try
            {
                // The root shows checkboxes, and treeSensor.CheckedItems is what the export reads.
                treeSensor.ItemsOptionListType = OptionListType.CheckList;
                // Globals.vm is asked once for the distinct snaps, then once per snap for its
                // sensors.
                List<SnapView.ViewModel.SensorSnap> uniqueSnaps = Globals.vm.GetUniqueSnapsFromFolderDB();
                foreach (SnapView.ViewModel.SensorSnap s in uniqueSnaps.OrderBy(o => o.SnapName))
                {
                    RadTreeViewItem rtiSnap = new RadTreeViewItem();
                    rtiSnap.Header = s.SnapName;
                    // The snap node gets the bare id as its tag, which the export loop does not
                    // treat as a sensor.
                    rtiSnap.Tag = s.SnapId;
                    rtiSnap.ToolTip = string.Format("{0}\n{1} {2}", s.SnapName, SnapView.Resources.App.NumberAbbrev, s.SnapId);
                    rtiSnap.ItemContainerStyle = Application.Current.FindResource("RadTreeViewItemData") as Style;
                    rtiSnap.ItemsOptionListType = OptionListType.Default;
                    rtiSnap.IsExpanded = true;

                    List<SnapView.ViewModel.SensorSnap> lSensorSnap = Globals.vm.GetSensorsFromFolderDB(s.SnapId);
                    foreach (SnapView.ViewModel.SensorSnap sens in lSensorSnap.OrderBy(o => o.SensorName))
                    {
                        RadTreeViewItem rtiSensor = new RadTreeViewItem();
                        rtiSensor.Header = sens.SensorName;
                        // The whole SensorSnap is kept on the sensor node so the export can read
                        // its snap and sensor ids and names.
                        rtiSensor.Tag = sens;
                        rtiSensor.ToolTip = string.Format("{0}\n{1} {2}", sens.SensorName, SnapView.Resources.App.SNColon, sens.SensorSerialNumber);
                        rtiSensor.ItemContainerStyle = Application.Current.FindResource("RadTreeViewItemData") as Style;
                        rtiSnap.Items.Add(rtiSensor);
                    }
                    treeSensor.Items.Add(rtiSnap);
                }
            }
            catch (Exception ex)
            {
                // An exception stops loading, leaving whatever nodes were already added, and is
                // only logged.
                log.ErrorFormat("LoadTree err:{0}", ex.Message);
            }
        }

        /// <summary>
        /// Selecting an item toggles its check state, so clicking the text works like clicking the
        /// checkbox; a null check state stays null, because negating a null bool? gives null.
        /// </summary>
        private void treeSensor_PreviewSelected(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            RadTreeViewItem item = (RadTreeViewItem)e.Source;
            item.IsChecked = !(((RadTreeViewItem)e.Source).IsChecked);
        }

    }
}

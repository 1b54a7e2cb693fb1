/*
 * Exports waveform logs for the sensors checked in a tree to one CSV file. When the page loads,
 * the tree is filled from the folder database: one item per snap, with that snap's sensors under
 * it, and each sensor item carries its SensorSnap in Tag. The export click checks the optional
 * date range and the destination, then walks the checked tree items. For each sensor it reads
 * header records and then the data points under each header. The mouse wheel handler and the
 * preview-selection toggle only change how the tree scrolls and gets checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DataSnap.ViewModel;
using Telerik.Windows.Controls;
using System.IO;
using DataSnap;
using System.Windows.Input;
using SnapView.Helpers;
using System.Collections.Generic;
using System.Linq;
using SnapView.ViewModel;
using log4net;

namespace SnapView.Views
{
    public partial class ExportWaveformView : Page
    {
        //Declare the logger
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ExportWaveformView()
        {
            InitializeComponent();
            LayoutRoot.Background = Brushes.Transparent;
            // Turns on auto-scrolling for the ScrollViewer that holds the tree, through the
            // attached AutoScrollBehavior property.
            AutoScrollBehavior.SetAllowAutoScroll(ScrollViewer, true);
            // The last argument true makes OnMouseWheel run even when the tree has already marked
            // the wheel event handled, so the outer ScrollViewer still moves.
            treeSensor.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheel), true);
        }

        void BrowseBack_Executed(object sender, ExecutedRoutedEventArgs e)
        {
 
        }

        void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel turns away from the user, so it is negated. A notch
            // of +120 moves the offset up by 120, and a notch of -120 moves it down by 120.
            int delta = -(e.Delta);
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + delta);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            LoadTree();
            // Only the end picker gets a default, the current time; the begin picker stays empty
            // until the user sets it.
            radDateTimePickerEnd.SelectedValue = DateTime.Now;
        }

        /// <summary>
        /// Export button clicked
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // bRtn stays true only while every check passes; each failed check shows its own
            // message and sets it to false, so later steps are skipped.
            bool bRtn = true;
            string destfile = this.txtDestination.Text;
            try
            {
                //Edge case validations
                if (bRtn)
                {
                    if (chkExportByDate.IsChecked == true)
                    {
                        // Exporting by date needs both pickers set and begin no later than end;
                        // equal values pass this check.
                        if (radDateTimePickerBegin.SelectedValue == null || radDateTimePickerEnd.SelectedValue == null)
                        {
                            cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning,
                                SnapView.Resources.App.ExportDatesNotSet,
                                "");
                            bRtn = false;
                        }
                        else if (radDateTimePickerBegin.SelectedValue > radDateTimePickerEnd.SelectedValue)
                        {
                            cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning,
                                SnapView.Resources.App.BeginDateAfterEndDate,
                                "");
                            bRtn = false;
                        }
                    }
                }
                if (bRtn && destfile.Length == 0)
                {
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning,
                        SnapView.Resources.App.SpecifyDestFolder,
                        "");
                    bRtn = false;
                }
                else if (bRtn) //Edge case detect folder exists
                {
                    // GetDirectoryName drops the last segment of the path, so the folder checked
                    // here is the one that should contain the file.
                    string foldername = Path.GetDirectoryName(destfile);
                    if (!Directory.Exists(foldername))
                    {
                        int nRes = cTaskDialog.ShowCommandBox(SnapView.Resources.App.InvalidDestFolder,
                            SnapView.Resources.App.InvalidDestFolderDescr,
                            SnapView.Resources.App.ClickAction,
                            new String[] { SnapView.Resources.App.CreateNewFolder, SnapView.Resources.App.CancelExport },
                            false, 1
                        );
                        // Result 0 is the first button in the array, CreateNewFolder; any other
                        // result cancels the export.
                        if (nRes == 0)
                        {
                            Directory.CreateDirectory(foldername);
                            // The folder is checked again after creation, so a create call that
                            // returns without a folder stops the export with a message.
                            if (!Directory.Exists(foldername))
                            {
                                cTaskDialog.MessageBoxInfo(SnapView.Resources.App.ExportWarning,
                                    SnapView.Resources.App.DestFolderCreateFailed,
                                    "");
                                bRtn = false;
                            }
                        }
                        else
                        {
                            bRtn = false;
                        }
                    }
                }
                if (bRtn)
                {
                    this.Cursor = Cursors.Wait;
                    string filename = Path.GetFileName(destfile);
                    // GetFileName returns an empty string when the destination ends in a
                    // separator. The export then writes into that folder a file named from the
                    // WaveFormExport resource and a timestamp: day, month, four-digit year, hour,
                    // minute and second.
                    if (filename.Length == 0)
                    {
                        destfile = System.IO.Path.Combine(destfile, string.Format("{0}_{1}.csv", SnapView.Resources.App.WaveFormExport, DateTime.Now.ToString("ddMMyyyyHHmmss")));
                    }

                    //Set the stream to our file at destfile
                    FileInfo file = new FileInfo(destfile);
                    // CreateText creates the file or overwrites an existing one; the using block
                    // flushes and closes it even when an exception leaves the loop early.
                    using (StreamWriter sw = file.CreateText())
                    {
                        foreach (RadTreeViewItem rtitem in treeSensor.CheckedItems)
                        {
                            //The tag contains the SensorSnap
                            if (rtitem.Tag is SensorSnap)
                            {
                                // Only items whose Tag is a SensorSnap are exported; snap items
                                // hold a SnapId in Tag and are passed over.
                                SensorSnap o = rtitem.Tag as SensorSnap;
                                DataSnapViewModel dsvm = new DataSnapViewModel(o.SnapId);
                                List<WaveheaderDB> wheaderdblist = new List<DataSnap.WaveheaderDB>();
                                if (chkExportByDate.IsChecked == true)
                                {
                                    // The range passed to the query is parsed from each picker's
                                    // current text, not from SelectedValue, which was the value
                                    // checked during validation.
                                    DateTime tmpbegindate = Convert.ToDateTime(radDateTimePickerBegin.CurrentDateTimeText);
                                    DateTime tmpenddate = Convert.ToDateTime(radDateTimePickerEnd.CurrentDateTimeText);
                                    wheaderdblist.AddRange(dsvm.GetWaveformHeaderLogs(o.SensorId, tmpbegindate, tmpenddate));
                                }
                                else
                                {
                                    wheaderdblist.AddRange(dsvm.GetWaveformHeaderLogs(o.SensorId));
                                }
                                // Each header becomes a block: a description line, the column
                                // header line, one line per data point, then a blank line. A
                                // header with two points gives five lines.
                                foreach (WaveheaderDB wheadertemp in wheaderdblist)
                                {
                                    string line1 = string.Format("Waveform: {0}, NumberPoints: {1}, Time: {2}",
                                        wheadertemp.Sensorid,
                                        wheadertemp.Numpoints,
                                        wheadertemp.Time);
                                    sw.WriteLine(line1);

                                    //Write column headers
                                    string line2 = "Time(ps),Voltage(mV)";
                                    //Write column headers
                                    sw.WriteLine(line2);

                                    //Write the rows of waveform data
                                    List<WavedataDB> wdblist = dsvm.GetWaveformDataLogs(wheadertemp.Waveid);
                                    // The number of rows written is the number of records returned
                                    // for the Waveid; it is not cut to Numpoints.
                                    foreach (WavedataDB wdb in wdblist)
                                    {
                                        string tmp = string.Format("{0},{1}",
                                            wdb.Wavetime,
                                            wdb.Wavevoltage);
                                        sw.WriteLine(tmp);
                                    }
                                    sw.WriteLine("");//Write a blank line
                                }
                            }
                        }
                    }
                    // The success message is shown even when no sensor was checked or no headers
                    // were found, which leaves a file with no lines.
                    cTaskDialog.MessageBoxInfo(SnapView.Resources.App.Export,
                        SnapView.Resources.App.ExportSuccess,
                        "");
                }
            }
            catch (Exception ex)
            {
                // Any failure, from folder creation to a database read, is logged with only the
                // message and shown to the user; the partly written file is left in place.
                log.ErrorFormat("btnExport_Click err:{0}", ex.Message);
                cTaskDialog.MessageBoxError(SnapView.Resources.App.Export,
                    SnapView.Resources.App.ExportFailure,
                    ex.Message);
            }
            // Placed after the catch, so the cursor goes back to the arrow on success, on failure
            // and when validation stopped the export.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// User clicks the browse button on destination
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Configure save file dialog box
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = SnapView.Resources.App.CSVExtension; // Default file extension
            dlg.Filter = SnapView.Resources.App.CSVFilter; // Filter files by extension
            dlg.AddExtension = true; //Add the extension if user did not
            dlg.FilterIndex = 1;
            // The suggested name uses the WaveFormExport resource and a timestamp to the minute.
            // When the destination is only a folder, the export itself uses a timestamp to the
            // second.
            dlg.FileName = string.Format(
                "{0}_{1}.{2}",
                SnapView.Resources.App.WaveFormExport,
                DateTime.Now.ToString("ddMMyyyyHHmm"),
                SnapView.Resources.App.CSVExtension);

            // Show save file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Set the destination
                this.txtDestination.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Load the TreeView
        /// </summary>
        public void LoadTree()
        {
            try
            {
                // The tree is switched to checkbox items, which the export reads back through
                // CheckedItems.
                this.treeSensor.ItemsOptionListType = OptionListType.CheckBoxes;
                // Snaps are sorted by name, and each snap's sensors are sorted by sensor name, so
                // the tree order does not depend on database order.
                List<SensorSnap> snaps = Globals.vm.GetUniqueSnapsFromFolderDB();
                //Build snaps into a tree
                foreach (SensorSnap ss in snaps.OrderBy(o => o.SnapName))
                {
                    RadTreeViewItem snapitem = new RadTreeViewItem();
                    snapitem.Header = ss.SnapName;
                    //tag has the SnapId
                    snapitem.Tag = ss.SnapId;
                    // The tooltip shows the snap name and, on a second line, the NumberAbbrev
                    // resource label followed by the snap id.
                    snapitem.ToolTip = String.Format("{0}\n{1} {2}", ss.SnapName, SnapView.Resources.App.NumberAbbrev, ss.SnapId);
                    snapitem.ItemContainerStyle = App.Current.FindResource("RadTreeViewItemData") as Style;
                    snapitem.ItemsOptionListType = OptionListType.NoCheckBoxes;
                    snapitem.IsExpanded = true;

                    //Get the list of sensors for the particular snap
                    List<SensorSnap> sensors = Globals.vm.GetSensorsFromFolderDB(ss.SnapId);
                    foreach (SensorSnap sn in sensors.OrderBy(o => o.SensorName))
                    {
                        //Create a tree item for each sensor
                        RadTreeViewItem sensoritem = new RadTreeViewItem();
                        sensoritem.Header = sn.SensorName;
                        // The whole SensorSnap is stored so the export can read SnapId and
                        // SensorId straight from the checked item.
                        sensoritem.Tag = sn;
                        sensoritem.ToolTip = String.Format("{0}\n{1} {2}", sn.SensorName, SnapView.Resources.App.SNColon, sn.SensorSerialNumber);
                        sensoritem.ItemContainerStyle = App.Current.FindResource("RadTreeViewItemData") as Style;
                        snapitem.Items.Add(sensoritem);
                    }
                    treeSensor.Items.Add(snapitem);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failure partway leaves the snaps added so far in
                // the tree and shows no message.
                log.ErrorFormat("LoadTree err:{0}", ex.Message);
            }
        }

        /// <summary>
        /// Toggle on select item treeview
        /// </summary>
        private void treeSensor_PreviewSelected(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Selecting an item flips its checked state, so a click anywhere on the row checks or
            // unchecks it.
            RadTreeViewItem item = (RadTreeViewItem)e.Source;
            item.IsChecked = !((RadTreeViewItem)e.Source).IsChecked;
        }

    }
}

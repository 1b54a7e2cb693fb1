/*
 * Shows each snap as a parent node with its sensors as children in a check-box tree, and deletes
 * the checked sensors after the user confirms. Page_Loaded fills the tree with LoadTree. The
 * delete button runs DeleteSensors, which reads the checked child items, groups their sensor ids
 * by snap and deletes them. LoadTree then rebuilds the tree from the folder database so removed
 * sensors no longer appear. Errors in loading or deleting are logged rather than shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.GridView;
using System.Data;
using DataSnap;
using DataSnap.ViewModel;
using Dalvanix.WASUP;
using log4net;
using System.Reflection;
using SnapView.ViewModel;
using System.Windows.Threading;

namespace SnapView.Views
{
    public partial class DeleteSensorView : Page
    {
        public static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #region Constructor
        public DeleteSensorView()
        {
            InitializeComponent();
            LayoutRoot.Background = Brushes.Transparent;
        }
        #endregion
        #region LoadTree
        public void LoadTree()
        {
            try
            {
                // Clearing first keeps a reload after a delete from adding the snaps a second
                // time.
                treeSensor.Items.Clear();
                treeSensor.ItemsOptionListType = OptionListType.CheckList;
                List<SensorSnap> snapLst = Globals.vm.GetUniqueSnapsFromFolderDB();
                foreach (SensorSnap snap in snapLst.OrderBy(o => o.SnapName))
                {
                    RadTreeViewItem treeParent = new RadTreeViewItem();
                    treeParent.Header = snap.SnapName;
                    // Parents carry only the snap id while children carry the whole SensorSnap, so
                    // the `is SensorSnap` test in DeleteSensors skips checked parent nodes.
                    treeParent.Tag = snap.SnapId;
                    treeParent.ToolTip = string.Format("{0}\n{1} {2}", snap.SnapName, SnapView.Resources.App.NumberAbbrev, snap.SnapId);
                    treeParent.ItemContainerStyle = Application.Current.FindResource("RadTreeViewItemData") as Style;
                    treeParent.ItemsOptionListType = OptionListType.Default;
                    treeParent.IsExpanded = true;
                    // Makes one database query per snap, so load time grows with the number of
                    // snaps.
                    List<SensorSnap> sensorLst = Globals.vm.GetSensorsFromFolderDB(snap.SnapId);
                    foreach (SensorSnap childSnap in sensorLst.OrderBy(o => o.SensorName))
                    {
                        RadTreeViewItem treeChild = new RadTreeViewItem();
                        treeChild.Header = childSnap.SensorName;
                        treeChild.Tag = childSnap;
                        treeChild.ToolTip = string.Format("{0}\n{1} {2}", childSnap.SensorName, SnapView.Resources.App.SNColon, childSnap.SensorSerialNumber);
                        treeChild.ItemContainerStyle = Application.Current.FindResource("RadTreeViewItemData") as Style;
                        treeParent.Items.Add(treeChild);
                    }
                    treeSensor.Items.Add(treeParent);
                }
            }
            catch (Exception err)
            {
                // Items added before the failure stay in the tree, so it can be left partly
                // filled.
                log.ErrorFormat("DataView.LoadTree err:{0}", err.Message);
            }
        }
        #endregion
        #region treeSensor_PreviewSelected
        /// <summary>
        /// Selecting a row flips its check state, so clicking the text acts like clicking the box.
        /// </summary>
        private void treeSensor_PreviewSelected(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            (e.Source as RadTreeViewItem).IsChecked = !(e.Source as RadTreeViewItem).IsChecked;
        }
        #endregion
        #region DeleteSensors
        private void DeleteSensors()
        {
            try
            {
                // Only a result of 0 goes on to delete, and Yes is first in the button list; any
                // other result leaves the data unchanged.
                int result = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Delete, SnapView.Resources.App.AreYouSureSensorDelete, SnapView.Resources.App.ClickAction, new string[2] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
                if (result == 0)
                {
                    // Groups sensor ids by snap id so each snap gets one view model. For example,
                    // sensors 3 and 5 of snap "A" and sensor 2 of snap "B" give {A: [3, 5], B:
                    // [2]}.
                    Dictionary<string, List<uint>> snS = new Dictionary<string, List<uint>>();
                    foreach (RadTreeViewItem li in treeSensor.CheckedItems)
                    {
                        if (li.Tag is SensorSnap)
                        {
                            SensorSnap ss = li.Tag as SensorSnap;
                            if (!snS.ContainsKey(ss.SnapId))
                            {
                                List<uint> senIds = new List<uint>();
                                senIds.Add(ss.SensorId);
                                snS.Add(ss.SnapId, senIds);
                            }
                            else
                            {
                                snS[ss.SnapId].Add(ss.SensorId);
                            }
                        }
                    }

                    foreach (KeyValuePair<string, List<uint>> kvp in snS)
                    {
                        // Each snap id gets its own view model, and deletes go through it one
                        // sensor at a time.
                        DataSnapViewModel vm = new DataSnapViewModel(kvp.Key);
                        foreach (var sId in kvp.Value)
                        {
                            vm.DeleteSensorFromDB(sId);
                        }
                    }
                    // Runs once after every snap's deletes, and is skipped when the user cancels.
                    Utils.UpdateSnapFolder();
                }
            }
            catch (Exception err)
            {
                // An exception stops the remaining deletes and skips UpdateSnapFolder, but deletes
                // already done are not rolled back.
                log.ErrorFormat("ToolsView.DeleteSensors err:{0}", err.Message);
            }
        }
        #endregion
        #region btnDeleteReading_Click
        private void btnDeleteReading_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region Page_Loaded
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            LoadTree();
        }
        #endregion
        #region btnDeleteSensor_Click
        private void btnDeleteSensor_Click(object sender, RoutedEventArgs e)
        {
            DeleteSensors();
            // Reloads even after a cancel or a failed delete, so the tree always matches the
            // database and all checks are cleared.
            LoadTree();
        }
        #endregion
    }
}

using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SnapView.ViewModel;

namespace SnapView.Views
{
    /// <summary>
    /// Facilitates editing the default 
    /// </summary>
    public partial class ReadingDescrView : Page
    {
        /// <summary>
        /// Log for the class.
        /// </summary>

        public static log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public ReadingDescrView()
        {
            InitializeComponent();

            // The shared view model makes the grid's ContextSnapView.ReadingDBs binding resolve.
            DataContext = Globals.vm;
            LayoutRoot.Background = Brushes.Transparent;
        }

        /// <summary>
        /// SaveChanges commits every pending change in the shared context, not only edits made on
        /// this page.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Save edits to any reading description.
            Globals.vm.ContextSnapView.SaveChanges();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Yes is button 0 and Cancel is button 1. Only 0 deletes.
                int actionRetVal = cTaskDialog.ShowCommandBox(SnapView.Resources.App.Delete, SnapView.Resources.App.AreYouSureReadingDelete, SnapView.Resources.App.ClickAction, new String[] { SnapView.Resources.App.Yes, SnapView.Resources.App.Cancel }, false, 1);
                if (actionRetVal == 0)                {

                    // Deletes are only marked here and committed once below. If any step throws,
                    // the error is logged and shown, and the pending changes are cleared.
                    foreach (var item in grdReadings.SelectedItems)
                    {
                        ReadingDB reading = (ReadingDB)item;

                        Globals.vm.ContextSnapView.Delete(reading);
                    }

                    Globals.vm.ContextSnapView.SaveChanges();
                    // Reassigning ItemsSource reloads the grid without the deleted rows.
                    grdReadings.ItemsSource = Globals.vm.ContextSnapView.ReadingDBs;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("ReadingDecrView.btnDelete_Click err:{0}", ex.Message);
                // Drops the marked deletes, with any other unsaved change in the shared context,
                // so a later save elsewhere cannot commit them.
                Globals.vm.ContextSnapView.ClearChanges();
                cTaskDialog.MessageBoxError(SnapView.Resources.App.Delete, SnapView.Resources.App.Failure, ex.Message);
            }
        }
    }
}

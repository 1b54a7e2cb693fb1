// Stands in for Telerik UI for WPF: RadGridView over the WPF DataGrid, with CSV export.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public enum ExportFormat
    {
        Csv
    }

    [Flags]
    public enum GridViewClipboardCopyMode
    {
        None = 0,
        Cells = 1,
        Header = 2,
        Footer = 4
    }

    public class GridViewExportOptions
    {
        public ExportFormat Format { get; set; }
        public bool ShowColumnHeaders { get; set; }
        public bool ShowColumnFooters { get; set; }
        public bool ShowGroupFooters { get; set; }
    }

    public class RadGridView : DataGrid
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            "IsBusy", typeof(bool), typeof(RadGridView), new PropertyMetadata(false));

        private GridViewClipboardCopyMode clipboardCopyMode;

        public RadGridView()
        {
            ColumnGroups = new ObservableCollection<GridViewColumnGroup>();
            // Rows are added only where the grid is told to show an insert row, which SnapView never does.
            CanUserAddRows = false;
        }

        /// <summary>
        /// A source that is not a list, such as a query, is read into a list, so that its rows can be
        /// edited in place.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (newValue != null && !(newValue is IList))
            {
                SetCurrentValue(ItemsSourceProperty, newValue.Cast<object>().ToList());
                return;
            }
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        /// <summary>
        /// Commits a pending row edit when keyboard focus leaves the grid, as the real grid's
        /// ActionOnLostFocus (CommitEdit) does, so that a typed value is saved by a button outside it.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (!(e.NewFocus is Visual next && IsAncestorOf(next)))
                CommitEdit(DataGridEditingUnit.Row, true);
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public bool ShowGroupPanel { get; set; }
        public bool CanUserGroup { get; set; }
        public ObservableCollection<GridViewColumnGroup> ColumnGroups { get; }

        /// <summary>Copying (ApplicationCommands.Copy) includes the column headers when Header is set.</summary>
        public new GridViewClipboardCopyMode ClipboardCopyMode
        {
            get { return clipboardCopyMode; }
            set
            {
                clipboardCopyMode = value;
                base.ClipboardCopyMode = value.HasFlag(GridViewClipboardCopyMode.Header)
                    ? DataGridClipboardCopyMode.IncludeHeader : DataGridClipboardCopyMode.ExcludeHeader;
            }
        }

        /// <summary>
        /// Writes the rows as shown (sorted) as CSV in UTF-8: the visible columns in display order,
        /// headed by their headers when ShowColumnHeaders is set. Values are in the current culture;
        /// a value holding a comma, quote or line break is quoted. The stream is left open.
        /// </summary>
        public void Export(Stream stream, GridViewExportOptions options)
        {
            DataGridColumn[] columns = Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).ToArray();
            StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
            if (options.ShowColumnHeaders)
                writer.WriteLine(string.Join(",", columns.Select(c => Csv(c.Header))));
            foreach (object item in Items)
            {
                if (item == CollectionView.NewItemPlaceholder)
                    continue;
                writer.WriteLine(string.Join(",", columns.Select(c =>
                    Csv(ItemProperty.GetValue(item, ((c as DataGridBoundColumn)?.Binding as Binding)?.Path?.Path)))));
            }
            writer.Flush();
        }

        private static string Csv(object value)
        {
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}

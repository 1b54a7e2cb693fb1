// Stands in for Telerik UI for WPF: RadTreeView over the WPF TreeView, with check boxes on its items.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    /// <summary>Which option element (check box, none...) the items of a tree or item show.</summary>
    public enum OptionListType
    {
        Default,
        None,
        CheckList,
        CheckBoxes,
        NoCheckBoxes,
        CustomList
    }

    /// <summary>
    /// A tree of RadTreeViewItems. Checked, Unchecked and PreviewSelected bubble up from the item
    /// concerned, which is e.Source. Checking an item checks its children; with
    /// IsTripleStateCheckBoxEnabled a parent also follows its children (null when they differ).
    /// </summary>
    public class RadTreeView : TreeView
    {
        public RadTreeView()
        {
            IsSelectionEnabled = true;
        }

        public event RadRoutedEventHandler Checked
        {
            add { AddHandler(RadTreeViewItem.CheckedEvent, value); }
            remove { RemoveHandler(RadTreeViewItem.CheckedEvent, value); }
        }

        public event RadRoutedEventHandler Unchecked
        {
            add { AddHandler(RadTreeViewItem.UncheckedEvent, value); }
            remove { RemoveHandler(RadTreeViewItem.UncheckedEvent, value); }
        }

        /// <summary>Raised when an item is clicked, before it is selected; Handled keeps it unselected.</summary>
        public event RadRoutedEventHandler PreviewSelected
        {
            add { AddHandler(RadTreeViewItem.PreviewSelectedEvent, value); }
            remove { RemoveHandler(RadTreeViewItem.PreviewSelectedEvent, value); }
        }

        public bool IsOptionElementsEnabled { get; set; }
        public bool IsSelectionEnabled { get; set; }
        public bool IsLineEnabled { get; set; }
        public bool IsTripleStateCheckBoxEnabled { get; set; }
        public OptionListType ItemsOptionListType { get; set; }

        /// <summary>Every checked item at any depth, parents before their children.</summary>
        public IList<RadTreeViewItem> CheckedItems
        {
            get { return All(this).Where(item => item.IsChecked == true).ToList(); }
        }

        /// <summary>
        /// Finds or adds the item at a backslash-separated path of headers, adding the missing
        /// levels, and returns the last one.
        /// </summary>
        public RadTreeViewItem AddItemByPath(string path)
        {
            ItemsControl level = this;
            RadTreeViewItem found = null;
            foreach (string header in path.Split('\\'))
            {
                found = level.Items.OfType<RadTreeViewItem>().FirstOrDefault(item => header.Equals(item.Header as string));
                if (found == null)
                {
                    found = new RadTreeViewItem { Header = header };
                    level.Items.Add(found);
                }
                level = found;
            }
            return found;
        }

        public void ExpandAll()
        {
            foreach (RadTreeViewItem item in All(this))
                item.IsExpanded = true;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            Adopt(this, e);
        }

        internal static void Adopt(ItemsControl owner, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (object o in e.NewItems)
                    if (o is RadTreeViewItem item)
                        item.Owner = owner;
        }

        internal static IEnumerable<RadTreeViewItem> All(ItemsControl parent)
        {
            foreach (object o in parent.Items)
            {
                if (o is RadTreeViewItem item)
                {
                    yield return item;
                    foreach (RadTreeViewItem child in All(item))
                        yield return child;
                }
            }
        }
    }
}

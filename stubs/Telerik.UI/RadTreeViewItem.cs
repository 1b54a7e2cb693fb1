// Stands in for Telerik UI for WPF: RadTreeViewItem over the WPF TreeViewItem, with a
// three-state IsChecked and a check box bound to it.
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    public class RadTreeViewItem : TreeViewItem
    {
        public static readonly RoutedEvent CheckedEvent = EventManager.RegisterRoutedEvent(
            "Checked", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadTreeViewItem));
        public static readonly RoutedEvent UncheckedEvent = EventManager.RegisterRoutedEvent(
            "Unchecked", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadTreeViewItem));
        public static readonly RoutedEvent PreviewSelectedEvent = EventManager.RegisterRoutedEvent(
            "PreviewSelected", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadTreeViewItem));

        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool?), typeof(RadTreeViewItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));

        // The tree or item whose Items hold this item.
        internal ItemsControl Owner;
        // Set while this item checks its children, or takes its state from them.
        private bool settingChildren, followingChildren;

        /// <summary>true, false, or null when its children are partly checked.</summary>
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public ToggleState CheckState
        {
            get { return IsChecked == true ? ToggleState.On : IsChecked == false ? ToggleState.Off : ToggleState.Indeterminate; }
        }

        public OptionListType ItemsOptionListType { get; set; }

        public RadTreeViewItem ParentItem
        {
            get { return Owner as RadTreeViewItem; }
        }

        public bool IsRootItem
        {
            get { return ParentItem == null; }
        }

        private RadTreeView ParentTreeView
        {
            get
            {
                ItemsControl owner = Owner;
                while (owner is RadTreeViewItem item)
                    owner = item.Owner;
                return owner as RadTreeView;
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            RadTreeView.Adopt(this, e);
        }

        // The header of a checkable item: a check box bound to the item's IsChecked, then the header.
        private static readonly DataTemplate CheckBoxHeader = CreateCheckBoxHeader();

        private static DataTemplate CreateCheckBoxHeader()
        {
            FrameworkElementFactory box = new FrameworkElementFactory(typeof(CheckBox));
            box.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(RadTreeViewItem), 1)
            });
            box.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            box.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));
            FrameworkElementFactory header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetBinding(ContentPresenter.ContentProperty, new Binding());
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(box);
            panel.AppendChild(header);
            DataTemplate template = new DataTemplate { VisualTree = panel };
            template.Seal();
            return template;
        }

        /// <summary>
        /// Shows the check box where the tree shows option elements (IsOptionElementsEnabled, or
        /// ItemsOptionListType CheckList or CheckBoxes) and the item's own ItemsOptionListType is
        /// not None or NoCheckBoxes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            RadTreeView tree = ParentTreeView;
            // Assigning HeaderTemplate replaces any header template set on the item; the real
            // RadTreeViewItem shows its check box in its own control template, beside the header
            // template.
            if (tree != null && ItemsOptionListType != OptionListType.None && ItemsOptionListType != OptionListType.NoCheckBoxes
                && (tree.IsOptionElementsEnabled || tree.ItemsOptionListType == OptionListType.CheckList || tree.ItemsOptionListType == OptionListType.CheckBoxes))
                HeaderTemplate = CheckBoxHeader;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!e.Handled && IsEnabled)
            {
                RadRoutedEventArgs args = new RadRoutedEventArgs(PreviewSelectedEvent, this);
                RaiseEvent(args);
                if (args.Handled)
                {
                    e.Handled = true;
                    return;
                }
            }
            base.OnMouseLeftButtonDown(e);
        }

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadTreeViewItem item = (RadTreeViewItem)d;
            bool? value = (bool?)e.NewValue;
            if (value.HasValue)
            {
                item.RaiseEvent(new RadRoutedEventArgs(value.Value ? CheckedEvent : UncheckedEvent, item));
                // Children follow a checked or unchecked item even when
                // IsTripleStateCheckBoxEnabled is off; in the real tree this cascade belongs to
                // the triple-state mode, and without that mode each check box is independent.
                if (!item.followingChildren)
                {
                    item.settingChildren = true;
                    try
                    {
                        foreach (RadTreeViewItem child in item.Items.OfType<RadTreeViewItem>())
                            child.IsChecked = value;
                    }
                    finally
                    {
                        item.settingChildren = false;
                    }
                }
            }

            RadTreeViewItem parent = item.ParentItem;
            RadTreeView tree = item.ParentTreeView;
            if (parent != null && !parent.settingChildren && tree != null && tree.IsTripleStateCheckBoxEnabled)
            {
                bool?[] states = parent.Items.OfType<RadTreeViewItem>().Select(c => c.IsChecked).Distinct().ToArray();
                parent.followingChildren = true;
                parent.IsChecked = states.Length == 1 ? states[0] : null;
                parent.followingChildren = false;
            }
        }
    }
}

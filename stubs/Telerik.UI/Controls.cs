// Stands in for Telerik UI for WPF: its tab control, expander, button, numeric box and date picker,
// each over the nearest WPF control.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>SelectionChanged reports only this control's own tab selection, not that of controls inside it.</summary>
    public class RadTabControl : TabControl
    {
        public static new readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Bubble, typeof(RadSelectionChangedEventHandler), typeof(RadTabControl));

        public new event RadSelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            RaiseEvent(new RadSelectionChangedEventArgs(SelectionChangedEvent, e.RemovedItems, e.AddedItems));
        }
    }

    public class RadTabItem : TabItem
    {
    }

    public class RadExpander : Expander
    {
    }

    public class RadButton : Button
    {
        public bool IsSizeToContent { get; set; }
    }

    /// <summary>A number typed into a text box; the value is unbounded above.</summary>
    public class RadNumericUpDown : RangeBase
    {
        public RadNumericUpDown()
        {
            Maximum = double.MaxValue;
            FrameworkElementFactory box = new FrameworkElementFactory(typeof(TextBox));
            box.SetBinding(TextBox.TextProperty, new Binding("Value") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
            Template = new ControlTemplate(typeof(RadNumericUpDown)) { VisualTree = box };
        }
    }

    /// <summary>
    /// A date picker whose SelectedValue keeps its time of day while the date shown stays the same;
    /// picking another day gives that day at midnight.
    /// </summary>
    public class RadDateTimePicker : DatePicker
    {
        private DateTime? selectedValue;

        public DateTime? SelectedValue
        {
            get { return selectedValue; }
            set
            {
                selectedValue = value;
                SelectedDate = value;
            }
        }

        /// <summary>The selected date and time as text in the current culture.</summary>
        public string CurrentDateTimeText
        {
            get { return selectedValue.HasValue ? selectedValue.Value.ToString() : Text; }
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            if (SelectedDate?.Date != selectedValue?.Date)
                selectedValue = SelectedDate;
            base.OnSelectedDateChanged(e);
        }
    }
}

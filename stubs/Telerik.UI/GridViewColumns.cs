// Stands in for Telerik UI for WPF: the grid's data column and column group.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>A text column whose DataMemberBinding is the column's binding.</summary>
    public class GridViewDataColumn : DataGridTextColumn
    {
        public Binding DataMemberBinding
        {
            get { return Binding as Binding; }
            set { Binding = value; }
        }

        public Type DataType { get; set; }
    }

    /// <summary>A header over a group of columns.</summary>
    public class GridViewColumnGroup : DependencyObject
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(GridViewColumnGroup));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public TextAlignment HeaderTextAlignment { get; set; }
    }
}

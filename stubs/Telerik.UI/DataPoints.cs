// Stands in for Telerik UI for WPF: the chart data points.
using System;

namespace Telerik.Charting
{
    /// <summary>A point of a chart series; X and Y are where it is plotted.</summary>
    public abstract class DataPoint
    {
        internal abstract double X { get; }
        internal abstract double? Y { get; }
    }

    public class ScatterDataPoint : DataPoint
    {
        public double XValue { get; set; }
        public double YValue { get; set; }

        internal override double X { get { return XValue; } }
        internal override double? Y { get { return YValue; } }
    }

    /// <summary>A point of a line series: its category (a date or a number) and its value.</summary>
    public class CategoricalDataPoint : DataPoint
    {
        public object Category { get; set; }
        public double? Value { get; set; }

        internal override double X
        {
            get { return Category is DateTime time ? time.Ticks : Convert.ToDouble(Category); }
        }

        internal override double? Y { get { return Value; } }
    }
}

// Stands in for Telerik UI for WPF: the chart axes.

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class CartesianAxis
    {
        public object Title { get; set; }
    }

    /// <summary>A numeric axis; Minimum and Maximum fix its range, NaN follows the data.</summary>
    public class LinearAxis : CartesianAxis
    {
        public LinearAxis()
        {
            Minimum = double.NaN;
            Maximum = double.NaN;
        }

        public double Minimum { get; set; }
        public double Maximum { get; set; }
    }

    public class DateTimeContinuousAxis : CartesianAxis
    {
    }
}

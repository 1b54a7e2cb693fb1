// Stands in for Telerik UI for WPF: the cartesian chart series and their data bindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Charting;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>Reads one value of a series from a data item.</summary>
    public abstract class DataPointBinding
    {
        public abstract object GetValue(object instance);
    }

    public class PropertyNameDataPointBinding : DataPointBinding
    {
        public string PropertyName { get; set; }

        public override object GetValue(object instance)
        {
            return ItemProperty.GetValue(instance, PropertyName);
        }
    }

    public class GenericDataPointBinding<TElement, TResult> : DataPointBinding
    {
        public Func<TElement, TResult> ValueSelector { get; set; }

        public override object GetValue(object instance)
        {
            return ValueSelector((TElement)instance);
        }
    }

    /// <summary>A series drawn as a line by the chart that holds it.</summary>
    public abstract class CartesianSeries : Control
    {
        private IEnumerable itemsSource;

        internal RadCartesianChart Chart;

        public string DisplayName { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                Chart?.InvalidateVisual();
            }
        }

        internal abstract IEnumerable<DataPoint> Points();
    }

    /// <summary>One point per item of ItemsSource: the category and value its bindings read.</summary>
    public class LineSeries : CartesianSeries
    {
        public DataPointBinding CategoryBinding { get; set; }
        public DataPointBinding ValueBinding { get; set; }

        internal override IEnumerable<DataPoint> Points()
        {
            if (ItemsSource == null)
                yield break;
            foreach (object item in ItemsSource)
            {
                object value = ValueBinding?.GetValue(item);
                yield return new CategoricalDataPoint
                {
                    Category = CategoryBinding?.GetValue(item),
                    Value = value == null ? (double?)null : Convert.ToDouble(value)
                };
            }
        }
    }

    /// <summary>Points given as X and Y in DataPoints.</summary>
    public class ScatterLineSeries : CartesianSeries
    {
        public ScatterLineSeries()
        {
            DataPoints = new ObservableCollection<ScatterDataPoint>();
            DataPoints.CollectionChanged += (s, e) => Chart?.InvalidateVisual();
        }

        public ObservableCollection<ScatterDataPoint> DataPoints { get; }

        internal override IEnumerable<DataPoint> Points()
        {
            return DataPoints;
        }
    }
}

// Stands in for Telerik UI for WPF: the chart behaviors and the trackball's event arguments.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class ChartBehavior
    {
        public RadCartesianChart Chart { get; internal set; }
    }

    /// <summary>The behaviors of a chart; adding one ties it to the chart.</summary>
    public class ChartBehaviorCollection : Collection<ChartBehavior>
    {
        private readonly RadCartesianChart chart;

        internal ChartBehaviorCollection(RadCartesianChart chart)
        {
            this.chart = chart;
        }

        protected override void InsertItem(int index, ChartBehavior item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
        }
    }

    /// <summary>Reports, as the mouse moves over the chart, each series' point nearest the mouse's X.</summary>
    public class ChartTrackBallBehavior : ChartBehavior
    {
        public bool ShowIntersectionPoints { get; set; }

        public event EventHandler<TrackBallInfoEventArgs> TrackInfoUpdated;

        internal void Update(ChartDataContext context)
        {
            TrackInfoUpdated?.Invoke(this, new TrackBallInfoEventArgs(context));
        }
    }

    public enum ChartPanZoomMode
    {
        None,
        Horizontal,
        Vertical,
        Both
    }

    /// <summary>Pan and zoom of its chart, through the chart's Zoom and PanOffset.</summary>
    public class ChartPanAndZoomBehavior : ChartBehavior
    {
        public ChartPanZoomMode ZoomMode { get; set; }
        public ChartPanZoomMode PanMode { get; set; }
    }

    public class TrackBallInfoEventArgs : EventArgs
    {
        public TrackBallInfoEventArgs(ChartDataContext context)
        {
            Context = context;
        }

        public ChartDataContext Context { get; }
    }

    public class ChartDataContext
    {
        public ChartDataContext(List<DataPointInfo> dataPointInfos)
        {
            DataPointInfos = dataPointInfos;
        }

        public List<DataPointInfo> DataPointInfos { get; }
    }

    public class DataPointInfo
    {
        public CartesianSeries Series { get; internal set; }
        public DataPoint DataPoint { get; internal set; }
    }
}

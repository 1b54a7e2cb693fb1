// Stands in for Telerik UI for WPF: RadCartesianChart, drawn plainly as one line per series.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Draws each series as a line over the range of all points, or the range its LinearAxis
    /// fixes; Zoom scales and PanOffset shifts the drawing. No axes, labels or legend are drawn.
    /// With a ChartPanAndZoomBehavior, the mouse wheel zooms and a left-button drag pans.
    /// </summary>
    public class RadCartesianChart : Control
    {
        private Size zoom = new Size(1, 1);
        private Point panOffset;
        private Point? dragFrom;

        public RadCartesianChart()
        {
            Series = new ObservableCollection<CartesianSeries>();
            Series.CollectionChanged += OnSeriesChanged;
            Behaviors = new ChartBehaviorCollection(this);
        }

        public ObservableCollection<CartesianSeries> Series { get; }
        public ChartBehaviorCollection Behaviors { get; }
        public CartesianAxis HorizontalAxis { get; set; }
        public CartesianAxis VerticalAxis { get; set; }

        public Size Zoom
        {
            get { return zoom; }
            set { zoom = value; InvalidateVisual(); }
        }

        public Point PanOffset
        {
            get { return panOffset; }
            set { panOffset = value; InvalidateVisual(); }
        }

        private void OnSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (CartesianSeries s in e.OldItems)
                    s.Chart = null;
            if (e.NewItems != null)
                foreach (CartesianSeries s in e.NewItems)
                    s.Chart = this;
            InvalidateVisual();
        }

        // The plotted points of each series and the data range they are drawn over.
        private List<KeyValuePair<CartesianSeries, DataPoint[]>> Plot(out Rect range)
        {
            List<KeyValuePair<CartesianSeries, DataPoint[]>> plot = Series
                .Select(s => new KeyValuePair<CartesianSeries, DataPoint[]>(s, s.Points().Where(p => p.Y.HasValue).ToArray()))
                .ToList();
            DataPoint[] all = plot.SelectMany(p => p.Value).ToArray();
            double x0 = all.Length > 0 ? all.Min(p => p.X) : 0, x1 = all.Length > 0 ? all.Max(p => p.X) : 1;
            double y0 = all.Length > 0 ? all.Min(p => p.Y.Value) : 0, y1 = all.Length > 0 ? all.Max(p => p.Y.Value) : 1;
            Fix(HorizontalAxis as LinearAxis, ref x0, ref x1);
            Fix(VerticalAxis as LinearAxis, ref y0, ref y1);
            // The range runs exactly from the lowest to the highest value, so the extreme points
            // are drawn on the control's edges, whereas the real LinearAxis widens an automatic
            // range out to whole major steps; with no points, or with all values equal, the span
            // is taken as 1.
            range = new Rect(x0, y0, x1 > x0 ? x1 - x0 : 1, y1 > y0 ? y1 - y0 : 1);
            return plot;
        }

        private static void Fix(LinearAxis axis, ref double min, ref double max)
        {
            if (axis != null && !double.IsNaN(axis.Minimum))
                min = axis.Minimum;
            if (axis != null && !double.IsNaN(axis.Maximum))
                max = axis.Maximum;
        }

        private Point ToScreen(DataPoint p, Rect range)
        {
            return new Point(
                (p.X - range.X) / range.Width * ActualWidth * zoom.Width + panOffset.X,
                ActualHeight - (p.Y.Value - range.Y) / range.Height * ActualHeight * zoom.Height + panOffset.Y);
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            dc.PushClip(new RectangleGeometry(new Rect(RenderSize)));
            Rect range;
            foreach (KeyValuePair<CartesianSeries, DataPoint[]> s in Plot(out range))
            {
                if (s.Value.Length < 2)
                    continue;
                StreamGeometry line = new StreamGeometry();
                using (StreamGeometryContext g = line.Open())
                {
                    g.BeginFigure(ToScreen(s.Value[0], range), false, false);
                    g.PolyLineTo(s.Value.Skip(1).Select(p => ToScreen(p, range)).ToList(), true, false);
                }
                dc.DrawGeometry(null, new Pen(s.Key.Stroke ?? Foreground, s.Key.StrokeThickness), line);
            }
            dc.Pop();
        }

        private ChartPanAndZoomBehavior PanAndZoom
        {
            get { return Behaviors.OfType<ChartPanAndZoomBehavior>().FirstOrDefault(); }
        }

        private static bool Allows(ChartPanZoomMode mode, ChartPanZoomMode direction)
        {
            return mode == ChartPanZoomMode.Both || mode == direction;
        }

        /// <summary>Zooms about the mouse, in the directions the ZoomMode allows, never below 1.</summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            ChartPanAndZoomBehavior behavior = PanAndZoom;
            if (behavior == null || behavior.ZoomMode == ChartPanZoomMode.None)
                return;
            double factor = e.Delta > 0 ? 1.25 : 0.8;
            // Zoom has no upper limit here, unlike the real chart, which stops at its MaxZoom; the
            // lower limit of 1 holds only for the wheel, since the Zoom setter takes any size.
            double zx = Allows(behavior.ZoomMode, ChartPanZoomMode.Horizontal) ? System.Math.Max(1, zoom.Width * factor) : zoom.Width;
            double zy = Allows(behavior.ZoomMode, ChartPanZoomMode.Vertical) ? System.Math.Max(1, zoom.Height * factor) : zoom.Height;
            Point m = e.GetPosition(this);
            panOffset = new Point(
                m.X - (m.X - panOffset.X) * zx / zoom.Width,
                m.Y - ActualHeight + (ActualHeight - m.Y + panOffset.Y) * zy / zoom.Height);
            Zoom = new Size(zx, zy);
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            ChartPanAndZoomBehavior behavior = PanAndZoom;
            if (behavior != null && behavior.PanMode != ChartPanZoomMode.None && CaptureMouse())
            {
                dragFrom = e.GetPosition(this);
                e.Handled = true;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsMouseCaptured)
                ReleaseMouseCapture();
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            dragFrom = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragFrom.HasValue)
            {
                // Pans by the mouse's move, in the directions the PanMode allows.
                Point p = e.GetPosition(this);
                ChartPanZoomMode mode = PanAndZoom.PanMode;
                // PanOffset is not bounded, so a drag can move the lines wholly out of view,
                // whereas the real chart keeps its zoomed plot covering the plot area.
                PanOffset = new Point(
                    panOffset.X + (Allows(mode, ChartPanZoomMode.Horizontal) ? p.X - dragFrom.Value.X : 0),
                    panOffset.Y + (Allows(mode, ChartPanZoomMode.Vertical) ? p.Y - dragFrom.Value.Y : 0));
                dragFrom = p;
            }
            ChartTrackBallBehavior[] trackBalls = Behaviors.OfType<ChartTrackBallBehavior>().ToArray();
            if (trackBalls.Length == 0 || ActualWidth <= 0)
                return;
            Rect range;
            List<KeyValuePair<CartesianSeries, DataPoint[]>> plot = Plot(out range);
            double x = range.X + (e.GetPosition(this).X - panOffset.X) / zoom.Width / ActualWidth * range.Width;
            List<DataPointInfo> infos = new List<DataPointInfo>();
            foreach (KeyValuePair<CartesianSeries, DataPoint[]> s in plot)
            {
                if (s.Value.Length > 0)
                {
                    DataPoint nearest = s.Value.OrderBy(p => System.Math.Abs(p.X - x)).First();
                    infos.Add(new DataPointInfo { Series = s.Key, DataPoint = nearest });
                }
            }
            foreach (ChartTrackBallBehavior trackBall in trackBalls)
                trackBall.Update(new ChartDataContext(infos));
        }
    }
}

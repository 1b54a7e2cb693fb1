// Stands in for Telerik UI for WPF: RadTimeBar, reduced to the selected time range it holds.
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Holds a selected period. SelectionChanged is raised once, through the dispatcher, after
    /// either end or both change, so that handlers read both ends as set.
    /// </summary>
    public class RadTimeBar : Control
    {
        private bool changePending;

        public static readonly DependencyProperty SelectionStartProperty = DependencyProperty.Register(
            "SelectionStart", typeof(DateTime), typeof(RadTimeBar), new PropertyMetadata(DateTime.Today, OnSelectionChanged));
        public static readonly DependencyProperty SelectionEndProperty = DependencyProperty.Register(
            "SelectionEnd", typeof(DateTime), typeof(RadTimeBar), new PropertyMetadata(DateTime.Today, OnSelectionChanged));
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadTimeBar));

        public DateTime SelectionStart
        {
            get { return (DateTime)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }

        public DateTime SelectionEnd
        {
            get { return (DateTime)GetValue(SelectionEndProperty); }
            set { SetValue(SelectionEndProperty, value); }
        }

        /// <summary>The whole period the bar spans and the part of it in view; the stand-in draws neither.</summary>
        public static readonly DependencyProperty PeriodStartProperty = DependencyProperty.Register("PeriodStart", typeof(DateTime), typeof(RadTimeBar));
        public static readonly DependencyProperty PeriodEndProperty = DependencyProperty.Register("PeriodEnd", typeof(DateTime), typeof(RadTimeBar));
        public static readonly DependencyProperty VisiblePeriodStartProperty = DependencyProperty.Register("VisiblePeriodStart", typeof(DateTime), typeof(RadTimeBar));
        public static readonly DependencyProperty VisiblePeriodEndProperty = DependencyProperty.Register("VisiblePeriodEnd", typeof(DateTime), typeof(RadTimeBar));

        public DateTime PeriodStart { get { return (DateTime)GetValue(PeriodStartProperty); } set { SetValue(PeriodStartProperty, value); } }
        public DateTime PeriodEnd { get { return (DateTime)GetValue(PeriodEndProperty); } set { SetValue(PeriodEndProperty, value); } }
        public DateTime VisiblePeriodStart { get { return (DateTime)GetValue(VisiblePeriodStartProperty); } set { SetValue(VisiblePeriodStartProperty, value); } }
        public DateTime VisiblePeriodEnd { get { return (DateTime)GetValue(VisiblePeriodEndProperty); } set { SetValue(VisiblePeriodEndProperty, value); } }

        /// <summary>
        /// Nothing in this stub reads MinSelectionRange or MaxSelectionRange, or checks the
        /// selection against the period, so any selection is kept as set, even one that ends before
        /// it starts; the real RadTimeBar holds its selection within these limits.
        /// </summary>
        public TimeSpan MinSelectionRange { get; set; }
        public TimeSpan MaxSelectionRange { get; set; }

        public event RadRoutedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        private static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadTimeBar bar = (RadTimeBar)d;
            if (bar.changePending)
                return;
            bar.changePending = true;
            bar.Dispatcher.BeginInvoke(new Action(() =>
            {
                bar.changePending = false;
                bar.RaiseEvent(new RadRoutedEventArgs(SelectionChangedEvent, bar));
            }));
        }
    }
}

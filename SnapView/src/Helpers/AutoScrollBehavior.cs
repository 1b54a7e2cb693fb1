using System.Windows.Controls;

namespace SnapView.Helpers
{
    /// <summary>
    /// Keeps a ScrollViewer at its end: while allowed, each growth of its content scrolls it to
    /// the end. Scrolling by the user leaves the offset where the user put it.
    /// </summary>
    public static class AutoScrollBehavior
    {
        public static void SetAllowAutoScroll(ScrollViewer scrollViewer, bool allow)
        {
            // Removing first keeps a second call from attaching the handler twice.
            scrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
            if (allow)
            {
                scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
            }
        }

        private static void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.ExtentHeightChange > 0)
            {
                ((ScrollViewer)sender).ScrollToEnd();
            }
        }
    }
}

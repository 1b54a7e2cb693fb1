using System.Windows.Controls;
using System.Windows.Media;

namespace SnapView.Views
{
    /// <summary>
    /// The start page. It shows the sync state that MainViewModel keeps; the sync threads set
    /// those properties, and the bindings follow them.
    /// </summary>
    public partial class StartupView : Page
    {
        public StartupView()
        {
            InitializeComponent();

            // Globals.vm is set in Window_Loaded before ShowView opens this page.
            DataContext = Globals.vm;
            LayoutRoot.Background = Brushes.Transparent;
        }
    }
}

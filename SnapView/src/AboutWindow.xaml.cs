using System;
using System.Reflection;
using System.Windows;

namespace SnapView
{
    /// <summary>
    /// Shows the product and its version, from the running assembly.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();

            // The version has the same three parts as the one the splash window shows.
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            txtProduct.Text = assemblyName.Name;
            txtVersion.Text = String.Format("{0}.{1}.{2}", assemblyName.Version.Major, assemblyName.Version.Minor, assemblyName.Version.Build);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

using System;

namespace SnapView.Resources
{
    /// <summary>
    /// The texts that XAML binds through the application resource "Strings" (App.xaml), such as
    /// the column group header of the DataView grids.
    /// </summary>
    public class Strings
    {
        public String Parameters
        {
            get { return "Parameters"; }
        }
    }
}

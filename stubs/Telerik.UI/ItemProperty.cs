// Stands in for Telerik UI for WPF: reads a value from a data item by a property path, for the
// grid's export and the chart's bindings.
namespace Telerik.Windows.Data
{
    public static class ItemProperty
    {
        /// <summary>Follows a dotted path of public properties; null when a step is missing or null.</summary>
        public static object GetValue(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            foreach (string name in path.Split('.'))
                item = item?.GetType().GetProperty(name)?.GetValue(item, null);
            return item;
        }
    }
}

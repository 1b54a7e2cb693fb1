// Stands in for the cTaskDialog library's icon enum. The values are those of
// System.Windows.MessageBoxImage, which shows them.

/// <summary>The icon a task dialog shows.</summary>
public enum ctdIcon
{
    None = 0,
    Error = 16,
    Question = 32,
    Warning = 48,
    Information = 64
}

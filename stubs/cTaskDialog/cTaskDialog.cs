// Stands in for the cTaskDialog library: the static dialogs SnapView calls, shown with
// System.Windows.MessageBox. Written from SnapView's calls.
using System.Windows;

/// <summary>
/// Task dialogs as message boxes: the title is the caption, the main instruction and the content
/// make the text. A command box offers its first two buttons as Yes and No.
/// </summary>
public static class cTaskDialog
{
    public static void MessageBoxError(string title, string mainInstruction, string content)
    {
        Show(title, mainInstruction, content, MessageBoxButton.OK, ctdIcon.Error, MessageBoxResult.OK);
    }

    public static void MessageBoxInfo(string title, string mainInstruction, string content)
    {
        Show(title, mainInstruction, content, MessageBoxButton.OK, ctdIcon.Information, MessageBoxResult.OK);
    }

    public static void MessageBoxWarn(string title, string mainInstruction, string content)
    {
        Show(title, mainInstruction, content, MessageBoxButton.OK, ctdIcon.Warning, MessageBoxResult.OK);
    }

    /// <summary>
    /// Returns the 0-based index of the button chosen: Yes is buttons[0], No is buttons[1];
    /// Cancel, or closing the box, gives -1. defaultIndex picks the button that Enter chooses.
    /// </summary>
    public static int ShowCommandBox(string title, string mainInstruction, string content, string[] buttons, bool showCancel, int defaultIndex)
    {
        return ShowCommandBox(title, mainInstruction, content, buttons, showCancel, ctdIcon.Question, defaultIndex);
    }

    public static int ShowCommandBox(string title, string mainInstruction, string content, string[] buttons, bool showCancel, ctdIcon icon)
    {
        return ShowCommandBox(title, mainInstruction, content, buttons, showCancel, icon, 0);
    }

    private static int ShowCommandBox(string title, string mainInstruction, string content, string[] buttons, bool showCancel, ctdIcon icon, int defaultIndex)
    {
        string choices = string.Format("Yes: {0}\nNo: {1}", buttons[0], buttons[1]);
        string text = string.IsNullOrEmpty(content) ? choices : content + "\n\n" + choices;
        MessageBoxResult result = Show(title, mainInstruction, text,
            showCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo, icon,
            defaultIndex == 1 ? MessageBoxResult.No : MessageBoxResult.Yes);
        return result == MessageBoxResult.Yes ? 0 : result == MessageBoxResult.No ? 1 : -1;
    }

    private static MessageBoxResult Show(string title, string mainInstruction, string content, MessageBoxButton buttons, ctdIcon icon, MessageBoxResult defaultResult)
    {
        string text = string.IsNullOrEmpty(content) ? mainInstruction : mainInstruction + "\n\n" + content;
        return MessageBox.Show(text, title, buttons, (MessageBoxImage)icon, defaultResult);
    }
}

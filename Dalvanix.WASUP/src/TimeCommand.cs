namespace Dalvanix.WASUP
{
	/// <summary>
	/// Operations of MiscCommands.TimeCommand.
	/// </summary>
	public enum TimeCommand
	{
		GetTime = 0,
		SetTime = 1
	}
}

namespace Dalvanix.WASUP
{
	/// <summary>
	/// Operations of MiscCommands.PCLogCommand.
	/// </summary>
	public enum PCLogCommand
	{
		GeneratePCLogEntry = 1
	}
}

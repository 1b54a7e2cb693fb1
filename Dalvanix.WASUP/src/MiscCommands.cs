namespace Dalvanix.WASUP
{
	/// <summary>
	/// Subcommands of a MiscCommand packet; the reply to a raw SDI-12 command echoes RawSDICommand in byte 5.
	/// </summary>
	public enum MiscCommands
	{
		PCLogCommand = 1,
		TimeCommand = 2,
		RawSDICommand = 3
	}
}

namespace Dalvanix.WASUP
{
	/// <summary>
	/// Subcommands of a RevBinImage packet.
	/// </summary>
	public enum SpecialAdminCommands
	{
		CommitDeviceFirmware = 1
	}
}

namespace Dalvanix.WASUP
{
	/// <summary>
	/// Flags of a FileTransferCommands packet.
	/// </summary>
	public enum SimpleTFlags
	{
		SimpleQuerySyncStatus = 1
	}
}

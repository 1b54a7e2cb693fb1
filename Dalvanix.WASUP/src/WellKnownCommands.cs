namespace Dalvanix.WASUP
{
	/// <summary>
	/// Command byte of a packet (header offset 2). QueryConnection leaves the byte at 0.
	/// </summary>
	public enum WellKnownCommands
	{
		QueryConnection = 0,
		OpenConnection = 1,
		CloseConnection = 2,
		QueryDeviceRevision = 3,
		FSOpen = 4,
		FSClose = 5,
		FSRead = 6,
		FSWrite = 7,
		FSSeek = 8,
		FSCommand = 9,
		NetworkCommand = 10,
		UseDevice = 11,
		ClearDevice = 12,
		ResetConfig = 13,
		SensorCommand = 14,
		MiscCommand = 15,
		FileTransferCommands = 16,
		RevBinImage = 17
	}
}

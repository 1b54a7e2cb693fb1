namespace Dalvanix.WASUP
{
	/// <summary>
	/// First data byte of a NetworkCommand packet.
	/// </summary>
	public enum NetworkCommands
	{
		NetworkRequest = 1,
		QueryNetwork = 2,
		SetInstallerMode = 3
	}
}

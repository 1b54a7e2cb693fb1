namespace Dalvanix.WASUP
{
	/// <summary>
	/// Operation byte of UseDevice and ClearDevice.
	/// </summary>
	public enum UseDeviceOperation
	{
		SetAddress = 0,
		ClearAddress = 1
	}
}

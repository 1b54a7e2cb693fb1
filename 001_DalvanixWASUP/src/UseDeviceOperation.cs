namespace Dalvanix.WASUP
{
	/// <summary>
	/// Operation byte of UseDevice and ClearDevice; SetPassThruAddress sends SetAddress as the literal 0.
	/// </summary>
	public enum UseDeviceOperation
	{
		SetAddress = 0,
		ClearAddress = 1
	}
}

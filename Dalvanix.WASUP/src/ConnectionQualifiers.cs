namespace Dalvanix.WASUP
{
	/// <summary>
	/// Qualifier byte of an OpenConnection request.
	/// </summary>
	public enum ConnectionQualifiers
	{
		AssignedAccess = 1
	}
}

namespace Dalvanix.WASUP
{
	/// <summary>
	/// Access byte of FSOpen: bit 0 write, bit 1 erase first (see DalvanixStream.AccessType).
	/// </summary>
	public enum AccessModes
	{
		CreateWrite = 3
	}
}

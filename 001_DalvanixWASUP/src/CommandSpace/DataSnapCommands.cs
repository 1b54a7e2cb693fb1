namespace Dalvanix.WASUP.CommandSpace
{
	/// <summary>
	/// Holds the namespace that 002 imports. The DataSnap command words are described at the top
	/// of Protocol.cs.
	/// </summary>
	public static class DataSnapCommands
	{
	}
}

namespace Dalvanix.WASUP.CommandSpace
{
	/// <summary>
	/// Holds the namespace that DataSnap imports. The DataSnap command words are described at the top
	/// of Protocol.cs.
	/// </summary>
	public static class DataSnapCommands
	{
	}
}

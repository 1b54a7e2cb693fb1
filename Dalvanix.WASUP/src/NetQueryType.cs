namespace Dalvanix.WASUP
{
	/// <summary>
	/// What a QueryNetwork asks for; any other type lists every device on the network.
	/// </summary>
	public enum NetQueryType
	{
		IndividualInfo = 1
	}
}

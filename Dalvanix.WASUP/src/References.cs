namespace Dalvanix.WASUP
{
	/// <summary>
	/// Reserved values sent in packets.
	/// </summary>
	public enum References
	{
		SensorPortAuto = 0xFF
	}
}

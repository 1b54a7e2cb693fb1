namespace Dalvanix.WASUP
{
	/// <summary>
	/// Subcommands of a SensorCommand packet, and the status codes a failed AddSensor returns in byte 5.
	/// </summary>
	public enum SensorCommands
	{
		AddSensor = 1,
		RemoveSensor = 2,
		MeasureSensor = 3,
		NoNewSensor = 0x10,
		Error = 0x11,
		NewSensorInstalled = 0x12,
		FailedToSetAddress = 0x13,
		SensorHardwareIdNotAvail = 0x14
	}
}

namespace Dalvanix.WASUP
{
	/// <summary>
	/// Results of the PC log request.
	/// </summary>
	public enum TestLoggerAction
	{
		LoggedThis = 1
	}
}

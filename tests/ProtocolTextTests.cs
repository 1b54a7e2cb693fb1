/*
 * Checks three rules of Protocol's DataSnap command layer against a DataSnapLogger. Replies lose
 * the echoed request and are trimmed. A request with no reply in time comes back as null, -1, a
 * timed-out buffer or an empty list, depending on the call. Firmware uploaded in 1024-byte chunks
 * is applied only when the image is accepted.
 */
using System.Text;
using Dalvanix.WASUP;
using DataSnapDevice;
using Xunit;

namespace SnapView.Tests
{
	/// <summary>
	/// Protocol's own rules in the DataSnap command layer.
	/// </summary>
	public class ProtocolTextTests
	{
		[Fact]
		public void RepliesDropTheEchoAndAreTrimmed()
		{
			var logger = new DataSnapLogger { Echo = true };
			using var wasup = new Protocol(logger, true);

			// a one-line reply holds no line break once the echoed request and the closing CR LF are gone
			Assert.DoesNotContain("\r", wasup.GetVersion());
		}

		[Fact]
		public void NoReplyInTimeGivesNullOrTimeout()
		{
			var logger = new DataSnapLogger { IgnoreRequests = int.MaxValue };
			using var wasup = new Protocol(logger, true) { DefaultCommTimeout = 50 };

			// Each call reports a missing reply in its own way: the text and data calls give null,
			// and SDI12WaveAmp gives -1.
			Assert.Null(wasup.GetVersion());
			Assert.Null(wasup.GetLogs(0, 100));
			Assert.Null(wasup.SDI12StartMeasurement("1XBW!", true, null));
			Assert.Null(wasup.SDI12GetDataBinary("1", 0, 9600));
			Assert.Null(wasup.SendSDI12Message(Encoding.ASCII.GetBytes("SDI12\r"), 50, false, false));
			Assert.Equal(-1, wasup.SDI12WaveAmp("1", 0));
			// A raw packet still returns an IOBuffer; its MCB flag marks the timeout, and it
			// carries no connection id of 1.
			IOBuffer reply = wasup.SendMessage(new byte[] { 0, 1, (byte)WellKnownCommands.CloseConnection, 0, 0 });
			Assert.True(reply.MCB.Timeout);
			Assert.NotEqual(1, reply.ConnectionId);
			Assert.Empty(wasup.SendMessageList(new byte[] { 0, 1, (byte)WellKnownCommands.NetworkCommand, 2, 0, (byte)NetworkCommands.QueryNetwork, 0 }));
		}

		[Fact]
		public void FirmwareUploadInChunksIsCommittedOnlyWhenItFits()
		{
			var logger = new DataSnapLogger();
			using var wasup = new Protocol(logger, true);
			byte[] image = WasupJobTests.FirmwareImage(DataSnapLogger.ProductCode, 3, 1, 7, 5000);

			wasup.DeleteFirmware();
			for (int at = 0; at < image.Length; at += 1024)
				wasup.UploadFirmware(image.Skip(at).Take(1024).ToArray());
			wasup.ExecuteFirmwareUpgrade();
			Assert.Contains("VERSION=3.1.7", wasup.GetVersion());

			wasup.DeleteFirmware();
			wasup.UploadFirmware(WasupJobTests.FirmwareImage(46, 4, 0, 0, 100));
			// The logger rejects this second image when the upgrade runs, and the version stays at
			// the one installed before.
			Assert.Throws<Exception>(() => wasup.ExecuteFirmwareUpgrade());
			Assert.Contains("VERSION=3.1.7", wasup.GetVersion());
		}
	}
}

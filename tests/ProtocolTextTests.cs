using System.Text;
using System.Text.RegularExpressions;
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
		public void GetLogsPagesAfterTheGivenIdAndEndsWithNull()
		{
			var logger = new DataSnapLogger();
			logger.AddSensor("1", 1001).Id = 1001;
			logger.Run(TimeSpan.FromHours(5));
			using var wasup = new Protocol(logger, true);

			var pages = new List<string[]>();
			ulong last = 0;
			for (string[] page; (page = wasup.GetLogs(last, 2)) != null; last = ulong.Parse(page[^1].Split(',')[^1]))
				pages.Add(page);

			Assert.Equal(new[] { 2, 2, 1 }, pages.Select(p => p.Length));
			Assert.Equal(logger.Logs.Values, pages.SelectMany(p => p));
		}

		[Fact]
		public void BusyIsPassedOnAsBusyEqualsMilliseconds()
		{
			var logger = new DataSnapLogger();
			logger.AddSensor("1", 1001).Id = 1001;
			using var wasup = new Protocol(logger, true);
			logger.SetBusy(300);

			Match busy = Regex.Match(wasup.ReadSensor("1"), @"^BUSY=(\d+)$");
			Assert.True(busy.Success);
			Assert.StartsWith("BUSY=", wasup.FindDalvanixSensors()[0]);
			Thread.Sleep(int.Parse(busy.Groups[1].Value));
			Assert.StartsWith(logger.Clock.ToString("dd/MM/yyyy,HH:mm:ss,1,1001,1,"), wasup.ReadSensor("1"));
		}

		[Fact]
		public void RepliesAreTrimmedAndOnlyTheConfigKeepsTheEcho()
		{
			var logger = new DataSnapLogger();
			logger.AddSensor("1", 1001).Id = 1001;
			logger.Run(TimeSpan.FromHours(1));
			using var wasup = new Protocol(logger, true);

			Assert.Equal("MFG=Dalvanix MODEL=DataSnap VERSION=1.0.12 ID=A1B2C3", wasup.GetVersion());
			Assert.Equal(logger.Logs.Values, wasup.GetLogs(0, 10));
			string config = wasup.GetSystemConfig();
			Assert.StartsWith("CONFIG\r\nDATE=15/01/2013", config);
			Assert.EndsWith("LASTLOGID=1", config);

			Assert.NotEmpty(wasup.SetSystemConfig("CONFIG ECHO=OFF RETRY=ON\r"));
			Assert.StartsWith("DATE=", wasup.GetSystemConfig());
			Assert.Contains("ECHO=OFF RETRY=ON", wasup.GetSystemConfig());
		}

		[Fact]
		public void NoReplyInTimeGivesNullOrTimeout()
		{
			var logger = new DataSnapLogger { IgnoreRequests = int.MaxValue };
			using var wasup = new Protocol(logger, true) { DefaultCommTimeout = 50 };

			Assert.Null(wasup.GetVersion());
			Assert.Null(wasup.GetLogs(0, 100));
			Assert.Null(wasup.SDI12StartMeasurement("1XBW!", true, null));
			Assert.Null(wasup.SDI12GetDataBinary("1", 0, 9600));
			Assert.Null(wasup.SendSDI12Message(Encoding.ASCII.GetBytes("SDI12\r"), 50, false, false));
			Assert.Equal(-1, wasup.SDI12WaveAmp("1", 0));
			IOBuffer reply = wasup.SendMessage(new byte[] { 0, 1, (byte)WellKnownCommands.CloseConnection, 0, 0 });
			Assert.True(reply.MCB.Timeout);
			Assert.NotEqual(1, reply.ConnectionId);
			Assert.Empty(wasup.SendMessageList(new byte[] { 0, 1, (byte)WellKnownCommands.NetworkCommand, 2, 0, (byte)NetworkCommands.QueryNetwork, 0 }));
		}

		[Fact]
		public void BinaryOverheadIsRemovedFromMeasurementData()
		{
			var logger = new DataSnapLogger();
			var sensor = logger.AddSensor("2", 5150);
			using var wasup = new Protocol(logger, true);

			var measure = wasup.SDI12StartMeasurement("2XBW!", true, null);
			Assert.Equal(2, measure.NumValues);
			byte[] packet = wasup.SDI12GetDataBinary("2", 0, measure.BaudRate);
			byte[] payload = wasup.SDI12RemoveBinaryOverhead(packet);
			Assert.Equal(22, payload.Length);
			Assert.Equal(5150u, BitConverter.ToUInt32(payload, 0));
			Assert.Equal((short)Math.Round(sensor.Readings(logger.Clock)[1] * 100), BitConverter.ToInt16(payload, 14));
			Assert.Equal(packet.Skip(4).Take(payload.Length), payload);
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
			Assert.Throws<Exception>(() => wasup.ExecuteFirmwareUpgrade());
			Assert.Contains("VERSION=3.1.7", wasup.GetVersion());
		}
	}
}

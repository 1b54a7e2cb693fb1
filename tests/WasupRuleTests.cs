/*
 * Checks the packet rules of the protocol connection against a DataSnapLogger, each test opening
 * an IOConnection through WasupJobTests.Open. Stream reads retry after a lost request and throw
 * WASUPException once retries run out, and reads stop at end of file. Network device lists gather
 * packets while More is set, and AddSensor failures carry a reason in the exception message.
 * WrittenStream prepares a file of the bytes 0, 1, 2 and so on for the read tests.
 */
using Dalvanix.WASUP;
using DataSnapDevice;
using Xunit;

namespace SnapView.Tests
{
	/// <summary>
	/// The packet rules the 001 jobs rest on: retries after a timeout, end of file, the More flag
	/// and AddSensor's failure codes.
	/// </summary>
	public class WasupRuleTests
	{
		static DalvanixStream WrittenStream(DataSnapLogger logger, IOConnection conn, int length)
		{
			// File 3 is opened for writing and filled with bytes 0 to length-1, then rewound so
			// reads start at the first byte.
			var stream = conn.OpenStream(3, (byte)AccessModes.CreateWrite);
			stream.Write(Enumerable.Range(0, length).Select(i => (byte)i).ToArray(), 0, length, stream.MaxReadWriteSize);
			stream.Position = 0;
			return stream;
		}

		[Theory]
		[InlineData(1, true)]
		[InlineData(1000, false)]
		public void ReadRetriesAfterTimeoutThenGivesUp(int lostRequests, bool reads)
		{
			var logger = new DataSnapLogger();
			var conn = WasupJobTests.Open(logger, out var wasup);
			wasup.DefaultCommTimeout = 50;
			var stream = WrittenStream(logger, conn, 40);
			// One lost request is recovered by a retry, while a thousand lost requests outlast the
			// retries and throw.
			logger.IgnoreRequests = lostRequests;
			if (reads)
				Assert.Equal(Enumerable.Range(0, 10).Select(i => (byte)i), stream.Read(10, stream.MaxReadWriteSize));
			else
				Assert.Throws<WASUPException>(() => stream.Read(10, stream.MaxReadWriteSize));
		}

		[Fact]
		public void ReadStopsAtEndOfFile()
		{
			var logger = new DataSnapLogger();
			var stream = WrittenStream(logger, WasupJobTests.Open(logger, out _), 10);
			// Of 10 bytes, a read of 4 leaves 6; a read of 20 returns only those 6 and sets EOF; a
			// further read returns nothing.
			Assert.Equal(4, stream.Read(4, stream.MaxReadWriteSize).Length);
			Assert.False(stream.EOF);
			Assert.Equal(6, stream.Read(20, stream.MaxReadWriteSize).Length);
			Assert.True(stream.EOF);
			Assert.Empty(stream.Read(5, stream.MaxReadWriteSize));
			Assert.True(stream.EOF);
		}

		[Fact]
		public void NetworkListCollectsPacketsWhileMoreIsSet()
		{
			var logger = new DataSnapLogger();
			for (uint serial = 10; serial < 13; serial++)
				logger.NetworkDevices.Add(new KeyValuePair<uint, ulong>(serial, serial * 1000UL));
			var list = WasupJobTests.Open(logger, out _).ReadNetworkDevice(0);
			// Each packet carries one device with its serial at byte offset 7, and More is set on
			// every packet but the last.
			Assert.Equal(new uint[] { 10, 11, 12 }, list.Select(b => BitConverter.ToUInt32(b.buffer, 7)));
			Assert.Equal(new[] { true, true, false }, list.Select(b => b.MCB.More));
		}

		[Theory]
		[InlineData(0, null, 0u, 1, 1, "No new sensor detected")]
		[InlineData(1, "2", 5u, 1, 1, "Requested sensor port is in use")]
		[InlineData(4, "2", 5u, 1, 0xFF, "All ports are in use")]
		[InlineData(0, "2", 0u, 1, 1, "Failed to return sensor id")]
		[InlineData(1, "A", 5u, 1, 2, "Failed to set sensor address")]
		[InlineData(0, "2", 5u, 9, 1, "SDI sensor installed improperly")]
		public void AddSensorReportsWhyItFailed(int portsTaken, string newAddress, uint serial, byte type, byte port, string reason)
		{
			var logger = new DataSnapLogger();
			for (int i = 0; i < portsTaken; i++)
				logger.AddSensor(((char)('A' + i)).ToString(), 100u + (uint)i).Port = (byte)(i + 1);
			if (newAddress != null)
				logger.AddSensor(newAddress, serial);
			var conn = WasupJobTests.Open(logger, out _);
			var e = Assert.Throws<WASUPException>(() => conn.AddSensor(type, port));
			// The reason after the fixed prefix differs with each set-up of ports, address,
			// serial, type and port.
			Assert.Equal("AddSensor Failed. Reason: " + reason, e.Message);
		}
	}
}

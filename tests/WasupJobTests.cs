/*
 * Runs the device library's jobs (connection handling, file spaces, firmware images, sensor
 * packets, clock, network, SDI-12 binary data and serial connect strings) against an in-memory
 * DataSnapLogger instead of real hardware. Each test builds its own logger, seeds it with sensors,
 * devices or a name, opens a connection through Open and then checks both the library's replies
 * and the logger's resulting state. The tests share no state and can run in any order.
 */
using System.IO.Ports;
using System.Text;
using Dalvanix.WASUP;
using DataSnapDevice;
using Xunit;

namespace SnapView.Tests
{
	/// <summary>
	/// The 001 library jobs (1 to 8) against the logger stand-in.
	/// </summary>
	public class WasupJobTests
	{
		/// <summary>
		/// Creates a Protocol over the logger and opens one connection on it; the Protocol is
		/// returned through the out parameter so tests can check its timeout, buffer size and
		/// connection list.
		/// </summary>
		internal static IOConnection Open(DataSnapLogger logger, out Protocol wasup)
		{
			wasup = new Protocol(logger, true);
			return IOConnection.OpenConnection(wasup, string.Empty, 0);
		}

		/// <summary>
		/// A format 3 firmware file: header (format, product code, length, build, minor, major)
		/// and a body.
		/// </summary>
		internal static byte[] FirmwareImage(ushort productCode, byte major, byte minor, ushort build, int bodyLength)
		{
			// Header takes the first 64 bytes, so a 3000-byte body gives a 3064-byte image, and
			// 3064 is what gets written at offset 16.
			byte[] image = new byte[64 + bodyLength];
			BitConverter.GetBytes((ushort)3).CopyTo(image, 0);
			BitConverter.GetBytes(productCode).CopyTo(image, 2);
			BitConverter.GetBytes((uint)image.Length).CopyTo(image, 16);
			BitConverter.GetBytes(build).CopyTo(image, 30);
			image[32] = minor;
			image[33] = major;
			// The body is patterned rather than left zero, so a checksum over it depends on every
			// byte; byte 64, for example, holds (byte)448 = 192.
			for (int i = 64; i < image.Length; i++)
				image[i] = (byte)(i * 7);
			return image;
		}

		[Fact]
		public void Job1_OpenQueryCloseConnectionAndReadRevision()
		{
			var logger = new DataSnapLogger { Name = "North field", RecommendedTimeout = 1500 };
			var conn = Open(logger, out var wasup);
			Assert.Equal(1500, wasup.DefaultCommTimeout);
			Assert.Equal(logger.MaxBufferSize, wasup.ReceiveBufferSize);
			Assert.Same(conn, Assert.Single(wasup.Connections));

			var query = IOConnection.QueryConnection(wasup, conn.ConnectionId, 0);
			Assert.Equal(conn.ConnectionId, query.ConnectionId);
			Assert.Equal(1, query.AccessLevel);

			var revision = conn.QueryDeviceRevision();
			Assert.Equal("North field", revision.SiteName);
			Assert.Equal(logger.SerialId, revision.SerialId);
			Assert.Equal(logger.FwMajor, revision.FWMajor);

			// Once closed, the connection leaves the protocol's list and its id can no longer be
			// queried.
			Assert.True(conn.Close());
			Assert.Empty(wasup.Connections);
			Assert.Throws<WASUPException>(() => IOConnection.QueryConnection(wasup, conn.ConnectionId, 0));
		}

		[Fact]
		public void Job2_FileSpaceStream()
		{
			var logger = new DataSnapLogger();
			var conn = Open(logger, out _);
			// Values wrap past 255, so byte 100 is (byte)300 = 44; the read-back check then
			// compares real, varied data.
			byte[] data = Enumerable.Range(0, 600).Select(i => (byte)(i * 3)).ToArray();
			using (var stream = conn.OpenStream(3, (byte)AccessModes.CreateWrite))
			{
				Assert.True(stream.CanWrite && stream.Erased);
				Assert.Equal(600, stream.Write(data, 0, data.Length, stream.MaxReadWriteSize));
				// Reading 300 bytes from position 100 leaves the position at 400, which the file
				// status below must report.
				stream.Position = 100;
				Assert.Equal(data.Skip(100).Take(300), stream.Read(300, stream.MaxReadWriteSize));

				var status = stream.QueryFileStatus();
				Assert.Equal(600u, status.UsedFileSpace);
				Assert.Equal(400u, status.CurrentPosition);
				Assert.Equal("Data", status.SpaceName);
			}
			// Disposing the stream closes space 3 on the logger, and the written bytes stay in it.
			Assert.False(logger.Spaces[3].IsOpen);
			Assert.Equal(data, logger.Spaces[3].Contents);
		}

		[Fact]
		public void Job3_FirmwareLoadCommitAndFileFormats()
		{
			var logger = new DataSnapLogger();
			var conn = Open(logger, out _);
			byte[] image = FirmwareImage(DataSnapLogger.ProductCode, 2, 3, 45, 3000);
			var bin = new SimpleBIN(image);
			var waff = new WAFF(image);
			Assert.False(waff.IsWarning);

			Assert.True(conn.LoadBinaryFirmware(bin, 1));
			// Commit uses the checksum from the loaded binary, and after it the revision reports
			// the image's major and minor.
			Assert.True(conn.CommitBinaryFirmware(bin.CRC, (byte)waff.ProductCode, waff.Build));
			var revision = conn.QueryDeviceRevision();
			Assert.Equal((2, 3), (revision.FWMajor, revision.FWMinor));

			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(file, image);
				// Passing a version one above the image's makes the image compare as older (-1)
				// and sets the older-image warning.
				var older = new WAFF(file, waff.WAFFVersion + 1);
				Assert.Equal(-1, older.Comparison);
				Assert.Equal("This firmware image is older than firmware currently installed", older.Warning);
				Assert.Equal("DataSnap", older.Target);

				File.WriteAllText(file, ":0400100001020304E2\n:00000001FF\n");
				// The record places four bytes at address 0x10, so 0x0F and 0x14 still hold the
				// 0xFF fill.
				var hex = new IntelHEX(file, true, 256, 0xFF);
				Assert.Equal(new byte[] { 0xFF, 1, 2, 3, 4, 0xFF }, hex.m_buffer.Skip(0x0F).Take(6));
				Assert.Equal(0x10, hex.StartAddress);

				// A second record starting right after the first merges into one six-byte record.
				File.WriteAllText(file, ":0400100001020304E2\n:020014000506DF\n:00000001FF\n");
				Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, Assert.Single(new IntelHEX(file, true, 256, 0xFF).MergeRecords(64)).Data);
				// A file with a type 02 record makes the constructor throw.
				File.WriteAllText(file, ":020000021000EC\n:0400100001020304E2\n:00000001FF\n");
				Assert.Throws<Exception>(() => new IntelHEX(file, true, 256, 0xFF));
			}
			finally
			{
				File.Delete(file);
			}

			byte[] shex = new byte[14].Concat(new byte[] { 1, 1, 0, 0, 0x08, 0, 0x01, 0, 0, 0, 0, 3, 9, 8, 7 }).ToArray();
			Assert.Equal(new byte[] { 9, 8, 7, 0xFF }, new SimpleHex(shex).m_buffer.Skip(0x100).Take(4));
		}

		[Fact]
		public void Job4_SensorPackets()
		{
			var logger = new DataSnapLogger();
			var first = logger.AddSensor("1", 1001);
			var second = logger.AddSensor("2", 1002);
			var conn = Open(logger, out _);

			// An explicit port is kept as given; without one, the next sensor takes port 1, which
			// the port tuple below confirms.
			Assert.Equal(3, conn.AddSensor(DataSnapLogger.SdiSensorType, 3));
			Assert.Equal(1, conn.AddSensor(DataSnapLogger.SdiSensorType));
			Assert.Equal((3, 1), (first.Port, second.Port));

			// The raw measurement holds the first two readings at the logger's clock as 4-byte
			// floats at offsets 0 and 4, and reading the sensor raw afterwards returns the same
			// bytes.
			byte[] raw = conn.MeasureSensor(DataSnapLogger.SdiSensorType, 3);
			Assert.Equal((float)first.Readings(logger.Clock)[0], BitConverter.ToSingle(raw, 0));
			Assert.Equal((float)first.Readings(logger.Clock)[1], BitConverter.ToSingle(raw, 4));
			Assert.Equal(raw, conn.ReadSensorRaw(3));

			conn.DeleteSensor(DataSnapLogger.SdiSensorType, 3);
			// Deleting a sensor resets its port to 0.
			Assert.Equal(0, first.Port);
		}

		[Fact]
		public void Job5_ClockPcLogAndRawSdi()
		{
			var logger = new DataSnapLogger();
			var sensor = logger.AddSensor("1", 1001);
			var conn = Open(logger, out _);

			Assert.Equal(logger.Clock, conn.GetDeviceTime());
			var time = new DateTime(2014, 3, 2, 8, 30, 15);
			// Setting the time returns the value that was set and moves the logger's own clock to
			// it.
			Assert.Equal(time, conn.SetDeviceTime(time));
			Assert.Equal(time, logger.Clock);

			// The PC log text arrives as ASCII bytes and is stored on the logger as one string
			// entry.
			Assert.Equal((byte)TestLoggerAction.LoggedThis, conn.GeneratePCLog(Encoding.ASCII.GetBytes("field visit")));
			Assert.Equal("field visit", Assert.Single(logger.PcLog));

			Assert.Equal(sensor.Identity, conn.SDICommand("1I!"));
		}

		[Fact]
		public void Job6_Network()
		{
			var logger = new DataSnapLogger { Name = "Hill" };
			logger.NetworkDevices.Add(new KeyValuePair<uint, ulong>(77, 0x0011223344556677));
			logger.NetworkDevices.Add(new KeyValuePair<uint, ulong>(78, 0x8899AABBCCDDEEFF));
			logger.AddSensor("1", 1001).Id = 1001;
			logger.Run(TimeSpan.FromHours(2));
			var conn = Open(logger, out _);

			Assert.True(conn.SetDataLinkNetworkId(0x1234));
			var request = conn.RequestNetwork(0);
			// The network request reply holds the id just set at offset 7 and the count of the two
			// seeded devices at offset 11.
			Assert.Equal(0x1234u, BitConverter.ToUInt32(request.buffer, 7));
			Assert.Equal(2, request.buffer[11]);
			Assert.Equal(2, conn.ReadNetworkDevice(0).Count);
			// A single-device read returns that device's 64-bit address at offset 11.
			Assert.Equal(0x8899AABBCCDDEEFFul, BitConverter.ToUInt64(conn.ReadNetworkDeviceSingle(78).buffer, 11));

			Assert.True(conn.SetPassThruAddress(0x8899AABBCCDDEEFF));
			Assert.Equal(0x8899AABBCCDDEEFFul, logger.PassThru);
			Assert.True(conn.ClearPassThruAddress());
			Assert.Equal(0ul, logger.PassThru);

			var sync = conn.QuerySyncStatus(5);
			// The sync status reply echoes the requested value at offset 6.
			Assert.Equal(5, BitConverter.ToUInt16(sync.buffer, 6));
			Assert.Equal((1u, 2u), (BitConverter.ToUInt32(sync.buffer, 8), BitConverter.ToUInt32(sync.buffer, 12)));

			Assert.True(conn.ResetDeviceConfiguration());
			// A configuration reset clears both the logger name and the network id.
			Assert.Equal((string.Empty, 0u), (logger.Name, logger.NetworkId));
		}

		[Fact]
		public void Job7_Sdi12MeasurementReplyAndBinaryPackets()
		{
			var logger = new DataSnapLogger();
			var sensor = logger.AddSensor("3", 4242);
			var conn = Open(logger, out var wasup);

			var measure = new SDI12MeasureCmdResponse(conn.SDICommand("3XBW!"));
			Assert.True(measure.Successful && measure.isXtended);
			// The extended command's reply gives a measure time of 1, two values and the baud rate
			// used for the binary reads that follow.
			Assert.Equal((1, 2, 9600), (measure.MeasureTime, measure.NumValues, measure.BaudRate));

			var reading = new BinaryDataResponsePacket(wasup.SDI12GetDataBinary("3", 0, measure.BaudRate));
			Assert.True(reading.Validate());
			Assert.Equal(("3", 22), (reading.Address, reading.PayloadLength));
			// Data offset 4 holds the sensor id; offset 16 holds the first reading times 100,
			// rounded to a UInt16, so 21.5 would arrive as 2150.
			Assert.Equal(4242u, BitConverter.ToUInt32(reading.Data.Skip(4).Take(4).ToArray(), 0));
			Assert.Equal((ushort)Math.Round(sensor.Readings(logger.Clock)[0] * 100), BitConverter.ToUInt16(reading.Data.ToArray(), 4 + 12));

			var waveform = new BinaryDataResponsePacket(wasup.SDI12GetDataBinary("3", 1, measure.BaudRate));
			Assert.True(waveform.Validate());
			Assert.Equal(BinaryDataResponsePacket.DataType_UInt8, waveform.DataType);
			// With one byte per item, the item count equals the payload length.
			Assert.Equal(waveform.PayloadLength, waveform.NumItems);

			var response = new BinaryDataResponse();
			response.Add(waveform);
			response.Add(new BinaryDataResponsePacket());
			// Clear empties the response even after an empty packet was added, leaving zero total
			// values.
			response.Clear();
			Assert.Equal(0, response.TotalValues);
		}

		[Fact]
		public void Job8_SerialPortConnectString()
		{
			// The connect string is name, baud rate, parity letter, data bits and stop bits; E
			// maps to Even and 1.5 to OnePointFive, and GetConnectString must rebuild it exactly.
			var port = new DalvanixSerialPort("COM7,9600,E,7,1.5");
			Assert.Equal(("COM7", 9600, Parity.Even, 7, StopBits.OnePointFive), (port.PortName, port.BaudRate, port.Parity, port.DataBits, port.StopBits));
			Assert.Equal("COM7,9600,E,7,1.5", port.GetConnectString());
			// Built from a port name alone, the string reports 115200 baud, even parity, 8 data
			// bits and 1 stop bit.
			Assert.Equal("COM7,115200,E,8,1", new DalvanixSerialPort("COM7", true).GetConnectString());
		}
	}
}

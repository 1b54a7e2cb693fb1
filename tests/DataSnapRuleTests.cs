/*
 * Checks the rules the job tests depend on, one at a time. These cover how SensorLog parses a raw
 * log line, error code texts, how sensor addresses are reassigned when sensors are added, dates
 * under a day-first culture, waveform points with no header, incomplete sensor rows, echoed
 * settings replies and syncing the same logs twice. It shares the "DataSnap" collection and its
 * temporary working folder with the job tests, and uses their Configured, Open, SyncLogs,
 * Descriptions and Text through a static using.
 */
using System.Globalization;
using Dalvanix.WASUP;
using DataSnap;
using DataSnap.ViewModel;
using DataSnap.ViewModel.Objects;
using DataSnapDevice;
using Xunit;
using static SnapView.Tests.DataSnapJobTests;

namespace SnapView.Tests
{
	/// <summary>
	/// The rules the 002 jobs rest on: log line parsing, error codes, sensor addresses, the
	/// CONFIG defaults and syncing the same logs again.
	/// </summary>
	[Collection("DataSnap")]
	public class DataSnapRuleTests
	{
		/// <summary>
		/// Every hand-built line starts with a day-first date and a time, each followed by a comma.
		/// </summary>
		const string Stamp = "15/01/2013,14:00:00,";

		[Fact]
		public void EachLogLineTypeIsParsed()
		{
			// After the stamp come the type, sensor id, address and readings, with the LogId last;
			// type 1 is a reading, and empty reading fields become null.
			var data = new SensorLog(Stamp + "1,123456,1,23.5,21.1,,,,251");
			Assert.True(data.IsDataLog);
			Assert.Equal((123456u, "1", 23.5f, 21.1f, (float?)null, 251u), (data.SensorId, data.Address, data.Data1, data.Data2, data.Data3, data.LogId));

			// Type 3 is a status line, and its five numbers fill read time, voltage, sleep
			// current, temperature and average current in that order.
			var status = new SensorLog(Stamp + "3,0,0,1.5,6.4,0.0002,25,0.012,252");
			Assert.True(status.IsStatusLog);
			Assert.Equal((1.5f, 6.4f, 0.0002f, 25f, 0.012f), (status.ReadTime, status.Voltage, status.SleepCurrent, status.Temperature, status.AvgCurrent));

			// Type 0 is an error; this line ends in a LogId and its ErrorDescription is null,
			// while the theory below uses an empty LogId and gets text.
			var error = new SensorLog(Stamp + "0,123456,1,1.3,7,8,,,253");
			Assert.Equal((1.3f, 7f, 8f, 253u, (string)null), (error.ErrorCode, error.ErrorData1, error.ErrorData2, error.LogId, error.ErrorDescription));

			// Type 3000 is a waveform header: Data3 holds the point count of 20, and the next two
			// numbers go to Data4 and Data5.
			var header = new SensorLog(Stamp + "3000,123456,1,0,,20,1200.5,4600.2,254");
			Assert.True(header.IsWaveFormHeader);
			Assert.Equal((0f, 20f, 1200.5f, 4600.2f, 254u), (header.Data1, header.Data3, header.Data4, header.Data5, header.LogId));

			// the second point is too short and is skipped
			var points = new SensorLog(Stamp + "3001,123456,1," + string.Join(",", "000A0100", "0014", "", "", "", "", "", "", "", "", "255"));
			// Only the eight-digit field yields a point; the empty fields before the LogId yield
			// none.
			Assert.True(points.IsWaveFormData);
			var point = Assert.Single(points.WaveFormCoordinates);
			Assert.Equal((50, 256 * 1.4648436f, 255u), (point.Time, point.Voltage, points.LogId));

			// A line that cannot be parsed becomes an error log with code 0.3, LogId 0 and the
			// time 1 January 2000, rather than throwing.
			var bad = new SensorLog("not a log");
			Assert.Equal((true, 0.3f, 0u, new DateTime(2000, 1, 1), Text("ErrLogBadData")), (bad.IsErrorLog, bad.ErrorCode, bad.LogId, bad.LogDateTime, bad.ErrorDescription));
		}

		[Theory]
		[InlineData("0.1", "ErrLogRTCFail")]
		[InlineData("0.2", "ErrLogShortCircuit")]
		[InlineData("0.3", "ErrLogBadData")]
		[InlineData("1", "ErrLogNoResponse")]
		[InlineData("1.1", "ErrLogParityError")]
		[InlineData("1.2", "ErrLogBadSensorIdx")]
		[InlineData("1.3", "ErrLogBadResponse")]
		[InlineData("1.4", "ErrLogNoData")]
		[InlineData("2", "ErrLogTimeChanging")]
		[InlineData("2.1", "ErrLogTimeChanged")]
		[InlineData("2.2", "ErrLogPowerRestored")]
		[InlineData("7", "ErrLogUnknownError")]
		[InlineData("", "ErrLogUnknownError")]
		public void ErrorCodeOfALogWithoutIdGivesItsText(string code, string key)
		{
			// The LogId field is empty here; codes outside the table, and an empty code, map to
			// the unknown error text.
			Assert.Equal(Text(key), new SensorLog(Stamp + "0,7,1," + code + ",,,,,").ErrorDescription);
		}

		[Fact]
		public void AddingAllDalvanixSensors_MovesAddressZeroAndSharedAddresses_AfterBusy()
		{
			var logger = new DataSnapLogger { SerialId = 0x9101 };
			var kept = Configured(logger, "1", 6001, "Kept");
			var atZero = logger.AddSensor("0", 6002);
			var twinA = logger.AddSensor("3", 6003);
			var twinB = logger.AddSensor("3", 6004);
			var vm = Open(logger, out var wasup);
			logger.SetBusy(150);
			vm.AddDalvanixSensors(wasup, Descriptions);

			var all = new[] { kept, atZero, twinA, twinB };
			// Address 0 and the second of the shared pair are moved to free addresses: the kept
			// sensor stays at 1, one twin keeps 3, the other becomes 2 and the former address-0
			// sensor becomes 4.
			Assert.Equal(new[] { "1", "4", "3", "2" }, all.Select(s => s.Address));
			// Every sensor added this way gets its serial as its Id.
			Assert.Equal(all.Select(s => s.Serial), all.Select(s => s.Id));
			Assert.Equal(new[] { "1", "2", "3", "4" }, vm.Sensors.Select(s => s.Address).OrderBy(a => a));
			Assert.Equal("Moisture [%]", atZero.Descriptions[0]);
		}

		[Fact]
		public void AddingOneSensor_FailsWithoutASingleSensor_OrWhenFull()
		{
			var logger = new DataSnapLogger { SerialId = 0x9102 };
			logger.AddSensor("1", 7001);
			logger.AddSensor("2", 7002);
			var vm = Open(logger, out var wasup);
			// Two sensors on the bus make AddSingleSensor refuse, since it needs exactly one.
			Assert.Equal(Text("NoOrTooManySensors"), Assert.Throws<Exception>(() => vm.AddSingleSensor(wasup, Descriptions)).Message);

			for (int i = 0; i < DataSnapViewModel.MAX_SDI12_SENSORS; i++)
				vm.Sensors.Add(new SensorCfg());
			// With the list filled to MAX_SDI12_SENSORS, the full check fails first, and its
			// message is formatted with the count 10.
			Assert.Equal(String.Format(Text("MaxSensorCountReached"), 10), Assert.Throws<Exception>(() => vm.AddSingleSensor(wasup, Descriptions)).Message);
		}

		[Fact]
		public void AddingOneSensor_AtAnAddressInUse_MovesItToAFreeOne()
		{
			var logger = new DataSnapLogger { SerialId = 0x9106 };
			// The configured sensor at 5 is absent but still listed, so address 5 counts as taken
			// when the new sensor at 5 is added.
			Configured(logger, "5", 600111, "Unplugged").Present = false;
			var added = logger.AddSensor("5", 512999);
			var vm = Open(logger, out var wasup);
			vm.AddSingleSensor(wasup, Descriptions);

			Assert.NotEqual("5", added.Address);
			// The new sensor is listed after the existing one, at whatever free address it was
			// moved to.
			Assert.Equal(new[] { "5", added.Address }, vm.Sensors.Select(s => s.Address));
		}

		[Fact]
		public void UnderADayFirstCultureWithDots_TheLoggersDatesAreReadAndWrittenInItsOwnForms()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE writes dates day first with dots, so any date read or written through the
			// current culture would differ from the logger's own form.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				var logger = new DataSnapLogger { SerialId = 0x9107 };
				var probe = Configured(logger, "1", 9001, "Probe");
				logger.Run(TimeSpan.FromHours(1));
				var vm = Open(logger, out var wasup);
				SyncLogs(vm, wasup, 100);

				Assert.Equal(logger.Clock, vm.Status.dtStatus);
				Assert.Equal(logger.Clock, Assert.Single(vm.GetSensorLogs("S", vm.SystemId, probe.Id, "Probe")).LogDateTime);
				SystemCfg.SetSystemTime(wasup);
				// SetSystemTime without a date and time sets the logger to the computer's clock;
				// five seconds allow for the time the test takes.
				Assert.Equal(DateTime.Now, logger.Clock, TimeSpan.FromSeconds(5));
			}
			finally
			{
				// Restoring the culture in finally keeps later tests in the process from running
				// under de-DE.
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void WavePointsWhoseHeaderIsNoLongerOnTheLogger_AreSkipped()
		{
			var logger = new DataSnapLogger { SerialId = 0x9108 };
			var wet = Configured(logger, "1", 9002, "Wet");
			wet.LogsWaveform = true;
			logger.Run(TimeSpan.FromHours(2));
			logger.Logs.Remove(1);	// the logger's memory has wrapped over the first reading and header
			logger.Logs.Remove(2);
			var vm = Open(logger, out var wasup);
			SyncLogs(vm, wasup, 100);

			// Only the second hour's header is left, with its 20 points; the points whose header
			// was removed are not stored under Waveid 0 either.
			var header = Assert.Single(vm.GetWaveformHeaderLogs(wet.Id));
			Assert.Equal(20, vm.GetWaveformDataLogs(header.Waveid).Count);
			Assert.Empty(vm.GetWaveformDataLogs(0));
		}

		[Fact]
		public void ASensorRowWithoutIdentityFields_Loads()
		{
			var logger = new DataSnapLogger { SerialId = 0x9109 };
			var vm = Open(logger, out _);
			// A row added straight through the database context, with only Id, address and name
			// set.
			vm.Context.Add(new SensorcfgDB { Id = 9003, Addr = "2", Name = "Old" });
			vm.Context.SaveChanges();

			var sensor = Assert.Single(new DataSnapViewModel(vm.SystemId).Sensors);
			// The unset SDIVersion loads as an empty string instead of failing the load.
			Assert.Equal(("Old", "2", ""), (sensor.Name, sensor.Address, sensor.SDIVersion));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ConfigReplyEchoingTheCommand_SetsEchoOffAndRetryOn(bool echo)
		{
			var logger = new DataSnapLogger { SerialId = echo ? 0x9103u : 0x9104u, Echo = echo, Name = "Field 7" };
			var wasup = new Protocol(logger, true);
			// Built from the SystemId alone, and only the settings are read, without Open.
			var vm = new DataSnapViewModel(logger.SerialId.ToString("X"));
			vm.SysCfg.GetFromController(wasup);

			// Reading the settings turns echo off on the logger in both cases, and turns retry on
			// only when the reply echoed the command.
			Assert.Equal((false, echo), (logger.Echo, logger.Retry));
			Assert.Equal(("Field 7", echo), (vm.SysCfg.Name, vm.SysCfg.Retry));
			// OriginalMessage holds the reply without the echoed command, so it starts with
			// "DATE=".
			Assert.StartsWith("DATE=", vm.SysCfg.OriginalMessage);
		}

		[Fact]
		public void SyncingTheSameLogsAgain_AddsNoRows()
		{
			var logger = new DataSnapLogger { SerialId = 0x9105, StatusLog = true };
			var wet = Configured(logger, "1", 8001, "Wet");
			wet.LogsWaveform = true;
			Configured(logger, "2", 8002, "Gone").Present = false;
			logger.Run(TimeSpan.FromHours(2));
			var vm = Open(logger, out var wasup);
			// The same logs from LogId 0 are saved twice straight through SensorLogList, without
			// the stored-last-id start that SyncLogs uses.
			for (int i = 0; i < 2; i++)
				new SensorLogList(vm.SystemId, wasup.GetLogs(0, 100)).Save();

			// Two hours give two rows of each kind, so the second save added nothing.
			Assert.Equal(2, vm.GetSensorLogs("S", vm.SystemId, wet.Id, "Wet").Count);
			Assert.Equal(2, vm.GetErrorLogs("S", vm.SystemId).Count);
			Assert.Equal(2, vm.GetStatusLogs("S", vm.SystemId).Count);
			var headers = vm.GetWaveformHeaderLogs(wet.Id);
			Assert.Equal(2, headers.Count);
			Assert.All(headers, h => Assert.Equal(20, vm.GetWaveformDataLogs(h.Waveid).Count));
			Assert.Empty(vm.GetWaveformDataLogs(0));
		}
	}
}

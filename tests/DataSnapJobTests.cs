/*
 * Runs the DataSnap view models end to end against a DataSnapLogger reached through a Protocol
 * object. Each test builds a logger, runs it to produce logs, opens it with Open, and then checks
 * both the logger's own state and what was saved to the database. Open and SyncLogs make the
 * application's calls in its order: version, view model, status, settings and sensors, then logs
 * page by page. Every class in the "DataSnap" collection shares one DataFolder, so the database
 * files these tests write land in one temporary working directory.
 */
using System.Resources;
using Dalvanix.WASUP;
using DataSnap.ViewModel;
using DataSnap.ViewModel.Objects;
using DataSnapDevice;
using Xunit;

namespace SnapView.Tests
{
	/// <summary>
	/// Every class marked [Collection("DataSnap")] shares one DataFolder, created before the first
	/// of them runs and disposed after the last; xUnit does not run a collection's tests in
	/// parallel, which matters because the working directory is process-wide.
	/// </summary>
	[CollectionDefinition("DataSnap")]
	public class DataSnapCollection : ICollectionFixture<DataFolder> { }

	/// <summary>
	/// Without a debugger, DataSnap.Utils puts the databases under the working directory
	/// (a folder named "\" on Linux); the tests run it in a temporary folder.
	/// </summary>
	public class DataFolder : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body changes the directory, so this holds
		/// the directory to restore in Dispose.
		/// </summary>
		readonly string m_old = Environment.CurrentDirectory;
		/// <summary>
		/// CreateTempSubdirectory makes a new, uniquely named folder under the system temp path,
		/// with a name that starts with the given prefix.
		/// </summary>
		readonly string m_dir = Directory.CreateTempSubdirectory("datasnap").FullName;

		public DataFolder() { Environment.CurrentDirectory = m_dir; }

		public void Dispose()
		{
			Environment.CurrentDirectory = m_old;
			// The recursive delete removes the database files the tests left behind; restoring the
			// old directory first keeps the process's current directory out of the folder being
			// deleted.
			Directory.Delete(m_dir, true);
		}
	}

	/// <summary>
	/// The 002 jobs (9 to 15): the view models on the logger stand-in and a database file, called
	/// as SnapView calls them.
	/// </summary>
	[Collection("DataSnap")]
	public class DataSnapJobTests
	{
		/// <summary>
		/// Loads the view models' own resource strings from the assembly that holds SensorLog, so
		/// expected messages match what the code under test produces under the current UI culture.
		/// </summary>
		static readonly ResourceManager Strings = new ResourceManager("DataSnap.Resources.Resources", typeof(SensorLog).Assembly);
		/// <summary>
		/// The first string names the sensor model and the other five are the reading labels; Job12
		/// shows an added sensor named from the first string plus its serial, with the first label
		/// as Reading 1's description.
		/// </summary>
		internal static readonly List<ReadingDescription> Descriptions = new List<ReadingDescription> { new ReadingDescription("Dalvanix TDR315", "Moisture [%]", "Temperature [C]", "Permittivity []", "BEC [uS/cm]", "PWEC [uS/cm]") };

		internal static string Text(string key) { return Strings.GetString(key); }

		/// <summary>
		/// Gives the logger's sensor what a configured sensor holds: Id equal to the serial, a
		/// name, and five reading descriptions of which only the first two are filled.
		/// </summary>
		internal static SdiSensor Configured(DataSnapLogger logger, string address, uint serial, string name)
		{
			SdiSensor s = logger.AddSensor(address, serial);
			s.Id = serial;
			s.Name = name;
			s.Descriptions = new[] { "Moisture [%]", "Temperature [C]", "", "", "" };
			return s;
		}

		/// <summary>
		/// Connects as MainViewModel's sync does: version, view model, status, settings and sensors
		/// saved to the logger's database.
		/// </summary>
		internal static DataSnapViewModel Open(DataSnapLogger logger, out Protocol wasup)
		{
			wasup = new Protocol(logger, true);
			// The version's HexId becomes the view model's SystemId, which later new
			// DataSnapViewModel(SystemId) calls use to read the saved data back; SerialId 0x9001
			// gives "9001" in Job9.
			VersionCommand version = new VersionCommand(wasup.GetVersion());
			DataSnapViewModel vm = new DataSnapViewModel(version.HexId, logger, "COM3", version);
			vm.Status = new StatusCommand(wasup.GetStatus());
			// Settings and sensors are each read from the logger and then saved; without the
			// SaveToDB calls, a second view model on the same SystemId would find nothing, and
			// Job9 relies on it finding them.
			vm.SysCfg.GetFromController(wasup);
			vm.SysCfg.SaveToDB();
			vm.Sensors.GetFromController(wasup);
			vm.Sensors.SaveToDB();
			return vm;
		}

		/// <summary>
		/// MainViewModel's log sync, with the page size given.
		/// </summary>
		internal static void SyncLogs(DataSnapViewModel vm, Protocol wasup, int page)
		{
			// Starts from the highest LogId already stored, and fetches nothing unless the
			// logger's status reports a LogId above it.
			ulong last = vm.GetLastLogId();
			string[] lines;
			if (vm.Status.LastLogId > last)
				while ((lines = wasup.GetLogs(last, page)) != null)
				{
					SensorLogList list = new SensorLogList(vm.SystemId, lines);
					list.Save();
					last = list.Max(o => o.LogId);
				}
		}

		[Fact]
		public void Job9_OpenLogger_SavesVersionStatusSettingsAndSensors()
		{
			// Interval 15 over a 30 minute run gives two logs, hence LastLogId 2 below.
			var logger = new DataSnapLogger { SerialId = 0x9001, Name = "Field 7", Interval = 15 };
			var probe = Configured(logger, "1", 123456, "Probe A");
			logger.Run(TimeSpan.FromMinutes(30));
			var vm = Open(logger, out _);

			Assert.Equal("9001", vm.SystemId);
			Assert.True(vm.Version.IsDataSnap);
			Assert.Equal(2UL, vm.Status.LastLogId);
			Assert.Equal("12 mA", vm.Status.SDI12OutputStatus);

			// A view model built from the SystemId alone sees what Open saved, not the objects
			// Open filled in.
			var saved = new DataSnapViewModel(vm.SystemId);
			// After a save and reload, the settings carry no clock time: SysCfgDateTime is null.
			Assert.Equal(("Field 7", 15u, (DateTime?)null), (saved.SysCfg.Name, saved.SysCfg.Interval, saved.SysCfg.SysCfgDateTime));
			var sensor = Assert.Single(saved.Sensors);
			// SDIVersion "14" and the serial as text come from the logger's sensor, not from
			// anything Configured set.
			Assert.Equal((probe.Id, "Probe A", "1", "123456", "14", "Moisture [%]"),
				(sensor.Id, sensor.Name, sensor.Address, sensor.SerialNumber, sensor.SDIVersion, sensor.Reading1Description));
		}

		[Fact]
		public void Job10_SyncLogsPageByPage_AndQueryThemBack()
		{
			// StatusLog makes the logger add a status log each hour, which the status checks below
			// count.
			var logger = new DataSnapLogger { SerialId = 0x9002, StatusLog = true };
			var wet = Configured(logger, "1", 1001, "Wet");
			wet.LogsWaveform = true;
			var gone = Configured(logger, "2", 1002, "Gone");
			// An absent sensor logs an error each hour instead of a reading.
			gone.Present = false;
			// every hour: a reading, a waveform header and two lines of points, an error, a status
			logger.Run(TimeSpan.FromHours(3));
			var vm = Open(logger, out var wasup);
			// A page of 4 is smaller than the 18 logs, so the sync loop has to run several times
			// to reach the last LogId.
			SyncLogs(vm, wasup, 4);

			DateTime first = new DateTime(2013, 1, 15, 13, 0, 0);
			var readings = vm.GetSensorLogs("Snap", vm.SystemId, wet.Id, "Wet");
			Assert.Equal(new[] { first, first.AddHours(1), first.AddHours(2) }, readings.Select(r => r.LogDateTime));
			// Compared to three decimal places because the stored value is a float while Readings
			// gives doubles.
			Assert.Equal(wet.Readings(first)[1], readings[0].Data2.Value, 3);
			// The range includes both ends: from 14:00 to 15:00 gives the two readings at those
			// times.
			Assert.Equal(2, vm.GetSensorLogs("Snap", vm.SystemId, wet.Id, "Wet", first.AddHours(1), first.AddHours(2)).Count);
			Assert.Equal(first, vm.GetFirstLogTime(wet.Id));
			Assert.Equal(first.AddHours(2), vm.GetLastLogTime(wet.Id));
			// A sensor with only error logs has no readings, so its last log time is null.
			Assert.Null(vm.GetLastLogTime(gone.Id));

			var errors = vm.GetErrorLogs("Snap", vm.SystemId);
			Assert.Equal(3, errors.Count);
			Assert.All(errors, e => Assert.Equal((gone.Id, Text("ErrLogNoResponse")), (e.SensorId, e.ErrorDescription)));
			var status = vm.GetStatusLogs("Snap", vm.SystemId);
			Assert.Equal(3, status.Count);
			Assert.Equal((float)logger.BatteryVoltage, status[2].Voltage);

			var headers = vm.GetWaveformHeaderLogs(wet.Id);
			Assert.Equal(3, headers.Count);
			// Each header promises 20 points; they arrive over two lines of points and are stored
			// as one list under the header's Waveid.
			Assert.Equal(20, headers[1].Numpoints);
			var points = vm.GetWaveformDataLogs(headers[1].Waveid);
			// Point times step by 100 from 0, so the twentieth point is at 1900, the time passed
			// to Amplitude below.
			Assert.Equal(Enumerable.Range(0, 20).Select(i => i * 100), points.Select(p => p.Wavetime));
			Assert.Equal(wet.Amplitude(headers[1].Time, 1900) * 1.4648436f, points[19].Wavevoltage);
			// After the sync, the stored highest LogId equals the logger's, so a further SyncLogs
			// would fetch nothing.
			Assert.Equal(logger.LastLogId, vm.GetLastLogId());
		}

		[Fact]
		public void Job11_ChangeAndSaveSettings_AndSetTheClock()
		{
			var logger = new DataSnapLogger { SerialId = 0x9003, Name = "Field 7" };
			var vm = Open(logger, out var wasup);
			vm.SysCfg.Name = "North field";
			vm.SysCfg.Interval = 30;
			vm.SysCfg.IdlePower = true;
			// Changing these marks the settings modified; SaveToController writes them to the
			// logger, clears the flag and, as the reload shows, saves them to the database.
			Assert.True(vm.SysCfg.IsModified);
			vm.SysCfg.SaveToController(wasup);

			Assert.False(vm.SysCfg.IsModified);
			Assert.Equal(("North field", 30u, true), (logger.Name, logger.Interval, logger.IdlePower));
			Assert.Equal("North field", new DataSnapViewModel(vm.SystemId).SysCfg.Name);

			vm.SysCfg.Name = "South field";
			// CancelChanges returns the name to the last saved value, so the SaveToDB below stores
			// "North field" again and keeps the SystemId.
			vm.SysCfg.CancelChanges();
			vm.SysCfg.SaveToDB();
			Assert.Equal(("North field", vm.SystemId), (vm.SysCfg.Name, new DataSnapViewModel(vm.SystemId).SysCfg.SystemId));

			// The date is read day first, so "02/03/2021" is 2 March; the reply is the logger's
			// settings text, which the new SystemCfg parses for its clock.
			string reply = SystemCfg.SetSystemTime(wasup, "02/03/2021", "04:05:06");
			var clock = new DateTime(2021, 3, 2, 4, 5, 6);
			Assert.Equal(clock, new SystemCfg(vm, reply).SysCfgDateTime);
			Assert.Equal(clock, logger.Clock);
		}

		[Fact]
		public void Job12_AddModifyValidateAndRemoveASensor()
		{
			var logger = new DataSnapLogger { SerialId = 0x9004 };
			// The sensor starts at address 0; AddSingleSensor moves it to address 1, sets its Id
			// to the serial and names it from the description's first string plus the serial.
			var probe = logger.AddSensor("0", 2002);
			var vm = Open(logger, out var wasup);

			vm.AddSingleSensor(wasup, Descriptions);
			vm.Sensors.SaveToDB();	// as the add worker does when it completes
			var sensor = Assert.Single(vm.Sensors);
			Assert.Equal(("1", 2002u, "Dalvanix TDR315 2002", "Moisture [%]"), (probe.Address, probe.Id, probe.Name, probe.Descriptions[0]));
			Assert.Equal("1", Assert.Single(new DataSnapViewModel(vm.SystemId).Sensors).Address);

			sensor.Name = "Bed 3";
			sensor.Reading2Description = "Temp";
			// ModifySensor writes the name and descriptions to the logger and to the database, as
			// the two checks below show.
			vm.Sensors.ModifySensor(wasup, sensor);
			Assert.Equal(("Bed 3", "Temp"), (probe.Name, probe.Descriptions[1]));
			Assert.Equal("Bed 3", Assert.Single(new DataSnapViewModel(vm.SystemId).Sensors).Name);

			// Each GetAllSensorData call appends one entry to VerifiedSensors, so the second call,
			// made after the probe is unplugged, adds the invalid one.
			vm.GetAllSensorData(wasup);
			probe.Present = false;
			vm.GetAllSensorData(wasup);
			Assert.Equal(new[] { true, false }, vm.VerifiedSensors.Select(v => v.IsValid));
			Assert.Equal(Text("NoSensorDetected"), vm.VerifiedSensors[1].Error);

			vm.Sensors.RemoveSensor(wasup, sensor);
			Assert.Empty(vm.Sensors);
			// Removing the sensor clears its Id on the logger to 0.
			Assert.Equal(0u, probe.Id);
		}

		[Fact]
		public void Job13_ReadASensorLive_AndCopyTheReading()
		{
			var logger = new DataSnapLogger { SerialId = 0x9005 };
			var probe = Configured(logger, "1", 3001, "Probe");
			var vm = Open(logger, out var wasup);
			var sensor = Assert.Single(vm.Sensors);
			logger.SetBusy(100);
			sensor.Read(wasup);

			double[] r = probe.Readings(logger.Clock);
			Assert.Equal(logger.Clock, sensor.Reading.LogDateTime);
			Assert.Equal(r[0], sensor.Reading.Data1.Value, 3);
			// CopyReadingData gives the serial, the time and the five readings as floats, joined
			// with commas and formatted under the current culture; CopyReadingDataHeader gives the
			// matching column names.
			Assert.Equal(String.Format("3001,{0},{1},{2},{3},{4},{5}", logger.Clock, (float)r[0], (float)r[1], (float)r[2], (float)r[3], (float)r[4]), sensor.CopyReadingData());
			Assert.StartsWith(Text("SerialNumber") + "," + Text("Time") + ",", SensorCfg.CopyReadingDataHeader());
		}

		[Fact]
		public void Job14_DeleteSelectedLogs_AndASensorWithItsData()
		{
			var logger = new DataSnapLogger { SerialId = 0x9006, StatusLog = true };
			var kept = Configured(logger, "1", 4001, "Kept");
			var dropped = Configured(logger, "2", 4002, "Dropped");
			logger.Run(TimeSpan.FromHours(1));
			// The second sensor goes missing after the first hour, so it has one reading and one
			// error log.
			dropped.Present = false;
			logger.Run(TimeSpan.FromHours(1));
			var vm = Open(logger, out var wasup);
			SyncLogs(vm, wasup, 100);

			var data = new DataSnapViewModel(vm.SystemId);	// as DataView does
			// DeleteLogs takes a mixed list of a reading, an error and a status log and removes
			// each one from where it is stored.
			data.DeleteLogs(new List<SensorLog> { data.GetSensorLogs("S", vm.SystemId, kept.Id, "Kept")[0], data.GetErrorLogs("S", vm.SystemId)[0], data.GetStatusLogs("S", vm.SystemId)[0] });
			Assert.Single(data.GetSensorLogs("S", vm.SystemId, kept.Id, "Kept"));
			Assert.Empty(data.GetErrorLogs("S", vm.SystemId));
			Assert.Single(data.GetStatusLogs("S", vm.SystemId));

			// Deleting a sensor also removes its readings and its settings row, leaving only the
			// kept sensor.
			data.DeleteSensorFromDB(dropped.Id);
			Assert.Empty(data.GetSensorLogs("S", vm.SystemId, dropped.Id, "Dropped"));
			Assert.Equal(kept.Id, Assert.Single(new DataSnapViewModel(vm.SystemId).Sensors).Id);
		}

		[Fact]
		public void Job15_PurgeLogsAndFactoryReset()
		{
			var logger = new DataSnapLogger { SerialId = 0x9007, Name = "Field 7" };
			var probe = Configured(logger, "1", 5001, "Probe");
			logger.Run(TimeSpan.FromHours(2));
			var vm = Open(logger, out var wasup);

			// PurgeLogs empties the logger's log memory, after which GetLogs from 0 has nothing to
			// return.
			vm.PurgeLogs(wasup);
			Assert.Empty(logger.Logs);
			Assert.Null(wasup.GetLogs(0, 100));

			// A factory reset clears the logger's name and the sensor's Id, while the logger still
			// answers a settings request.
			vm.FactoryReset(wasup);
			Assert.Equal((string.Empty, 0u), (logger.Name, probe.Id));
			Assert.StartsWith("CONFIG", wasup.GetSystemConfig());

			// With two requests ignored and a 100 ms timeout, both calls throw an Exception whose
			// message is the resource text for that failure.
			logger.IgnoreRequests = 2;
			wasup.DefaultCommTimeout = 100;
			Assert.Equal(Text("PurgeLogFail"), Assert.Throws<Exception>(() => vm.PurgeLogs(wasup)).Message);
			Assert.Equal(Text("FactoryResetFail"), Assert.Throws<Exception>(() => vm.FactoryReset(wasup)).Message);
		}
	}
}

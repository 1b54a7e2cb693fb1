/*
 * Holds the SensorLog entries of one system, parsed from raw strings, and can report the lowest
 * and highest value of one reading or write every entry to a SQL Server Compact database. Save
 * sorts the entries into error, waveform, status and plain groups by their flags. It opens one
 * connection chosen by SystemId and writes each non-empty group in its own transaction. Plain,
 * error and status rows are replaced by logid: each is deleted, then inserted again. Waveform
 * entries insert a header and then the points that follow it in list order.
 */
namespace DataSnap.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Linq;
    using System.Reflection;
    using Dalvanix.WASUP;
    using log4net;
    using System.Collections.Generic;
    using GalaSoft.MvvmLight.Ioc;

    public class SensorLogList : ObservableCollection<SensorLog>
    {
        /// <summary>
        /// Class-wide logger keyed on this type; Save uses it to record database errors.
        /// </summary>
        private static readonly ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Passed to Utils.ConnectToDatabase by Save. The parameterless constructor leaves it null
        /// unless it is assigned.
        /// </summary>
        public string SystemId { get; set; }
        public SensorLogList()
        {

        }

        /// <summary>
        /// Builds one SensorLog from each usable string, in array order, and adds it through the
        /// guarded Add below. An exception from the SensorLog constructor is not caught and leaves
        /// this constructor. A null logs array throws at the foreach.
        /// </summary>
        public SensorLogList(string sysid, string[] logs)
            : this()
        {
            SystemId = sysid;
            // Inside this loop the variable log hides the static logger field.
            foreach (string log in logs)
            {
                // Null and empty strings are skipped, so {"a", "", null} yields a list of one
                // entry.
                if (!string.IsNullOrEmpty(log))
                {
                    var s = new SensorLog(log);
                    this.Add(s);
                }
            }
        }

        /// <summary>
        /// Returns [min, max] of the reading picked by readingID, where 1 to 5 select Data1 to
        /// Data5, and null readings are skipped. For example, Data2 values 3.5, null and -1 with
        /// readingID 2 give [-1, 3.5]. If readingID is outside 1 to 5, or every chosen reading is
        /// null or the list is empty, the starting values come back unchanged as [100000000,
        /// -100000000], with min greater than max.
        /// </summary>
        public List<float> GetMinMax(int readingID)
        {
            // Starting min far above and max far below expected readings lets the first non-null
            // reading replace both.
            var min = 100000000.0f;
            float max = -100000000.0f;
            foreach (SensorLog item in Items)
            {
                // These are separate if blocks, but only the one whose number equals readingID
                // runs for each item.
                if (readingID == 1)
                {
                    if (item.Data1 > max && item.Data1 != null)
                    {
                        max = (float)item.Data1;
                    }

                    if (item.Data1 < min && item.Data1 != null)
                    {
                        min = (float)item.Data1;
                    }
                }
                if (readingID == 2)
                {
                    if (item.Data2 > max && item.Data2 != null)
                    {
                        max = (float)item.Data2;
                    }

                    if (item.Data2 < min && item.Data2 != null)
                    {
                        min = (float)item.Data2;
                    }
                }
                if (readingID == 3)
                {
                    if (item.Data3 > max && item.Data3 != null)
                    {
                        max = (float)item.Data3;
                    }

                    if (item.Data3 < min && item.Data3 != null)
                    {
                        min = (float)item.Data3;
                    }
                }
                if (readingID == 4)
                {
                    if (item.Data4 > max && item.Data4 != null)
                    {
                        max = (float)item.Data4;
                    }

                    if (item.Data4 < min && item.Data4 != null)
                    {
                        min = (float)item.Data4;
                    }
                }
                if (readingID == 5)
                {
                    if (item.Data5 > max && item.Data5 != null)
                    {
                        max = (float)item.Data5;
                    }

                    if (item.Data5 < min && item.Data5 != null)
                    {
                        min = (float)item.Data5;
                    }
                }
            }
            // Index 0 holds the minimum and index 1 the maximum.
            return new List<float> { min, max };
        }




        /// <summary>
        /// Hides the inherited Add rather than overriding it, so it runs only when called through a
        /// SensorLogList reference. Any exception from base.Add, including one from a
        /// CollectionChanged handler, is caught and dropped, so the caller never sees a failed add.
        /// </summary>
        public void Add(SensorLog lc)
        {
            try
            {
                base.Add(lc);
            }
            catch
            { }
        }

        /// <summary>
        /// Appends straight to Items, which skips InsertItem. No CollectionChanged or
        /// PropertyChanged events fire for these entries, and the guard in Add does not apply.
        /// Passing this same list throws InvalidOperationException, because Items changes while it
        /// is being enumerated.
        /// </summary>
        public void AddRange(SensorLogList logs)
        {
            foreach (SensorLog log in logs)
            {
                Items.Add(log);
            }
        }

        /// <summary>
        /// Same as the overload above, for a plain List. A null argument throws at the foreach.
        /// </summary>
        public void AddRange(List<SensorLog> logs)
        {
            foreach (SensorLog log in logs)
            {
                Items.Add(log);
            }
        }

        /// <summary>
        /// Does nothing on an empty list. A failure to open the connection is rethrown. Inside a
        /// group, a SqlCeException rolls back only that group, and the groups after it still run.
        /// Entries are sent in list order within each group.
        /// </summary>
        public void Save()
        {

            if (Count > 0)
            {
                // Temporary lists that hold each group; their SystemId stays null because they are
                // never saved themselves.
                var errorlogs = new SensorLogList();
                var logs = new SensorLogList();
                var statuslogs = new SensorLogList();
                var waveformlogs = new SensorLogList();
                foreach (SensorLog l in Items)
                {
                    // The flags are tested in a fixed order: error, then waveform, then status. An
                    // entry with several flags goes only to the first group that matches; an entry
                    // with none is a plain log.
                    if (l.IsErrorLog)
                    {
                        errorlogs.Add(l);
                    }
                    else if (l.IsWaveFormLog)
                    {
                        waveformlogs.Add(l);
                    }
                    else if (l.IsStatusLog)
                    {
                        statuslogs.Add(l);
                    }
                    else
                    {
                        logs.Add(l);
                    }
                }

                // One connection serves all four groups. The using blocks close and dispose it
                // even when an exception leaves Save.
                using (SqlCeConnection connection = Utils.ConnectToDatabase(SystemId))
                {
                    using (SqlCeCommand command = connection.CreateCommand())
                    {
                        try
                        {
                            // A failed open is logged and rethrown, so no group is written and the
                            // caller gets the original exception.
                            connection.Open();
                        }
                        catch (Exception ex)
                        {
                            log.ErrorFormat("SensorLog.Sync db open error: {0}", ex.Message);
                            throw;
                        }

                        // Plain readings: each logid is deleted and then inserted again, so saving
                        // a log that is already stored replaces its row instead of adding a second
                        // one.
                        if (logs.Count > 0)
                        {
                            // Every delete and insert of this group runs in one transaction, so
                            // they commit or roll back together.
                            SqlCeTransaction transaction = connection.BeginTransaction();
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.Transaction = transaction;
                                // All eight parameters are declared up front while the text is
                                // still the DELETE, so the same command and parameter set can
                                // serve the INSERT after its text is swapped.
                                cmd.CommandText = "DELETE FROM sensorlog WHERE logid=@logid";
                                cmd.Parameters.Add(new SqlCeParameter("@logid", System.Data.SqlDbType.BigInt));
                                cmd.Parameters.Add(new SqlCeParameter("@sensorid", System.Data.SqlDbType.BigInt));
                                cmd.Parameters.Add(new SqlCeParameter("@data1", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@data2", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@data3", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@data4", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@data5", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@time", System.Data.SqlDbType.DateTime));

                                try
                                {
                                    cmd.Prepare();

                                    // All deletes run before any insert. This clears every logid
                                    // of the group first, so two entries with the same logid both
                                    // get inserted after the delete pass.
                                    foreach (SensorLog l in logs)
                                    {
                                        cmd.Parameters["@logid"].Value = (int)l.LogId;
                                        cmd.ExecuteNonQuery();
                                    }
                                    // Replacing CommandText keeps the bound parameters. Prepare is
                                    // called again so the INSERT text is the one prepared.
                                    cmd.CommandText = "INSERT INTO sensorlog (logid,sensorid,data1,data2,data3,data4,data5,time) VALUES (@logid,@sensorid,@data1,@data2,@data3,@data4,@data5,@time)";
                                    cmd.Prepare();

                                    foreach (SensorLog l in logs)
                                    {
                                        cmd.Parameters["@logid"].Value = (long)l.LogId;
                                        cmd.Parameters["@sensorid"].Value = l.SensorId;
                                        // ADO.NET uses DBNull.Value, not null, for SQL NULL, so
                                        // each missing reading is written as NULL. For example,
                                        // Data3 = null stores NULL in data3.
                                        if (l.Data1 != null)
                                        {
                                            cmd.Parameters["@data1"].Value = l.Data1;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@data1"].Value = DBNull.Value;
                                        }
                                        if (l.Data2 != null)
                                        {
                                            cmd.Parameters["@data2"].Value = l.Data2;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@data2"].Value = DBNull.Value;
                                        }
                                        if (l.Data3 != null)
                                        {
                                            cmd.Parameters["@data3"].Value = l.Data3;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@data3"].Value = DBNull.Value;
                                        }
                                        if (l.Data4 != null)
                                        {
                                            cmd.Parameters["@data4"].Value = l.Data4;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@data4"].Value = DBNull.Value;
                                        }
                                        if (l.Data5 != null)
                                        {
                                            cmd.Parameters["@data5"].Value = l.Data5;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@data5"].Value = DBNull.Value;
                                        }
                                        cmd.Parameters["@time"].Value = l.LogDateTime;
                                        cmd.ExecuteNonQuery();
                                    }

                                    // Reached only after every row of the group succeeded.
                                    transaction.Commit();
                                }
                                catch (SqlCeException ex)
                                {
                                    log.ErrorFormat("SensorLogList.Save logs err:{0}", ex.Message);
                                    // Undoes this group's deletes as well as its inserts, so the
                                    // stored rows stay as they were before Save.
                                    transaction.Rollback();
                                }
                                catch (Exception ex)
                                {
                                    log.ErrorFormat("SensorLogList.Save logs err:{0}", ex.Message);
                                }
                            }
                        }

                        // Error logs follow the same delete-then-insert pattern into the errorlog
                        // table. Only SqlCeException is caught here, so any other exception leaves
                        // Save and the status and waveform groups are not written.
                        if (errorlogs.Count > 0)
                        {
                            SqlCeTransaction transaction = connection.BeginTransaction();
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.Transaction = transaction;

                                cmd.CommandText = "DELETE FROM errorlog WHERE logid=@logid";
                                cmd.Parameters.Add(new SqlCeParameter("@logid", System.Data.SqlDbType.BigInt));
                                cmd.Parameters.Add(new SqlCeParameter("@sensorid", System.Data.SqlDbType.BigInt));
                                cmd.Parameters.Add(new SqlCeParameter("@errcode", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@errdata1", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@errdata2", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@time", System.Data.SqlDbType.DateTime));

                                try
                                {
                                    cmd.Prepare();
                                    foreach (SensorLog l in errorlogs)
                                    {
                                        cmd.Parameters["@logid"].Value = (int)l.LogId;
                                        cmd.ExecuteNonQuery();
                                    }

                                    cmd.CommandText = "INSERT INTO errorlog (logid,sensorid,errcode,errdata1,errdata2,time) VALUES (@logid,@sensorid,@errcode,@errdata1,@errdata2,@time)";
                                    cmd.Prepare();



                                    foreach (SensorLog l in errorlogs)
                                    {
                                        cmd.Parameters["@logid"].Value = (long)l.LogId;
                                        cmd.Parameters["@sensorid"].Value = l.SensorId;
                                        // ErrorCode, ErrorData1 and ErrorData2 are each written as
                                        // NULL when they are missing.
                                        if (l.ErrorCode != null)
                                        {
                                            cmd.Parameters["@errcode"].Value = l.ErrorCode;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@errcode"].Value = DBNull.Value;
                                        }
                                        if (l.ErrorData1 != null)
                                        {
                                            cmd.Parameters["@errdata1"].Value = l.ErrorData1;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@errdata1"].Value = DBNull.Value;
                                        }
                                        if (l.ErrorData2 != null)
                                        {
                                            cmd.Parameters["@errdata2"].Value = l.ErrorData2;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@errdata2"].Value = DBNull.Value;
                                        }
                                        cmd.Parameters["@time"].Value = l.LogDateTime;
                                        cmd.ExecuteNonQuery();
                                    }

                                    transaction.Commit();
                                }
                                catch (SqlCeException ex)
                                {
                                    log.ErrorFormat("SensorLogList.Save errorlogs err:{0}", ex.Message);
                                    transaction.Rollback();
                                }
                            }
                        }

                        // Status logs are replaced by logid in the statuslog table, in the same
                        // way as plain readings.
                        if (statuslogs.Count > 0)
                        {
                            SqlCeTransaction transaction = connection.BeginTransaction();
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.Transaction = transaction;

                                cmd.CommandText = "DELETE FROM statuslog WHERE logid=@logid";
                                cmd.Parameters.Add(new SqlCeParameter("@logid", System.Data.SqlDbType.BigInt));
                                cmd.Parameters.Add(new SqlCeParameter("@sensorid", System.Data.SqlDbType.BigInt));
                                cmd.Parameters.Add(new SqlCeParameter("@readtime", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@voltage", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@sleepcurrent", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@temperature", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@avgcurrent", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@time", System.Data.SqlDbType.DateTime));

                                try
                                {
                                    cmd.Prepare();
                                    foreach (SensorLog l in statuslogs)
                                    {
                                        cmd.Parameters["@logid"].Value = (int)l.LogId;
                                        cmd.ExecuteNonQuery();
                                    }

                                    cmd.CommandText = "INSERT INTO statuslog (logid,sensorid,readtime,voltage,sleepcurrent,temperature,avgcurrent,time) VALUES (@logid,@sensorid,@readtime,@voltage,@sleepcurrent,@temperature,@avgcurrent,@time)";
                                    cmd.Prepare();



                                    foreach (SensorLog l in statuslogs)
                                    {
                                        cmd.Parameters["@logid"].Value = (long)l.LogId;
                                        cmd.Parameters["@sensorid"].Value = l.SensorId;
                                        // Each status column is NULL when the matching DataN is
                                        // null; otherwise it takes the named property. Data1 gates
                                        // ReadTime, Data2 Voltage, Data3 SleepCurrent, Data4
                                        // Temperature and Data5 AvgCurrent.
                                        if (l.Data1 != null)
                                        {
                                            cmd.Parameters["@readtime"].Value = l.ReadTime;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@readtime"].Value = DBNull.Value;
                                        }
                                        if (l.Data2 != null)
                                        {
                                            cmd.Parameters["@voltage"].Value = l.Voltage;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@voltage"].Value = DBNull.Value;
                                        }
                                        if (l.Data3 != null)
                                        {
                                            cmd.Parameters["@sleepcurrent"].Value = l.SleepCurrent;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@sleepcurrent"].Value = DBNull.Value;
                                        }
                                        if (l.Data4 != null)
                                        {
                                            cmd.Parameters["@temperature"].Value = l.Temperature;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@temperature"].Value = DBNull.Value;
                                        }
                                        if (l.Data5 != null)
                                        {
                                            cmd.Parameters["@avgcurrent"].Value = l.AvgCurrent;
                                        }
                                        else
                                        {
                                            cmd.Parameters["@avgcurrent"].Value = DBNull.Value;
                                        }
                                        cmd.Parameters["@time"].Value = l.LogDateTime;
                                        cmd.ExecuteNonQuery();
                                    }

                                    transaction.Commit();
                                }
                                catch (SqlCeException ex)
                                {
                                    log.ErrorFormat("StatusLogList.Save logs err:{0}", ex.Message);
                                    transaction.Rollback();
                                }
                                catch (Exception ex)
                                {
                                    log.ErrorFormat("StatusLogList.Save logs err:{0}", ex.Message);
                                }
                            }
                        }



                        // Waveforms run no DELETE. When a header is already stored, its insert
                        // fails and is handled by the duplicate branch below.
                        if (waveformlogs.Count > 0)
                        {
                            SqlCeTransaction transaction = connection.BeginTransaction();
                            using (var cmd = connection.CreateCommand())
                            {
                                cmd.Transaction = transaction;
                                // The parameters of the header insert, the point insert and the
                                // lookup all live on one command. Each statement uses only the
                                // names it contains.
                                cmd.Parameters.Add(new SqlCeParameter("@waveid", System.Data.SqlDbType.BigInt));
                                cmd.Parameters.Add(new SqlCeParameter("@sensorid", System.Data.SqlDbType.BigInt));
                                cmd.Parameters.Add(new SqlCeParameter("@scanstart", System.Data.SqlDbType.Int));
                                cmd.Parameters.Add(new SqlCeParameter("@numpoints", System.Data.SqlDbType.Int));
                                cmd.Parameters.Add(new SqlCeParameter("@initialvolts", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@steadystate", System.Data.SqlDbType.Real));
                                cmd.Parameters.Add(new SqlCeParameter("@time", System.Data.SqlDbType.DateTime));
                                cmd.Parameters.Add(new SqlCeParameter("@wavetime", System.Data.SqlDbType.Int));
                                cmd.Parameters.Add(new SqlCeParameter("@wavevoltage", System.Data.SqlDbType.Real));

                                try
                                {

                                    // The command switches between these two statements as header
                                    // and point entries alternate, and it is prepared again on
                                    // each switch.
                                    var headerSQL = "INSERT INTO waveheader (waveid,sensorid,scanstart,numpoints,initialvolts,steadystate,time) VALUES (@waveid,@sensorid,@scanstart,@numpoints,@initialvolts,@steadystate,@time)";
                                    var waveSQL = "INSERT INTO wavedata (waveid,wavetime,wavevoltage) VALUES (@waveid,@wavetime,@wavevoltage)";
                                    // id is the waveid attached to every point written below. It
                                    // changes only when the lookup or a header insert sets it; a
                                    // duplicate header, or points whose header is not stored, set
                                    // -1, and those points are not written.
                                    long id = 0L;
                                    if (waveformlogs.Count > 0)
                                    {
                                        // When the list starts with points instead of a header,
                                        // their waveid is taken from the header already stored for
                                        // the same sensor and time. For example, points for sensor
                                        // 7 at time T with a stored header (7, T, waveid 55) are
                                        // written under 55. If no header is found, ExecuteScalar
                                        // returns null and id becomes -1, so those points are
                                        // skipped.
                                        var firstLog = waveformlogs.FirstOrDefault();
                                        if (firstLog.IsWaveFormData)
                                        {
                                            cmd.CommandText = "SELECT waveid FROM waveheader WHERE sensorid=@sensorid AND time = @time";
                                            // Only @sensorid and @time appear in the lookup; they
                                            // are set after Prepare and before the query runs.
                                            cmd.Prepare();
                                            cmd.Parameters["@sensorid"].Value = (long)firstLog.SensorId;
                                            cmd.Parameters["@time"].Value = firstLog.LogDateTime;
                                            var storedWaveId = cmd.ExecuteScalar();
                                            id = (storedWaveId == null) ? -1 : (long)storedWaveId;
                                        }
                                    }
                                    foreach (SensorLog l in waveformlogs)
                                    {

                                        // Entries are read in list order, so each run of point
                                        // entries goes under the nearest header before it. For
                                        // example, in [H10, P, P, H11 (duplicate), P], the first
                                        // two point entries go to 10 and the last is skipped.
                                        if (l.IsWaveFormHeader)
                                        {
                                            cmd.CommandText = headerSQL;
                                            cmd.Prepare();
                                            cmd.Parameters["@waveid"].Value = (long)l.LogId;
                                            cmd.Parameters["@sensorid"].Value = (long)l.SensorId;
                                            // Data1 and Data3 are cast to int, which drops any
                                            // fraction (12.7 becomes 12). A null in either throws
                                            // InvalidOperationException, which the SqlCeException
                                            // handlers do not catch, so it leaves Save.
                                            cmd.Parameters["@scanstart"].Value = (int)l.Data1;
                                            cmd.Parameters["@numpoints"].Value = (int)l.Data3;
                                            cmd.Parameters["@initialvolts"].Value = l.Data4;
                                            cmd.Parameters["@steadystate"].Value = l.Data5;
                                            cmd.Parameters["@time"].Value = l.LogDateTime;
                                            try
                                            {
                                                cmd.ExecuteNonQuery();
                                                // id changes only after the insert succeeds, so the
                                                // points that follow are tied to the header just
                                                // stored.
                                                id = l.LogId;
                                            }
                                            catch (SqlCeException ex)
                                            {
                                                // A duplicate header is logged at debug level and
                                                // skipped with its points, which were stored with it.
                                                // The transaction stays open and the loop moves on.
                                                if (ex.Message.ToLower().Contains("duplicate"))
                                                {
                                                    log.DebugFormat("a duplicate header was found. this is ok. Continuing. LogId:{0} SensorId: {1} time:{2} [sqlexception: {3}]", l.LogId, l.SensorId, l.LogDateTime, ex.Message);
                                                    id = -1;
                                                }
                                                else
                                                {
                                                    log.ErrorFormat("a duplicate header was found. this is ok. Continuing. LogId:{0} SensorId: {1} time:{2} [sqlexception: {3}]", id, l.SensorId, l.LogDateTime, ex.Message);
                                                    // Rethrown to the outer handler, which logs it again
                                                    // and rolls back every header and point of this
                                                    // waveform group.
                                                    throw;
                                                }

                                            }
                                        }
                                        else if (id >= 0)
                                        {
                                            // Any entry that is not a header is treated as a block
                                            // of points. It is written only while id holds a
                                            // waveid that was stored or found.
                                            cmd.CommandText = waveSQL;
                                            cmd.Prepare();
                                            // Each coordinate becomes one wavedata row under the
                                            // current id, using the Time and Voltage already
                                            // decoded by WaveFormCoordinate.
                                            foreach (WaveFormCoordinate c in l.WaveFormCoordinates)
                                            {
                                                cmd.Parameters["@waveid"].Value = id;
                                                cmd.Parameters["@wavetime"].Value = c.Time;
                                                cmd.Parameters["@wavevoltage"].Value = c.Voltage;
                                                cmd.ExecuteNonQuery();
                                            }
                                        }
                                    }

                                    // Commits every header and point inserted in this pass,
                                    // including those that come after a skipped duplicate.
                                    transaction.Commit();
                                }
                                catch (SqlCeException ex)
                                {
                                    log.ErrorFormat("SensorLogList.Save waveforms err:{0}", ex.Message);
                                    // Rolls back the whole waveform group, including headers and
                                    // points that had already been inserted.
                                    transaction.Rollback();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

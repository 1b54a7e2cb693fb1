/*
 * Finds and manages SQL Server Compact database files kept in a "data" folder beside the running
 * assembly. Per-system databases are found by scanning that folder for .sdf files whose names lack
 * "snap". UpdateSnapFolder reads each one's syscfg name and sensorcfg rows, then rewrites the
 * datafolder table of the "snapview" database inside one transaction. CreateDatabase builds that
 * database when its file is absent, using table and index SQL taken from application settings,
 * then runs the settings' insert statements on every call. All path helpers build on GetPath, and
 * GetDBFileName adds the .sdf extension when it is missing, so callers can pass a bare name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using log4net;
using SnapView.Properties;
using SnapView.Resources;
using SnapView.ViewModel;

namespace SnapView
{
    public static class Utils
    {
        /// <summary>
        /// Shared logger for every method here; the reflection call resolves to the Utils type.
        /// </summary>
        public static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns bare database names, with no folder and no ".sdf", for the files in the data
        /// folder, sorted by full path. Any name containing "snap" in any letter case is skipped,
        /// which leaves out snapview itself. If the folder does not exist, the list is empty. The
        /// names match what ConnectToDatabase(string) expects, e.g. "C:\app\data\101.sdf" yields
        /// "101".
        /// </summary>
        public static List<string> GetDataSnapDBs()
        {
            List<string> sl = new List<string>();
            string datapath = GetDataPath();
            if (Directory.Exists(datapath))
            {
                string[] filenames = Directory.GetFiles(datapath, "*.sdf");
                Array.Sort(filenames);
                foreach (string fullpath_filename in filenames)
                {
                    // strip path
                    string[] path = fullpath_filename.Split('\\');
                    // Splitting on backslash leaves the file name as the last segment.
                    string filename = path[path.Length - 1];
                    filename = filename.Replace(".sdf", "");
                    // Lower-casing first makes the "snap" exclusion case-insensitive, so
                    // "SnapView.sdf" is skipped too.
                    if (!(filename.ToLower().Contains("snap")))
                    {
                        sl.Add(filename);
                    }
                }
            }

            return (sl);
        }

        /// <summary>
        /// Applies the same sort and "snap" filter as GetDataSnapDBs but returns full paths, so for
        /// unchanged folder contents the two lists line up index by index.
        /// </summary>
        public static List<string> GetDataSnapDBFileNames()
        {
            List<string> sl = new List<string>();
            string datapath = GetDataPath();
            if (Directory.Exists(datapath))
            {
                string[] filenames = Directory.GetFiles(datapath, "*.sdf");
                Array.Sort(filenames);
                foreach (string fullpath_filename in filenames)
                {
                    // strip path
                    string[] path = fullpath_filename.Split('\\');
                    string filename = path[path.Length - 1];
                    filename = filename.Replace(".sdf", "");
                    if (!(filename.ToLower().Contains("snap")))
                    {
                        sl.Add(fullpath_filename);
                    }
                }
            }
            return (sl);
        }

        /// <summary>
        /// Works in two passes. First it collects one SensorSnap per sensorcfg row from every
        /// per-system database that opens. Then it replaces all rows of datafolder in snapview with
        /// that collection. A source database that fails to open only drops its own sensors from
        /// the result.
        /// </summary>
        public static void UpdateSnapFolder()
        {
            log.Debug("Updating snap folders in db");
            List<SensorSnap> snapinfo = new List<SensorSnap>();
            List<string> files = Utils.GetDataSnapDBs();
            foreach (string filename in files)
            {
                // Reset for each database so a name never carries over from the previous file. It
                // stays empty if syscfg has no rows, and becomes null when the column holds
                // DBNull, because "as string" yields null.
                string snapname = string.Empty;
                using (SqlCeConnection db = ConnectToDatabase(filename))
                {
                    try
                    {
                        db.Open();
                    }
                    catch (Exception ex)
                    {
                        // A database that cannot be opened is left out; the others are still read.
                        log.ErrorFormat("UpdateSnapFolder db open error: {0}", ex.Message);
                        continue;
                    }

                    SqlCeCommand cmd = new SqlCeCommand("SELECT name from syscfg", db);
                    using (cmd)
                    {
                        SqlCeDataReader rdr = cmd.ExecuteReader();
                        // If syscfg has several rows, the last row's name is kept.
                        while (rdr.Read())
                        {
                            snapname = rdr[0] as string;
                        }
                    }

                    SqlCeCommand cmd2 = new SqlCeCommand("SELECT id, name, sn, r1descr, r2descr, r3descr, r4descr, r5descr FROM sensorcfg", db);
                    using (cmd2)
                    {
                        SqlCeDataReader rdr = cmd2.ExecuteReader();
                        while (rdr.Read())
                        {
                            long id = rdr.GetInt64(0);
                            // "as string" turns DBNull columns into null; the insert loop later
                            // maps those nulls back to DBNull.
                            string name = rdr[1] as string;
                            string sn = rdr[2] as string;
                            string r1descr = rdr[3] as string;
                            string r2descr = rdr[4] as string;
                            string r3descr = rdr[5] as string;
                            string r4descr = rdr[6] as string;
                            string r5descr = rdr[7] as string;

                            // The bare database file name serves as the snap id, and the long id
                            // is cast to uint.
                            snapinfo.Add(new SensorSnap(filename, snapname, (uint)id, name, sn, r1descr, r2descr, r3descr, r4descr, r5descr));
                        }
                    }
                }
            }

            // The snapview database is opened only after every source connection has been disposed
            // by its using block.
            using (SqlCeConnection db = ConnectToDatabase("snapview"))
            {
                try
                {
                    db.Open();
                }
                catch (Exception ex)
                {
                    // The datafolder table keeps its previous rows.
                    log.ErrorFormat("UpdateSnapFolder snapview db open error: {0}", ex.Message);
                    return;
                }

                SqlCeTransaction trans;
                SqlCeCommand cmd;

                // The delete and all inserts share one transaction, so the table is replaced as a
                // whole when the commit succeeds.
                trans = db.BeginTransaction();
                cmd = db.CreateCommand();
                using (cmd)
                {
                    cmd.Transaction = trans;
                    cmd.CommandText = "DELETE FROM datafolder";
                    // The parameters are declared once and kept on the same command object. The
                    // insert statement set later reuses them, and each row just overwrites their
                    // values.
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@snapid", SqlDbType = SqlDbType.NVarChar });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@snapname", SqlDbType = System.Data.SqlDbType.NVarChar });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@sensorid", SqlDbType = System.Data.SqlDbType.BigInt });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@sensorname", SqlDbType = System.Data.SqlDbType.NVarChar });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@sensorsn", SqlDbType = System.Data.SqlDbType.NVarChar });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@r1", SqlDbType = System.Data.SqlDbType.NVarChar });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@r2", SqlDbType = System.Data.SqlDbType.NVarChar });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@r3", SqlDbType = System.Data.SqlDbType.NVarChar });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@r4", SqlDbType = System.Data.SqlDbType.NVarChar });
                    cmd.Parameters.Add(new SqlCeParameter { ParameterName = "@r5", SqlDbType = System.Data.SqlDbType.NVarChar });

                    try
                    {
                        cmd.Prepare();

                        // Removes every existing datafolder row before any insert, so the table
                        // ends up holding only the current scan.
                        cmd.ExecuteNonQuery();

                        // The same command is switched to the insert text and prepared again for
                        // repeated execution with new values.
                        cmd.CommandText = "INSERT INTO datafolder (snapid,snapname,sensorid,sensorname,sensorsn,r1,r2,r3,r4,r5) VALUES (@snapid,@snapname,@sensorid,@sensorname,@sensorsn,@r1,@r2,@r3,@r4,@r5)";
                        cmd.Prepare();
                        
                        bool anyReadingSet;
                        foreach (var o in snapinfo)
                        {
                            cmd.Parameters["@snapid"].Value = o.SnapId;

                            // ADO.NET treats a parameter whose Value is null as not supplied, so
                            // null strings must be sent as DBNull.Value to store SQL NULL.
                            if (o.SnapName != null)
                            {
                                cmd.Parameters["@snapname"].Value = o.SnapName;
                            }
                            else
                            {
                                cmd.Parameters["@snapname"].Value = DBNull.Value;
                            }

                            cmd.Parameters["@sensorid"].Value = o.SensorId;
                            if (o.SensorName != null)
                            {
                                cmd.Parameters["@sensorname"].Value = o.SensorName;
                            }
                            else
                            {
                                cmd.Parameters["@sensorname"].Value = DBNull.Value;
                            }

                            if (o.SensorSerialNumber != null)
                            {
                                cmd.Parameters["@sensorsn"].Value = o.SensorSerialNumber;
                            }
                            else
                            {
                                cmd.Parameters["@sensorsn"].Value = DBNull.Value;
                            }

                            // This flag is true when at least one of the five
                            // labels is non-empty. If any label is set, the blank ones are stored
                            // as NULL. Only a sensor with all five blank gets the five default
                            // labels from the app resources. For example, ("Temp", "", null, "",
                            // "") stores "Temp" and then four NULLs.
                            anyReadingSet = false;
                            if (  (!string.IsNullOrEmpty(o.Reading1)) || (!string.IsNullOrEmpty(o.Reading2)) ||
                                    (!string.IsNullOrEmpty(o.Reading3)) || (!string.IsNullOrEmpty(o.Reading4)) ||
                                    (!string.IsNullOrEmpty(o.Reading5))
                                )
                            {
                                anyReadingSet = true;
                            }

                            if (!string.IsNullOrEmpty(o.Reading1))
                            {
                                cmd.Parameters["@r1"].Value = o.Reading1;
                            }
                            else if (anyReadingSet)
                            {
                                cmd.Parameters["@r1"].Value = DBNull.Value;
                            }
                            else
                            {
                                cmd.Parameters["@r1"].Value = Resources.App.Reading1;
                            }

                            if (!string.IsNullOrEmpty(o.Reading2))
                            {
                                cmd.Parameters["@r2"].Value = o.Reading2;
                            }
                            else if (anyReadingSet)
                            {
                                cmd.Parameters["@r2"].Value = DBNull.Value;
                            }
                            else
                            {
                                cmd.Parameters["@r2"].Value = Resources.App.Reading2;
                            }

                            if (!string.IsNullOrEmpty(o.Reading3))
                            {
                                cmd.Parameters["@r3"].Value = o.Reading3;
                            }
                            else if (anyReadingSet)
                            {
                                cmd.Parameters["@r3"].Value = DBNull.Value;
                            }
                            else
                            {
                                cmd.Parameters["@r3"].Value = Resources.App.Reading3;
                            }

                            if (!string.IsNullOrEmpty(o.Reading4))
                            {
                                cmd.Parameters["@r4"].Value = o.Reading4;
                            }
                            else if (anyReadingSet)
                            {
                                cmd.Parameters["@r4"].Value = DBNull.Value;
                            }
                            else
                            {
                                cmd.Parameters["@r4"].Value = Resources.App.Reading4;
                            }

                            if (!string.IsNullOrEmpty(o.Reading5))
                            {
                                cmd.Parameters["@r5"].Value = o.Reading5;
                            }
                            else if (anyReadingSet)
                            {
                                cmd.Parameters["@r5"].Value = DBNull.Value;
                            }
                            else
                            {
                                cmd.Parameters["@r5"].Value = Resources.App.Reading5;
                            }

                            cmd.ExecuteNonQuery();
                        }

                        // The commit is reached only after every row has been inserted.
                        trans.Commit();
                    }
                    catch (SqlCeException ex)
                    {
                        log.ErrorFormat("UpdateSnapFolder err:{0}",ex.Message);
                        trans.Rollback();
                    }
                    catch (Exception ex)
                    {
                        // Other exceptions are only logged here.
                        log.ErrorFormat("UpdateSnapFolder err:{0}", ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false if either table creation or the default inserts throw. The table and index
        /// step runs only when the .sdf file does not yet exist. The insert step runs on every
        /// call, even for an existing file. The default name builds data\snapview.sdf.
        /// </summary>
        public static bool CreateDatabase(string name = "snapview")
        {
            bool mysuccess = true;
            Utils.CreateDataDirectory();
            string filename = Utils.GetDBFileName(name);
            // The path is quoted in this connection string. ConnectToDatabase builds its own
            // unquoted one.
            string strConn = string.Format("Data Source=\"{0}\"", filename);
            if (!File.Exists(filename))
            {
                log.DebugFormat("Creating {0}.sdf", name);
                using (SqlCeConnection db = new SqlCeConnection(strConn))
                {
                    using (SqlCeEngine engine = new SqlCeEngine(strConn))
                    {
                        try
                        {
                            // The engine creates the empty .sdf file, which the connection can
                            // then open.
                            engine.CreateDatabase();
                            
                            db.Open();
                            SqlCeCommand cmd = new SqlCeCommand();
                            cmd.Connection = db;

                            // Tables are created before indexes, so every index statement can
                            // refer to a table that already exists.
                            List<string> tabledefinitions = GetTableDefinitions();
                            foreach (string s in tabledefinitions)
                            {
                                cmd.CommandText = s;
                                cmd.ExecuteNonQuery();
                                log.DebugFormat("CreateDB table added: {0}", s);
                            }
                            List<string> indexdefinitions = GetIndexDefinitions();
                            foreach (string s in indexdefinitions)
                            {
                                cmd.CommandText = s;
                                cmd.ExecuteNonQuery();
                                log.DebugFormat("CreateDB index added: {0}", s);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The file may already be on disk at this point. A later call then
                            // finds it and skips straight to the insert step.
                            mysuccess = false;
                            log.ErrorFormat("SnapView CreateDatabase err:{0}", ex.Message);
                        }
                    }
                }
            }
            
            // Runs whether or not the file was just created, and even if creation failed.
            using (SqlCeConnection dba = new SqlCeConnection(strConn))
            {
                using (SqlCeEngine engine = new SqlCeEngine(strConn))
                {
                    try
                    {
                        dba.Open();
                        SqlCeCommand cmda = new SqlCeCommand();
                        cmda.Connection = dba;

                        List<string> insertdefinitions = GetInsertDefinitions();
                        foreach (string s in insertdefinitions)
                        {
                            cmda.CommandText = s;
                            cmda.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        mysuccess = false;
                        log.ErrorFormat("SnapView Insert Defaults err:{0}", ex.Message);
                    }
                }
            }

            return (mysuccess);
        }

        /// <summary>
        /// Collects the DefaultValue text of every application setting whose name starts with the
        /// prefix. The match is case-sensitive. The order follows enumeration of the Properties
        /// collection, so statements needing a fixed order depend on that collection. Values a user
        /// has changed are not read here.
        /// </summary>
        public static List<string> GetSettings(string prefix)
        {
            List<string> sl = new List<string>();

            foreach (SettingsProperty setting in Settings.Default.Properties)
            {
                if (setting.Name.StartsWith(prefix))
                {
                    sl.Add(setting.DefaultValue.ToString());
                }
            }
            return (sl);
        }

        public static List<string> GetTableDefinitions()
        {
            // Settings named "Table…" hold the CREATE TABLE statements used by CreateDatabase.
            return (GetSettings("Table"));
        }

        public static List<string> GetInsertDefinitions()
        {
            // Settings named "Insert…" hold the statements CreateDatabase runs on every call.
            return (GetSettings("Insert"));
        }

        public static List<string> GetIndexDefinitions()
        {
            // Settings named "Index…" hold the index statements, run after the tables.
            return (GetSettings("Index"));
        }

        /// <summary>
        /// Ensures the data folder exists next to the assembly; calling it again when it exists
        /// does nothing.
        /// </summary>
        public static void CreateDataDirectory()
        {
            string path = System.IO.Path.Combine(Utils.GetPath(), "data");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Creates data and then data\waveforms if needed. Returns the folder with a trailing
        /// backslash so a file name can be appended directly, e.g. "C:\app\data\waveforms\".
        /// </summary>
        public static string GetWaveformsDirectory()
        {
            Utils.CreateDataDirectory();
            string path = System.IO.Path.Combine(Utils.GetPath(), @"data\waveforms");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path += @"\";
            return (path);
        }

        /// <summary>
        /// Uses the id's decimal text as the database name, e.g. 101 maps to data\101.sdf.
        /// </summary>
        public static SqlCeConnection ConnectToDatabase(uint sysid)
        {
            return (ConnectToDatabase(sysid.ToString()));
        }

        /// <summary>
        /// Returns an unopened connection. The caller must open it and owns its disposal, as the
        /// using blocks in UpdateSnapFolder do.
        /// </summary>
        public static SqlCeConnection ConnectToDatabase(string sysid)
        {
            string filename = Utils.GetDBFileName(sysid);
            string connstr = string.Format("Data Source={0}", filename);
            return (new SqlCeConnection(connstr));
        }

        /// <summary>
        /// Returns the executing assembly's folder with a trailing backslash. The data and trace
        /// paths are derived from it.
        /// </summary>
        public static string GetPath()
        {
            string ret = string.Empty;

            if (Debugger.IsAttached)
            {
                ret = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            else
            {
                ret = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            ret += @"\";
            return (ret);
        }

        /// <summary>
        /// Example: with GetPath "C:\app\", Combine gives "C:\app\data" and the appended separator
        /// makes "C:\app\data\". The trailing backslash lets GetDBFileName concatenate a file name
        /// without its own separator.
        /// </summary>
        public static string GetDataPath()
        {
            string ret = System.IO.Path.Combine(Utils.GetPath(), "data");
            ret += @"\";
            return (ret);
        }

        /// <summary>
        /// Builds the trace folder path the same way as GetDataPath but does not create it.
        /// </summary>
        public static string GetTracePath()
        {
            string ret = System.IO.Path.Combine(Utils.GetPath(), "trace");
            ret += @"\";
            return (ret);
        }

        /// <summary>
        /// Appends ".sdf" only when the name lacks it, then prefixes the data folder. For example,
        /// "snapview" and "snapview.sdf" both become "&lt;app&gt;\data\snapview.sdf". The check is
        /// case-sensitive.
        /// </summary>
        public static string GetDBFileName(string FileName)
        {
            string DBEXTENSION = ".sdf";
            string ret = Utils.GetDataPath();
            if (!FileName.EndsWith(DBEXTENSION))
            {
                FileName += DBEXTENSION;
            }
            ret += FileName;
            return (ret);
        }
    }
}

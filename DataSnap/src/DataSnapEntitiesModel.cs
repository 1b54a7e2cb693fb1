/*
 * Sets up the SQL Server Compact data access for the application. DataSnapEntitiesModel is an
 * OpenAccess context over a fixed set of mapped entity types, and it exposes the unit-of-work
 * operations through explicit interface members. Utils resolves the folders next to the program,
 * creates or upgrades the .sdf database file, and gives out raw connections to it. The SQL used to
 * build the database comes from application settings, grouped by the start of each setting's name.
 * Utils also lists working Plug and Play serial devices through WMI and splits "label=value"
 * messages.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Data.Common;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.Query;
using DataSnap;
using DataSnap.Properties;
using System.Configuration;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Reflection;
using log4net;
using DataSnap.ViewModel.Objects;
using System.Management;

namespace DataSnap
{
	/// <summary>
	/// Each constructor passes a connection, a backend configuration and a mapping source to
	/// OpenAccessContext, and uses the static defaults below for any of these that the caller
	/// leaves out.
	/// </summary>
	public class DataSnapEntitiesModel : OpenAccessContext, IDataSnapEntitiesModelUnitOfWork
	{
		/// <summary>
		/// This name is used as the connection when the caller gives none, so it is looked up as a
		/// named connection rather than used as a literal connection string.
		/// </summary>
		private static string connectionStringName = @"SnapConnection";
		/// <summary>
		/// Static fields are initialised in the order they are written, so this backend exists
		/// before any constructor can hand it to the base class.
		/// </summary>
		private static BackendConfiguration backend = GetBackendConfiguration();
		/// <summary>
		/// The mapping is read from an embedded .rlinq resource, so the entity-to-table metadata
		/// travels inside the assembly.
		/// </summary>
		private static MetadataSource metadataSource = XmlMetadataSource.FromAssemblyResource("DataSnapEntityDiagrams.rlinq");

        #region Constructors
        /// <summary>
        /// This constructor uses all three static defaults.
        /// </summary>
        public DataSnapEntitiesModel()
            : base(connectionStringName, backend, metadataSource) 
        {
        }

        /// <summary>
        /// Only the connection changes here; the SQL CE backend and the embedded mapping stay as
        /// they are.
        /// </summary>
        public DataSnapEntitiesModel(string connection): base(connection, backend, metadataSource) 
        { 
        }

        /// <summary>
        /// A caller-supplied backend replaces the default one, while the named connection and the
        /// embedded mapping are kept.
        /// </summary>
        public DataSnapEntitiesModel(BackendConfiguration backendConfiguration): base(connectionStringName, backendConfiguration, metadataSource) 
        { 
        }

        /// <summary>
        /// The metadataSource parameter hides the static field of the same name, so the caller's
        /// mapping is the one used. Only the backend comes from the static default.
        /// </summary>
        public DataSnapEntitiesModel(string connection, MetadataSource metadataSource): base(connection, backend, metadataSource) 
        { 
            
        }
        
        public DataSnapEntitiesModel(string connection, BackendConfiguration backendConfiguration, MetadataSource metadataSource): base(connection, backendConfiguration, metadataSource) 
        {
            
        }
        #endregion
            #region Queries

        /// <summary>
        /// Each of these query properties returns GetAll&lt;T&gt;() for one entity type. The query
        /// is deferred and reaches the database only when it is enumerated or materialised, for
        /// example by FirstOrDefault.
        /// </summary>
        public IQueryable<SensorlogDB> SensorlogDBs 
        { 
            get 
            { 
                return this.GetAll<SensorlogDB >(); 
            } 
        } 

        public IQueryable<ErrorlogDB> ErrorlogDBs 
        { 
            get 
            { 
                return this.GetAll<ErrorlogDB >(); 
            } 
        } 

        public IQueryable<SensorcfgDB> SensorcfgDBs 
        { 
            get 
            { 
                return this.GetAll<SensorcfgDB >(); 
            } 
        } 

        public IQueryable<SyscfgDB> SyscfgDBs 
        { 
            get 
            { 
                return this.GetAll<SyscfgDB >(); 
            } 
        } 

        public IQueryable<WavedataDB> WavedataDBs 
        { 
            get 
            { 
                return this.GetAll<WavedataDB >(); 
            } 
        } 

        public IQueryable<WaveheaderDB> WaveheaderDBs 
        { 
            get 
            { 
                return this.GetAll<WaveheaderDB >(); 
            } 
        } 

        public IQueryable<StatuslogDB> StatuslogDBs 
        { 
            get 
            { 
                return this.GetAll<StatuslogDB >(); 
            } 
        } 

        #endregion 

		
		/// <summary>
		/// Builds a new configuration for the SQL Server Compact 3.5 provider each time it is
		/// called. All other backend options keep OpenAccess's defaults.
		/// </summary>
		public static BackendConfiguration GetBackendConfiguration()
		{
			BackendConfiguration backend = new BackendConfiguration();
			backend.Backend = "sqlce";
			backend.ProviderName = "System.Data.SqlServerCe.3.5";


            return backend;
		}

		#region ContextHelpers
		/// <summary>
		/// These explicit implementations are reachable only through an interface reference. Each
		/// one forwards unchanged to the matching OpenAccessContext member.
		/// </summary>
		void IUnitOfWork.Delete(object instance)
		{
			base.Delete(instance);
		}

		void IUnitOfWork.SaveChanges()
		{
			base.SaveChanges();
		}

		void IUnitOfWork.ClearChanges()
		{
			base.ClearChanges();
		}

		void IUnitOfWork.Add(object instance)
		{
			base.Add(instance);
		}

		IQueryable<T> IUnitOfWork.GetAll<T>()
		{
			return base.GetAll<T>();
		}

        T IUnitOfWork.GetObjectByKey<T>(ObjectKey objectKey)
        {
            return base.GetObjectByKey<T>(objectKey);
        }
		#endregion
	}

    /// <summary>
    /// Database file management, path resolution, WMI device lookup and message parsing. Every path
    /// built here hangs off GetPath().
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The logger is named after the declaring type, Utils, which is taken from reflection at
        /// type initialisation.
        /// </summary>
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns true when the file already exists and needs no change, or when every statement
        /// succeeds. Any exception is logged and turns the result to false. Statements that ran
        /// before the failure are not undone.
        /// </summary>
        public static bool CreateDatabase(string name)
        {
            bool result = true;
            // The data folder must exist before SqlCeEngine can write the new .sdf file into it.
            CreateDataDirectory();
            string filename = GetDBFileName(name);

            // If the file is missing, a full schema is built. If it exists, only the statuslog
            // upgrade check below runs.
            if (!File.Exists(filename))
            {
                log.DebugFormat("Creating {0}.sdf", name);
                var connectStr = string.Format( "Data Source=\"{0}\"", filename );

                using( SqlCeConnection connection = new SqlCeConnection( connectStr ) )
                {
                    using (SqlCeEngine eng = new SqlCeEngine(connectStr))
                    {
                        try
                        {
                            // CreateDatabase writes an empty file. The connection can only be
                            // opened after that, because it is opened against this file.
                            eng.CreateDatabase();

                            connection.Open();

                            using( SqlCeCommand sqlCmd = new SqlCeCommand() )
                            {
                                sqlCmd.Connection = connection;
                                // Tables are created first, then indexes, then seed rows, because
                                // indexes and inserts need their tables to exist. Within each
                                // group, statements run in the order the settings collection
                                // enumerates them.
                                foreach(var tableSql in GetTableDefinitions())
                                {
                                    sqlCmd.CommandText = tableSql;
                                    sqlCmd.ExecuteNonQuery();
                                    log.DebugFormat("CreateDB table added: {0}", tableSql);
                                }
                                // The index statements come from every setting whose name begins
                                // with "Index".
                                foreach(var indexSql in GetIndexDefinitions())
                                {
                                    sqlCmd.CommandText = indexSql;
                                    sqlCmd.ExecuteNonQuery();
                                    log.DebugFormat("CreateDB index added: {0}", indexSql);
                                }
                                // The seed rows come from every setting whose name begins with
                                // "Insert".
                                foreach(var insertSql in GetInsertDefinitions())
                                {
                                    sqlCmd.CommandText = insertSql;
                                    sqlCmd.ExecuteNonQuery();
                                    log.DebugFormat("CreateDB data added: {0}", insertSql);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // One command object is reused for all statements. The first failing
                            // statement stops the rest of the sequence.
                            result = false;
                            log.ErrorFormat("DataSnap CreateDatabase err:{0}", ex.Message);
                        }
                    }
                }
            }
            else
            {
                // see if the new tables need to be inserted into the db
                var connectStr = string.Format("Data Source=\"{0}\"", filename);
                // The connection is opened on an existing file to check for a table added later
                // than the original schema.
                using (SqlCeConnection connection = new SqlCeConnection(connectStr))
                {
                    using (SqlCeEngine eng = new SqlCeEngine(connectStr))
                    {
                        try
                        {

                            connection.Open();

                            using SqlCeCommand sqlCmd = new SqlCeCommand();
                            sqlCmd.Connection = connection;
                            // The table name is matched exactly in INFORMATION_SCHEMA.TABLES.
                            // ExecuteScalar returns the count as an object, which is compared
                            // through its string form.
                            sqlCmd.CommandText = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='statuslog'";
                            object tableCount = sqlCmd.ExecuteScalar();
                            // A count of 0 means the file was created before the statuslog table
                            // existed. The TableStatusLog setting also begins with "Table", so new
                            // databases get this table from GetTableDefinitions.
                            if (tableCount.ToString().Equals("0"))
                            {
                                // The loop stops at the first setting named exactly
                                // TableStatusLog. If no such setting exists, nothing is run and
                                // the result stays true.
                                foreach (SettingsProperty allSettings in Settings.Default.Properties)
                                {
                                    if (allSettings.Name.Equals("TableStatusLog"))
                                    {
                                        sqlCmd.CommandText = allSettings.DefaultValue.ToString();
                                        sqlCmd.ExecuteNonQuery();
                                        log.DebugFormat("statuslog table inserted");
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            result = false;
                            log.ErrorFormat("SnapView CreateDatabase update err:{0}", ex.Message);
                        }
                    }
                }
            }

            // The result is false only if an exception was caught in whichever branch ran.
            return result;
        }

        /// <summary>
        /// Returns the default value of each setting whose name begins with the prefix, in the
        /// order the collection enumerates them. For example, "Table" matches TableStatusLog. The
        /// list is empty when nothing matches.
        /// </summary>
        public static List<string> GetSettings(string prefix)
        {
            List<string> s_list = new List<string>();

            foreach(SettingsProperty allSettings in Settings.Default.Properties)
            {
                if(allSettings.Name.StartsWith(prefix))
                {
                    // DefaultValue is the value defined with the setting, not any value changed
                    // for the user at run time.
                    s_list.Add(allSettings.DefaultValue.ToString());
                }
            }

            return s_list;
        }

        public static List<string> GetTableDefinitions()
        {
            return GetSettings("Table");
        }

        public static List<string> GetInsertDefinitions()
        {
            return GetSettings("Insert");
        }

        public static List<string> GetIndexDefinitions()
        {
            return GetSettings("Index");
        }

        /// <summary>
        /// Creates the data folder under GetPath() when it is missing. An existing folder is left
        /// as it is.
        /// </summary>
        public static void CreateDataDirectory()
        {
            string dirname = Path.Combine(GetPath(), "data");

            if (!Directory.Exists(dirname))
            {
                Directory.CreateDirectory(dirname);
            }
        }

        /// <summary>
        /// Turns a numeric system id into the file name, so sysid 42 opens data\42.sdf.
        /// </summary>
        public static SqlCeConnection ConnectToDatabase(uint sysid)
        {
            return ConnectToDatabase(sysid.ToString());
        }

        public static SqlCeConnection ConnectToDatabase(string sysid)
        {
            string filename = GetDBFileName(sysid);
            // The connection is returned unopened. The caller must open it and dispose of it.
            string connectString = string.Format("Data Source={0}", filename);
            return new SqlCeConnection(connectString);
        }

        ///<summary>
        /// returns the path of the executing assembly
        ///</summary>
        public static string GetPath()
        {
            // When a debugger is attached, the path is the folder of the executing assembly.
            // Otherwise it is that folder's parent. Either way it ends with a backslash.
            string path = string.Empty;

            if (System.Diagnostics.Debugger.IsAttached)
            {
                path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            else
            {
                string company = string.Empty;
                string title = string.Empty;

                Assembly entryAssembly = Assembly.GetEntryAssembly();
                object[] oAttributes = entryAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), true);

                if (oAttributes.Length > 0)
                {
                    AssemblyCompanyAttribute oCompanyAttribute = (AssemblyCompanyAttribute)oAttributes[0];
                    company = oCompanyAttribute.Company;
                }

                oAttributes = entryAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);

                if (oAttributes.Length > 0)
                {
                    AssemblyTitleAttribute oTitleAttribute = (AssemblyTitleAttribute)oAttributes[0];
                    title = oTitleAttribute.Title;
                }

                // remove the \Debug from bin path, should find the root directory
                string binPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The path is split on backslashes and the last segment is dropped, so "X\App\bin"
                // becomes "X\App".
                List<string> pth = binPath.Split( '\\' ).ToList();

                pth.RemoveAt( pth.Count - 1 );

                path = string.Join("\\", pth.ToArray());
            }

            // The trailing separator lets callers append file or folder names by simple
            // concatenation, as GetDBFileName does.
            path += "\\";

            return path;
        }

        ///<summary>
        /// returns the path of for the data directory where the db is expected to be
        ///</summary>
        public static string GetDataPath()
        {
            string path = Path.Combine(GetPath(), "data");

            path += "\\";

            return path;
        }

        ///<summary>
        /// returns the path of the trace directory
        ///</summary>
        public static string GetTracePath()
        {
            string path = Path.Combine(GetPath(), "trace");

            path += "\\";

            return path;
        }

        /// <summary>
        /// Builds the full path of a database file inside the data folder, adding ".sdf" when it is
        /// missing. For example, "42" becomes data\42.sdf, and "42.sdf" is left as it is.
        /// </summary>
        public static string GetDBFileName(string FileName)
        {
            string ext = ".sdf";
            string data = GetDataPath();

            // The extension check is case-sensitive, so a name ending in ".SDF" gets a second
            // extension.
            if (!FileName.EndsWith(ext))
                FileName += ext;

            data += FileName;

            return data;
        }

        ///<summary>
        /// Get all ports that are associated with a sensorlink.
        /// This will add only sensorlink units that have a status of OK
        /// if the com port is not found it will not be added.
        ///</summary>
        public static List<CommPortWMI> GetSensorLinksWMI()
        {
            // The list is returned even when the query fails, holding any devices already added.
            // An empty list can therefore mean no devices or an error, and only the log tells
            // which.
            List<CommPortWMI> list = new List<CommPortWMI>();

            try
            {
                // In WMI, ConfigManagerErrorCode 0 means the device is working properly, and the %
                // wildcards match the text anywhere in DeviceID.
                var query = new WqlObjectQuery("SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode = 0 AND DeviceID like '%DALVANIX_SDILINK%'");

                using( ManagementObjectSearcher s = new ManagementObjectSearcher() )
                {
                    s.Query = query;
                    // Each matching device is wrapped in a CommPortWMI, which receives the
                    // ManagementObject.
                    foreach( ManagementObject mo in s.Get() )
                    {
                        if( mo != null )
                        {
                            log.DebugFormat("Found sensorlink. DeviceID: [{0}]  Caption:[{1}]", mo["DeviceID"].ToString(), mo["Caption"].ToString());
                            list.Add( new CommPortWMI( mo ) );
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Exceptions from WMI, or from reading a missing DeviceID or Caption property, end
                // the scan here.
                log.ErrorFormat("error getting list of data snaps. err:{0}", ex.Message);
            }
            return list;
        }

        ///<summary>
        /// Get all com ports that are assigned to an Dalvanix datasnap
        /// This will only add ports that are OK
        /// if the com port is not populated don't add it to the list
        ///</summary>
        public static List<CommPortWMI> GetDataSnapsWMI()
        {
            List<CommPortWMI> list = new List<CommPortWMI>();
            // The variable step records the last stage reached, so the error log shows where the
            // WMI scan failed.
            string step = "Setting up WMIQuery";

            try
            {
                var query = new WqlObjectQuery("SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode = 0 AND DeviceID like '%DALVANIX_DATASNAP%'");

                step = "Setting up ManagementOjectSearcher";

                using( ManagementObjectSearcher s = new ManagementObjectSearcher() )
                {
                    step = "Linking WMIQuery";

                    s.Query = query;

                    step = "Scanning Management Objects";

                    foreach(ManagementObject mo in s.Get())
                    {
                        step = "Testing Management Object";

                        if( mo != null )
                        {
                            log.DebugFormat("Found datasnap. DeviceID: [{0}]  Caption:[{1}]", mo["DeviceID"].ToString(), mo["Caption"].ToString());
                            list.Add( new CommPortWMI( mo ) );
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Unlike the sensorlink scan, this log entry includes the stage in parentheses.
                log.ErrorFormat("error getting list of data snaps. err:{0} ({1})", ex.Message,step);
            }
            return list;
        }

        /// <summary>
        /// Splits on single spaces, then on '=', so "A=1 B=2" gives {A:1, B:2}. Any text after a
        /// second '=' in a token is dropped.
        /// </summary>
        public static Dictionary<string,string> ParseLabelDataPairs(string msg)
        {
            var tokens = msg.Split( new char[] { ' ' } );
            var dict = new Dictionary<string, string>();

            foreach( var token in tokens )
            {
                var pair = token.Split( new char[] { '=' } );
                // A token without '=' throws IndexOutOfRangeException, and a repeated label throws
                // ArgumentException from Dictionary.Add. Neither exception is caught here.
                dict.Add( pair[ 0 ], pair[ 1 ] );
            }

            return dict;
        }
    }
}

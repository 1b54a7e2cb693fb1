namespace DataSnap.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE sensorlog (logid bigint NOT NULL PRIMARY KEY,sensorid bigint NOT NULL,data1 real,data2 real,data3 real,data4 real,data5 real,time datetime NOT NULL)")]
        public string TableSensorLog {
            get {
                return ((string)(this["TableSensorLog"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE errorlog (logid bigint NOT NULL PRIMARY KEY,sensorid bigint NOT NULL,errcode real,errdata1 real,errdata2 real,time datetime NOT NULL)")]
        public string TableErrorLog {
            get {
                return ((string)(this["TableErrorLog"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE statuslog (logid bigint NOT NULL PRIMARY KEY,sensorid int NOT NULL,readtime real,voltage real,sleepcurrent real,temperature real,avgcurrent real,time datetime NOT NULL)")]
        public string TableStatusLog {
            get {
                return ((string)(this["TableStatusLog"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE sensorcfg (id bigint NOT NULL PRIMARY KEY,active bit,addr nvarchar(1),company nvarchar(8),model nvarchar(6),name nvarchar(40),r1descr nvarchar(20),r2descr nvarchar(20),r3descr nvarchar(20),r4descr nvarchar(20),r5descr nvarchar(20),sdiversion nvarchar(3),sn nvarchar(30),version nvarchar(3))")]
        public string TableSensorCfg {
            get {
                return ((string)(this["TableSensorCfg"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE syscfg (uid int NOT NULL PRIMARY KEY,sysid nvarchar(16),name nvarchar(50),interval int,startup int,idlepower bit,echo bit,retry bit)")]
        public string TableSysCfg {
            get {
                return ((string)(this["TableSysCfg"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE waveheader (sensorid bigint NOT NULL,time datetime NOT NULL,waveid bigint NOT NULL,scanstart int NOT NULL,numpoints int NOT NULL,initialvolts real NOT NULL,steadystate real NOT NULL,PRIMARY KEY (sensorid,time))")]
        public string TableWaveHeader {
            get {
                return ((string)(this["TableWaveHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE wavedata (uid int NOT NULL IDENTITY PRIMARY KEY,waveid bigint NOT NULL,wavetime int NOT NULL,wavevoltage real NOT NULL)")]
        public string TableWaveData {
            get {
                return ((string)(this["TableWaveData"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE INDEX ix_sensorlog_sensorid_time ON sensorlog (sensorid,time)")]
        public string IndexSensorLog {
            get {
                return ((string)(this["IndexSensorLog"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE INDEX ix_wavedata_waveid ON wavedata (waveid)")]
        public string IndexWaveData {
            get {
                return ((string)(this["IndexWaveData"]));
            }
        }
    }
}

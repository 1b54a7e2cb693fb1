namespace SnapView.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE datafolder (uid int NOT NULL IDENTITY PRIMARY KEY,snapid nvarchar(30) not null,snapname nvarchar(50),sensorid bigint not null,sensorname nvarchar(40),sensorsn nvarchar(30),r1 nvarchar(20),r2 nvarchar(20),r3 nvarchar(20),r4 nvarchar(20),r5 nvarchar(20))")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TableDataFolder {
            get {
                return ((string)(this["TableDataFolder"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("650")]
        public double AppHeight {
            get {
                return ((double)(this["AppHeight"]));
            }
            set {
                this["AppHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1100")]
        public double AppWidth {
            get {
                return ((double)(this["AppWidth"]));
            }
            set {
                this["AppWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double AppTop {
            get {
                return ((double)(this["AppTop"]));
            }
            set {
                this["AppTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double AppLeft {
            get {
                return ((double)(this["AppLeft"]));
            }
            set {
                this["AppLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.WindowState AppWindowState {
            get {
                return ((global::System.Windows.WindowState)(this["AppWindowState"]));
            }
            set {
                this["AppWindowState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BlueSkin")]
        public string Skin {
            get {
                return ((string)(this["Skin"]));
            }
            set {
                this["Skin"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix TDR315\',\'Moisture [%]\',\'Te" +
            "mperature [C]\',\'Permittivity []\',\'Conductivity [uS/cm]\',\'PWEC [uS/cm]\' WHERE N" +
            "OT EXISTS (SELECT name from reading WHERE name = \'Dalvanix TDR315\')")]
        public string InsertTDR315Reading {
            get {
                return ((string)(this["InsertTDR315Reading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix P03031\',\'Moisture [%]\',\'" +
            "Temperature [C]\',\'Permittivity []\',\'Conductivity [dS/m]\',null WHERE NOT EXIST" +
            "S (SELECT name from reading WHERE name = \'Dalvanix P03031\')")]
        public string InsertPReading {
            get {
                return ((string)(this["InsertPReading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix TDT\',\'Moisture [%]\',\'Te" +
            "mperature [C]\',\'Permittivity []\',\'Conductivity [dS/m]\',null WHERE NOT EXISTS " +
            "(SELECT name from reading WHERE name = \'Dalvanix TDT\')")]
        public string InsertTDTReading {
            get {
                return ((string)(this["InsertTDTReading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix TR315L\',\'Moisture [%]\'," +
            "\'Temperature [C]\',\'Permittivity []\',\'Conductivity [uS/cm]\',\'PWEC [uS/cm]\' WH" +
            "ERE NOT EXISTS (SELECT name from reading WHERE name = \'Dalvanix TR315L\')")]
        public string InsertTDR315LReading {
            get {
                return ((string)(this["InsertTDR315LReading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix TR310S\',\'Moisture [%]\'," +
            "\'Temperature [C]\',\'Permittivity []\',\'Conductivity [uS/cm]\',\'PWEC [uS/cm]\' WH" +
            "ERE NOT EXISTS (SELECT name from reading WHERE name = \'Dalvanix TR310S\')")]
        public string InsertTDR310SReading {
            get {
                return ((string)(this["InsertTDR310SReading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix TR315H\',\'Moisture [%]\'," +
            "\'Temperature [C]\',\'Permittivity []\',\'Conductivity [uS/cm]\',\'PWEC [uS/cm]\' WH" +
            "ERE NOT EXISTS (SELECT name from reading WHERE name = \'Dalvanix TR315H\')")]
        public string InsertTDR315HReading {
            get {
                return ((string)(this["InsertTDR315HReading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix TR310H\',\'Moisture [%]\'," +
            "\'Temperature [C]\',\'Permittivity []\',\'Conductivity [uS/cm]\',\'PWEC [uS/cm]\' WH" +
            "ERE NOT EXISTS (SELECT name from reading WHERE name = \'Dalvanix TR310H\')")]
        public string InsertTDR310HReading {
            get {
                return ((string)(this["InsertTDR310HReading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix TR305H\',\'Moisture [%]\'," +
            "\'Temperature [C]\',\'Permittivity []\',\'Conductivity [uS/cm]\',\'PWEC [uS/cm]\' WH" +
            "ERE NOT EXISTS (SELECT name from reading WHERE name = \'Dalvanix TR305H\')")]
        public string InsertTDR305HReading {
            get {
                return ((string)(this["InsertTDR305HReading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix THum01\',\'Temperature [C" +
            "]\',\'Humidity [%]\',null,null,null WHERE NOT EXISTS (SELECT name from reading WHER" +
            "E name = \'Dalvanix THum01\')")]
        public string InsertTHum01Reading {
            get {
                return ((string)(this["InsertTHum01Reading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix Temp01\',\'Temperature [C" +
            "]\',null,null,null,null WHERE NOT EXISTS (SELECT name from reading WHERE name = \'" +
            "Dalvanix Temp01\')")]
        public string InsertTemp01Reading {
            get {
                return ((string)(this["InsertTemp01Reading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CREATE TABLE reading (uid int NOT NULL IDENTITY PRIMARY KEY,name nvarchar(14) not " +
            "null,r1 nvarchar(20),r2 nvarchar(20),r3 nvarchar(20),r4 nvarchar(20),r5 nvarchar(2" +
            "0))")]
        public string TableReading {
            get {
                return ((string)(this["TableReading"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("INSERT INTO reading(name,r1,r2,r3,r4,r5) SELECT \'Dalvanix 003031\',\'Moisture [%]\',\'" +
            "Temperature [C]\',\'Permittivity []\',\'Conductivity [dS/m]\',null WHERE NOT EXIST" +
            "S (SELECT name from reading WHERE name = \'Dalvanix 003031\')")]
        public string InsertReading {
            get {
                return ((string)(this["InsertReading"]));
            }
        }
    }
}

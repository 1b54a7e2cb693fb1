namespace SnapView.Resources {
    // Public, because the XAML reads these texts through {x:Static}.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class App {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal App() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SnapView.Resources.App", typeof(App).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddDalvanixSensorsFailed {
            get {
                return ResourceManager.GetString("AddDalvanixSensorsFailed", resourceCulture);
            }
        }
        
        public static string AddSensorFailed {
            get {
                return ResourceManager.GetString("AddSensorFailed", resourceCulture);
            }
        }
        
        public static string AppLaunchError {
            get {
                return ResourceManager.GetString("AppLaunchError", resourceCulture);
            }
        }
        
        public static string AreYouSureFactoryReset {
            get {
                return ResourceManager.GetString("AreYouSureFactoryReset", resourceCulture);
            }
        }
        
        public static string AreYouSureLogDelete {
            get {
                return ResourceManager.GetString("AreYouSureLogDelete", resourceCulture);
            }
        }
        
        public static string AreYouSurePurgeLogs {
            get {
                return ResourceManager.GetString("AreYouSurePurgeLogs", resourceCulture);
            }
        }
        
        public static string AreYouSureReadingDelete {
            get {
                return ResourceManager.GetString("AreYouSureReadingDelete", resourceCulture);
            }
        }
        
        public static string AreYouSureRemoveSensor {
            get {
                return ResourceManager.GetString("AreYouSureRemoveSensor", resourceCulture);
            }
        }
        
        public static string AreYouSureSaveCfgData {
            get {
                return ResourceManager.GetString("AreYouSureSaveCfgData", resourceCulture);
            }
        }
        
        public static string AreYouSureSensorDelete {
            get {
                return ResourceManager.GetString("AreYouSureSensorDelete", resourceCulture);
            }
        }
        
        public static string AreYouSuresSaveSensorCfg {
            get {
                return ResourceManager.GetString("AreYouSuresSaveSensorCfg", resourceCulture);
            }
        }
        
        public static string BeginDateAfterEndDate {
            get {
                return ResourceManager.GetString("BeginDateAfterEndDate", resourceCulture);
            }
        }
        
        public static string CSVExtension {
            get {
                return ResourceManager.GetString("CSVExtension", resourceCulture);
            }
        }
        
        public static string CSVFilter {
            get {
                return ResourceManager.GetString("CSVFilter", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CancelExport {
            get {
                return ResourceManager.GetString("CancelExport", resourceCulture);
            }
        }
        
        public static string CantDisableSync {
            get {
                return ResourceManager.GetString("CantDisableSync", resourceCulture);
            }
        }
        
        public static string ClickAction {
            get {
                return ResourceManager.GetString("ClickAction", resourceCulture);
            }
        }
        
        public static string CloseCurConnOpenNew {
            get {
                return ResourceManager.GetString("CloseCurConnOpenNew", resourceCulture);
            }
        }
        
        public static string CommunicationError {
            get {
                return ResourceManager.GetString("CommunicationError", resourceCulture);
            }
        }
        
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CopyData {
            get {
                return ResourceManager.GetString("CopyData", resourceCulture);
            }
        }
        
        public static string CreateNewFolder {
            get {
                return ResourceManager.GetString("CreateNewFolder", resourceCulture);
            }
        }
        
        public static string DataSnap {
            get {
                return ResourceManager.GetString("DataSnap", resourceCulture);
            }
        }
        
        public static string DataSnapAlreadyConnected {
            get {
                return ResourceManager.GetString("DataSnapAlreadyConnected", resourceCulture);
            }
        }
        
        public static string DataSnapExport {
            get {
                return ResourceManager.GetString("DataSnapExport", resourceCulture);
            }
        }
        
        public static string DataSnapId {
            get {
                return ResourceManager.GetString("DataSnapId", resourceCulture);
            }
        }
        
        public static string DataSnapName {
            get {
                return ResourceManager.GetString("DataSnapName", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteAll {
            get {
                return ResourceManager.GetString("DeleteAll", resourceCulture);
            }
        }
        
        public static string DeleteAllRecords {
            get {
                return ResourceManager.GetString("DeleteAllRecords", resourceCulture);
            }
        }
        
        public static string DeleteLogsFailed {
            get {
                return ResourceManager.GetString("DeleteLogsFailed", resourceCulture);
            }
        }
        
        public static string DeleteSelected1 {
            get {
                return ResourceManager.GetString("DeleteSelected1", resourceCulture);
            }
        }
        
        public static string DeleteSelectedRecords {
            get {
                return ResourceManager.GetString("DeleteSelectedRecords", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DestFolderCreateFailed {
            get {
                return ResourceManager.GetString("DestFolderCreateFailed", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorReadingSensor {
            get {
                return ResourceManager.GetString("ErrorReadingSensor", resourceCulture);
            }
        }
        
        public static string ErrorReadingSnap {
            get {
                return ResourceManager.GetString("ErrorReadingSnap", resourceCulture);
            }
        }
        
        public static string ErrorType {
            get {
                return ResourceManager.GetString("ErrorType", resourceCulture);
            }
        }
        
        public static string Errors {
            get {
                return ResourceManager.GetString("Errors", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string ExportDatesNotSet {
            get {
                return ResourceManager.GetString("ExportDatesNotSet", resourceCulture);
            }
        }
        
        public static string ExportFailure {
            get {
                return ResourceManager.GetString("ExportFailure", resourceCulture);
            }
        }
        
        public static string ExportSuccess {
            get {
                return ResourceManager.GetString("ExportSuccess", resourceCulture);
            }
        }
        
        public static string ExportWarning {
            get {
                return ResourceManager.GetString("ExportWarning", resourceCulture);
            }
        }
        
        public static string FactoryReset {
            get {
                return ResourceManager.GetString("FactoryReset", resourceCulture);
            }
        }
        
        public static string FactoryResetFailed {
            get {
                return ResourceManager.GetString("FactoryResetFailed", resourceCulture);
            }
        }
        
        public static string FactoryResetSuccess {
            get {
                return ResourceManager.GetString("FactoryResetSuccess", resourceCulture);
            }
        }
        
        public static string FailedSensorDataCopy {
            get {
                return ResourceManager.GetString("FailedSensorDataCopy", resourceCulture);
            }
        }
        
        public static string Failure {
            get {
                return ResourceManager.GetString("Failure", resourceCulture);
            }
        }
        
        public static string FirmwareFilter {
            get {
                return ResourceManager.GetString("FirmwareFilter", resourceCulture);
            }
        }
        
        public static string FirmwareUpgrade {
            get {
                return ResourceManager.GetString("FirmwareUpgrade", resourceCulture);
            }
        }
        
        public static string FirmwareUpgradeFailed {
            get {
                return ResourceManager.GetString("FirmwareUpgradeFailed", resourceCulture);
            }
        }
        
        public static string FirmwareUpgradeSuccess {
            get {
                return ResourceManager.GetString("FirmwareUpgradeSuccess", resourceCulture);
            }
        }
        
        public static string FirmwareUpgradeUnplugUSB {
            get {
                return ResourceManager.GetString("FirmwareUpgradeUnplugUSB", resourceCulture);
            }
        }
        
        public static string InvalidDestFolder {
            get {
                return ResourceManager.GetString("InvalidDestFolder", resourceCulture);
            }
        }
        
        public static string InvalidDestFolderDescr {
            get {
                return ResourceManager.GetString("InvalidDestFolderDescr", resourceCulture);
            }
        }
        
        public static string LogTimeTable {
            get {
                return ResourceManager.GetString("LogTimeTable", resourceCulture);
            }
        }
        
        public static string LoggerTime {
            get {
                return ResourceManager.GetString("LoggerTime", resourceCulture);
            }
        }
        
        public static string LogsLeftToSyncFromDataSnap {
            get {
                return ResourceManager.GetString("LogsLeftToSyncFromDataSnap", resourceCulture);
            }
        }
        
        public static string MaxDataItemsReached {
            get {
                return ResourceManager.GetString("MaxDataItemsReached", resourceCulture);
            }
        }
        
        public static string MaxDataItemsReachedDescr {
            get {
                return ResourceManager.GetString("MaxDataItemsReachedDescr", resourceCulture);
            }
        }
        
        public static string MustSelectSensor {
            get {
                return ResourceManager.GetString("MustSelectSensor", resourceCulture);
            }
        }
        
        public static string NoDataSnaps {
            get {
                return ResourceManager.GetString("NoDataSnaps", resourceCulture);
            }
        }
        
        public static string NoDataSnapsSelected {
            get {
                return ResourceManager.GetString("NoDataSnapsSelected", resourceCulture);
            }
        }
        
        public static string NoSensorsSelected {
            get {
                return ResourceManager.GetString("NoSensorsSelected", resourceCulture);
            }
        }
        
        public static string NumberAbbrev {
            get {
                return ResourceManager.GetString("NumberAbbrev", resourceCulture);
            }
        }
        
        public static string OnlyDalvanixSensorsConnected {
            get {
                return ResourceManager.GetString("OnlyDalvanixSensorsConnected", resourceCulture);
            }
        }
        
        public static string OnlyRemovesLogsSelected {
            get {
                return ResourceManager.GetString("OnlyRemovesLogsSelected", resourceCulture);
            }
        }
        
        public static string OnlySingleSensorConnected {
            get {
                return ResourceManager.GetString("OnlySingleSensorConnected", resourceCulture);
            }
        }
        
        public static string PurgeLogs {
            get {
                return ResourceManager.GetString("PurgeLogs", resourceCulture);
            }
        }
        
        public static string PurgeLogsFailed {
            get {
                return ResourceManager.GetString("PurgeLogsFailed", resourceCulture);
            }
        }
        
        public static string PurgeLogsSuccess {
            get {
                return ResourceManager.GetString("PurgeLogsSuccess", resourceCulture);
            }
        }
        
        public static string Reading {
            get {
                return ResourceManager.GetString("Reading", resourceCulture);
            }
        }
        
        public static string Reading1 {
            get {
                return ResourceManager.GetString("Reading1", resourceCulture);
            }
        }
        
        public static string Reading2 {
            get {
                return ResourceManager.GetString("Reading2", resourceCulture);
            }
        }
        
        public static string Reading3 {
            get {
                return ResourceManager.GetString("Reading3", resourceCulture);
            }
        }
        
        public static string Reading4 {
            get {
                return ResourceManager.GetString("Reading4", resourceCulture);
            }
        }
        
        public static string Reading5 {
            get {
                return ResourceManager.GetString("Reading5", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RefreshDataView {
            get {
                return ResourceManager.GetString("RefreshDataView", resourceCulture);
            }
        }
        
        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        public static string RemoveSensorFailed {
            get {
                return ResourceManager.GetString("RemoveSensorFailed", resourceCulture);
            }
        }
        
        public static string RepairDB {
            get {
                return ResourceManager.GetString("RepairDB", resourceCulture);
            }
        }
        
        public static string RepairDBClickInfo {
            get {
                return ResourceManager.GetString("RepairDBClickInfo", resourceCulture);
            }
        }
        
        public static string RestartApp {
            get {
                return ResourceManager.GetString("RestartApp", resourceCulture);
            }
        }
        
        public static string Routine {
            get {
                return ResourceManager.GetString("Routine", resourceCulture);
            }
        }
        
        public static string SNColon {
            get {
                return ResourceManager.GetString("SNColon", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveCfgDataBeforeContinue {
            get {
                return ResourceManager.GetString("SaveCfgDataBeforeContinue", resourceCulture);
            }
        }
        
        public static string SaveConfigFail {
            get {
                return ResourceManager.GetString("SaveConfigFail", resourceCulture);
            }
        }
        
        public static string SaveConfiguration {
            get {
                return ResourceManager.GetString("SaveConfiguration", resourceCulture);
            }
        }
        
        public static string SaveData {
            get {
                return ResourceManager.GetString("SaveData", resourceCulture);
            }
        }
        
        public static string SaveDataSuccess {
            get {
                return ResourceManager.GetString("SaveDataSuccess", resourceCulture);
            }
        }
        
        public static string SaveSensorFailed {
            get {
                return ResourceManager.GetString("SaveSensorFailed", resourceCulture);
            }
        }
        
        public static string SearchingForDataSnaps {
            get {
                return ResourceManager.GetString("SearchingForDataSnaps", resourceCulture);
            }
        }
        
        public static string SelectFirmwareFile {
            get {
                return ResourceManager.GetString("SelectFirmwareFile", resourceCulture);
            }
        }
        
        public static string Sensor {
            get {
                return ResourceManager.GetString("Sensor", resourceCulture);
            }
        }
        
        public static string SensorId {
            get {
                return ResourceManager.GetString("SensorId", resourceCulture);
            }
        }
        
        public static string SensorName {
            get {
                return ResourceManager.GetString("SensorName", resourceCulture);
            }
        }
        
        public static string SensorReadFail {
            get {
                return ResourceManager.GetString("SensorReadFail", resourceCulture);
            }
        }
        
        public static string SensorSN {
            get {
                return ResourceManager.GetString("SensorSN", resourceCulture);
            }
        }
        
        public static string SensorValidate {
            get {
                return ResourceManager.GetString("SensorValidate", resourceCulture);
            }
        }
        
        public static string SensorValidateFail {
            get {
                return ResourceManager.GetString("SensorValidateFail", resourceCulture);
            }
        }
        
        public static string SetReadingsAsDefault {
            get {
                return ResourceManager.GetString("SetReadingsAsDefault", resourceCulture);
            }
        }
        
        public static string SetSysTime {
            get {
                return ResourceManager.GetString("SetSysTime", resourceCulture);
            }
        }
        
        public static string SetSysTimeFail {
            get {
                return ResourceManager.GetString("SetSysTimeFail", resourceCulture);
            }
        }
        
        public static string Shape {
            get {
                return ResourceManager.GetString("Shape", resourceCulture);
            }
        }
        
        public static string Snap {
            get {
                return ResourceManager.GetString("Snap", resourceCulture);
            }
        }
        
        public static string SpecifyDestFolder {
            get {
                return ResourceManager.GetString("SpecifyDestFolder", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string StatusType {
            get {
                return ResourceManager.GetString("StatusType", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string SuccessfulSensorDataCopy {
            get {
                return ResourceManager.GetString("SuccessfulSensorDataCopy", resourceCulture);
            }
        }
        
        public static string SyncStatusInactive {
            get {
                return ResourceManager.GetString("SyncStatusInactive", resourceCulture);
            }
        }
        
        public static string ThemeChangeOnRestart {
            get {
                return ResourceManager.GetString("ThemeChangeOnRestart", resourceCulture);
            }
        }
        
        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        public static string UnableToConnect {
            get {
                return ResourceManager.GetString("UnableToConnect", resourceCulture);
            }
        }
        
        public static string Units {
            get {
                return ResourceManager.GetString("Units", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WaveFormExport {
            get {
                return ResourceManager.GetString("WaveFormExport", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}

namespace DataSnap.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DataSnap.Resources.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ChangeDalvanixAddressError {
            get {
                return ResourceManager.GetString("ChangeDalvanixAddressError", resourceCulture);
            }
        }
        
        internal static string ChangeAddressError {
            get {
                return ResourceManager.GetString("ChangeAddressError", resourceCulture);
            }
        }
        
        internal static string ErrLogBadData {
            get {
                return ResourceManager.GetString("ErrLogBadData", resourceCulture);
            }
        }
        
        internal static string ErrLogBadResponse {
            get {
                return ResourceManager.GetString("ErrLogBadResponse", resourceCulture);
            }
        }
        
        internal static string ErrLogBadSensorIdx {
            get {
                return ResourceManager.GetString("ErrLogBadSensorIdx", resourceCulture);
            }
        }
        
        internal static string ErrLogNoData {
            get {
                return ResourceManager.GetString("ErrLogNoData", resourceCulture);
            }
        }
        
        internal static string ErrLogNoResponse {
            get {
                return ResourceManager.GetString("ErrLogNoResponse", resourceCulture);
            }
        }
        
        internal static string ErrLogParityError {
            get {
                return ResourceManager.GetString("ErrLogParityError", resourceCulture);
            }
        }
        
        internal static string ErrLogPowerRestored {
            get {
                return ResourceManager.GetString("ErrLogPowerRestored", resourceCulture);
            }
        }
        
        internal static string ErrLogRTCFail {
            get {
                return ResourceManager.GetString("ErrLogRTCFail", resourceCulture);
            }
        }
        
        internal static string ErrLogShortCircuit {
            get {
                return ResourceManager.GetString("ErrLogShortCircuit", resourceCulture);
            }
        }
        
        internal static string ErrLogTimeChanged {
            get {
                return ResourceManager.GetString("ErrLogTimeChanged", resourceCulture);
            }
        }
        
        internal static string ErrLogTimeChanging {
            get {
                return ResourceManager.GetString("ErrLogTimeChanging", resourceCulture);
            }
        }
        
        internal static string ErrLogUnknownError {
            get {
                return ResourceManager.GetString("ErrLogUnknownError", resourceCulture);
            }
        }
        
        internal static string FactoryResetFail {
            get {
                return ResourceManager.GetString("FactoryResetFail", resourceCulture);
            }
        }
        
        internal static string MaxSensorCountReached {
            get {
                return ResourceManager.GetString("MaxSensorCountReached", resourceCulture);
            }
        }
        
        internal static string NextSensorReadingColon {
            get {
                return ResourceManager.GetString("NextSensorReadingColon", resourceCulture);
            }
        }
        
        internal static string NoDataSnaps {
            get {
                return ResourceManager.GetString("NoDataSnaps", resourceCulture);
            }
        }
        
        internal static string NoOrTooManySensors {
            get {
                return ResourceManager.GetString("NoOrTooManySensors", resourceCulture);
            }
        }
        
        internal static string NoSensorDetected {
            get {
                return ResourceManager.GetString("NoSensorDetected", resourceCulture);
            }
        }
        
        internal static string NoSensors {
            get {
                return ResourceManager.GetString("NoSensors", resourceCulture);
            }
        }
        
        internal static string PurgeLogFail {
            get {
                return ResourceManager.GetString("PurgeLogFail", resourceCulture);
            }
        }
        
        internal static string Reading {
            get {
                return ResourceManager.GetString("Reading", resourceCulture);
            }
        }
        
        internal static string Reading1 {
            get {
                return ResourceManager.GetString("Reading1", resourceCulture);
            }
        }
        
        internal static string Reading2 {
            get {
                return ResourceManager.GetString("Reading2", resourceCulture);
            }
        }
        
        internal static string Reading3 {
            get {
                return ResourceManager.GetString("Reading3", resourceCulture);
            }
        }
        
        internal static string Reading4 {
            get {
                return ResourceManager.GetString("Reading4", resourceCulture);
            }
        }
        
        internal static string Reading5 {
            get {
                return ResourceManager.GetString("Reading5", resourceCulture);
            }
        }
        
        internal static string ReadingSensors {
            get {
                return ResourceManager.GetString("ReadingSensors", resourceCulture);
            }
        }
        
        internal static string SavingSensorData {
            get {
                return ResourceManager.GetString("SavingSensorData", resourceCulture);
            }
        }
        
        internal static string SearchingForDataSnaps {
            get {
                return ResourceManager.GetString("SearchingForDataSnaps", resourceCulture);
            }
        }
        
        internal static string SearchingForSensorsOn {
            get {
                return ResourceManager.GetString("SearchingForSensorsOn", resourceCulture);
            }
        }
        
        internal static string SensorReadDenied {
            get {
                return ResourceManager.GetString("SensorReadDenied", resourceCulture);
            }
        }
        
        internal static string SensorReadError {
            get {
                return ResourceManager.GetString("SensorReadError", resourceCulture);
            }
        }
        
        internal static string SensorsDontMatch {
            get {
                return ResourceManager.GetString("SensorsDontMatch", resourceCulture);
            }
        }
        
        internal static string SensorsDots {
            get {
                return ResourceManager.GetString("SensorsDots", resourceCulture);
            }
        }
        
        internal static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        internal static string UnnamedDataSnap {
            get {
                return ResourceManager.GetString("UnnamedDataSnap", resourceCulture);
            }
        }
        
        internal static string UnnamedSensor {
            get {
                return ResourceManager.GetString("UnnamedSensor", resourceCulture);
            }
        }
    }
}

/*
 * Holds one sensor's configuration, filled either from the label/value text a controller returns
 * or from a database row, and raises a change notification for each property that actually
 * changes. Both filling constructors finish by taking a snapshot into BackupData, which
 * CancelChanges later copies back, and SaveSensorToController retakes it after a save. Controller
 * work goes through a Protocol object: AddToController and SaveSensorToController call AddSensor
 * and then FormatSensor, RemoveFromController calls RemoveSensor, and Read calls ReadSensor,
 * retrying while the sensor answers BUSY. The identity string is a fixed-width record that
 * ParseIdentificationString splits and CreateIdentityString rebuilds.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;
using Dalvanix.WASUP;

using DataSnap.Resources;

using log4net;

namespace DataSnap.ViewModel.Objects
{
    //Used to communicate sensors with controller
    public class SensorCfg : VMBaseNotify
    {
        /// <summary>
        /// Label keys looked up in the dictionary that ParseLabelDataPairs returns; the string
        /// constructor uses all of them and GetReadingDescriptions uses only R1 to R5. No key
        /// exists for Company, which is set only from IDENTITY or from a database row.
        /// </summary>
        const string ID = "ID";
        const string ADDR = "ADDR";

        const string NAME = "NAME";
        const string IDENTITY = "IDENTITY";
        const string R1 = "R1";
        const string R2 = "R2";
        const string R3 = "R3";
        const string R4 = "R4";
        const string R5 = "R5";
        const string SN = "SN";
        const string MODEL = "MODEL";
        const string VER = "VER";

        /// <summary>
        /// Snapshot used by CancelChanges. It stays null until CreateBackupData runs, and the
        /// parameterless constructor does not run it.
        /// </summary>
        SensorCfg BackupData;

        /// <summary>
        /// Each setter in this class compares against its getter and raises PropertyChanged only
        /// when the value really differs, so assigning the same value again notifies no one.
        /// </summary>
        uint _Id;
        public uint Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if (this.Id != value)
                {
                    _Id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        string _Address = string.Empty;
        public string Address
        {
            get
            {
                return _Address;
            }
            set
            {
                if (this.Address != value)
                {
                    _Address = value;
                    RaisePropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// Address must be non-empty; with the default empty string, indexing [0] throws.
        /// </summary>
        public char charAddress
        {
            get
            {
                return this.Address.ToString()[0];
            }
        }

        string _Name = string.Empty;
        public string Name
        {
            // When no name is stored, the getter returns a fallback built from the UnnamedSensor
            // resource and the serial, for example "Unnamed: 12345" if the resource were
            // "Unnamed".
            get
            {
                if (string.IsNullOrEmpty(_Name))
                {
                    return string.Format("{0}: {1}", DataSnap.Resources.Resources.UnnamedSensor, this.SerialNumber);
                }
                else
                {
                    return _Name;
                }
            }
            set
            {
                // The comparison uses the getter, so while _Name is empty, assigning the exact
                // fallback text is skipped, but assigning "" still stores "" and raises a
                // notification because "" differs from the fallback.
                if (this.Name != value)
                {
                    _Name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        string _IdentityString = string.Empty;
        public string IdentityString
        {
            get
            {
                return _IdentityString;
            }
            set
            {
                if (this.IdentityString != value)
                {
                    _IdentityString = value;
                    RaisePropertyChanged("IdentityString");
                }
            }
        }

        string _SDIVersion = string.Empty;
        public string SDIVersion
        {
            get
            {
                return _SDIVersion;
            }
            set
            {
                if (this.SDIVersion != value)
                {
                    _SDIVersion = value;
                    RaisePropertyChanged("SDIVersion");
                }
            }

        }

        /// <summary>
        /// Shows a two-character SDI version with a dot inserted, so "13" reads as "1.3"; any other
        /// length is returned unchanged.
        /// </summary>
        public string SDIVersionFormatted
        {
            get
            {
                if (this.SDIVersion == null)
                {
                    return null;
                }
                else if (this.SDIVersion.Length == 2)
                {
                    return string.Format("{0}.{1}", this.SDIVersion[0], this.SDIVersion[1]);
                }
                else
                {
                    return this.SDIVersion;
                }
            }
            set
            {
                // Only lengths 3 and 2 are accepted: "1.3" keeps the first and third characters
                // and stores "13", "13" is stored as is, and null or any other length is ignored.
                if (value != null && this.SDIVersionFormatted != value)
                {
                    if (value.Length == 3)
                    {
                        this.SDIVersion = string.Format("{0}{1}", value[0], value[2]);
                    }
                    else if (value.Length == 2)
                    {
                        this.SDIVersion = value;
                    }
                }
            }
        }

        string _Company = string.Empty;
        public string Company
        {
            get
            {
                return _Company;
            }
            set
            {
                if (this.Company != value)
                {
                    _Company = value;
                    RaisePropertyChanged("Company");
                }
            }
        }

        string _Model = string.Empty;
        public string Model
        {
            get
            {
                return _Model;
            }
            set
            {
                if (this.Model != value)
                {
                    _Model = value;
                    RaisePropertyChanged("Model");
                }
            }
        }

        string _Version = string.Empty;
        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                if (this.Version != value)
                {
                    _Version = value;
                    RaisePropertyChanged("Version");
                }
            }
        }

        string _CompanyModel = string.Empty;

        string _SerialNumber = string.Empty;
        public string SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                if (this.SerialNumber != value)
                {
                    _SerialNumber = value;
                    RaisePropertyChanged("SerialNumber");
                }
            }
        }

        string _HexSerialNumber = string.Empty;
        public string HexSerialNumber
        {
            get
            {
                return _HexSerialNumber;
            }
            set
            {
                if (this.HexSerialNumber != value)
                {
                    _HexSerialNumber = value;
                    RaisePropertyChanged("HexSerialNumber");
                }
            }
        }



        string _Reading1Description = string.Empty;
        public string Reading1Description
        {
            get
            {
                return _Reading1Description;
            }
            set
            {
                if (this.Reading1Description != value)
                {
                    _Reading1Description = value;
                    RaisePropertyChanged("Reading1Description");
                }
            }
        }

        string _Reading2Description = string.Empty;
        public string Reading2Description
        {
            get
            {
                return _Reading2Description;
            }
            set
            {
                if (this.Reading2Description != value)
                {
                    _Reading2Description = value;
                    RaisePropertyChanged("Reading2Description");
                }
            }
        }

        string _Reading3Description = string.Empty;
        public string Reading3Description
        {
            get
            {
                return _Reading3Description;
            }
            set
            {
                if (this.Reading3Description != value)
                {
                    _Reading3Description = value;
                    RaisePropertyChanged("Reading3Description");
                }
            }
        }

        string _Reading4Description = string.Empty;
        public string Reading4Description
        {
            get
            {
                return _Reading4Description;
            }
            set
            {
                if (this.Reading4Description != value)
                {
                    _Reading4Description = value;
                    RaisePropertyChanged("Reading4Description");
                }
            }
        }

        string _Reading5Description = string.Empty;
        public string Reading5Description
        {
            get
            {
                return _Reading5Description;
            }
            set
            {
                if (this.Reading5Description != value)
                {
                    _Reading5Description = value;
                    RaisePropertyChanged("Reading5Description");
                }
            }
        }

        public string CompanyModel
        {
            get
            {
                return _CompanyModel;
            }
            set
            {
                if (this.CompanyModel != value)
                {
                    _CompanyModel = value;
                    RaisePropertyChanged("CompanyModel");
                }
            }
        }

        /// <summary>
        /// Once a reading is held, a new value replaces it only when its Time differs, so a reading
        /// with the same Time is dropped. Because value.Time is then read, the value must be
        /// non-null.
        /// </summary>
        private SensorLog _Reading;
        public SensorLog Reading
        {
            get
            {
                return _Reading;
            }
            set
            {
                if (this.Reading == null)
                {
                    _Reading = value;
                    RaisePropertyChanged("Reading");
                }
                else if (this.Reading.Time != value.Time)
                {
                    _Reading = value;
                    RaisePropertyChanged("Reading");
                }
            }
        }

        /// <summary>
        /// DataSnap Name is the name we want to save in the DataSnap controller.
        /// </summary>
        string _DataSnapName = string.Empty;
        public string DataSnapName
        {
            get
            {
                return _DataSnapName;
            }
            set
            {
                if (this.DataSnapName != value)
                {
                    _DataSnapName = value;
                    RaisePropertyChanged("DataSnapName");
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return string.Format("{0}", string.IsNullOrEmpty(this.Name) ? this.SerialNumber.ToString() : this.Name);
            }
        }

        /// <summary>
        /// Plain auto-property, so a change to it raises no PropertyChanged.
        /// </summary>
        public bool IsSelected { get; set; }

        public SensorCfg()
        {
        }

        /// <summary>
        /// Builds a sensor from a controller response. The order matters: IDENTITY is handled after
        /// ADDR, MODEL, SN and VER, so the fields it parses overwrite those, and a numeric identity
        /// serial also overwrites the ID value.
        /// </summary>
        public SensorCfg(string data)
          : this()
        {
            Dictionary<string, string> list = ParseLabelDataPairs(data);
            if (list.ContainsKey(ID))
            {
                this.Id = Convert.ToUInt32(list[ID]);
            }
            if (list.ContainsKey(ADDR))
            {
                this.Address = list[ADDR];
            }
            if (list.ContainsKey(MODEL))
            {
                this.Model = list[MODEL];
            }
            if (list.ContainsKey(SN))
            {
                this.SerialNumber = list[SN];
            }
            if (list.ContainsKey(VER))
            {
                this.Version = list[VER];
            }
            if (list.ContainsKey(NAME))
            {
                this.Name = list[NAME];
                // Pipe characters are stripped from the received name.
                this.Name = this.Name.Replace("|", "");
            }
            if (list.ContainsKey(IDENTITY))
            {
                var identity = ParseIdentificationString(list[IDENTITY]);
                // A Tuple's ToString is never empty, because it contains at least the parentheses
                // and commas, so in practice only the null check decides.
                if (identity != null && !string.IsNullOrEmpty(identity.ToString()))
                {
                    this.IdentityString = list[IDENTITY];
                    this.Address = identity.Item1;
                    this.SDIVersion = identity.Item2;
                    this.Company = identity.Item3;
                    this.Model = identity.Item4;
                    this.Version = identity.Item5;
                    this.SerialNumber = identity.Item6;

                    UInt32 cid = 0;
                    // Id takes the serial only when the serial parses as an unsigned 32-bit
                    // number; otherwise the ID label's value, or 0, remains.
                    if(UInt32.TryParse(this.SerialNumber, out cid))
                    {
                        this.Id = cid;
                    }

                    // Company is padded to nine characters, so "XYZ" and "M1" give "XYZ      M1".
                    this.CompanyModel = string.Format("{0}{1}", this.Company.PadRight(9), this.Model);
                }
            }
            if (list.ContainsKey(R1))
            {
                this.Reading1Description = list[R1];
            }
            if (list.ContainsKey(R2))
            {
                this.Reading2Description = list[R2];
            }
            if (list.ContainsKey(R3))
            {
                this.Reading3Description = list[R3];
            }
            if (list.ContainsKey(R4))
            {
                this.Reading4Description = list[R4];
            }
            if (list.ContainsKey(R5))
            {
                this.Reading5Description = list[R5];
            }

            // Snapshot taken after every field is set, so CancelChanges returns to the values as
            // received.
            CreateBackupData();
        }

        /// <summary>
        /// Builds a sensor from a stored database row; db.Id is cast to uint.
        /// </summary>
        public SensorCfg(SensorcfgDB db)
            : this()
        {
            this.Address = db.Addr;
            this.Id = (uint)db.Id;
            this.Name = db.Name;
            this.Company = db.Company;
            this.Model = db.Model;
            // CompanyModel needs both parts; if either is null it becomes empty rather than
            // throwing in PadRight.
            if (this.Company != null && this.Model != null)
            {
                this.CompanyModel = string.Format("{0}{1}", this.Company.PadRight(9), this.Model);
            }
            else
            {
                this.CompanyModel = "";
            }
            this.Reading1Description = db.R1descr;
            this.Reading2Description = db.R2descr;
            this.Reading3Description = db.R3descr;
            this.Reading4Description = db.R4descr;
            this.Reading5Description = db.R5descr;
            // Goes through SDIVersionFormatted, so a stored "1.3" becomes "13" while a
            // two-character value is kept as is.
            this.SDIVersionFormatted = db.Sdiversion;
            this.SerialNumber = db.Sn;
            this.Version = db.Version;

            // The identity string is not stored in the row, so it is rebuilt from the fields just
            // loaded.
            this.IdentityString = CreateIdentityString();
            CreateBackupData();
        }

        public void GetReadingDescriptions(Protocol wasup)
        {
            // FormatSensor is called with empty descriptions and its response is parsed; only the
            // R labels present in that response overwrite the current descriptions.
            string data = wasup.FormatSensor(Address, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

            Dictionary<string, string> list = ParseLabelDataPairs(data);
            if (list.ContainsKey(R1))
            {
                this.Reading1Description = list[R1];
            }
            if (list.ContainsKey(R2))
            {
                this.Reading2Description = list[R2];
            }
            if (list.ContainsKey(R3))
            {
                this.Reading3Description = list[R3];
            }
            if (list.ContainsKey(R4))
            {
                this.Reading4Description = list[R4];
            }
            if (list.ContainsKey(R5))
            {
                this.Reading5Description = list[R5];
            }
        }

        /// <summary>
        /// Copies the editable fields into a fresh instance. Name is read through its getter, so an
        /// unnamed sensor's backup holds the fallback text, and CancelChanges later stores that
        /// text as a real name.
        /// </summary>
        public void CreateBackupData()
        {
            BackupData = new SensorCfg();
            BackupData.Address = Address;
            BackupData.Id = Id;
            BackupData.Name = Name;
            BackupData.Company = Company;
            BackupData.Model = Model;
            BackupData.CompanyModel = CompanyModel;
            BackupData.Reading1Description = Reading1Description;
            BackupData.Reading2Description = Reading2Description;
            BackupData.Reading3Description = Reading3Description;
            BackupData.Reading4Description = Reading4Description;
            BackupData.Reading5Description = Reading5Description;
            BackupData.SDIVersion = SDIVersion;
            BackupData.SerialNumber = SerialNumber;
            BackupData.Version = Version;

            BackupData.IdentityString = IdentityString;
        }

        /// <summary>
        /// Splits a fixed-width identity record: 1 character address, 2 SDI version, 8 company, 6
        /// model, 3 version, then the serial from index 20. For example "013XYZ     M1    1004567"
        /// yields ("0", "13", "XYZ", "M1", "100", "4567"). Trailing spaces are trimmed from every
        /// field except the address.
        /// </summary>
        public Tuple<string, string, string, string, string, string> ParseIdentificationString(string info)
        {
            if (string.IsNullOrEmpty(info))
            {
                return null;
            }

            // Strings shorter than 19 characters give null. A 19-character string passes this
            // check but throws in the version Substring; the catch below logs it and returns the
            // address, SDI, company and model parsed so far, with empty version and serial.
            if (info.Length < 19)
            {
                return null;
            }

            string address=string.Empty;
            string sdi = string.Empty;
            string company = string.Empty;
            string model = string.Empty;
            string version = string.Empty;
            string sn = string.Empty;

            try
            {
                address = info.Substring(0, 1);
                sdi = info.Substring(1, 2).TrimEnd();

                company = info.Substring(3, 8).TrimEnd();
                model = info.Substring(11, 6).TrimEnd();
                version = info.Substring(17, 3).TrimEnd();

                // At exactly 20 characters the serial is empty.
                if (info.Length >= 20)
                {
                    sn = info.Substring(20, info.Length - 20).TrimEnd();
                }
            }
            catch (Exception err)
            {
                log.DebugFormat("ParseIdentificationString err:{0}", err.Message);
            }

            return new Tuple<string, string, string, string, string, string>(address, sdi, company, model, version, sn);
        }

        /// <summary>
        /// Rebuilds the record in the same widths ParseIdentificationString reads. PadRight only
        /// pads and never truncates, so an over-long field, or an Address that is not one
        /// character, shifts every field after it. Null fields are written as spaces.
        /// </summary>
        public string CreateIdentityString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Address);
            sb.Append((SDIVersion ?? string.Empty).PadRight(2));
            sb.Append((Company ?? string.Empty).PadRight(8));
            sb.Append((Model ?? string.Empty).PadRight(6));
            sb.Append((Version ?? string.Empty).PadRight(3));
            sb.Append(SerialNumber);
            return sb.ToString();
        }

        /// <summary>
        /// Registers the sensor with its Id and identity record, parses the reply as a SensorCfg to
        /// learn the Id the controller reports, then pushes the five reading descriptions. The
        /// result is 0 when the reply has neither an ID label nor a numeric identity serial.
        /// </summary>
        public uint AddToController(Protocol wasup)
        {
            string data = wasup.AddSensor(this.Address, this.Id, this.Name, CreateIdentityString());
            SensorCfg resp = new SensorCfg(data);
            wasup.FormatSensor(this.Address, this.Reading1Description, this.Reading2Description, this.Reading3Description, this.Reading4Description, this.Reading5Description);
            return resp.Id;
        }

        /// <summary>
        /// Re-sends the sensor with Id 0 and an empty identity, then the descriptions. The
        /// controller replies are not inspected, and the backup is refreshed so that a later
        /// CancelChanges returns to the saved state.
        /// </summary>
        public void SaveSensorToController(Protocol wasup)
        {
            string resp = wasup.AddSensor(this.Address, 0, this.Name, string.Empty);
            wasup.FormatSensor(this.Address, this.Reading1Description, this.Reading2Description, this.Reading3Description, this.Reading4Description, this.Reading5Description);
            CreateBackupData();
        }

        public void RemoveFromController(Protocol wasup)
        {
            string resp = wasup.RemoveSensor(this.Address);
        }

        /// <summary>
        /// Clears the current reading, then asks the controller for a value. A null reply throws
        /// SensorReadError. A BUSY reply waits and asks again, and any other reply becomes the new
        /// Reading and ends the loop.
        /// </summary>
        public void Read(Protocol wasup)
        {
            int ENDTRYCNT = 3;
            int TRYCNT = 0;

            ClearReading();
            while(TRYCNT < ENDTRYCNT)
            {
                log.DebugFormat("Manual Read sn:{0} addr:{1} TryCnt:{2}", this.SerialNumber, this.Address,TRYCNT);
                string resp = wasup.ReadSensor(this.Address);
                if (resp == null)
                {
                    throw new Exception(Resources.Resources.SensorReadError);
                }

                //sensors can return "BUSY=NNN" if the sensor is busy reading. A read command should then be sent to the sensor after waiting NNN milliseconds.
                if (resp.Contains("BUSY"))
                {
                    log.DebugFormat("Sensor.Read got a BUSY response");

                    // The wait time is the text after "=", so "BUSY=500" sleeps 500 ms. Only a
                    // parsed wait counts toward the three tries; after three BUSY replies the loop
                    // stops with the cleared reading left in place.
                    string[] parts = Regex.Split(resp, "=");
                    int sleepMs = 0;
                    if (int.TryParse(parts[1], out sleepMs))
                    {
                        log.DebugFormat("sleeping for {0} ms", sleepMs);
                        System.Threading.Thread.Sleep(sleepMs);
                        TRYCNT++;
                    }
                    continue;
                }

                // Setting the counter to its limit is what ends the loop after a real reading.
                TRYCNT = ENDTRYCNT;

                log.DebugFormat("Manual Read sn:{0} addr:{1} reading:{2}", SerialNumber, Address, resp);

                SensorLog sl = new SensorLog(resp);
                Reading = sl;
            }
        }

        /// <summary>
        /// Single attempt with no BUSY handling; an empty or null reply leaves the cleared reading.
        /// </summary>
        public void ReadOrig(Protocol wasup)
        {
            log.DebugFormat("Manual Read sn:{0} addr:{1}", this.SerialNumber, this.Address);

            ClearReading();
            string resp = wasup.ReadSensor(this.Address);
            log.DebugFormat("Manual Read sn:{0} addr:{1} reading:{2}", this.SerialNumber, this.Address, resp);
            if (!string.IsNullOrEmpty(resp))
            {
                SensorLog sl = new SensorLog(resp);
                Reading = sl;
            }
        }

        public void ClearReading()
        {
            Reading = new SensorLog();
        }

        /// <summary>
        /// Restores the snapshot, so CreateBackupData must have run first, or BackupData is null
        /// and this throws. Each restored value raises a notification only if it differs.
        /// </summary>
        public void CancelChanges()
        {
            Address = BackupData.Address;
            Id = BackupData.Id;
            Name = BackupData.Name;
            Company = BackupData.Company;
            Model = BackupData.Model;
            Reading1Description = BackupData.Reading1Description;
            Reading2Description = BackupData.Reading2Description;
            Reading3Description = BackupData.Reading3Description;
            Reading4Description = BackupData.Reading4Description;
            Reading5Description = BackupData.Reading5Description;
            SDIVersion = BackupData.SDIVersion;
            SerialNumber = BackupData.SerialNumber;
            Version = BackupData.Version;
            IdentityString = BackupData.IdentityString;
        }

        /// <summary>
        /// One CSV row whose column order matches CopyReadingDataHeader; Reading must be non-null.
        /// </summary>
        public string CopyReadingData()
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6}", SerialNumber, Reading.LogDateTime, Reading.Data1, Reading.Data2, Reading.Data3, Reading.Data4, Reading.Data5);
        }

        public static string CopyReadingDataHeader()
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6}", DataSnap.Resources.Resources.SerialNumber, DataSnap.Resources.Resources.Time, DataSnap.Resources.Resources.Reading1, DataSnap.Resources.Resources.Reading2, DataSnap.Resources.Resources.Reading3, DataSnap.Resources.Resources.Reading4, DataSnap.Resources.Resources.Reading5);
        }

        public void SetDefaultName()
        {
            try
            {
                // Produces "Company Model Serial"; the catch falls back to the UnnamedSensor
                // resource.
                this.Name = string.Format("{0} {1} {2}", this.Company, this.Model, this.SerialNumber);
            }
            catch(Exception err)
            {
                this.Name = DataSnap.Resources.Resources.UnnamedSensor;
            }
        }

        public bool IsDalvanixSensor
        {
            get
            {
                // Matches the company case-insensitively by lowercasing it first; Company must be
                // non-null.
                if (!this.Company.ToLower().Contains("dalvanix"))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// A single static logger named after this class, used by ParseIdentificationString and the
        /// read methods.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}

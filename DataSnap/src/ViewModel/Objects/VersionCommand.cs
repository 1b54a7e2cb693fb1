/*
 * Holds a device's manufacturer, model, version and ID taken from labelled text, with change
 * notifications for data binding and checks for a particular maker and model. Each setter raises
 * its notification only when the value actually changes. The string constructor copies only the
 * labels that are present and leaves the rest null.
 */
using System;
using System.Globalization;

namespace DataSnap.ViewModel.Objects
{
    public class VersionCommand : VMBaseNotify
    {
        private const string MFG = "MFG";
        private const string MODEL = "MODEL";
        private const string VERSION = "VERSION";
        private const string ID = "ID";

        private string _Manufacturer;
        public string Manufacturer
        {
            get { return _Manufacturer; }
            set
            {
                if (Manufacturer != value)
                {
                    _Manufacturer = value;
                    RaisePropertyChanged("Manufacturer");
                }
            }
        }

        private string _Model;
        public string Model
        {
            get { return _Model; }
            set
            {
                if (Model != value)
                {
                    _Model = value;
                    RaisePropertyChanged("Model");
                }
            }
        }

        private string _Version;
        public string Version
        {
            get { return _Version; }
            set
            {
                if (Version != value)
                {
                    _Version = value;
                    RaisePropertyChanged("Version");
                }
            }
        }

        private string _Id;
        public string Id
        {
            get { return _Id; }
            set
            {
                if (Id != value)
                {
                    _Id = value;
                    RaisePropertyChanged("Id");
                    // LongId and HexId are derived from Id, so bindings to them are told to
                    // refresh as well.
                    RaisePropertyChanged("LongId");
                    RaisePropertyChanged("HexId");
                }
            }
        }

        public ulong LongId
        {
            get
            {
                // Id is read as hexadecimal with no "0x" prefix allowed, so "00ff" gives 255. A
                // null or non-hex Id throws, and nothing here catches it.
                return UInt64.Parse(Id, NumberStyles.AllowHexSpecifier);
            }
        }

        public string HexId
        {
            get
            {
                // Goes through LongId, so leading zeros drop and letters become upper case: "00ff"
                // becomes "FF".
                return this.LongId.ToString("X");
            }
        }

        public bool IsDalvanix
        {
            get
            {
                // Case-insensitive substring test, and a null Manufacturer throws; IsDataSnap does
                // the same with Model.
                if (!Manufacturer.ToLower().Contains("dalvanix")) return false;
                else return true;
            }
        }

        public bool IsDataSnap
        {
            get
            {
                if (!Model.ToLower().Contains("datasnap")) return false;
                else return true;
            }
        }

        public VersionCommand()
            : base()
        {
        }


        public VersionCommand(string data)
            : this()
        {
            // Only keys found in the parsed pairs are assigned, and each assignment goes through
            // its setter, so notifications are raised.
            var pairs = ParseLabelDataPairs(data);

            if (pairs.ContainsKey(MFG))
                this.Manufacturer = pairs[MFG];

            if (pairs.ContainsKey(MODEL))
                this.Model = pairs[MODEL];

            if (pairs.ContainsKey(VERSION))
                this.Version = pairs[VERSION];

            if (pairs.ContainsKey(ID))
                this.Id = pairs[ID];
        }
    }
}

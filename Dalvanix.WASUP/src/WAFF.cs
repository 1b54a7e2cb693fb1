/*
 * Reads the header of a firmware image held in the base class's byte buffer. Its layout depends on
 * the format type read from offset 0: types up to 3 use the fixed IDX_ offsets, while types 4 and
 * 5 put length, CRC and date at offsets 4, 8 and 12 and move the version and block fields. The
 * file-reading constructors load the whole file, then compare the image's version with a
 * caller-supplied one and set Comparison and Warning from resource strings. SetVersionComparison
 * repeats that comparison and also checks a model name.
 */
using System;
using System.Diagnostics;
using System.IO;
using Dalvanix.WASUP.Resources;

namespace Dalvanix.WASUP
{
	public class WAFF : DalvanixWASUPBaseNotify
	{
		private const int IDX_FORMAT_TYPE = 0;		// ushort
		/// <summary>
		/// Target and product code share offset 2; FormatType decides which one the getters read
		/// there.
		/// </summary>
		private const int IDX_TARGET = 2;				// char[14] (requires FormatType #1)
		private const int IDX_PRODUCT_CODE = 2;		// ushort (requires FormatType #2+)
		private const int IDX_LENGTH = 16;			// uint
		private const int IDX_CRC = 20;				// uint
		private const int IDX_CREATE_DATE = 24;		// uint
		private const int IDX_DATA_BLOCK_FORMAT_TYPE = 28;	// byte
		private const int IDX_DATA_BLOCK_ENCRYPTION_TYPE = 29;	// byte
		private const int IDX_BUILD = 30;			// ushort (requires FormatType#1)
		private const int IDX_MINOR_REVISION = 32;	// byte (requires FormatType#1)
		private const int IDX_MAJOR_REVISION = 33;	// byte (requires FormatType#1)
		private const int IDX_SERIAL = 34;			// uint
		private const int IDX_DATA = 64;
		private const int TARGET_LENGTH = 14;

		private enum DataBlockFormatTypes
		{
			RawData = 0,
			STM32ArmSimplexCode = 1
		}

		private enum EncryptionTypes
		{
			None_Default = 0,
			BitwiseInvert = 1,
			XORdatawith0x53 = 2
		}

		public ushort FormatType
		{
			get { return GetUShort(IDX_FORMAT_TYPE); }
		}

		public string Target
		{
			get
			{
				// Only format 1 stores the target name itself. Any other format maps product code
				// 19 or 46 to a name and returns empty for all other codes, including format 0,
				// where ProductCode is 0.
				if (FormatType == 1)
				{
					return GetString(IDX_TARGET, TARGET_LENGTH);
				}

				if (ProductCode == 19)
				{
					return "DataSnap";
				}
				else if (ProductCode == 46)
				{
					return "SolarDataSnap";
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public ushort ProductCode
		{
			get
			{
				// Formats 0 and 1 report 0, since in format 1 offset 2 holds the target text.
				if (FormatType < 2)
				{
					return 0;
				}
				else
				{
					return GetUShort(IDX_PRODUCT_CODE);
				}
			}
		}

		public bool IsFormatType3OrLater
		{
			get
			{
				if (FormatType < 3)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public uint FileLength
		{
			get 
			{
				// Any format above 3, not just 4 and 5, reads length, CRC and date from offsets 4,
				// 8 and 12.
				if (FormatType <= 3)
				{
					return GetUInt(IDX_LENGTH);
				}
				else
				{
					return GetUInt(4);
				}
			}
		}

		public uint FileCRC
		{
			get 
			{ 
				if (FormatType <= 3)
				{
					return GetUInt(IDX_CRC);
				}
				else
				{
					return GetUInt(8);
				}
			}
		}
		
		public uint CreationDate
		{
			get 
			{ 
				if (FormatType <= 3)
				{
					return GetUInt(IDX_CREATE_DATE);
				}
				else
				{
					return GetUInt(12);
				}
			}
		}

		public DateTime CreationDateTime
		{
			get
			{
				return UIntToTime(CreationDate);
			}
		}

		public byte DataBlockFormatType
		{
			get
			{
				// Format 4 layout: block format 16, encryption 17, build 18–19, minor 20, major
				// 21. Format 5 layout: build 16–17, minor 18, major 19, block format 20,
				// encryption 21. Any type above 4 takes the format 5 offsets.
				if (FormatType <= 3)
				{
					return GetByte(IDX_DATA_BLOCK_FORMAT_TYPE);
				}
				else if (FormatType == 4)
				{
					return GetByte(16);
				}
				else // format type #5
				{
					return GetByte(20);
				}
			}
		}

		public byte DataBlockEncryptionType
		{
			get
			{
				if (FormatType <= 3)
				{
					return GetByte(IDX_DATA_BLOCK_ENCRYPTION_TYPE);
				}
				else if (FormatType == 4)
				{
					return GetByte(17);
				}
				else // format type #5
				{
					return GetByte(21);
				}
			}
		}

		public byte MajorRevision
		{
			get
			{
				if (FormatType <= 3)
				{
					return GetByte(IDX_MAJOR_REVISION);
				}
				else if (FormatType == 4)
				{
					return GetByte(21);
				}
				else // format type #5
				{
					return GetByte(19);
				}
			}
		}

		public byte MinorRevision
		{
			get
			{
				if (FormatType <= 3)
				{
					return GetByte(IDX_MINOR_REVISION);
				}
				else if (FormatType == 4)
				{
					return GetByte(20);
				}
				else // format type #5
				{
					return GetByte(18);
				}
			}
		}

		public ushort Build
		{
			get
			{
				if (FormatType <= 3)
				{
					return GetUShort(IDX_BUILD);
				}
				else if (FormatType == 4)
				{
					return GetUShort(18);
				}
				else // format type #5
				{
					return GetUShort(16);
				}
			}
		}

		// In format version 1 and 2 of the file, the version is written as 3 bytes
		// [Rev][Revision Minor][Build Build]
		// Rev must be less than 100, RevMinor less than 10, and Build is a UInt16.
		public uint WAFFVersion
		{
			get
			{
				// Packs [major][minor][build] into one uint: major 2, minor 3, build 10 gives
				// 2*256+3 = 515, then 515*65536+10 = 33751050 (0x0203000A).
				if (FormatType < 3)
				{
					uint version = MajorRevision;
					version *= 256;
					version += MinorRevision;
					version *= 65536;
					version += Build;
					return version; // version is in [Rev][Minor][Build] format
				}
				else if (FormatType == 3)
				{
					// From format 3 on, the four bytes read start at the build field and also
					// cover the minor and major bytes.
					return GetUInt(IDX_BUILD); // version is in [Build] format only
				}
				else if (FormatType == 4)
				{
					return GetUInt(18);
				}
				else
				{
					return GetUInt(16);
				}
			}
		}

		// max byte value is 255, format to Rev.Minor.Build
		public string Version
		{
			get
			{
				// Joins the three fields as decimal numbers, for example "2.3.10". The string
				// constructor and SetVersionComparison compare against this exact text.
				return string.Format("{0}.{1}.{2}", MajorRevision, MinorRevision, Build);
			}
		}

		public uint SerialNumber
		{
			get
			{
				// Formats above 3 carry no serial number in the header, so 0 is returned.
				if (FormatType <= 3)
				{
					return GetUInt(IDX_SERIAL);
				}
				else
				{
					return 0;
				}
			}
		}

		public string Warning { get; set; }

		public bool IsWarning
		{
			get
			{
				// Warning is still null after the parameterless and byte[] constructors.
				if (!string.IsNullOrEmpty(Warning))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public string Filename { get; set; }

		public int Comparison { get; set; }

		public bool IsValidFormat
		{
			get
			{
				// Only format types 3, 4 and 5 count as valid, even though the getters also handle
				// 0 to 2.
				if (FormatType >= 3 && FormatType <= 5)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public bool IsDataSnap
		{
			get
			{
				if (ProductCode == 19 || ProductCode == 46)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public WAFF()
		{ }

		public WAFF(byte[] buf)
			: this()
		{
			Buffer = buf;
		}

		/// <summary>
		/// The string overload only tests exact equality: a match gives Comparison 0 and the
		/// FirmwareMatches warning, and any other text gives 1 with no warning, whether it is older
		/// or newer.
		/// </summary>
		public WAFF(string file, string ver)
		{
			Filename = file;

			// Read the .bin file into our buffer.
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader rdr = new BinaryReader(fs))
				{
					// Read the rest of the file into a temp variable.
					byte[] m = rdr.ReadBytes((int)rdr.BaseStream.Length);
					Buffer = null;
					Buffer = new byte[m.Length];
					Array.Copy(m, 0, Buffer, 0, (UInt32)m.Length);
				}
			}

			if (ver == Version)
			{
				Comparison = 0;
				Warning = Resources.Resources.FirmwareMatches;
			}
			else
			{
				Comparison = 1;
				Warning = string.Empty;
			}
		}

		public WAFF(string file, uint version)
		{
			Filename = file;

			// Read the .bin file into our buffer.
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader rdr = new BinaryReader(fs))
				{
					// Read the rest of the file into a temp variable.
					byte[] m = rdr.ReadBytes((int)rdr.BaseStream.Length);
					Buffer = null;
					Buffer = new byte[m.Length];
					Array.Copy(m, 0, Buffer, 0, (UInt32)m.Length);
				}
			}

			// Here the caller's version is a device version: if it is greater than the image's,
			// the image is older (-1, FirmwareOld). Device 0x02030000 against image 0x02030005
			// gives 1.
			if (version == WAFFVersion)
			{
				Comparison = 0;
				Warning = Resources.Resources.FirmwareMatches;
			}
			else if (version > WAFFVersion)
			{
				// version is older
				Comparison = -1;
				Warning = Resources.Resources.FirmwareOld;
			}
			else
			{
				// version is newer
				Comparison = 1;
				Warning = string.Empty;
			}
		}

		public WAFF(string file)
		{
			Filename = file;

			// Read the .bin file into our buffer.
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
			{
				using (BinaryReader rdr = new BinaryReader(fs))
				{
					// Read the rest of the file into a temp variable.
					byte[] m = rdr.ReadBytes((int)rdr.BaseStream.Length);
					Buffer = null;
					Buffer = new byte[m.Length];
					Array.Copy(m, 0, Buffer, 0, (UInt32)m.Length);
				}
			}

			// Comparison stays at its default of 0 here, and Warning is set to empty.
			Warning = string.Empty;
		}

		public string SetVersionComparison(string ver, string model)
		{
			// && binds tighter than ||, so only the model names "DataSnap" and "SolarDataSnap" are
			// checked against product codes 19 and 46. Any other model name goes straight to the
			// version test, and a null model throws.
			if (model.Equals("DataSnap") && ProductCode != 19 || model.Equals("SolarDataSnap") && ProductCode != 46)
			{
				Comparison = -1;
				Warning = Resources.Resources.FirmwareNotCompatible;
			}
			else if (ver == Version)
			{
				Comparison = 0;
				Warning = Resources.Resources.FirmwareMatches;
			}
			else
			{
				Comparison = 1;
				Warning = string.Empty;
			}

			return Warning;
		}

		private int Compare(
			byte deviceMajorRevision = 0,
			byte deviceMinorRevision = 0,
			ushort deviceBuildNumber = 0)
		{
			// Returns 1 when the image is newer than the device revision and -1 when it is older,
			// deciding on major first, then minor, then build. Device 2.3.10 against image 2.4.0
			// gives 1 at the minor step.
			int majorCompare = RevisionCompare(deviceMajorRevision, this.MajorRevision);
			int minorCompare = RevisionCompare(deviceMinorRevision, this.MinorRevision);
			int buildCompare = RevisionCompare(deviceBuildNumber, this.Build);

			if ((majorCompare == 0) && (minorCompare == 0) && (buildCompare == 0))
			{
				return 0;
			}

			if (majorCompare == 1)
			{
				return 1;
			}
			else if (majorCompare == -1)
			{
				return -1;
			}

			if (majorCompare == 0)
			{
				if (minorCompare == 1)
				{
					return 1;
				}
				else if (minorCompare == -1)
				{
					return -1;
				}
				if (minorCompare == 0)
				{
					if (buildCompare == 1)
					{
						return 1;
					}
					else if (buildCompare == -1)
					{
						return -1;
					}
					else if (buildCompare == 0)
					{
						return 0;
					}
				}
			}

			Debug.Assert(false);
			return 0;
		}

		private int RevisionCompare(int oldRev, int newRev)
		{
			// The argument order matters: the result is 1 when the second value is greater, so it
			// gives the sign of newRev minus oldRev.
			if (oldRev > newRev)
			{
				return -1;
			}
			else if (oldRev < newRev)
			{
				return 1;
			}

			return 0;
		}
	}
}

/*
 * Exports a list of waveform series to a CSV file and reads such files back into the list. Save
 * asks for a path through SaveDialog and writes three header lines, then calls BuildStrings once
 * per waveform to write an X row and a Y row. Load asks for a file through LoadDialog and finds
 * the title line that sets the format revision. It then skips to the first line containing "Date"
 * and parses each record with CSV1LineToData or CSV2LineToData. The private fields workstring and
 * worksubstring carry each record between the reading or building step and the step that uses it,
 * so those calls must stay in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using DataSnap.ViewModel.Objects;
using Microsoft.Win32;
using SnapView.Resources;
using SnapView.Views;

namespace SnapView.Helpers
{
    /// <summary>
    /// Result of Load: CSVLoadPartialFull means records were added until the list reached
    /// WaveformGatherView.MAX_WAVEFORMS before the end of the file, and CSVLoadFailed covers a
    /// cancelled dialog, a bad record, or no record loaded.
    /// </summary>
    public enum CSVLoadResult
    {
        CSVLoadSuccess = 0,
        CSVLoadPartialFull = 1,
        CSVLoadFailed = 2
    }


    /*
     * CSV stands for Comma Separated Variable.  If you open a CSV file in
     * notepad or some other text editor you can see what it looks like.
     * It's a flat text file with comma delimited fields for different items.
     * CSV files are supported by various software packages including excel.
     * */
    public class CSV_Converter
    {
        /// <summary>
        /// Column positions for revision-1 files, which hold one line per waveform. In that line,
        /// columns from idxH1_DataStart onward are amplitudes only.
        /// </summary>
        public const int idxH1_Date = 0;
        public const int idxH1_Time = 1;
        public const int idxH1_Serial = 2;
        public const int idxH1_Lat = 3;
        public const int idxH1_Lon = 4;
        public const int idxH1_Model = 5;
        public const int idxH1_Tag = 6;
        public const int idxH1_VWC = 7;
        public const int idxH1_Temp = 8;
        public const int idxH1_Perm = 9;
        public const int idxH1_EC = 10;
        public const int idxH1_PWEC = 11;
        public const int idxH1_DataStart = 12;
        /// <summary>
        /// Revision 1 keeps date and time in separate columns, and CSV1LineToData joins them with a
        /// space before parsing with this format.
        /// </summary>
        public const string H1_DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

        /// <summary>
        /// Column positions for revision-2 files, which hold two lines per waveform: an X (time)
        /// row and a Y (amplitude) row that share the same 12 leading columns.
        /// </summary>
        public const int idxH2_DateTime = 0;
        public const int idxH2_Tag = 1;
        public const int idxH2_Model = 2;
        public const int idxH2_Serial = 3;
        public const int idxH2_Lat = 4;
        public const int idxH2_Lon = 5;
        public const int idxH2_VWC = 6;
        public const int idxH2_Temp = 7;
        public const int idxH2_Perm = 8;
        public const int idxH2_EC = 9;
        public const int idxH2_PWEC = 10;
        public const int idxH2_DataType = 11;
        public const int idxH2_DataStart = 12;
        /// <summary>
        /// Uses a month abbreviation rather than a month number, and is always paired with the
        /// invariant culture so the text does not depend on the machine's locale.
        /// </summary>
        public const string H2_DateTimeFormat = "dd/MMM/yyyy HH:mm:ss";

        /// <summary>
        /// Load tests for wvfmTitle2 before wvfmTitle1, because wvfmTitle2 contains all of
        /// wvfmTitle1 and would otherwise be read as revision 1.
        /// </summary>
        public const string wvfmTitle1 = "Sensor Waveform Data";
        public const string wvfmTitle2 = "Sensor Waveform Data (R2)";

        public string SaveFilename = "";
        public string LoadFilename = "";

        /// <summary>
        /// Holds the comma-joined row being built by BuildStrings or just read by Load. For
        /// revision 2 this is the X row, and worksubstring is the matching Y row.
        /// </summary>
        private string workstring;
        private string worksubstring;
        public List<string> Hdr2;
        public List<string> Hdr1;

        public CSV_Converter()
        {
            // The entry "Tag,VWC[%]" becomes two columns once joined, so the header has 12 columns
            // matching idxH1_Date through idxH1_PWEC.
            Hdr1 = new List<string> { "Date", "Time", "Sensor SN", "Latitude", "Longitude", "Model", 
                "Tag,VWC[%]", "Temp[C]", "Perm", "EC", "PWEC"};

            // The entry "Tag,Model" becomes two columns once joined with commas, giving 13 header
            // columns that line up with idxH2_DateTime through idxH2_DataStart.
            Hdr2 = new List<string> { "Date Time", "Tag,Model", "Serial", "Latitude", "Longitude",
                "Moisture[%]", "Temperature[C]", "Permittivity[]", "BEC[uS/cm]", "PWEC[uS/cm]",
                "Waveform Data Type", "Waveform Data --->" };
        }


        /// <summary>
        /// Stores the chosen path in SaveFilename and returns true only when the user confirms and
        /// the target folder exists or could be created. An empty name is replaced by
        /// "WaveformCollection_" plus the current time formatted as yyyyMMdd_HHmm.
        /// </summary>
        public bool SaveDialog(string defaultFileName)
        {
            string DirectoryName;

            if ((defaultFileName == null) || (defaultFileName == ""))
                defaultFileName = string.Format("{0}_{1}.{2}", "WaveformCollection", DateTime.Now.ToString("yyyyMMdd_HHmm"), App.CSVExtension);

            // configure save file dialog box
            var dlg = new SaveFileDialog
            {
                DefaultExt = App.CSVExtension, // Default file extension
                Filter = App.CSVFilter, // Filter files by extension
                AddExtension = true,
                InitialDirectory = Utils.GetWaveformsDirectory(),
                FileName = defaultFileName
            };

            // show save file dialog box
            var result = dlg.ShowDialog();

            // process save file dialog box results
            if (result.GetValueOrDefault() && result.HasValue)
            {
                // The dialog can return a path whose folder is missing, so the folder is checked
                // before any file is written.
                DirectoryName = System.IO.Path.GetDirectoryName(dlg.FileName);
                if (!Directory.Exists(DirectoryName))
                {
                    var res = cTaskDialog.ShowCommandBox(
                        App.InvalidDestFolder,
                        App.InvalidDestFolderDescr,
                        App.ClickAction,
                        new[] { App.CreateNewFolder, App.CancelExport },
                        false,
                        ctdIcon.Warning
                        );
                    // 0 is the first button, "create new folder"; any other result cancels the
                    // export.
                    if (res == 0)
                    {
                        // this will create the full path, if any part of the path is missing.
                        Directory.CreateDirectory(DirectoryName);
                        // The folder is checked again after creation, and a failure there
                        // aborts the save.
                        if (!Directory.Exists(DirectoryName))
                        {
                            cTaskDialog.MessageBoxInfo(
                                App.ExportWarning,
                                App.DestFolderCreateFailed,
                                "");
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                this.SaveFilename = dlg.FileName;
                return true;
            }

            //   else aborted, and since this is a save operation we don't want to do anything.
            return false;
        }



        /// <summary>
        /// Stores the chosen path in LoadFilename and returns true only when the user confirms a
        /// file.
        /// </summary>
        public bool LoadDialog(string defaultFileName)
        {
            if ((defaultFileName == null) || (defaultFileName == ""))
                defaultFileName = string.Format("*.{0}", App.CSVExtension);
            // configure open file dialog box
            var dlg = new OpenFileDialog
            {
                Filter = App.CSVFilter, // Filter files by extension
                InitialDirectory = Utils.GetWaveformsDirectory()
            };


            // show open file dialog box
            var result = dlg.ShowDialog();

            // process open file dialog box results
            if (result.GetValueOrDefault() && result.HasValue)
            {
                LoadFilename = dlg.FileName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends a comma before the value, so workstring must already hold the first column. A
        /// null value adds only the comma and therefore leaves an empty column, the same as "".
        /// </summary>
        private void AddString(string s)
        {
            if (s == null)
            {
                workstring += ",";
            }
            else
            {
                workstring = workstring + "," + s;
            }
        }

        private void AddSubString(string s)
        {
            if (s == null)
            {
                worksubstring += ",";
            }
            else
            {
                worksubstring = worksubstring + "," + s;
            }
        }

        /// <summary>
        /// Builds the X row in workstring and the Y row in worksubstring. It returns true only when
        /// the series has at least one point. Any exception is swallowed, and the result is then
        /// whatever had been reached, so a throw before the first point gives false.
        /// </summary>
        private bool BuildStrings(WaveformSeries waveform)
        {
            bool data = false;
            try
            {
                // The first column is written directly, without AddString, so the row does not
                // start with a comma.
                workstring = waveform.MeasureStartTime.ToString(CSV_Converter.H2_DateTimeFormat, CultureInfo.InvariantCulture);

                AddString(waveform.Sensor.Tag);
                AddString(waveform.Sensor.cfg.Model);
                // The reading's serial number is preferred; the configured one is used when the
                // reading or its serial number is null.
                if (waveform.Sensor.reading != null && waveform.Sensor.reading.SerialNumber != null)
                {
                    AddString(waveform.Sensor.reading.SerialNumber.ToString());
                }
                else
                {
                    AddString(waveform.Sensor.cfg.SerialNumber);
                }

                //    write gps
                AddString("");
                // Two empty columns stand for latitude and longitude.
                AddString("");

                //    write data
                for (int i = 1; i < 6; i++)
                {

                    // Writes five reading columns in the order of idxH2_VWC through idxH2_PWEC,
                    // with one decimal for the first three values and none for the last two. If
                    // only three values exist, for example, i = 4 and 5 give empty columns so the
                    // later columns keep their positions.
                    if ((waveform.Sensor.reading == null) || (waveform.Sensor.reading.data == null) || (waveform.Sensor.reading.data.Count < i))
                    {
                        AddString("");
                    }
                    else if (i < 4)
                    {
                        AddString(waveform.Sensor.reading.data[i - 1].ToString("F1", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        AddString(waveform.Sensor.reading.data[i - 1].ToString("F0", CultureInfo.InvariantCulture));
                    }
                }

                // Copies the 11 shared columns before the type marker is added, so both rows keep
                // identical leading columns and differ only from idxH2_DataType on.
                worksubstring = string.Copy(workstring);

                // These markers fill idxH2_DataType. CSV2LineToData requires an 'X' in the first
                // row and a 'Y' in the second.
                AddString("X (Time[ps])");
                AddSubString("Y (Amplitude[])");

                foreach (Telerik.Charting.ScatterDataPoint pt in waveform.series.DataPoints)
                {
                    data = true;
                    // Values are rounded to whole numbers. With F0, an X of 12.6 is written as 13.
                    AddString(string.Format(CultureInfo.InvariantCulture, "{0:F0}", pt.XValue));
                    AddSubString(string.Format(CultureInfo.InvariantCulture, "{0:F0}", pt.YValue));
                }
            }
            catch { }
            return data;
        }


        /// <summary>
        /// Returns false for a null or empty list, a cancelled dialog, or a write error. A waveform
        /// for which BuildStrings returns false is left out of the file without affecting the
        /// result.
        /// </summary>
        public bool Save(ObservableCollection<WaveformSeries> WaveformList)
        {
            if ((WaveformList == null) || (WaveformList.Count < 1)) return false;

            if (SaveDialog(""))
            {
                var file1 = new System.IO.FileInfo(SaveFilename);
                try
                {
                    using (StreamWriter sw1 = file1.CreateText())
                    {
                        sw1.WriteLine("Dalvanix SnapView Data Export");
                        sw1.WriteLine(wvfmTitle2);
                        // The header line sits below both title lines, because Load first looks
                        // for the title and then for a line containing "Date".
                        sw1.WriteLine(string.Join(",", Hdr2));

                        foreach (WaveformSeries d in WaveformList)
                        {
                            if (BuildStrings(d))
                            {
                                sw1.WriteLine(workstring);
                                sw1.WriteLine(worksubstring);
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // A file that cannot be written, for example one held open by another program,
                    // is reported instead of ending the program.
                    cTaskDialog.MessageBoxError(App.Export, App.ExportFailure, ex.Message);
                    return false;
                }
                return true;
            }
            // A cancelled dialog writes nothing.
            return false;
        }


        /// <summary>
        /// Returns the first brush in WaveformGatherView.SeriesBrushes that no waveform's LineColor
        /// matches by ==, and White once every brush is taken.
        /// </summary>
        public Brush GetNextColor(ObservableCollection<WaveformSeries> WaveformList)
        {
            foreach (Brush br in WaveformGatherView.SeriesBrushes)
            {
                bool found = false;
                foreach (WaveformSeries wvfm in WaveformList)
                {
                    if (wvfm.LineColor == br)
                    {
                        found = true;
                        break;
                    }
                }
                if (found == false) return br;
            }
            return Brushes.White;
        }


        /// <summary>
        /// Parses the revision-1 line in workstring into a new series, returning null when the line
        /// is null or has fewer than 13 columns. At least 13 columns means at least one amplitude
        /// after idxH1_DataStart. Non-numeric fields or a bad date make the Convert and ParseExact
        /// calls throw.
        /// </summary>
        public WaveformSeries CSV1LineToData(Brush NewColor)
        {
            if (workstring == null) return null;
            string[] split = workstring.Split(new Char[] { ',' });

            if (split.Length < 13) return null;

            WaveformSensor wvfm = new WaveformSensor(new SensorCfg { Model = split[idxH1_Model], SerialNumber = split[idxH1_Serial] });
            wvfm.Tag = split[idxH1_Tag];
            wvfm.reading = new BinaryXBReading();
            if (split[idxH1_Lat].Length > 0) wvfm.reading.Latitude = Convert.ToDouble(split[idxH1_Lat], CultureInfo.InvariantCulture);
            if (split[idxH1_Lon].Length > 0) wvfm.reading.Longitude = Convert.ToDouble(split[idxH1_Lon], CultureInfo.InvariantCulture);
            // Empty reading columns are skipped rather than stored as zero, so the list holds only
            // the values present, in column order.
            wvfm.reading.data = new List<double>();
            if (split[idxH1_VWC].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH1_VWC], CultureInfo.InvariantCulture));
            if (split[idxH1_Temp].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH1_Temp], CultureInfo.InvariantCulture));
            if (split[idxH1_Perm].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH1_Perm], CultureInfo.InvariantCulture));
            if (split[idxH1_EC].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH1_EC], CultureInfo.InvariantCulture));
            if (split[idxH1_PWEC].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH1_PWEC], CultureInfo.InvariantCulture));

            WaveformSeries data = new WaveformSeries(wvfm, NewColor);

            data.MeasureStartTime = DateTime.ParseExact(split[idxH1_Date] + " " + split[idxH1_Time],
                CSV_Converter.H1_DateTimeFormat, CultureInfo.InvariantCulture);

            // Called before any points are added, because the loop below adds into data.series.
            data.NewSeries();

            for (int i = CSV_Converter.idxH1_DataStart; i < split.Length; i++)
            {
                var pt = new Telerik.Charting.ScatterDataPoint();
                // Revision 1 stores no time values, so X is derived from the column position at 5
                // per step. Column 12 gives 0, column 13 gives 5, and column 14 gives 10.
                pt.XValue = ((i - CSV_Converter.idxH1_DataStart) * 5);
                pt.YValue = Convert.ToDouble(split[i], CultureInfo.InvariantCulture);
                data.series.DataPoints.Add(pt);
            }

            return data;
        }

        /// <summary>
        /// Parses the X row in workstring and the Y row in worksubstring into one series. It
        /// returns null unless both rows have the same column count of at least 13 and carry the X
        /// and Y markers written by BuildStrings.
        /// </summary>
        public WaveformSeries CSV2LineToData(Brush NewColor)
        {
            if ((workstring == null) || (worksubstring == null)) return null;
            string[] split = workstring.Split(new Char[] { ',' });
            string[] subsplit = worksubstring.Split(new Char[] { ',' });

            if (split.Length != subsplit.Length) return null;
            if (split.Length < 13) return null;
            if (!(split[CSV_Converter.idxH2_DataType].Contains('X'))) return null;
            if (!(subsplit[CSV_Converter.idxH2_DataType].Contains('Y'))) return null;

            WaveformSensor wvfm = new WaveformSensor(new SensorCfg { Model = split[idxH2_Model], SerialNumber = split[idxH2_Serial] });
            wvfm.Tag = split[idxH2_Tag];
            wvfm.reading = new BinaryXBReading();
            if (split[idxH2_Lat].Length > 0) wvfm.reading.Latitude = Convert.ToDouble(split[idxH2_Lat], CultureInfo.InvariantCulture);
            if (split[idxH2_Lon].Length > 0) wvfm.reading.Longitude = Convert.ToDouble(split[idxH2_Lon], CultureInfo.InvariantCulture);
            wvfm.reading.data = new List<double>();
            if (split[idxH2_VWC].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH2_VWC], CultureInfo.InvariantCulture));
            if (split[idxH2_Temp].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH2_Temp], CultureInfo.InvariantCulture));
            if (split[idxH2_Perm].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH2_Perm], CultureInfo.InvariantCulture));
            if (split[idxH2_EC].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH2_EC], CultureInfo.InvariantCulture));
            if (split[idxH2_PWEC].Length > 0) wvfm.reading.data.Add(Convert.ToDouble(split[idxH2_PWEC], CultureInfo.InvariantCulture));

            WaveformSeries data = new WaveformSeries(wvfm, NewColor);

            data.MeasureStartTime = DateTime.ParseExact(split[idxH2_DateTime], CSV_Converter.H2_DateTimeFormat, CultureInfo.InvariantCulture);

            data.NewSeries();

            // Each point takes X and Y from the same column index in the two rows, which is why
            // the column counts must match.
            for (int i = idxH2_DataStart; i < split.Length; i++)
            {
                var pt = new Telerik.Charting.ScatterDataPoint();
                pt.XValue = Convert.ToDouble(split[i], CultureInfo.InvariantCulture);
                pt.YValue = Convert.ToDouble(subsplit[i], CultureInfo.InvariantCulture);
                data.series.DataPoints.Add(pt);
            }

            return data;
        }


        /// <summary>
        /// Reads one file into WaveformList. Records added before a bad record stay in the list
        /// even though the result is then CSVLoadFailed.
        /// </summary>
        public CSVLoadResult Load(ObservableCollection<WaveformSeries> WaveformList)
        {
            if (WaveformList == null) return CSVLoadResult.CSVLoadFailed;

            bool found_H = false;
            bool load_success = false;
            bool load_failure = false;

            if (!LoadDialog("")) return CSVLoadResult.CSVLoadFailed;

            FileInfo file = new System.IO.FileInfo(LoadFilename);
            using (StreamReader sr = file.OpenText())
            {
                int file_rev = 0;

                // Scans until a title line sets the revision. If none is found the stream ends
                // here, no record is read, and the result is CSVLoadFailed.
                while ((file_rev == 0)&&(!sr.EndOfStream))
                {
                    workstring = sr.ReadLine();
                    if (workstring.Contains(wvfmTitle2))
                        file_rev = 2;
                    else if (workstring.Contains(wvfmTitle1))
                        file_rev = 1;
                }


                // Skips to the column-header line. Both header forms contain "Date", and the first
                // record follows the line that matches.
                while (!found_H && !sr.EndOfStream)
                {
                    workstring = sr.ReadLine();
                    if (workstring.Contains("Date"))
                        found_H = true;
                }

                // Stops at the end of the file, at the first record that fails to parse, or once
                // the list holds MAX_WAVEFORMS series.
                while (!sr.EndOfStream && !load_failure && (WaveformList.Count < WaveformGatherView.MAX_WAVEFORMS))
                {
                    WaveformSeries data = null;
                    workstring = sr.ReadLine();

                    if (file_rev == 1)
                    {
                        data = CSV1LineToData(GetNextColor(WaveformList));
                    }
                    else if (file_rev == 2)
                    {
                        // Revision 2 uses two lines per record. At the end of the stream ReadLine
                        // returns null here, which makes CSV2LineToData return null and ends the
                        // load as a failure.
                        worksubstring = sr.ReadLine();
                        data = CSV2LineToData(GetNextColor(WaveformList));
                    }

                    if (data == null)
                    {
                        load_failure = true;
                    }
                    else
                    {
                        WaveformList.Add(data);
                        load_success = true;
                    }
                }
                // found_H is reused to record whether the whole file was read. The value is false
                // only when the list filled up, because a parse failure is reported first below.
                found_H = sr.EndOfStream;
            }

            if (load_failure || load_success == false) return CSVLoadResult.CSVLoadFailed;
            if (found_H == false) return CSVLoadResult.CSVLoadPartialFull;
            return CSVLoadResult.CSVLoadSuccess;
        }


    }
}

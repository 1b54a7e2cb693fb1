/*
 * Holds application-wide static state for a WPF app: the main window, its navigation frame, the
 * active page, the main view model, a persistent waveform list and a graph-refresh delegate. It
 * also provides helpers that use this state. SwitchView checks the navigation radio button that
 * matches the page type and then navigates the frame, so MainWindow and MainWindowFrame must be
 * assigned before it runs. ModifyStatusText sends a StatusMsg through the MVVM Light messenger.
 * StatusMsg packs its sync and firmware flags into one Type integer. Also included are an
 * administrator check, a stream-to-file copy, a product-code lookup and the CompactWaveform
 * record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Data.SqlServerCe;
using System.Windows;
using System.Reflection;
using System.Windows.Controls;
using System.Security.Principal;
using log4net;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;

namespace SnapView
{
    public class Globals
    {
        /// <summary>
        /// Captured from the current culture when the type initialises; it is a public mutable
        /// field, so any code can replace it later.
        /// </summary>
        public static CultureInfo Locale = System.Globalization.CultureInfo.CurrentCulture;

        /// <summary>
        /// The logger is named after the Globals type, found through reflection on this
        /// initialiser.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static SnapView.ViewModel.MainViewModel vm = null;

        public static Window MainWindow = null;
        public static Page ActiveView = null;
        public static Frame MainWindowFrame = null;
        /// <summary>
        /// Stays null until some other code assigns a list, so readers must test for null first.
        /// </summary>
        public static List<CompactWaveform> PersistentWaveforms = null;        

        public delegate void RefreshGraphAsyncDelegate();
        /// <summary>
        /// Null until something assigns a handler, so callers must check it before invoking.
        /// </summary>
        public static RefreshGraphAsyncDelegate RefreshGraphAsync = null;
        /// <summary>
        /// The wait cursor is set outside the try block, so a null MainWindow throws to the caller.
        /// Inside the block, a missing radio button or a failed cast throws, and that exception is
        /// logged at debug level and swallowed. Pages of any other type still navigate, just
        /// without a button change.
        /// </summary>
        public static void SwitchView(Page view)
        {
            Globals.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
            
            try
            {
                if(view is Views.ConfigView)
                {
                    RadioButton btn = (RadioButton)Globals.MainWindow.FindName("rdoConfig");
                    btn.IsChecked = true;
                }
                else if (view is Views.SensorReadView)
                {
                    RadioButton btn = (RadioButton)Globals.MainWindow.FindName("rdoRead");
                    btn.IsChecked = true;
                }
                else if (view is Views.GraphView)
                {
                    RadioButton btn = (RadioButton)Globals.MainWindow.FindName("rdoGraph");
                    btn.IsChecked = true;
                }
                else if (view is Views.DataView)
                {
                    RadioButton btn = (RadioButton)Globals.MainWindow.FindName("rdoData");
                    btn.IsChecked = true;
                }
                else if (view is Views.ExportDataView)
                {
                    RadioButton btn = (RadioButton)Globals.MainWindow.FindName("rdoExport");
                    btn.IsChecked = true;
                }
                else if (view is Views.WaveformGatherView)
                {
                    RadioButton btn = (RadioButton)Globals.MainWindow.FindName("rdoWaveforms");
                    btn.IsChecked = true;
                }
                // ActiveView is assigned before Navigate, so if navigation throws, ActiveView
                // still refers to the new page.
                Globals.ActiveView = view;
                Globals.MainWindowFrame.Navigate(view);
            }
            catch(Exception exc)
            {
                log.DebugFormat("Globals.Switchview error:{0}", exc.Message);
            }
            Globals.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
        }        

        /// <summary>
        /// MainWindow shows the text through its "update_status" registration.
        /// </summary>
        public static void ModifyStatusText(String msg)
        {
            // Only recipients registered with the same "update_status" token receive this message;
            // tooltip and tag are left empty.
            Messenger.Default.Send<StatusMsg>(new StatusMsg(msg), "update_status");
        }

        /// <summary>
        /// Checks the current process's Windows identity for membership in the built-in
        /// Administrators role.
        /// </summary>
        public static Boolean IsUserAdmin() {           
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);            
            return principal.IsInRole(WindowsBuiltInRole.Administrator);            
        }

        /// <summary>
        /// Overwrites any existing file at the path. An empty stream returns before any file is
        /// created. Stream.Length is read here, so the stream must support it.
        /// </summary>
        public static void SaveStreamToFile(string fileFullPath, Stream stream)
        {
            if(stream.Length==0) return;
 
            // Create a FileStream object to write a stream to a file
            using (FileStream fileStream = System.IO.File.Create(fileFullPath, (int)stream.Length))
            {
                // Fill the bytes[] array with the stream data
                byte[] bytesInStream = new byte[stream.Length];
                // A read may return fewer bytes than asked, so reading goes on until the buffer is
                // full or the stream ends.
                int offset = 0, count;
                // Reading starts at the stream's current position. If that is not the beginning,
                // the stream ends early and only offset bytes are written.
                while (offset < bytesInStream.Length && (count = stream.Read(bytesInStream, offset, bytesInStream.Length - offset)) > 0)
                    offset += count;
  
                // Use FileStream object to write to the specified file
                fileStream.Write(bytesInStream, 0, offset);
            }
        }
        
        /// <summary>
        /// An unknown code returns an empty string rather than throwing. Codes 21 and 25 share one
        /// name, as do 41 and 42. Code 19 comes from the localised resources.
        /// </summary>
        public static String GetProductName(ushort prodcode) {
            switch (prodcode) {
                case 0: return "CS3500 controller for the XA processor";
                case 1: return "SC36";
                case 2: return "SC24";
                case 4: return "CS3500 Front Panel";
                case 5: return "SC6";
                case 6: return "SC12";
                case 7: return "SC18";
                case 8: return "Data BOSS";
                case 9: return "Data Head";
                case 10: return "Data Link";
                case 11: return "Data Hop";
                case 12: return "Data Pocket";
                case 14: return "WD60";
                case 15: return "WD120";
                case 19: return SnapView.Resources.App.DataSnap;
                case 20: return "Reader";
                case 21:
                case 25: return "TDR315";
                case 27: return "TDT";
                case 29: return "TDR315L";
                case 30: return "TDR310S";
                case 40: return "TDR315H";
                case 41: return "TDR310H";
                case 42: return "TDR310H";
                case 44: return "Temp/Humidity Sensor";
                case 46: return "SolarDataSnap";

                default: return String.Empty;
            }
        }
    }

    /// <summary>
    /// Class for all the defined statusmessage types
    /// </summary>
    public class StatusMsg
    {
        public int Type
        {
            get;
            set;
        }
        public string Text
        {
            get;
            set;
        }
        public string TooltipText
        {
            get;
            set;
        }
        public string Tag
        {
            get;
            set;
        }
        public string LogSyncId
        {
            get;
            set;
        }

        /// <summary>
        /// All five flag properties share Type, so at most one can be true. Setting any flag false
        /// writes 0 regardless of which flag was set. For example, after IsSyncEnd = true, setting
        /// IsSyncStart = false makes Type 0, which also clears IsSyncEnd.
        /// </summary>
        public Boolean IsSyncStart
        {
            get { return Type == 1 ? true : false; }
            set { Type = value ? 1 : 0; }
        }
        public Boolean IsSyncEnd
        {
            get { return Type == 2 ? true : false; }
            set { Type = value ? 2 : 0; }
        }
        public Boolean IsFWStart
        {
            get { return Type == 3 ? true : false; }
            set { Type = value ? 3 : 0; }
        }
        public Boolean IsFWEnd
        {
            get { return Type == 4 ? true : false; }
            set { Type = value ? 4 : 0; }
        }
        public Boolean IsFWMsg
        {
            get { return Type == 5 ? true : false; }
            set { Type = value ? 5 : 0; }
        }
        public Boolean IsShowImage
        {
            get;
            set;
        }

        public Boolean DoShowMessage
        {
            get;
            set;
        }

        public String MessageBoxTitle
        {
            get;
            set;
        }

        public Boolean DoRefreshNetwork
        {
            get;
            set;
        }

        /// <summary>
        /// LogSyncId and MessageBoxTitle are not assigned here and stay null.
        /// </summary>
        public StatusMsg()
        {
            Type = 0;
            Text = string.Empty;
            TooltipText = string.Empty;
            Tag = string.Empty;
            IsShowImage = false;
            DoShowMessage = false;
            DoRefreshNetwork = false;
        }

        /// <summary>
        /// The defaults from the parameterless constructor run first, then these arguments replace
        /// them; an explicit null argument stays null.
        /// </summary>
        public StatusMsg(string text, string tooltip = "", string tag = "")
            : this()
        {
            Text = text;
            TooltipText = tooltip;
            Tag = tag;
        }
    }

    public class CompactWaveform {
        public DateTime dateTime;
        public String Serial;
        public uint? SN;
        public String Model;
        public String Tag;
        public Double? Latitude;
        public Double? Longitude;
        public ushort[] Reading;
        public ushort StartTime;
        public ushort TimeStep;
        public ushort[] Data;

        /// <summary>
        /// A four-byte colour allocated per instance; Clear fills it in place rather than replacing
        /// the array.
        /// </summary>
        public byte[] Brush_argb = new byte[4];
        public CompactWaveform() { }

        /// <summary>
        /// Resets every field except dateTime to its empty state. TimeStep is set to 5 rather than
        /// 0, and all four colour bytes are set to 255.
        /// </summary>
        public void Clear()
        {
            Serial = "";
            SN = null;            
            Model = "";
            Tag = "";
            Latitude = null;
            Longitude = null;
            Reading = null;
            StartTime = 0;
            TimeStep = 5;
            Data = null;
            for (int i=0; i<4; i++) Brush_argb[i] = 255;
        }
    }
}

using System.Collections.Generic;
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Xml.Schema;
using Ap = Dalvanix.WASUP;

using DataSnap.ViewModel.Objects;

namespace SnapView.Views
{
    //-----------------------------------------------------
    public class WaveWorkerArgs
    {
        public String ErrMsg { get; set; }
        public int Operation { get; set; }
        public int StartTime { get; set; }
        public int StopTime { get; set; }
        public int StepTime { get; set; }
        public bool IsWaveAmp { get; set; }
        public bool IsCanceled { get; set; }
        /// <summary>
        /// Success means no error text, and an empty string counts as none.
        /// </summary>
        public bool IsSuccess { get { return ((ErrMsg == null) || (ErrMsg.Length <= 0)); } }
        public string sensorAddr;
        public String snapPortName;
        //-----------------------
        public WaveWorkerArgs()
        {
            Operation = 0;
            IsCanceled = false;
        }
    }

    // Info for a sensor that can provide waveform data
    public class WaveformSensor
    {
        public bool isWaveAmpEnabled;
        public bool isImageEnabled;

        public String Name 
        { 
            get 
            {
                // Without a configuration a fixed placeholder name is shown.
                if (cfg == null)
                    return "unknown sensor";
                return (cfg.Model + " " + cfg.SerialNumber);
            } 
        }
        public SensorCfg cfg;
        public BinaryXBReading reading;
        public String Tag = "";
        //---------------- 
        public WaveformSensor(SensorCfg sensorcfg)
        {
            cfg = sensorcfg;
        }
        public bool CanProvideWaveforms()
        {
            return (isWaveAmpEnabled || isImageEnabled);
        }
    }
    //------------------------------WaveFormCoordinate
    public class WaveFormCoordinate
    {
        const int XStep = 5;
        //----------------------------------------WaveFormCoordinate.Time
        public UInt16 Time { get; set; }
        //----------------------------------------WaveFormCoordinate.amp
        public UInt16 amp { get; set; }
        //------------------------WaveFormCoordinate.WaveFormCoordinate
        public WaveFormCoordinate()
        {

        }
        //------------------------------------------------------------
        public WaveFormCoordinate(String value)
            : this()
        {
            // The text holds two 4-digit hex fields, time then amplitude, so "000A01F4" gives Time
            // 10 and amp 500. Shorter text or non-hex characters throw.
            String time = String.Format("0x{0}", value.Substring(0, 4));
            String amplitude = String.Format("0x{0}", value.Substring(4, 4));
            int t = Convert.ToInt32(time, 16);
            int a = Convert.ToInt32(amplitude, 16);
            Time = (ushort)t;
            amp = (ushort)a;
        }
        //-------------------------WaveFormCoordinate.WaveFormCoordinate
        public WaveFormCoordinate(ushort time, ushort amplitude)
            : this()
        {
            Time = time;
            amp = amplitude;
        }
        //value is in ps, steps are 5ps
        public double XValue
        {
            get
            {
                //steptime is 5 ps
                return ((double)Time) * XStep;
            }
            set
            {
                // Rounds to the nearest whole 5 ps step, so 12 ps becomes step 2. A result outside
                // the ushort range throws.
                Time = Convert.ToUInt16(value / XStep);
            }
        }
        public double YValue
        {
            get
            {
                return Convert.ToDouble(amp);
            }
            set
            {
                // Rounds to the nearest whole value; negative values or values above 65535 throw.
                amp = Convert.ToUInt16(value);
            }
        }
    }

    //-----------------------------------------------------
    public class WaveformSeries
    {

        public Telerik.Windows.Controls.ChartView.ScatterLineSeries series;
        public System.Windows.Media.Brush LineColor = System.Windows.Media.Brushes.White;
        public WaveformSensor Sensor;
        public DateTime MeasureStartTime;

        public String Name
        {
            get
            {
                if (Sensor == null || Sensor.cfg == null)
                    return "unknown sensor";
                
                return (Sensor.cfg.Model + " " + Sensor.cfg.SerialNumber);
            }
        }
        public bool IsWaveformEnabled
        {
            get
            {
                if (Sensor == null)
                    return false;
                return (Sensor.isImageEnabled || Sensor.isWaveAmpEnabled);
            }
        }
        //------------------------WaveformSeries.WaveformSeries
        public WaveformSeries()
        {
        }
        //------------------------WaveformSeries.WaveformSeries
        public WaveformSeries(WaveformSensor SensorInfo, System.Windows.Media.Brush NewColor)
        {
            Sensor = SensorInfo;
            MeasureStartTime = DateTime.Now;
            LineColor = NewColor;
        }

        // create a WaveformSeries from the compact representation
        public WaveformSeries(CompactWaveform cw)
        {
            Decompress(cw);
        }
        //-----------------------------------------------------
        public void NewSeries()
        {
            series = new Telerik.Windows.Controls.ChartView.ScatterLineSeries();
            series.Stroke = LineColor;
            series.StrokeThickness = 1.5;
            series.IsEnabled = true;
        }
        //------------------------------------------------------------
        public void Clear()
        {
            // Only the sensor is dropped and the plotted points stay, but Compress then returns
            // null and IsWaveformEnabled is false.
            Sensor = null;
        }
		//--------------------------WaveformSeries.AddWaveampDataPoints
        public void AddWaveampDataPoint(ushort t, ushort a)
        {
            // The series is created on first use, so points can be added without calling NewSeries
            // first.
            if (series == null)
                NewSeries();
            Telerik.Charting.ScatterDataPoint sdp = new Telerik.Charting.ScatterDataPoint();
            sdp.XValue = (double)t * 5; // time in 5ps steps
            sdp.YValue = a;
            series.DataPoints.Add(sdp);
		}
        //-----------------------------------
        public void SetToImageResponse(byte[] waveformdatabuf)
        {
            HBWaveformDecoder d = new HBWaveformDecoder();
            // Decoded times are in 5 ps units, which XValue turns into ps. Points are appended to
            // any existing series, and an empty decode leaves series unset.
            List<WaveFormCoordinate> wvlist = d.DecodeWaveform(waveformdatabuf);
            foreach (WaveFormCoordinate wv in wvlist)
            {
                if (series == null)
                    NewSeries();
                Telerik.Charting.ScatterDataPoint sdp = new Telerik.Charting.ScatterDataPoint();
                sdp.XValue = wv.XValue;
                sdp.YValue = wv.YValue;
                series.DataPoints.Add(sdp);
            }
        }
        //*************************************************
        //Compress converts this WaveformSeries to a CompactWaveform
        public CompactWaveform Compress()
        {
            // Returns null when there is no sensor info or no plotted series, so callers must
            // check the result.
            if (Sensor == null || Sensor.cfg == null || series == null || series.DataPoints == null)
                return null;
            CompactWaveform cw = new CompactWaveform();
            //-----------transfer the sensor stuff to cw
            cw.dateTime = MeasureStartTime;
            cw.Tag = Sensor.Tag;
            cw.Model = Sensor.cfg.Model;
            cw.Serial = Sensor.cfg.SerialNumber;
            //--- take care of the reading
            if (Sensor.reading != null)
            {
                cw.SN = Sensor.reading.SerialNumber;
                cw.Latitude = Sensor.reading.Latitude;
                cw.Longitude = Sensor.reading.Longitude;
                uint i;
                Int32 n = (Sensor.reading.data == null) ? 0 : Sensor.reading.data.Count;
                // A reading is stored only when it has at least five values, and then only the
                // first five. Fewer values store no reading.
                if (n > 5)
                    n = 5;
                if (n != 5)
                    cw.Reading = null;
                else
                {
                    cw.Reading = new ushort[5];
                    // Moisture, temperature and permittivity keep two decimals by being stored
                    // times 100, so 23.45 is stored as 2345. Decompress divides by 100 again.
                    // Temperature is signed, as in the sensor's raw reading, so -1.50 is stored as
                    // the 16-bit two's complement of -150.
                    for (i = 0; i < 3; i++)
                        cw.Reading[i] = (i == 1) ? (ushort)Convert.ToInt16(Sensor.reading.data[(int)i] * 100) : Convert.ToUInt16((Sensor.reading.data[(int)i] * 100));
                    for (i = 3; i < 5; i++)
                        cw.Reading[i] = Convert.ToUInt16(Sensor.reading.data[(int)i]);
                }
            }
            else
            {
                cw.Latitude = null;
                cw.Longitude = null;
                cw.Reading = null;
            }
            //-----Save the brush
            cw.Brush_argb[0] = ((System.Windows.Media.SolidColorBrush)LineColor).Color.A;
            // LineColor must be a SolidColorBrush here, or the cast throws.
            cw.Brush_argb[1] = ((System.Windows.Media.SolidColorBrush)LineColor).Color.R;
            cw.Brush_argb[2] = ((System.Windows.Media.SolidColorBrush)LineColor).Color.G;
            cw.Brush_argb[3] = ((System.Windows.Media.SolidColorBrush)LineColor).Color.B;
            //----Save the data
            int n0;
            n0 = series.DataPoints.Count;
            if (n0 > 0)
            {
                cw.StartTime = Convert.ToUInt16(series.DataPoints[0].XValue);
            }
            // With zero or one point there is no spacing to measure, so 5 ps is used.
            cw.TimeStep = 5;  // assume 5ps steps
            if (n0 > 1)
            {
                // Only Y values are stored, so times are rebuilt as StartTime + i × TimeStep. This
                // assumes even spacing, taken from the first two points; for example, points at 0,
                // 5 and 10 ps give StartTime 0 and TimeStep 5.
                cw.TimeStep = Convert.ToUInt16(series.DataPoints[1].XValue - series.DataPoints[0].XValue);
            }
            cw.Data = new ushort[n0];
            for (int i = 0; i < n0; i++)
            {
                cw.Data[i] = Convert.ToUInt16(series.DataPoints[i].YValue);
            }
            return cw;
        }

        //Decompress converts the give CompactWaveform into a WaveformSeries
        // returns true if successful 
        //
        public bool Decompress(CompactWaveform cw)
        {
            //------------first the sensor stuff
            MeasureStartTime = cw.dateTime;
            SensorCfg extCfg = new SensorCfg();
            extCfg.Model = cw.Model;
            extCfg.SerialNumber = cw.Serial;
            Sensor = new WaveformSensor(extCfg);
            Sensor.Tag = cw.Tag;
            //-------reading 
            Sensor.reading = new BinaryXBReading();
            Sensor.reading.SerialNumber = cw.SN;
            Sensor.reading.Latitude = cw.Latitude;
            Sensor.reading.Longitude = cw.Longitude;
            if (cw.Reading != null)
            {
                // cw.Reading must hold at least five entries. The first three are divided by 100
                // to undo the scaling in Compress; temperature is read back as signed.
                Sensor.reading.data = new List<double>();
                uint i;
                for (i = 0; i < 3; i++)
                    Sensor.reading.data.Add(Convert.ToDouble((i == 1) ? (short)cw.Reading[i] : (int)cw.Reading[i]) / 100);
                for (i = 3; i < 5; i++)
                    Sensor.reading.data.Add(Convert.ToDouble(cw.Reading[i]));
            }
            //-------------------------------
            //first try to find a matching brush in our series list
            System.Windows.Media.Color c = System.Windows.Media.Color.FromArgb(cw.Brush_argb[0], cw.Brush_argb[1], cw.Brush_argb[2], cw.Brush_argb[3]);
            // A color found in WaveformGatherView.SeriesBrushes reuses that brush instance. Any
            // other color gets its own new brush.
            bool BrushFound = false;
            foreach (var brsh in WaveformGatherView.SeriesBrushes)
            {
                if (c.Equals(((System.Windows.Media.SolidColorBrush)brsh).Color))
                {
                    BrushFound = true;
                    LineColor = brsh;
                    break;
                }
            }
            if (BrushFound == false)
            {
                //brush not found, so create a new one
                LineColor = new System.Windows.Media.SolidColorBrush(c);
            }
            // NewSeries replaces any existing series, so restored points never mix with old ones.
            NewSeries();
            // now handle the data
            int n = cw.Data.Length;
            // Times are turned back into 5 ps units by integer division, so a StartTime of 12
            // becomes 2 and is plotted at 10 ps.
            int t = cw.StartTime/5; //convert to units of 5ps for adding in loop
            int dt = cw.TimeStep/5; //convert to units of 5ps
            for (int i = 0; i < n; i++)
            {
                AddWaveampDataPoint((ushort)t, cw.Data[i]);
                t += dt;
            }
            return true;
        }

        //-----------------------------------WaveformSeries.CreateLegendEntry
      	public WvLegendDefinition CreateLegendEntry()
        {
            return new WvLegendDefinition(Name, MeasureStartTime, LineColor, this);
        }
    }
    //-----------------------------------------------------
    public class BinaryXBReading
    {
        public List<double> data;
        public uint? SerialNumber = null;
        public double? Latitude = null;
        public double? Longitude = null;
        //Offsets for the values of interest
        //The positions 4-11 are ignored
        #region FORMS
        const int SerialNumber_ofs = 0;
        /// <summary>
        /// Byte offsets within a raw reading; bytes 4 to 11 are not decoded.
        /// </summary>
        const int VWC_ofs   = 12;
        const int Temp_ofs  = 14;
        const int Perm_ofs  = 16;
        const int BEC_ofs   = 18;
        const int PWEC_ofs  = 20;
        #endregion

        public BinaryXBReading() { }
        public void Clear() 
        {
            SerialNumber = null;
            Latitude = null;
            Longitude = null;
            if (data != null)
            {
                data.Clear();
                data = null;
            }
        }
        public string ReadingName(int ReadingIndex)
        {
            if(ReadingIndex==0)
                return "Moisture [%]";
            if (ReadingIndex == 1)
                return "Temperature [C]";
            if (ReadingIndex == 2)
                return "Permittivity []";
            if (ReadingIndex == 3)
                return "Conductivity [uS/cm]";
            if (ReadingIndex == 4)
                return "PWEC [uS/cm]";
            return string.Format("Reading{0}",ReadingIndex); //. There were not enough names!
        }
        public bool DecodeXBReading(byte[] XB_data0)
        {
            #region XB Decoding
                //serial#: 4 bytes
                //vwc:	2 bytes
                //temp:	2 bytes
                //perm:	2 bytes
                //BEC:	2 bytes
                //PWEC:	2 bytes
              if (XB_data0.Length < 22)
              { return false;}
              // Needs 22 bytes because PWEC, the last field, ends there. Values are appended, so
              // they sit at indexes 0 to 4 only when data starts empty; ReadingName and Compress
              // rely on that order.
              if (data == null)
              { data = new List<double>(); }

              // Fields are little-endian. On a big-endian host the bytes are swapped in place,
              // which changes the caller's array.
              if (!BitConverter.IsLittleEndian)
              { Array.Reverse(XB_data0, 0, 4); }
              SerialNumber = BitConverter.ToUInt32(XB_data0, 0);

              if (!BitConverter.IsLittleEndian)
              { Array.Reverse(XB_data0, VWC_ofs, 2); }
              double d = BitConverter.ToUInt16(XB_data0, VWC_ofs);
              // A raw 2500 gives 25.00 % moisture.
              d /= 100;
              data.Add(d);

              if (!BitConverter.IsLittleEndian)
              { Array.Reverse(XB_data0, Temp_ofs, 2); }
              // Temperature is the only signed field, so a raw -150 gives -1.50 C.
              d = BitConverter.ToInt16(XB_data0, Temp_ofs);
              d /= 100;
              data.Add(d);

              if (!BitConverter.IsLittleEndian)
              { Array.Reverse(XB_data0, Perm_ofs, 2); }
              d = BitConverter.ToUInt16(XB_data0, Perm_ofs);
              d /= 100;
              data.Add(d);

              if (!BitConverter.IsLittleEndian)
              { Array.Reverse(XB_data0, BEC_ofs, 2); }
              // Both conductivities are used as raw whole values with no scaling.
              d = BitConverter.ToUInt16(XB_data0, BEC_ofs);
              data.Add(d);

              if (!BitConverter.IsLittleEndian)
              { Array.Reverse(XB_data0, PWEC_ofs, 2); }
              d = BitConverter.ToUInt16(XB_data0, PWEC_ofs);
              data.Add(d);

              return true;
         #endregion
        }
    }
    //-----------------------------------------------------
    /// <summary>
    /// HBWaveformDecoder decodes an HB15 fragmented waveform to give Time and Y coordinates to add to the series
    /// </summary>
    public class HBWaveformDecoder
    {
        /// <summary>
        /// Flag prefixes and masks for the run-length codes read in RLEW_DecodeOne.
        /// </summary>
        const int RLEW_MaxSingle        =   0x3F; // Low order 6 bits only
        const int RLEW_MinSingle        =  -0x40; // Low order 6 bits only
        const byte RLEW_SingleSDMask    =   0x7F; // Low order 7 bits only
        const byte RLEW_ShortRptMask    =   0x3F; // Low order 6 bits only
        const byte RLEW_StepDefMask     =   0x1F; // Low order 5 bits only
        const byte RLEW_LongRptMask     =   0x0F; // Low order 4 bits only
        const byte RLEW_AbsoluteMask    =   0x0F; // Low order 4 bits only
        const byte RLEW_ShortRptVal     =   0x80;
        const byte RLEW_StepDefVal      =   0xC0;
        const byte RLEW_LongRptVal      =   0xE0;
        const byte RLEW_AbsoluteVal     =   0xF0;
        const byte RLEW_SingleSDBit     =   0x80;
        const byte RLEW_ShortRptBit     =   0x40;
        const byte RLEW_StepDefBit      =   0x20;
        const byte RLEW_LongRptBit      =   0x10;
        const int  XStep                =     1;
        const int  YStep                =     1;
        //***************************************************
        byte[] Buf;                     //Save the input buffer in a local variable
        //--------------------------
        UInt16 Time;                    //Actual measurement time of a decoded value
        UInt16 PlotTime;                //The time being plotted
        UInt16 Value;                   //Actual value being decoded
        int Count;                      //To count how many times to repeat the last value 
        int Index;                      //Index used to walk through the waveform buffer
        public byte Step;                      //Step size in plotted values (i.e. coarseness of plot, called compression)
        sbyte SDVal;                    //Local SDVal (signed delta value). Will always be Signed (i.e. -128 to +127) so need to take care of sign
        public bool WvDecodeError;
        //-------------------------
        public HBWaveformDecoder()
        {
 
        }
        //------------------------------------------------HBWaveformDecoder.RLEW_InitDecode
        private void RLEW_InitDecode(byte[] Waveformbuf)
        {
            // Resets position, time, value, step and repeat state so one instance can decode
            // several buffers in turn.
            Buf = Waveformbuf;
            Time = 0;
            PlotTime = 0;
            Value = 0;
            Count = 0;
            Index = 0;
            Step = 1;
            SDVal = 0;
        }
        //-------------------------------------------------HBWaveformDecoder.RLEW_DecodeOne
        private int RLEW_DecodeOne()
        {
            try
            {
                byte BufVal;
                do
                {
                    BufVal = 1; //always set (and indicates valid amplitude) unless if we see a time value

                    // Running out of data ends decoding only once pending repeats are spent. A
                    // code cut short at the buffer end throws inside the try, which sets
                    // WvDecodeError and also returns -1.
                    if ((Index >= Buf.Length) && (Count == 0))  //stop when we run out of data
                        return -1;
                    if (Count != 0)                             //Decode all the repeated values first
                    {
                        Count -= 1;
                        // Adding the delta cast to ushort wraps modulo 65536, so a negative delta
                        // subtracts: 100 plus (ushort)-2, which is 65534, gives 98.
                        Value += (ushort)SDVal;
                    }
                    else
                    {
                        // Each code starts with a flag byte: 0xxxxxxx is a 7-bit signed delta,
                        // 10xxxxxx a short repeat count, 110xxxxx a step size, 1110xxxx a 12-bit
                        // long repeat count and 1111xxxx a 12-bit absolute value.
                        SDVal = (sbyte)Buf[this.Index++];       //The next 8 bits of data must be one of the "flags" below

                        // A single delta is only 7 bits wide, so when bit 6 is set the value is
                        // negative and bit 7 is set to sign-extend it; for example 0x7E becomes
                        // 0xFE, which is -2, while 0x3F stays +63.
                        if ((SDVal & RLEW_SingleSDBit) == 0)
                        {
                            // this is a single sbyte difference value 
                            // add it to the last value and continue 
                            if ((SDVal & RLEW_ShortRptBit) != 0)            //To cater for situation where this is 
                                SDVal = (sbyte)((byte)SDVal | RLEW_SingleSDBit);    //a short repeat with a small delta
                            Value += (ushort)SDVal;
                        }
                        else if ((SDVal & RLEW_ShortRptBit) == 0)
                        {
                            // this is a short repeat count with a small difference value 
                            // it could be REP(0)+SDV so we may or may not double count Value
                            Count = (byte)SDVal & RLEW_MaxSingle;
                            // The first repetition is applied now and Count keeps the rest. A
                            // count of zero leaves Value unchanged but still yields one sample.
                            SDVal = (sbyte)Buf[this.Index++];        // get the difference to repeat
                            if (Count != 0)
                            {
                                Value += (ushort)SDVal;
                                Count--;
                            }
                        }
                        else if ((SDVal & RLEW_StepDefBit) == 0)
                        {
                            // this is a step definition 
                            // which will be used as the delta 
                            // for the next decoded value
                            Step = (byte)(((byte)SDVal & RLEW_StepDefMask) + 1);
                            // A step definition yields no value, so the loop reads the next code.
                            // Step becomes the low 5 bits plus one, from 1 to 32, and applies to
                            // every later value.
                            BufVal = 0;    //so we will stay in the loop
                        }
                        else if ((SDVal & RLEW_LongRptBit) == 0)
                        {
                            // this is a long repeat count with a small difference value 
                            // next byte of information for repeat count 
                            // it could be REP(0)+SDV so we may or may not double count Value
                            Count = (byte)SDVal & RLEW_LongRptMask;
                            // The long count is 12 bits, with the low 4 bits of the flag as its
                            // high byte, so 0xE1 followed by 0x20 gives 288 repeats.
                            Count = (Count << 8) + Buf[this.Index++];
                            SDVal = (sbyte)Buf[this.Index++];        // get the difference to repeat
                            if (Count != 0)
                            {
                                Value += (ushort)SDVal;
                                Count -= 1;	// reduce the count by one
                            }
                        }
                        else
                        {
                            // this is an absolute value 
                            Value = (byte)((byte)SDVal & RLEW_AbsoluteMask);
                            // The absolute value is built the same way, so it is 0 to 4095. SDVal
                            // is cleared so that repeats of this value add nothing.
                            Value = (ushort)((Value << 8) + Buf[this.Index++]);
                            SDVal = 0;                // reset the SDVal for the times this value is repeated 
                        }
                    }
                } while (BufVal == 0);

                // Each decoded value advances the sample time by the current step, so with Step 3
                // one value covers three time units.
                Time += Step;
                WvDecodeError = false;
                return Value;
            }
            catch
            {
                WvDecodeError = true;
                return -1;
            }   
        }
        //------------------------HBWaveformDecoder.RLEW_DecodeNext
        private int RLEW_DecodeNext(byte StepSize)
        {
            PlotTime += StepSize;
            Int32 Ampsum = 0;
            Int32 AmpSumCount = 0;
            // Averages every value decoded before the end of this plot slot. If the last value
            // already reaches past the slot because Step is larger than StepSize, nothing is
            // decoded and the last Value is repeated to fill the gap.
            while (Time < PlotTime)
            {
                int v = RLEW_DecodeOne();
                // On running out mid-slot the partial average is still returned. The next call
                // then returns -1 and ends the caller's loop.
                if (v < 0)                  //v<0 only when there is no data left to decode
                {
                    if (AmpSumCount == 0)
                        return -1;
                    Ampsum /= AmpSumCount;
                    return Ampsum;
                }
                Ampsum += v;
                AmpSumCount++;
            }
            if (AmpSumCount == 0)
                return Value;
            Ampsum = Ampsum / AmpSumCount;
            return Ampsum;
        }
        //--------------------------------------HBWaveformDecoder.DecodeWaveform
        public List<WaveFormCoordinate> DecodeWaveform(byte[] Rawdata)
        {
            List<WaveFormCoordinate> coordinates = new List<WaveFormCoordinate>();
            RLEW_InitDecode(Rawdata);
            int Amp;
            int oldPlotTime;
            Amp = 0;
            // Decoding stops at the first negative result, whether from end of data or a decode
            // error. An empty buffer gives an empty list, and WvDecodeError is set when the stop
            // came from an error.
            while (Amp >= 0)
            {
                // The point is placed at the start of its slot, so PlotTime is read before
                // RLEW_DecodeNext advances it.
                oldPlotTime = PlotTime;
                Amp = RLEW_DecodeNext(XStep);
                if (Amp >= 0)
                {
                    WaveFormCoordinate wfc = new WaveFormCoordinate((UInt16)oldPlotTime, (UInt16)Amp);
                    coordinates.Add(wfc);
                }
            }
            return coordinates;
        }
    }
    //-----------------------------------------------------
    public class WvLegendDefinition
    {
        public string Name { get; set; }
        public DateTime dateTime { get; set; }
        public System.Windows.Media.Brush Color { get; set; }
        public double? time { get; set; }
        public double? value { get; set; }
        public WaveformSeries wvseries { get; set; }
        public string sDate
        {
            // Invariant culture keeps month names and separators the same on every machine.
            get { return dateTime.ToString("dd/MMM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture); }
        }
        public string sTrackData
        {
            // Stays empty until both cursor values are set; passing null to Update clears it.
            get { if (time == null || value == null) return ""; return string.Format(System.Globalization.CultureInfo.InvariantCulture, "X={0:F0}ps Y={1:F0}", time, value); }
        }
        //-------------------------
        public WvLegendDefinition() { }
        //-------------------------
        public WvLegendDefinition(string name, DateTime dt, System.Windows.Media.Brush color, WaveformSeries ws) 
        {
            Name = name;
            dateTime = dt;
            Color = color;
            wvseries = ws;
        }
        
        public void Update(double? X, double? Y)
        {
            time = X;
            value = Y;
        }
    }
}

#region Using Directives 

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
#endregion

namespace Dalvanix.WASUP
{
    /// <summary>
    /// Base for records whose fields live at fixed byte offsets in _Buffer; derived classes map
    /// properties onto those offsets and raise change notifications.
    /// </summary>
    public abstract class DalvanixWASUPBaseNotify : INotifyPropertyChanged
    {
        public static DateTime IntToTime(int time)
        {
            // Seconds count from 2000-01-01 00:00 with Kind Unspecified; 86400 gives 2000-01-02.
            return new DateTime(2000, 1, 1).AddSeconds(time);
        }

        public static int TimeToInt(DateTime time)
        {
            var diff = time.Subtract(new DateTime(2000, 1, 1));
            // Fractional seconds are truncated; times before 2000 give negative values.
            return (int)diff.TotalSeconds;
        }

        public static DateTime UIntToTime(uint time)
        {
            return new DateTime(2000, 1, 1).AddSeconds(time);
        }

        public static uint TimeToUInt(DateTime time)
        {
            var diff = time.Subtract(new DateTime(2000, 1, 1));
            return (uint)diff.TotalSeconds;
        }

        public static byte[] ConvertStringToByte(string value)
        {
            if(string.IsNullOrEmpty(value))
            {
                value = string.Empty;
            }
            var result = new byte[value.Length];
            // ASCII gives one byte per char, so lengths match; non-ASCII chars become '?'. Null
            // gives an empty array.
            Array.Copy(Encoding.ASCII.GetBytes(value), result, value.Length);
            return result;
        }

        public static string ConvertBytesToString(byte[] buf)
        {
            return Encoding.ASCII.GetString(buf);
        }

        public static Dictionary<string, string> ParseLabelDataPairs(string msg)
        {
            // Pairs are split on single spaces and each on '='; "a=1 b=2" gives {a:1, b:2}. A
            // repeated label makes Add throw, text after a second '=' is dropped, and a token
            // without '=' (an empty one included) is skipped.
            var labelDataPairs = msg.Split(' ');
            var result = new Dictionary<string, string>();
            foreach(var labelDataPair in labelDataPairs)
            {
                var ldp = labelDataPair.Split('=');
                if (ldp.Length > 1)
                    result.Add(ldp[0], ldp[1]);
            }

            return result;
        }

        /// <summary>
        /// Keeps subscribers out of serialization of the record.
        /// </summary>
        [NonSerialized]
        PropertyChangedEventHandler _PropertyChanged;
        protected byte[] _Buffer;
        private const string ERROR_MSG = @"{0} is not a public property of {1}";

        /// <summary>
        /// Raised when a public property of this object is set. Implements the
        /// INotifyPropertyChanged interface.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler = this._PropertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = handler;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                    // Retries until no other thread replaced the delegate between the read and the
                    // swap, so concurrent subscriptions are never lost.
                    handler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChanged, newHandler, original);
                }
                while (handler != original);
            }
            remove
            {
                PropertyChangedEventHandler handler = this._PropertyChanged;
                PropertyChangedEventHandler original;
                do
                {
                    original = handler;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                    // Same retry loop as add, so a concurrent add or remove is not overwritten.
                    handler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChanged, newHandler, original);
                } while (handler != original);
            }
        }

        public byte[] Buffer
        {
            get { return _Buffer; }
            set { _Buffer = value; }
        }

        #region Helper Functions
        protected byte GetByte(int idx)
        {
            return _Buffer[idx];
        }

        protected void SetByte(int idx, int value)
        {
            // Only the low 8 bits are kept; 300 is stored as 44.
            _Buffer[idx] = (byte)value;
        }

        protected short GetShort(int idx)
        {
            // Uses the machine's byte order; idx is a byte offset and idx + 2 must not exceed the
            // buffer length.
            return BitConverter.ToInt16(_Buffer, idx);
        }

        protected ushort GetUShort(int idx)
        {
            return BitConverter.ToUInt16(_Buffer, idx);
        }

        protected void SetShort(int idx, short value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, _Buffer, idx, 2);
        }
        protected void SetUShort(int idx, ushort value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, _Buffer, idx, 2);
        }

        //Int32
        protected Int32 GetInt(int idx)
        {
            return BitConverter.ToInt32(_Buffer, idx);
        }

        protected UInt32 GetUInt(int idx)
        {
            return BitConverter.ToUInt32(_Buffer, idx);
        }

        protected void SetInt(int idx, Int32 value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, _Buffer, idx, 4);
        }

        protected void SetUInt(int idx, UInt32 value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, _Buffer, idx, 4);
        }

        //Int64
        protected Int64 GetLong(int idx)
        {
            return BitConverter.ToInt64(_Buffer, idx);
        }

        protected UInt64 GetULong(int idx)
        {
            return BitConverter.ToUInt64(_Buffer, idx);
        }

        protected void SetLong(int idx, Int64 value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, _Buffer, idx, 8);
        }

        protected void SetULong(int idx, UInt64 value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, _Buffer, idx, 8);
        }

        protected float GetFloat(int idx)
        {
            return BitConverter.ToSingle(_Buffer, idx);
        }

        /// <summary>
        /// If the value is null it will be set to 0
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="value"></param>
        protected void SetFloat(int idx, object value)
        {
            if (value == null)
            {
                // The int 0 gives four zero bytes, the same bytes as 0.0f.
                Array.Copy(BitConverter.GetBytes(0), 0, _Buffer, idx, 4);
                return;
            }
            // Unboxing needs a boxed float; a boxed double or int throws InvalidCastException.
            Array.Copy(BitConverter.GetBytes((float)value), 0, _Buffer, idx, 4);
        }

        protected string GetString(int idx, int length)
        {
            return TrimNullTerminator(Encoding.Default.GetString(_Buffer, idx, length));
        }

        protected void SetString(int idx, int length, string value)
        {
            // A value that fills the field exactly has no terminating zero byte.
            if (value.Length > length)
            {
                value = value.Remove(length);
            }
            // Zeroes the whole field first so a shorter value is followed by zero bytes, which
            // GetString cuts off; e.g. length 8 with "AB" stores A, B and six zeros.
            Array.Clear(_Buffer, idx, length);
            Array.Copy(Encoding.ASCII.GetBytes(value), 0, _Buffer, idx, value.Length);
        }
        #endregion

        #region Helper Functions
        protected string TrimNullTerminator(string str)
        {
            int pos = str.IndexOf('\0');
            if (pos < 0)
            {
                return str;
            }
            return str.Substring(0, pos);
        }

        /// <summary>
        /// Holds one args instance per property name; entries are never removed.
        /// </summary>
        static readonly Dictionary<string, PropertyChangedEventArgs> eventArgCache = new Dictionary<string, PropertyChangedEventArgs>();

        /// <summary>
        /// Returns a cached PropertyChangedEventArgs instance for the given property name.
        /// </summary>
        public static PropertyChangedEventArgs GetPropertyChangedEventArgs(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentException("propertyName cannot be null or empty.");

            // The cache is static and shared by every instance and derived type, and Dictionary is
            // not safe for concurrent add and read.
            lock ((typeof(DalvanixWASUPBaseNotify)))
            {
                bool containsKey = eventArgCache.ContainsKey(propertyName);
                if (!containsKey)
                    eventArgCache.Add(propertyName, new PropertyChangedEventArgs(propertyName));

                return eventArgCache[propertyName];
            }
        }

        /// <summary>
        /// Allows derivided classes to take action after a particular property of this object is changed.
        /// </summary>        
        protected virtual void AfterPropertyChanged(string propertyName)
        {
        }

        /// <summary>
        /// Raises the PropertyChanged event and provides the name of the property that has changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            // get a handle on the event and make sure it's not null in 
            // case there are no listeners
            var handler = _PropertyChanged;
            if (handler != null)
            {
                // Args are fetched only when someone is listening; AfterPropertyChanged still runs
                // either way.
                var args = GetPropertyChangedEventArgs(propertyName);
                handler(this, args);
            }

            // call the overridable method that allows derived classes to
            // take action after a property has been changed
            AfterPropertyChanged(propertyName);
        }

        /// <summary>
        /// Use this function to check that the property exists on the type
        /// </summary>
        /// <param name="propertyName"></param>
        [Conditional("DEBUG")]
        private void VerifyProperty(string propertyName)
        {
            Type type = GetType();
            System.Reflection.PropertyInfo propInfo = type.GetProperty(propertyName);
            if (propInfo == null)
            {
                // The property could not be found,
                // check if the property passed as argument
                // was correct
                string msg = string.Format("{0} {1} {2}", ERROR_MSG, propertyName, type.FullName);
            }
        }
        #endregion
    }
}

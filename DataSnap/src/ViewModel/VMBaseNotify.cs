/*
 * Serves as a base for objects that raise property-change notifications and keep their data in a
 * raw byte buffer. Derived classes assign the buffer, then read and write fields at fixed offsets
 * through the typed helpers. Numbers use BitConverter in machine byte order, and strings are
 * stored as zero-padded text. RaisePropertyChanged takes one cached event-args object per property
 * name from a shared static dictionary, then calls the AfterPropertyChanged hook. Static helpers
 * convert times to seconds counted from the start of 2000, and split label=value text into a
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace DataSnap.ViewModel
{
	/// <summary>
	/// Base class for models, view models and any other classes that
	/// need to raise PropertyChanged notifications.
	/// </summary>
	public abstract class VMBaseNotify : INotifyPropertyChanged
	{
	    /// <summary>
	    /// Backing store for every offset accessor below; derived classes must assign it before any
	    /// get or set call.
	    /// </summary>
	    protected byte[] _Buffer;
        /// <summary>
        /// Counts seconds from 2000-01-01, so 86400 gives 2000-01-02.
        /// </summary>
        public static DateTime IntToTime(int time)
        {
            return new DateTime(2000, 1, 1).AddSeconds(time);
        }

        public static int TimeToInt(DateTime time)
        {
            // The cast truncates fractional seconds, so 1.9 seconds after the epoch gives 1.
            return (int) time.Subtract(new DateTime(2000, 1, 1)).TotalSeconds;
        }

        public byte[] Buffer
        {
            get { return _Buffer; }
        }

        protected short Get1ByteInt(int idx)
        {
            // The byte widens to the range 0..255, so values never come back negative.
            return _Buffer[idx];            
        }
        protected void Set1ByteInt(int idx, int value)
        {
            // Only the low 8 bits are kept, so 300 is stored as 44.
            _Buffer[idx] = (byte)value;
        }

        protected short Get2ByteInt(int idx)
        {
            return BitConverter.ToInt16(_Buffer, idx);
        }

        protected void Set2ByteInt(int idx, int value)
        {
            // GetBytes on an int yields four bytes; on a little-endian machine the first two are
            // the low half, so values are taken modulo 65536.
            var bytes = BitConverter.GetBytes(value);
            Array.Copy(bytes, 0, _Buffer, idx, 2);
        }

        protected int Get4ByteInt(int idx)
        {
            return BitConverter.ToInt32(_Buffer, idx);
        }

        protected void Set4ByteInt(int idx, int value)
        {
            var bytes = BitConverter.GetBytes(value);
            Array.Copy(bytes, 0, _Buffer, idx, 4);
        }

        protected float GetFloat(int idx)
        {
            return BitConverter.ToSingle(_Buffer, idx);
        }

        protected void SetFloat(int idx, object value)
        {
            if (value == null)
            {
                // BitConverter.GetBytes(0) here takes an int, giving four zero bytes, which is the
                // same bit pattern as 0.0f.
                var bytes = BitConverter.GetBytes(0);
                Array.Copy(bytes, 0, _Buffer, idx, 4);
            }
            else
            {
                // The unboxing cast only succeeds when value is a boxed float.
                var bytes = BitConverter.GetBytes((float)value); 
                Array.Copy(bytes, 0, _Buffer, idx, 4);
            }
        }

        protected string GetString(int idx, int length)
        {
            string str = string.Empty;
            str = Encoding.Default.GetString(_Buffer, idx, length).Replace("\0", null);
            // Cuts the text at the first null, so a zero-padded field reads back without its
            // padding.
            str = TrimNullTerminator(Encoding.Default.GetString(_Buffer, idx, length));
            return str;
        }

        protected static byte[] GetBytesFromString(string str)
        {
            if (string.IsNullOrEmpty(str)) return new byte[]{};
            // ASCII encoding turns characters outside that range into '?'.
            return Encoding.ASCII.GetBytes(str);
        }

        protected string GetStringFromBytes(byte[] data)
        {
            string str = string.Empty;
            str = Encoding.Default.GetString(data, 0, data.Length).Replace("\0", null);
            str = TrimNullTerminator(Encoding.Default.GetString(data, 0, data.Length));
            return str;
        }
        protected void SetString(int idx, int length, string value)
        {
            // Longer values are cut to the field width so they cannot spill into the next field.
            if (value.Length > length) value = value.Remove(length);
            // Zeroing the whole field first means shorter values are null-padded, which GetString
            // strips on read.
            Array.Clear(_Buffer, idx, length);
            var newbuf = Encoding.ASCII.GetBytes(value);            
            // ASCII gives one byte per character, so value.Length matches the encoded byte count.
            Array.Copy(newbuf, 0, _Buffer, idx, value.Length);
        }

        public static string AddNullTerminator(string str)
        {
            //	remove existing null terminators
            str = str.Replace("\0", null);
            // Existing nulls were stripped above, so the result always ends in exactly one
            // terminator.
            return String.Format("{0}\0", str);
        }

        public string TrimNullTerminator(string str)
        {
            try
            {
                if (String.IsNullOrEmpty(str)) return str;
                // With no null present, IndexOf returns -1 and Substring throws, so the catch
                // below returns the string unchanged.
                return str.Substring(0, str.IndexOf('\0'));
            }
            catch
            {
                return str;
            }
        }

        public bool IsOn(string data)
        {
            // Upper-casing makes the match case-insensitive, so "on" and "On" both return true.
            if (data.ToUpper().Equals("ON"))
                return true;
            else
                return false;
        }

        public bool IsYes(string data)
        {
            if (data.ToUpper().Equals("YES"))
                return true;
            else
                return false;
        }
        #region Constructors

        static VMBaseNotify()
        {
            // Runs once before any static member is used, so the cache exists before the first
            // lookup.
            eventArgCache = new Dictionary<string, PropertyChangedEventArgs>();
        }

        protected VMBaseNotify()
		{
		}

		#endregion // Constructors

		#region Public Members

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public static PropertyChangedEventArgs GetPropertyChangedEventArgs(string propertyName)
		{
			if (string.IsNullOrEmpty(propertyName)) {
				throw new ArgumentException("propertyName cannot be null or empty.");
			} 
            PropertyChangedEventArgs newargs;
            // The cache is static and shared by every instance, so access is serialized to keep
            // Add and the lookup from racing across threads.
            lock(typeof(VMBaseNotify))
            {
                if (!eventArgCache.ContainsKey(propertyName))
                {
                    eventArgCache.Add(propertyName, new PropertyChangedEventArgs(propertyName));
                }
                newargs = eventArgCache[propertyName];                
            }
            return newargs;
        }

		#endregion // Public Members

		#region Private Helpers

        /// <summary>
        /// Empty hook that derived classes can override to react after each notification.
        /// </summary>
        protected virtual void AfterPropertyChanged(string propertyName)
        { 
            
        }

		protected void RaisePropertyChanged(string propertyName)
		{
			// Copying the delegate first keeps an unsubscribe between the null check and the call
			// from leaving a null handler.
			var handler = PropertyChanged;
			if (handler != null) {
				var e = GetPropertyChangedEventArgs(propertyName);
				handler(this, e);
			}

            //	do extra work after the property is changed
            this.AfterPropertyChanged(propertyName);
        }

		/// <summary>
		/// Calls to this method are removed from builds that do not define DEBUG.
		/// </summary>
		[Conditional("DEBUG")]
		private void VerifyProperty(string propertyName)
		{
			Type type = GetType();
			PropertyInfo pi = type.GetProperty(propertyName);
			if (pi == null) {
				string.Format(ERROR_MSG, propertyName, type.FullName);
			}
		}

		#endregion // Private Helpers

        #region Fields

        private const string ERROR_MSG = "{0} is not a public property of {1}";

		#region Event Arg Cache

		static readonly Dictionary<string, PropertyChangedEventArgs> eventArgCache;

		#endregion // Event Arg Cache
        /// <summary>
        /// For example, "a=|x y| b=2" gives a="x y" and b="2". A token without '=', or with more
        /// than one, gets an empty value. A repeated label makes Add throw.
        /// </summary>
        public static Dictionary<string, string> ParseLabelDataPairs(string msg)
        {
            //	parse the data
            var labelDataPairs = new Dictionary<string, string>();
            if (!String.IsNullOrEmpty(msg))
            {
                //	trim ending space
                msg = msg.TrimEnd(' ');
                msg = msg.TrimStart(' ');
                msg = msg.Replace("\r", " ");
                //	multiple messages are separated by pipe delimiters
                var messages = new List<string>();
                var complete = false;
                var begin = 0;
                int end;
                while (!complete)
                {
                    begin = msg.IndexOf('|', begin);
                    if (begin < 0)
                    {
                        complete = true;
                        continue;
                    }
                    // Each pair of pipes marks a value that may contain spaces and must not be
                    // split on them.
                    var closingPipe = msg.IndexOf('|', begin + 1);
                    // An opening pipe without a closing one is left in the text as it is.
                    if (closingPipe < 0)
                    {
                        complete = true;
                        continue;
                    }
                    end = closingPipe - begin;
                    // For "a=|x y| b=2", begin is 2 and end is 4, so the message is "x y".
                    // Removing it leaves "a=|| b=2", and begin moves to 4, past the emptied pair.
                    var message = msg.Substring(begin + 1, end - 1);
                    messages.Add(message);
                    msg = msg.Remove(begin + 1, end - 1);
                    begin = begin + 2;
                }
                //	remove duplicate spaces
                msg = Regex.Replace(msg, @"\s+", " ");
                //	parse the label data pairs
                var tokens = msg.Split(' ');
                var messageIndex = 0;
                foreach (var token in tokens)
                {
                    var ld = token.Split('=');
                    if (ld.Length > 0)
                    {
                        var key = ld[0];
                        var value = string.Empty;
                        if (ld.Length == 2)
                        {
                            value = ld[1];
                            // An emptied pipe pair stands for the next saved message, matched in
                            // order of appearance.
                            if (value == "||")
                            {
                                value = messages[messageIndex];
                                messageIndex++;
                            }
                        }

                        labelDataPairs.Add(key, value);
                    }
                }
            }
            return labelDataPairs;
        }

		#endregion // Fields
    }
}

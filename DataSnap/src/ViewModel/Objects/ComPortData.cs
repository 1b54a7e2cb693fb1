/*
 * Holds the outcome of a serial-port connection attempt as a connect string, an error string and a
 * port name, and IsValid decides success from the first two.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Management;
namespace DataSnap.ViewModel.Objects
{
    public class ComPortData
    {
        private string m_connectstr;
        private string m_comport;
        private string m_errorstr;

        public string ConnectString
        {
            get { return m_connectstr; }
            set { m_connectstr = value; }
        }

        public string ComPort
        {
            get { return m_comport; }
            set { m_comport = value; }
        }

        public string ErrorString
        {
            get { return m_errorstr; }
            set { m_errorstr = value; }
        }

        /// <summary>
        /// True only when ConnectString has text and ErrorString is empty; a null in either one
        /// throws inside the try and so reads as false.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool ret = false;

                try
                {
                    ret = (ConnectString.Length > 0 && ErrorString.Length <= 0);
                }
                catch
                {
                    ret = false;
                }

                return ret;
            }
        }

        public ComPortData()
        {
            ConnectString = String.Empty;
            ErrorString = String.Empty;
            ComPort = String.Empty;
        }

        /// <summary>
        /// ComPort is not set here, so it stays null unless the three-argument overload assigns it.
        /// </summary>
        public ComPortData(string connectstr, string errorstr)
        {
            ConnectString = connectstr;
            ErrorString = errorstr;
        }

        public ComPortData(string connectstr, string errorstr, string port)
            : this(connectstr, errorstr)
        {
            ComPort = port;
        }
    }
}

/*
 * Holds a name, a port string and a connection flag for binding, and raises PropertyChanged with
 * the property's name whenever a setter receives a value different from the current one. Assigning
 * an equal value raises nothing. The two-argument constructor goes through the setters, but no
 * handler can be attached yet, so it raises no event.
 */
namespace SnapView.ViewModel
{
    #region Using Directives

    using System;
    using System.ComponentModel;

    #endregion // Using Directives

    public class DataSnapPort : INotifyPropertyChanged
    {
        #region Fields

        private string _Name = string.Empty;
        private string _Port = string.Empty;
        private bool _IsConnected = false;

        #endregion // Fields

        #region Properties

        public string Name
        {
            get { return _Name; }
            set
            {
                // String equality is by value, and null differs from the empty default, so
                // assigning null stores it and notifies.
                if (this.Name != value)
                {
                    _Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        public string Port
        {
            get { return _Port; }
            set
            {
                if (this.Port != value)
                {
                    _Port = value;
                    this.NotifyPropertyChanged("Port");
                }
            }
        }

        public bool IsConnected
        {
            get { return _IsConnected; }
            set
            {
                if (this.IsConnected != value)
                {
                    _IsConnected = value;
                    this.NotifyPropertyChanged("IsConnected");
                }
            }
        }

        #endregion // Properties

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The argument becomes the event's property name, so it must match the property's name
        /// exactly.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion // INotifyPropertyChanged Members
        /// <summary>
        /// Leaves both strings empty and IsConnected false.
        /// </summary>
        public DataSnapPort()
        {
        }

        public DataSnapPort(string name, string port)
        {
            this.Name = name;
            this.Port = port;
        }
    }
}

/*
 * Keeps an observable list of sensor configurations and moves it between three places: the
 * database rows reached through the view model's context, the controller reached through the WASUP
 * Protocol, and the UI bound to the collection. Lists are filled from database rows sorted by
 * serial number, or from arrays of controller response strings that SensorCfg parses. Changes are
 * written to the controller first and then to the database. Small holder classes for validation
 * results, reading descriptions and add-sensor arguments follow the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;

using Dalvanix;
using Dalvanix.WASUP;

using DataSnap.Resources;

using log4net;

namespace DataSnap.ViewModel.Objects
{
    /// <summary>
    /// Any method that touches the database needs _vm, so it only works on a list built with a view
    /// model.
    /// </summary>
    public class SensorCfgList : ObservableCollection<SensorCfg>
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The list borrows the view model's data context to read and save SensorcfgDB rows.
        /// </summary>
        private DataSnapViewModel _vm;

        /// <summary>
        /// A list built this way has no view model. It is used as a plain container, and its
        /// database methods would dereference a null _vm.
        /// </summary>
        public SensorCfgList() { }

        public SensorCfgList( DataSnapViewModel vm )
            : this()
        {
            _vm = vm;
            // Items are added without collection-change events, which is fine because nothing can
            // have subscribed during construction.
            AddRange( GetAllFromDB() );
        }

        public SensorCfgList( DataSnapViewModel vm, string[] sensors )
            : this()
        {
            _vm = vm;
            // A null array gives an empty list. Null or empty strings are skipped, and each other
            // string is parsed by the SensorCfg string constructor.
            if( sensors != null )
            {
                SensorCfg temp;

                foreach( string sensor in sensors )
                {
                    if( !string.IsNullOrEmpty( sensor ) )
                    {
                        temp = new SensorCfg( sensor );
                        Add( temp );
                    }
                }
            }
        }

        /// <summary>
        /// Any exception from the base Add is discarded, so the sensor is simply not added and the
        /// caller is not told.
        /// </summary>
        public void Add( SensorCfg sensor )
        {
            try
            {
                base.Add( sensor );
            }
            catch { }
        }

        /// <summary>
        /// Items.Add bypasses ObservableCollection's notifications, so bound views are not told
        /// about these additions.
        /// </summary>
        public void AddRange( SensorCfgList sensors )
        {
            foreach( var sensor in sensors )
            {
                // Sensors go straight into the underlying list, one by one, in the order given.
                Items.Add( sensor );
            }
        }

        /* DB - start */
        public SensorCfgList GetAllFromDB()
        {
            // The returned list has no view model of its own. It is only used to feed AddRange.
            SensorCfgList settings = new SensorCfgList();
            SensorCfg sensorCfg;

            // The rows are ordered by serial number, and that is the order they are shown in.
            foreach( SensorcfgDB cfg in _vm.Context.SensorcfgDBs.OrderBy( o => o.Sn ) )
            {
                sensorCfg = new SensorCfg( cfg );
                settings.Add( sensorCfg );
            }

            return settings;
        }

        /* DB - end */

        public void GetFromController( Dalvanix.WASUP.Protocol wasup )
        {
            // Clear raises a Reset notification, and each Add below raises an Add notification.
            Clear();

            string[] sensors = wasup.GetSensorConfig();

            // The temporary list parses the controller's strings. Its items are then filled in
            // further and moved into this list.
            var settings = new SensorCfgList( _vm, sensors );

            foreach( var s in settings )
            {
                s.GetReadingDescriptions( wasup );
                // Each sensor starts with an empty SensorLog and is marked selected, whatever its
                // state was before.
                s.Reading = new SensorLog();
                s.IsSelected = true;
                Add( s );
            }
        }

        /// <summary>
        /// The controller is changed first. If that throws, the sensor stays in the list.
        /// </summary>
        public void RemoveSensor( Protocol wasup, SensorCfg sensor )
        {
            sensor.RemoveFromController( wasup );
            Remove( sensor );
        }

        /// <summary>
        /// The sensor is saved to the controller first, then the matching database row is updated.
        /// </summary>
        public void ModifySensor( Protocol wasup, SensorCfg sensor )
        {
            sensor.SaveSensorToController( wasup );

            /* DB - start */

            SensorcfgDB cfg = _vm.Context.SensorcfgDBs.FirstOrDefault( o => o.Addr.Equals( sensor.Address ) );

            // The row is matched by address. When no row has this address, the database is left
            // unchanged and only the controller was updated.
            if( cfg != null )
            {
                cfg.Name = sensor.Name;
                cfg.R1descr = sensor.Reading1Description;
                cfg.R2descr = sensor.Reading2Description;
                cfg.R3descr = sensor.Reading3Description;
                cfg.R4descr = sensor.Reading4Description;
                cfg.R5descr = sensor.Reading5Description;

                _vm.Context.SaveChanges();
            }

            /* DB - end */
        }

        /// <summary>
        /// Queries the controller for sensors and handles BUSY replies by waiting and trying again.
        /// A null reply throws with the resource message. After three BUSY replies in a row, an
        /// empty list is returned.
        /// </summary>
        public SensorCfgList FindAllDalvanixSensors( Dalvanix.WASUP.Protocol wasup )
        { 
            // try this command 3 times before failing if the wasup response is BUSY

            int retryMax = 3;
            int tryCnt = 0;
            SensorCfgList allsensors = new SensorCfgList();

            while( tryCnt < retryMax )
            {
                log.DebugFormat("Find all dalvanix sensors TryCnt:{0}",tryCnt );
                // Each pass sends the discovery command again.
                string[] sensors = wasup.FindDalvanixSensors();

                // if we don't get a response lets create an exception
                if( sensors == null )
                {
                    var msg = Resources.Resources.NoSensors;
                    throw new Exception( msg );
                }

                // check to see if the first response is BUSY
                // BUSY indicates that the controller has not finished modifying or creating an index response
                // its response format is 'BUSY=200' where the Sleep amount should be the amount of time the 
                // controller need to complete its operation in milliseconds.
                // retry the operation up to 3 times.

                if( sensors[ 0 ].Contains( "BUSY" ) )
                {
                    log.DebugFormat( "FindAllDalvanixSensors got a BUSY response" );
                    // For example, "BUSY=200" splits into ["BUSY", "200"], so the loop sleeps for
                    // 200 ms and uses up one of its three tries.
                    string[] busy = System.Text.RegularExpressions.Regex.Split( sensors[ 0 ], "=" );
                    int sleepTime = 0;
                    // A parsed value of 0 gives a zero-length sleep, which still counts as a try.
                    if( Int32.TryParse( busy[ 1 ], out sleepTime ) )
                    {
                        log.DebugFormat( "sleeping for {0} ms", sleepTime );
                        Thread.Sleep( sleepTime );
                        tryCnt++;
                    }
                }
                else
                {
                    // great, we got a response with out the busy condition.
                    tryCnt = retryMax;

                    // The reply strings are parsed into a new list tied to the same view model.
                    // Setting tryCnt to retryMax above ends the loop after this pass.
                    allsensors = new SensorCfgList( _vm, sensors );
                    log.DebugFormat("FindAllDalvanixSensors found:{0} sensors",allsensors.Count);
                }
            }

            // The returned list is separate from this collection and is not added to it here.
            return allsensors;
        }

        public SensorCfg FindSingleSensor( Protocol wasup )
        {
            // The controller returns an empty address when it cannot identify exactly one sensor,
            // which is why the resource message covers both none and too many.
            string addr = wasup.FindSingleSensor();

            if( string.IsNullOrEmpty( addr ) )
            {
                var msg = Resources.Resources.NoOrTooManySensors;
                throw new System.Exception( msg );
            }

            return GetSensorInformation( wasup, addr );
        }

        /// <summary>
        /// Returns one of three things. A parsed SensorCfg when the controller has information,
        /// null when the reply is empty, or a blank SensorCfg whose Reading carries the exception
        /// message.
        /// </summary>
        public SensorCfg GetSensorInformation( Dalvanix.WASUP.Protocol wasup, string address )
        {
            try
            {
                string info = wasup.GetSensorInfo( address );

                if( !string.IsNullOrEmpty( info ) )
                {
                    // The raw reply is wrapped as IDENTITY=|info| before it is given to the
                    // SensorCfg string constructor.
                    info = string.Format( "IDENTITY=|{0}|", info );
                    return new SensorCfg( info );
                }
                else
                {
                    // Callers such as FindSingleSensor can pass this null on, so they must check
                    // for it.
                    return null;
                }
            }
            catch( System.Exception ex )
            {
                // On an exception no error is thrown. The caller receives a blank sensor whose
                // Reading.ErrorDescription holds the message.
                var s = new SensorCfg();
                var sl = new SensorLog();
                sl.ErrorDescription = ex.Message;
                s.Reading = sl;
                return s;
            }
        }

        public void SaveToController( Protocol wasup, string address )
        {
            // find the sensors that was selected for save
            SensorCfg sensor = this.FirstOrDefault( o => o.Address.Equals( address ) );

            // The sensor is registered under its address and name first, so the reading
            // descriptions below can be applied to it.
            wasup.AddSensor( address, 0, sensor.Name, "" );

            // The five descriptions are sent in order, Reading1 through Reading5.
            wasup.FormatSensor( address,
                                sensor.Reading1Description,
                                sensor.Reading2Description,
                                sensor.Reading3Description,
                                sensor.Reading4Description,
                                sensor.Reading5Description );
        }

        /// <summary>
        /// Rows are matched by Id here, unlike ModifySensor, which matches by address. An empty
        /// list does nothing. SaveChanges runs once at the end, and only when a row was added or
        /// one of its stored values changed.
        /// </summary>
        public void SaveToDB()
        {
            if( Count > 0 )
            {
                bool isDirty = false;
                log.Debug( "saving SensorCfg" );
                foreach( var sensor in this )
                {
                    // re-read from database
                    var cfg = new SensorcfgDB();
                    // The row is looked up by Id. When none exists, a new row with every field
                    // copied from the sensor is added.
                    var tempCfg = _vm.Context.SensorcfgDBs.FirstOrDefault( o => o.Id.Equals( sensor.Id ) );

                    // use default if nothing was read from database
                    if( tempCfg == null )
                    {
                        // Only new rows get Sdiversion. For existing rows that field is never
                        // compared or updated.
                        cfg.Addr = sensor.Address;
                        cfg.Company = sensor.Company;
                        cfg.Id = sensor.Id;
                        cfg.Model = sensor.Model;
                        cfg.Name = sensor.Name;
                        cfg.R1descr = sensor.Reading1Description;
                        cfg.R2descr = sensor.Reading2Description;
                        cfg.R3descr = sensor.Reading3Description;
                        cfg.R4descr = sensor.Reading4Description;
                        cfg.R5descr = sensor.Reading5Description;
                        cfg.Sdiversion = sensor.SDIVersionFormatted;
                        cfg.Sn = sensor.SerialNumber;
                        cfg.Version = sensor.Version;

                        _vm.Context.Add( cfg );
                        isDirty = true;
                    }
                    else
                    {
                        // From here on, only the fields that differ are overwritten, and any such
                        // change sets isDirty.
                        cfg = tempCfg;
                        // compare saved version against sensor datastructure
                        if( cfg.Name != sensor.Name )
                        {
                            cfg.Name = sensor.Name;
                            isDirty = true;
                        }

                        #region check descriptions
                        // Null and empty strings count as equal here, so a null stored value and
                        // an empty sensor value do not trigger a save.
                        if( cfg.R1descr != sensor.Reading1Description )
                        {
                            // if they are both empty then do nothing
                            if( !( string.IsNullOrEmpty( cfg.R1descr ) && string.IsNullOrEmpty( sensor.Reading1Description ) ) )
                            {
                                cfg.R1descr = sensor.Reading1Description;
                                isDirty = true;
                            }
                        }

                        if( cfg.R2descr != sensor.Reading2Description )
                        {
                            // if they are both empty then do nothing
                            if( !( string.IsNullOrEmpty( cfg.R2descr ) && string.IsNullOrEmpty( sensor.Reading2Description ) ) )
                            {
                                cfg.R2descr = sensor.Reading2Description;
                                isDirty = true;
                            }
                        }

                        if( cfg.R3descr != sensor.Reading3Description )
                        {
                            // if they are both empty then do nothing
                            if( !( string.IsNullOrEmpty( cfg.R3descr ) && string.IsNullOrEmpty( sensor.Reading3Description ) ) )
                            {
                                cfg.R3descr = sensor.Reading3Description;
                                isDirty = true;
                            }
                        }

                        if( cfg.R4descr != sensor.Reading4Description )
                        {
                            // if they are both empty then do nothing
                            if( !( string.IsNullOrEmpty( cfg.R4descr ) && string.IsNullOrEmpty( sensor.Reading4Description ) ) )
                            {
                                cfg.R4descr = sensor.Reading4Description;
                                isDirty = true;
                            }
                        }

                        if( cfg.R5descr != sensor.Reading5Description )
                        {
                            // if they are both empty then do nothing
                            if( !( string.IsNullOrEmpty( cfg.R5descr ) && string.IsNullOrEmpty( sensor.Reading5Description ) ) )
                            {
                                cfg.R5descr = sensor.Reading5Description;
                                isDirty = true;
                            }
                        }

                        #endregion
                        // The address is compared directly, so a change between null and empty
                        // marks the row dirty.
                        if( cfg.Addr != sensor.Address )
                        {
                            cfg.Addr = sensor.Address;
                            isDirty = true;
                        }
                        if( cfg.Addr != sensor.Address )
                        {
                            cfg.Addr = sensor.Address;
                        }
                        if( cfg.Company != sensor.Company )
                        {
                            cfg.Company = sensor.Company;
                            isDirty = true;
                        }
                        if( cfg.Model != sensor.Model )
                        {
                            cfg.Model = sensor.Model;
                            isDirty = true;
                        }
                        if( cfg.Sn != sensor.SerialNumber )
                        {
                            cfg.Sn = sensor.SerialNumber;
                            isDirty = true;
                        }
                        if( cfg.Version != sensor.Version )
                        {
                            cfg.Version = sensor.Version;
                            isDirty = true;
                        }

                    }
                }
                // A single SaveChanges commits every added or changed row in the context at once.
                if( isDirty )
                {
                    _vm.Context.SaveChanges();
                }
            }
        }
    }

    /// <summary>
    /// Holds a sensor's name and id together with whether it passed validation and why not.
    /// </summary>
    public class ValidSensor : VMBaseNotify
    {
        public string Name { get; set; }
        public uint Id { get; set; }
        public bool IsValid { get; set; }
        public string Error { get; set; }

        public ValidSensor() { }

        /// <summary>
        /// When no error text is given, it defaults to an empty string rather than null.
        /// </summary>
        public ValidSensor( string name, uint id, bool valid, string error = "" )
        {
            Name = name;
            Id = id;
            IsValid = valid;
            Error = error;
        }
    }

    /// <summary>
    /// Holds a name with the five reading descriptions, in the same slot order the controller uses.
    /// </summary>
    public class ReadingDescription : VMBaseNotify
    {
        public string Name { get; set; }
        public string Reading1 { get; set; }
        public string Reading2 { get; set; }
        public string Reading3 { get; set; }
        public string Reading4 { get; set; }
        public string Reading5 { get; set; }

        public ReadingDescription() { }

        public ReadingDescription( string name, string r1, string r2, string r3, string r4, string r5 )
        {
            Name = name;
            Reading1 = r1;
            Reading2 = r2;
            Reading3 = r3;
            Reading4 = r4;
            Reading5 = r5;
        }
    }

    /// <summary>
    /// Bundles the protocol, the reading descriptions and the sensor-kind flag into one object, so
    /// they can be passed along as a single argument.
    /// </summary>
    internal class AddSensorArgs
    {
        internal List<ReadingDescription> ReadingDescriptions { get; set; }
        internal Protocol Wasup { get; set; }
        internal bool IsDalvanix { get; set; }

        public AddSensorArgs() { }

        public AddSensorArgs( Protocol wasup, List<ReadingDescription> descrs, bool isDalvanix )
        {
            Wasup = wasup;
            ReadingDescriptions = descrs;
            IsDalvanix = isDalvanix;
        }
    }
}

/*
 * Stores one record made of a long id, an int sensor id, a DateTime and five nullable float
 * readings as a Telerik OpenAccess persistent object. Each public property forwards to a static
 * get/set pair. That pair either touches the private backing field directly or hands the read or
 * write to an attached StateManager, depending on OpenAccessEnhancedFlags and on whether a manager
 * is present. The manager reaches the backing fields by slot number through ReplaceField and
 * ProvideField, and those slot numbers must match the registry array built in the static
 * constructor. Instances created through OpenAccessEnhancedNewInstance get their state manager
 * first, then their flags, then (in one overload) their key from a LongIdentity object id.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Telerik.OpenAccess;
using Telerik.OpenAccess.SPI;
using Telerik.OpenAccess.SPI.dataobjects;
using Telerik.OpenAccess.RT;

namespace DataSnap
{
    /// <summary>
    /// Implements PersistenceCapable so the OpenAccess runtime can create, load and track
    /// instances; with no state manager attached and flags at 0 it behaves as a plain object whose
    /// properties read and write the backing fields directly.
    /// </summary>
    public class StatuslogDB : PersistenceCapable
    {
        /// <summary>
        /// Key field, slot 1: the registry pairs the class with LongIdentity,
        /// OpenAccessEnhancedCopyKeyFieldsFromObjectId fills it from an id, and
        /// OpenAccessEnhancedNewObjectIdInstance builds an id from it.
        /// </summary>
        private long Logid1;
        /// <summary>
        /// The static constructor finds these backing fields by their exact names through
        /// reflection, so renaming one makes Type.GetField return null for its registry entry.
        /// </summary>
        private int Sensorid1;
        private Nullable<float> ReadTime1;
        private Nullable<float> Voltage1;
        private Nullable<float> SleepCurrent1;
        private Nullable<float> Temperature1;
        private Nullable<float> AvgCurrent1;
        private DateTime Time1;
        
        /// <summary>
        /// Reads always come straight from Logid1, even when managed; writes go through the state
        /// manager whenever one is attached, regardless of flags.
        /// </summary>
        public virtual long Logid
        {
            get
            {
                return StatuslogDB.OpenAccessEnhancedGetLogid1(this);
            }
            set
            {
                StatuslogDB.OpenAccessEnhancedSetLogid1(this, value);
            }
        }
        
        /// <summary>
        /// This property and the float ones below depend on OpenAccessEnhancedFlags in both
        /// directions; the static accessor pairs hold the exact fallbacks.
        /// </summary>
        public virtual int Sensorid
        {
            get
            {
                return StatuslogDB.OpenAccessEnhancedGetSensorid1(this);
            }
            set
            {
                StatuslogDB.OpenAccessEnhancedSetSensorid1(this, value);
            }
        }
        
        /// <summary>
        /// null is a valid stored value here; the nullable accessors pass it through
        /// GetNullableField/SetNullableField rather than GetField/SetField.
        /// </summary>
        public virtual Nullable<float> ReadTime
        {
            get
            {
                return StatuslogDB.OpenAccessEnhancedGetReadTime1(this);
            }
            set
            {
                StatuslogDB.OpenAccessEnhancedSetReadTime1(this, value);
            }
        }
        
        public virtual Nullable<float> Voltage
        {
            get
            {
                return StatuslogDB.OpenAccessEnhancedGetVoltage1(this);
            }
            set
            {
                StatuslogDB.OpenAccessEnhancedSetVoltage1(this, value);
            }
        }
        
        public virtual Nullable<float> SleepCurrent
        {
            get
            {
                return StatuslogDB.OpenAccessEnhancedGetSleepCurrent1(this);
            }
            set
            {
                StatuslogDB.OpenAccessEnhancedSetSleepCurrent1(this, value);
            }
        }
        
        public virtual Nullable<float> Temperature
        {
            get
            {
                return StatuslogDB.OpenAccessEnhancedGetTemperature1(this);
            }
            set
            {
                StatuslogDB.OpenAccessEnhancedSetTemperature1(this, value);
            }
        }
        
        public virtual Nullable<float> AvgCurrent
        {
            get
            {
                return StatuslogDB.OpenAccessEnhancedGetAvgCurrent1(this);
            }
            set
            {
                StatuslogDB.OpenAccessEnhancedSetAvgCurrent1(this, value);
            }
        }
        
        /// <summary>
        /// DateTime is a non-nullable value type, so a Time never set reads as DateTime.MinValue,
        /// while the unset float readings read as null.
        /// </summary>
        public virtual DateTime Time
        {
            get
            {
                return StatuslogDB.OpenAccessEnhancedGetTime1(this);
            }
            set
            {
                StatuslogDB.OpenAccessEnhancedSetTime1(this, value);
            }
        }


#region OpenAccessEnhanced
        
        /// <summary>
        /// Number of persistent slots declared here; it sizes the registry array and, added to the
        /// inherited count, gives the managed field count of 8.
        /// </summary>
        private static readonly int OpenAccessEnhancedSlotCount = 8;
        
        /// <summary>
        /// Zero because no persistent base type is registered (baseType is null); every slot index
        /// adds this value, so slot n is field number n.
        /// </summary>
        private static readonly int OpenAccessEnhancedInheritedFieldCount = 0;
        
        /// <summary>
        /// Attached by the runtime through OpenAccessEnhancedReplaceStateManager; null means
        /// unmanaged, and the status queries below then return false or null. As a NonSerialized
        /// field it is left out of binary serialization, so a copy made that way starts with no
        /// manager.
        /// </summary>
        [NonSerialized]
        protected StateManager OpenAccessEnhancedStateManager;
        
        /// <summary>
        /// Assigned only from the state manager in OpenAccessEnhancedReplaceFlags. At 0 the non-key
        /// setters write fields directly and the getters skip the load check; a positive value
        /// enables load-checked reads, and any nonzero value sends writes to an attached manager.
        /// </summary>
        [NonSerialized]
        protected short OpenAccessEnhancedFlags;
        
        /// <summary>
        /// Determines if the instance is persistent.
        /// </summary>
        /// <returns>true if instance is persistent, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent()
        {
            // Same null guard as the other status queries: an instance never attached, or
            // binary-deserialized, reports false instead of throwing.
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }
        

        /// <summary>
        /// Determines if the instance is transactional.
        /// </summary>
        /// <returns>true if instance is transactional, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }
        

        /// <summary>
        /// Determines if the instance is new.
        /// </summary>
        /// <returns>true if instance is new, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }
        
        /// <summary>
        /// Determines if the instance is dirty.
        /// </summary>
        /// <returns>true if instance is dirty, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName)
        {
            // fieldName is passed to the manager unchanged; without a manager every field reports
            // as not dirty.
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }

        /// <summary>
        /// Determines if the instance is deleted.
        /// </summary>
        /// <returns>true if instance is deleted, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }

        
        /// <summary>
        /// Marks a field dirty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName)
        {
            // Does nothing for an unmanaged instance, so changes made before a manager is attached
            // are not marked here.
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }

        /// <summary>
        /// Retrieves the persistence manager for this instance.
        /// </summary>
        /// <returns>instances persistence manager.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            // Returns null rather than throwing when unmanaged, so callers must test the result.
            if (OpenAccessEnhancedStateManager == null)
            {
                return null;
            }
            return OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }
        
        /// <summary>
        /// Retrieves the object id of the instance.
        /// </summary>
        /// <returns>instances object id.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IObjectId OpenAccessEnhancedGetObjectId()
        {
            // null when unmanaged; otherwise the manager supplies the id, which for this class is
            // a LongIdentity.
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Nullable<float> OpenAccessEnhancedGetAvgCurrent1(StatuslogDB instance)
        {
            // Flags are read once into a local. The manager is consulted only when flags > 0, a
            // manager is attached and slot 0 is not loaded. For example, with flags 1 and
            // AvgCurrent unloaded, GetNullableField receives the current field value (possibly
            // null), and its result is returned instead of the field.
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags > 0)
            {
                StateManager manager = instance.OpenAccessEnhancedStateManager;
                if (manager != null)
                {
                    // Slot 0 because AvgCurrent1 sorts first among the field names; this number
                    // must agree with case 0 in ReplaceField/ProvideField and with fieldInfos[0].
                    int index = 0 + OpenAccessEnhancedInheritedFieldCount;
                    if (!manager.IsLoaded(instance, index))
                    {
                        return manager.GetNullableField<float>(instance, index, instance.AvgCurrent1);
                    }
                }
            }
            // The slot is loaded, the instance is unmanaged, or flags <= 0: the backing field is
            // returned as it stands.
            return instance.AvgCurrent1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetAvgCurrent1(StatuslogDB instance, Nullable<float> value)
        {
            // With flags == 0 the field is written without looking at the manager. Otherwise the
            // manager gets the old and new values; in that branch this method does not assign
            // AvgCurrent1 itself, and with no manager the write falls through to the field.
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags == 0)
            {
                instance.AvgCurrent1 = value;
                return;
            }
            StateManager manager = instance.OpenAccessEnhancedStateManager;
            if (manager != null)
            {
                manager.SetNullableField<float>(instance, 0 + OpenAccessEnhancedInheritedFieldCount, instance.AvgCurrent1, value);
                return;
            }
            instance.AvgCurrent1 = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static long OpenAccessEnhancedGetLogid1(StatuslogDB instance)
        {
            // No flags or load check: OpenAccessEnhancedNewInstance(sm, oid) copies the key from
            // the object id into the field when it creates the instance.
            return instance.Logid1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetLogid1(StatuslogDB instance, long value)
        {
            // Unlike the other setters, this one ignores flags: any attached manager receives the
            // change through SetField at slot 1, even while flags are 0.
            StateManager manager = instance.OpenAccessEnhancedStateManager;
            if (manager != null)
            {
                manager.SetField<long>(instance, 1 + OpenAccessEnhancedInheritedFieldCount, instance.Logid1, value);
                return;
            }
            instance.Logid1 = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Nullable<float> OpenAccessEnhancedGetReadTime1(StatuslogDB instance)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags > 0)
            {
                StateManager manager = instance.OpenAccessEnhancedStateManager;
                if (manager != null)
                {
                    // Slot 2; same load-checked pattern as AvgCurrent, with a null value passed
                    // through unchanged.
                    int index = 2 + OpenAccessEnhancedInheritedFieldCount;
                    if (!manager.IsLoaded(instance, index))
                    {
                        return manager.GetNullableField<float>(instance, index, instance.ReadTime1);
                    }
                }
            }
            return instance.ReadTime1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetReadTime1(StatuslogDB instance, Nullable<float> value)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags == 0)
            {
                instance.ReadTime1 = value;
                return;
            }
            StateManager manager = instance.OpenAccessEnhancedStateManager;
            if (manager != null)
            {
                manager.SetNullableField<float>(instance, 2 + OpenAccessEnhancedInheritedFieldCount, instance.ReadTime1, value);
                return;
            }
            instance.ReadTime1 = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetSensorid1(StatuslogDB instance)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags > 0)
            {
                StateManager manager = instance.OpenAccessEnhancedStateManager;
                if (manager != null)
                {
                    // Slot 3 uses GetField<int> rather than the nullable variant because Sensorid1
                    // is a plain int.
                    int index = 3 + OpenAccessEnhancedInheritedFieldCount;
                    if (!manager.IsLoaded(instance, index))
                    {
                        return manager.GetField<int>(instance, index, instance.Sensorid1);
                    }
                }
            }
            return instance.Sensorid1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetSensorid1(StatuslogDB instance, int value)
        {
            // Getters test flags > 0 but setters test flags == 0, so a negative flags value would
            // skip the load check on read yet still route this write to the manager.
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags == 0)
            {
                instance.Sensorid1 = value;
                return;
            }
            StateManager manager = instance.OpenAccessEnhancedStateManager;
            if (manager != null)
            {
                manager.SetField<int>(instance, 3 + OpenAccessEnhancedInheritedFieldCount, instance.Sensorid1, value);
                return;
            }
            instance.Sensorid1 = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Nullable<float> OpenAccessEnhancedGetSleepCurrent1(StatuslogDB instance)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags > 0)
            {
                StateManager manager = instance.OpenAccessEnhancedStateManager;
                if (manager != null)
                {
                    // Slot 4, and it must match case 4 and fieldInfos[4].
                    int index = 4 + OpenAccessEnhancedInheritedFieldCount;
                    if (!manager.IsLoaded(instance, index))
                    {
                        return manager.GetNullableField<float>(instance, index, instance.SleepCurrent1);
                    }
                }
            }
            return instance.SleepCurrent1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetSleepCurrent1(StatuslogDB instance, Nullable<float> value)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags == 0)
            {
                instance.SleepCurrent1 = value;
                return;
            }
            StateManager manager = instance.OpenAccessEnhancedStateManager;
            if (manager != null)
            {
                manager.SetNullableField<float>(instance, 4 + OpenAccessEnhancedInheritedFieldCount, instance.SleepCurrent1, value);
                return;
            }
            instance.SleepCurrent1 = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Nullable<float> OpenAccessEnhancedGetTemperature1(StatuslogDB instance)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags > 0)
            {
                StateManager manager = instance.OpenAccessEnhancedStateManager;
                if (manager != null)
                {
                    // Slot 5, and it must match case 5 and fieldInfos[5].
                    int index = 5 + OpenAccessEnhancedInheritedFieldCount;
                    if (!manager.IsLoaded(instance, index))
                    {
                        return manager.GetNullableField<float>(instance, index, instance.Temperature1);
                    }
                }
            }
            return instance.Temperature1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetTemperature1(StatuslogDB instance, Nullable<float> value)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags == 0)
            {
                instance.Temperature1 = value;
                return;
            }
            StateManager manager = instance.OpenAccessEnhancedStateManager;
            if (manager != null)
            {
                manager.SetNullableField<float>(instance, 5 + OpenAccessEnhancedInheritedFieldCount, instance.Temperature1, value);
                return;
            }
            instance.Temperature1 = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static DateTime OpenAccessEnhancedGetTime1(StatuslogDB instance)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags > 0)
            {
                StateManager manager = instance.OpenAccessEnhancedStateManager;
                if (manager != null)
                {
                    // Slot 6 uses GetField<DateTime>; the current Time1 value is passed along just
                    // as the nullable slots pass theirs.
                    int index = 6 + OpenAccessEnhancedInheritedFieldCount;
                    if (!manager.IsLoaded(instance, index))
                    {
                        return manager.GetField<DateTime>(instance, index, instance.Time1);
                    }
                }
            }
            return instance.Time1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetTime1(StatuslogDB instance, DateTime value)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags == 0)
            {
                instance.Time1 = value;
                return;
            }
            StateManager manager = instance.OpenAccessEnhancedStateManager;
            if (manager != null)
            {
                manager.SetField<DateTime>(instance, 6 + OpenAccessEnhancedInheritedFieldCount, instance.Time1, value);
                return;
            }
            instance.Time1 = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Nullable<float> OpenAccessEnhancedGetVoltage1(StatuslogDB instance)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags > 0)
            {
                StateManager manager = instance.OpenAccessEnhancedStateManager;
                if (manager != null)
                {
                    // Slot 7 is the last one: 8 slots give indices 0 to 7, with Voltage1 last in
                    // name order.
                    int index = 7 + OpenAccessEnhancedInheritedFieldCount;
                    if (!manager.IsLoaded(instance, index))
                    {
                        return manager.GetNullableField<float>(instance, index, instance.Voltage1);
                    }
                }
            }
            return instance.Voltage1;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetVoltage1(StatuslogDB instance, Nullable<float> value)
        {
            int flags = instance.OpenAccessEnhancedFlags;
            if (flags == 0)
            {
                instance.Voltage1 = value;
                return;
            }
            StateManager manager = instance.OpenAccessEnhancedStateManager;
            if (manager != null)
            {
                manager.SetNullableField<float>(instance, 7 + OpenAccessEnhancedInheritedFieldCount, instance.Voltage1, value);
                return;
            }
            instance.Voltage1 = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(StateManager value)
        {
            // When a manager is already attached, it decides the replacement:
            // ReplacingStateManager gets this instance and the proposed value, and its return
            // becomes the new manager. Only a first attachment stores value directly.
            if (OpenAccessEnhancedStateManager != null)
            {
                OpenAccessEnhancedStateManager = OpenAccessEnhancedStateManager.ReplacingStateManager(this, value);
                return;
            }
            OpenAccessEnhancedStateManager = value;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int index)
        {
            // Pulls one slot's value from the state manager into its backing field. Subtracting
            // the inherited count (0) turns a field number into a local slot, and the cases follow
            // the same name order as the registry array. The manager is dereferenced directly, so
            // this is valid only while one is attached.
            switch (index - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0:
                    AvgCurrent1 = OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, index);
                    break;
                case 1:
                    Logid1 = OpenAccessEnhancedStateManager.ReplacingField<long>(this, index);
                    break;
                case 2:
                    ReadTime1 = OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, index);
                    break;
                case 3:
                    Sensorid1 = OpenAccessEnhancedStateManager.ReplacingField<int>(this, index);
                    break;
                case 4:
                    SleepCurrent1 = OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, index);
                    break;
                case 5:
                    Temperature1 = OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, index);
                    break;
                case 6:
                    Time1 = OpenAccessEnhancedStateManager.ReplacingField<DateTime>(this, index);
                    break;
                case 7:
                    Voltage1 = OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, index);
                    break;
                default:
                    // Any field number outside 0 to 7, such as 8 or -1, ends here and throws
                    // MemberAccessException.
                    throw new MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int index)
        {
            // Reverse of ReplaceField: hands one slot's current backing value to the manager. It
            // reads the fields directly, so no load check or flags test runs.
            switch (index - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0:
                    OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, index, this.AvgCurrent1);
                    break;
                case 1:
                    OpenAccessEnhancedStateManager.ProvidedField<long>(this, index, this.Logid1);
                    break;
                case 2:
                    OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, index, this.ReadTime1);
                    break;
                case 3:
                    OpenAccessEnhancedStateManager.ProvidedField<int>(this, index, this.Sensorid1);
                    break;
                case 4:
                    OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, index, this.SleepCurrent1);
                    break;
                case 5:
                    OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, index, this.Temperature1);
                    break;
                case 6:
                    OpenAccessEnhancedStateManager.ProvidedField<DateTime>(this, index, this.Time1);
                    break;
                case 7:
                    OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, index, this.Voltage1);
                    break;
                default:
                    throw new MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }

        /// <summary>
        /// Called to alert this instance that it's about to be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize()
        {
            // Without a manager there is nothing to notify, so serialization preparation is a
            // no-op.
            if (OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            OpenAccessEnhancedStateManager.PreSerialize(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags()
        {
            // Flags come only from the manager; with none attached the existing value (0 for a new
            // object) stays, leaving the accessors in direct-field mode.
            if (OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            OpenAccessEnhancedFlags = OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
        {
            // Field numbers are processed in array order. An invalid number throws partway
            // through, after earlier slots were already replaced; an empty array does nothing.
            for (int i = 0; i < fieldNumbers.Length; i++)
            {
                OpenAccessEnhancedReplaceField(fieldNumbers[i]);
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
        {
            // Same loop as ReplaceFields, but each slot's value is sent to the manager instead of
            // received from it.
            for (int i = 0; i < fieldNumbers.Length; i++)
            {
                OpenAccessEnhancedProvideField(fieldNumbers[i]);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            // Factory given to the registry; the new object has no manager and flags of 0 until
            // the runtime attaches them.
            return new StatuslogDB();
        }
        
        /// <summary>
        /// Initializes the enhanced type.
        /// </summary>
        static StatuslogDB()
        {
            // Builds one registry entry per slot, at the same index the accessors use, each
            // linking a private field found by name to its property name. Logid's entry is the
            // only one with the first flag true and the second false, matching its role as the
            // key.
            PersistentClassesRegistry.RegistryFieldInfo[] fieldInfos = new PersistentClassesRegistry.RegistryFieldInfo[OpenAccessEnhancedSlotCount];
            fieldInfos[0] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(StatuslogDB).GetField("AvgCurrent1", BindingFlags.NonPublic | BindingFlags.Instance), false, true, false, "AvgCurrent");
            fieldInfos[1] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(StatuslogDB).GetField("Logid1", BindingFlags.NonPublic | BindingFlags.Instance), true, false, false, "Logid");
            fieldInfos[2] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(StatuslogDB).GetField("ReadTime1", BindingFlags.NonPublic | BindingFlags.Instance), false, true, false, "ReadTime");
            fieldInfos[3] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(StatuslogDB).GetField("Sensorid1", BindingFlags.NonPublic | BindingFlags.Instance), false, true, false, "Sensorid");
            fieldInfos[4] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(StatuslogDB).GetField("SleepCurrent1", BindingFlags.NonPublic | BindingFlags.Instance), false, true, false, "SleepCurrent");
            fieldInfos[5] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(StatuslogDB).GetField("Temperature1", BindingFlags.NonPublic | BindingFlags.Instance), false, true, false, "Temperature");
            fieldInfos[6] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(StatuslogDB).GetField("Time1", BindingFlags.NonPublic | BindingFlags.Instance), false, true, false, "Time");
            fieldInfos[7] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(StatuslogDB).GetField("Voltage1", BindingFlags.NonPublic | BindingFlags.Instance), false, true, false, "Voltage");
            Type baseType = null;
            // LongIdentity makes Logid1 the single long key; the object-id methods below cast to
            // and construct this type.
            Type idType = typeof(Telerik.OpenAccess.RT.OID.LongIdentity);
            // Runs once in the static constructor, before the type is first used, so the mapping
            // is in place before the factory creates any instance.
            PersistentClassesRegistry.RegisterType(typeof(StatuslogDB), idType, fieldInfos, baseType, new PersistentClassesRegistry.CreateInstance(StatuslogDB.OpenAccessEnhancedCreateInstance));
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount()
        {
            // 8 + 0 = 8, which is exactly how many field numbers ReplaceField and ProvideField
            // accept.
            return OpenAccessEnhancedSlotCount + OpenAccessEnhancedInheritedFieldCount;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(IObjectId oid)
        {
            // Always throws: with the single-field LongIdentity, the key is copied only from an id
            // into the object, never the other way.
            throw new MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(IObjectId oid)
        {
            // Passing any other IObjectId type throws InvalidCastException. The key goes straight
            // into Logid1, bypassing the setter, so no manager call is made.
            Telerik.OpenAccess.RT.OID.LongIdentity loid = (Telerik.OpenAccess.RT.OID.LongIdentity)oid;
            Logid1 = loid.getKey();
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            // Builds an id from the current Logid1, so an object whose key was never set yields an
            // id with key 0.
            return new Telerik.OpenAccess.RT.OID.LongIdentity(typeof(StatuslogDB), Logid1);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance(string key)
        {
            // The string key is passed to LongIdentity as it is; this method does no conversion to
            // a long.
            return new Telerik.OpenAccess.RT.OID.LongIdentity(typeof(StatuslogDB), key);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm, IObjectId oid)
        {
            // Order matters: the manager must be attached before ReplaceFlags, which does nothing
            // without one and would leave flags at 0. The key is then copied from oid.
            StatuslogDB result = new StatuslogDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(oid);
            return result;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm)
        {
            // Same steps as the overload above, except no key is copied, so Logid1 keeps its
            // default of 0.
            StatuslogDB result = new StatuslogDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }
#endregion

    }
}

/*
 * Maps one persistent record with fourteen fields onto the Telerik OpenAccess runtime. Each public
 * property forwards to a static get/set pair. When the object is attached and flagged, that pair
 * sends the access through the StateManager; otherwise it reads or writes the private backing
 * field directly. Every backing field has a fixed slot number from 0 to 13, offset by
 * OpenAccessEnhancedInheritedFieldCount. That number must match across the field's accessors, the
 * ReplaceField and ProvideField switches, and its position in the static constructor's field list.
 * Objects are created with a manager attached first, then flags copied, then the Id1 key taken
 * from a LongIdentity; after that the runtime pushes values in through ReplaceField and reads them
 * out through ProvideField.
 */
using System;
using Telerik.OpenAccess;
namespace DataSnap
{
    /// <summary>
    /// Implements PersistenceCapable, so the runtime works with instances only through the public
    /// OpenAccessEnhanced members below. Their EditorBrowsable(Never) attribute hides them from
    /// IntelliSense but does not stop application code from calling them.
    /// </summary>
    public class SensorcfgDB : Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
    {
        /// <summary>
        /// Backing store for Active, slot 0. Because it is nullable, an absent value stays null
        /// rather than false, and every call that touches it uses the Nullable variants of the
        /// StateManager methods. These private names are looked up by string in the static
        /// constructor, so renaming one without changing its GetField literal makes GetField return
        /// null.
        /// </summary>
        private System.Nullable<bool> Active1;
        /// <summary>
        /// Backing store for Addr, slot 1; read and written through GetStringField and
        /// SetStringField while the object is managed.
        /// </summary>
        private String Addr1;
        /// <summary>
        /// Backing store for Company, slot 2.
        /// </summary>
        private String Company1;
        /// <summary>
        /// Backing store for Id, slot 3, and the only field copied to and from the LongIdentity
        /// object id. It is the only non-nullable value type here, so a fresh instance holds 0.
        /// </summary>
        private long Id1;
        /// <summary>
        /// Backing store for Model, slot 4.
        /// </summary>
        private String Model1;
        /// <summary>
        /// Backing store for Name, slot 5.
        /// </summary>
        private String Name1;
        /// <summary>
        /// R1descr1 through R5descr1 occupy five consecutive slots, 6 to 10, in the same order in
        /// every switch and in the field list.
        /// </summary>
        private String R1descr1;
        private String R2descr1;
        private String R3descr1;
        private String R4descr1;
        private String R5descr1;
        /// <summary>
        /// Backing store for Sdiversion, slot 11.
        /// </summary>
        private String Sdiversion1;
        /// <summary>
        /// Backing store for Sn, slot 12.
        /// </summary>
        private String Sn1;
        /// <summary>
        /// Backing store for Version, slot 13, the last slot; any slot above it reaches the default
        /// branches that throw.
        /// </summary>
        private String Version1;

        /// <summary>
        /// Never assigned in this class, so it keeps the default 0. Every slot number adds it to
        /// form the absolute index passed to the StateManager; for example, Model uses 4 + 0 = 4.
        /// </summary>
        private static readonly int OpenAccessEnhancedInheritedFieldCount;

        /// <summary>
        /// Null while the object is not attached. Each accessor and each Is* query tests it before
        /// use, while ReplaceField and ProvideField dereference it without a test. NonSerialized
        /// keeps it out of serialized state, so a deserialized copy starts detached.
        /// </summary>
        [NonSerialized]
        protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;

        /// <summary>
        /// Copied from the manager by OpenAccessEnhancedReplaceFlags. Getters consult the manager
        /// only when it is above 0, setters whenever it is not 0, and 0 means plain field access in
        /// both directions. Also NonSerialized, so a deserialized copy starts at 0.
        /// </summary>
        [NonSerialized]
        protected short OpenAccessEnhancedFlags;

        /// <summary>
        /// Reading can cause the state manager to supply an unloaded value, so the first read of a
        /// managed object may do more work than a field read.
        /// </summary>
        public virtual bool? Active
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetActive1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetActive1(this, value);
            }
        }
        /// <summary>
        /// Goes through the static Addr accessors; on a managed object a set is handed to the
        /// manager instead of being stored here directly.
        /// </summary>
        public virtual String Addr
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetAddr1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetAddr1(this, value);
            }
        }
        /// <summary>
        /// Same routing as Addr, using slot 2.
        /// </summary>
        public virtual String Company
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetCompany1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetCompany1(this, value);
            }
        }
        /// <summary>
        /// Unlike the other properties, reading Id never asks for a load, because its getter
        /// returns Id1 unconditionally. Its setter does forward to an attached manager.
        /// </summary>
        public virtual long Id
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetId1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetId1(this, value);
            }
        }
        /// <summary>
        /// Routed through slot 4 on a managed object.
        /// </summary>
        public virtual String Model
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetModel1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetModel1(this, value);
            }
        }
        /// <summary>
        /// Routed through slot 5 on a managed object.
        /// </summary>
        public virtual String Name
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetName1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetName1(this, value);
            }
        }
        /// <summary>
        /// Routed through slot 6; the four R*descr properties after it follow the same pattern with
        /// slots 7 to 10.
        /// </summary>
        public virtual String R1descr
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetR1descr1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetR1descr1(this, value);
            }
        }
        /// <summary>
        /// Slot 7.
        /// </summary>
        public virtual String R2descr
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetR2descr1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetR2descr1(this, value);
            }
        }
        /// <summary>
        /// Slot 8.
        /// </summary>
        public virtual String R3descr
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetR3descr1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetR3descr1(this, value);
            }
        }
        /// <summary>
        /// Slot 9.
        /// </summary>
        public virtual String R4descr
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetR4descr1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetR4descr1(this, value);
            }
        }
        /// <summary>
        /// Slot 10.
        /// </summary>
        public virtual String R5descr
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetR5descr1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetR5descr1(this, value);
            }
        }
        /// <summary>
        /// Routed through slot 11.
        /// </summary>
        public virtual String Sdiversion
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetSdiversion1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetSdiversion1(this, value);
            }
        }
        /// <summary>
        /// Routed through slot 12.
        /// </summary>
        public virtual String Sn
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetSn1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetSn1(this, value);
            }
        }
        /// <summary>
        /// Routed through slot 13.
        /// </summary>
        public virtual String Version
        {
            get
            {
                return SensorcfgDB.OpenAccessEnhancedGetVersion1(this);
            }
            set
            {
                SensorcfgDB.OpenAccessEnhancedSetVersion1(this, value);
            }
        }
        /// <summary>
        /// Returns false for a detached object, without any exception, instead of asking a manager.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent()
        {
            return this.OpenAccessEnhancedStateManager == null ? false : this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }
        /// <summary>
        /// Same null guard as IsPersistent: no manager means not transactional.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional()
        {
            return this.OpenAccessEnhancedStateManager == null ? false : this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }
        /// <summary>
        /// A detached instance reports false here even if it has never been saved, because without
        /// a manager nothing is asked.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew()
        {
            return this.OpenAccessEnhancedStateManager == null ? false : this.OpenAccessEnhancedStateManager.IsNew(this);
        }
        /// <summary>
        /// The field argument is a name string passed to the manager unchanged; with no manager the
        /// answer is false for any name, including null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(String field)
        {
            return this.OpenAccessEnhancedStateManager == null ? false : this.OpenAccessEnhancedStateManager.IsDirty(this, field);
        }
        /// <summary>
        /// False whenever no manager is attached.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted()
        {
            return this.OpenAccessEnhancedStateManager == null ? false : this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }
        /// <summary>
        /// Marking a detached object dirty is silently ignored, so a change made before attachment
        /// is not recorded through this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(String field)
        {
            if (this.OpenAccessEnhancedStateManager != null)
            {
                this.OpenAccessEnhancedStateManager.MakeDirty(this, field);
            }
        }
        /// <summary>
        /// Null for a detached instance; callers must handle that before using the result.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            return this.OpenAccessEnhancedStateManager == null ? null : this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }
        /// <summary>
        /// Null when detached. Unlike OpenAccessEnhancedNewObjectIdInstance, it does not build an
        /// id from Id1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
        {
            return this.OpenAccessEnhancedStateManager == null ? null : this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }
        /// <summary>
        /// Result for Active, slot 0. With positive flags and a manager, IsLoaded is asked about
        /// index 0 + 0 = 0. If that slot is unloaded, GetNullableField returns the value and is
        /// passed the current Active1. In every other case, Active1 is returned as it stands.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool? OpenAccessEnhancedGetActive1(SensorcfgDB instance)
        {
            // Only strictly positive flags lead to the manager; 0 and negative values read the
            // field directly.
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 0 + OpenAccessEnhancedInheritedFieldCount;
                    // A loaded slot already holds its value in Active1, so asking the manager
                    // again would be redundant.
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetNullableField<bool>(instance, fieldNo, instance.Active1);
                    }
                }
            }
            return instance.Active1;
        }
        /// <summary>
        /// Any non-zero flag value, negative ones included, sends the write to SetNullableField
        /// with both the old Active1 and the new value. Reads, by contrast, need flags above 0, so
        /// a negative value intercepts writes but not reads.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetActive1(SensorcfgDB instance, bool? value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetNullableField<bool>(instance, 0 + OpenAccessEnhancedInheritedFieldCount, instance.Active1, value);
                    // Returning here leaves Active1 unassigned on the managed path; falling
                    // through would also write the field directly after the manager had handled
                    // the change.
                    return;
                }
            }
            // Reached when flags are 0 or no manager is attached; a plain assignment with no
            // tracking.
            instance.Active1 = value;
        }
        /// <summary>
        /// Same shape as the Active getter but for slot 1, using GetStringField. With offset 0 and
        /// flags 1, an unloaded Addr is fetched through IsLoaded(instance, 1) and then
        /// GetStringField(instance, 1, Addr1).
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetAddr1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 1 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.Addr1);
                    }
                }
            }
            return instance.Addr1;
        }
        /// <summary>
        /// Hands the old Addr1 and the new value to SetStringField at slot 1 when flags are
        /// non-zero and a manager exists; otherwise assigns the field.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetAddr1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 1 + OpenAccessEnhancedInheritedFieldCount, instance.Addr1, value);
                    return;
                }
            }
            instance.Addr1 = value;
        }
        /// <summary>
        /// Company read for slot 2; falls back to Company1 whenever the object is detached,
        /// unflagged or already loaded.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetCompany1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 2 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.Company1);
                    }
                }
            }
            return instance.Company1;
        }
        /// <summary>
        /// Company write for slot 2, with the same non-zero flag test and early return as the other
        /// setters.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetCompany1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 2 + OpenAccessEnhancedInheritedFieldCount, instance.Company1, value);
                    return;
                }
            }
            instance.Company1 = value;
        }
        /// <summary>
        /// Reads Id1 with no flag or load check, so Id stays readable on a managed object whose
        /// other slots are still unloaded.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static long OpenAccessEnhancedGetId1(SensorcfgDB instance)
        {
            return instance.Id1;
        }
        /// <summary>
        /// Unlike every other setter, this ignores the flags: an attached manager receives the
        /// write through SetField&lt;long&gt; at slot 3 even while the flags are 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetId1(SensorcfgDB instance, long value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                stateManager.SetField<long>(instance, 3 + OpenAccessEnhancedInheritedFieldCount, instance.Id1, value);
                return;
            }
            // Direct assignment only when no manager is attached.
            instance.Id1 = value;
        }
        /// <summary>
        /// Model read for slot 4; an unloaded slot is supplied by GetStringField together with the
        /// current Model1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetModel1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 4 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.Model1);
                    }
                }
            }
            return instance.Model1;
        }
        /// <summary>
        /// Model write for slot 4.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetModel1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 4 + OpenAccessEnhancedInheritedFieldCount, instance.Model1, value);
                    return;
                }
            }
            instance.Model1 = value;
        }
        /// <summary>
        /// Name read for slot 5.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetName1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 5 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.Name1);
                    }
                }
            }
            return instance.Name1;
        }
        /// <summary>
        /// Name write for slot 5; null is a valid value and is passed through as is.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetName1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 5 + OpenAccessEnhancedInheritedFieldCount, instance.Name1, value);
                    return;
                }
            }
            instance.Name1 = value;
        }
        /// <summary>
        /// R1descr read for slot 6, the first of the five consecutive descr slots.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetR1descr1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 6 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.R1descr1);
                    }
                }
            }
            return instance.R1descr1;
        }
        /// <summary>
        /// R1descr write for slot 6.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetR1descr1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 6 + OpenAccessEnhancedInheritedFieldCount, instance.R1descr1, value);
                    return;
                }
            }
            instance.R1descr1 = value;
        }
        /// <summary>
        /// R2descr read for slot 7.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetR2descr1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 7 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.R2descr1);
                    }
                }
            }
            return instance.R2descr1;
        }
        /// <summary>
        /// R2descr write for slot 7.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetR2descr1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 7 + OpenAccessEnhancedInheritedFieldCount, instance.R2descr1, value);
                    return;
                }
            }
            instance.R2descr1 = value;
        }
        /// <summary>
        /// R3descr read for slot 8.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetR3descr1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 8 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.R3descr1);
                    }
                }
            }
            return instance.R3descr1;
        }
        /// <summary>
        /// R3descr write for slot 8.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetR3descr1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 8 + OpenAccessEnhancedInheritedFieldCount, instance.R3descr1, value);
                    return;
                }
            }
            instance.R3descr1 = value;
        }
        /// <summary>
        /// R4descr read for slot 9.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetR4descr1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 9 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.R4descr1);
                    }
                }
            }
            return instance.R4descr1;
        }
        /// <summary>
        /// R4descr write for slot 9.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetR4descr1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 9 + OpenAccessEnhancedInheritedFieldCount, instance.R4descr1, value);
                    return;
                }
            }
            instance.R4descr1 = value;
        }
        /// <summary>
        /// R5descr read for slot 10.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetR5descr1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 10 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.R5descr1);
                    }
                }
            }
            return instance.R5descr1;
        }
        /// <summary>
        /// R5descr write for slot 10.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetR5descr1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 10 + OpenAccessEnhancedInheritedFieldCount, instance.R5descr1, value);
                    return;
                }
            }
            instance.R5descr1 = value;
        }
        /// <summary>
        /// Sdiversion read for slot 11.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetSdiversion1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 11 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.Sdiversion1);
                    }
                }
            }
            return instance.Sdiversion1;
        }
        /// <summary>
        /// Sdiversion write for slot 11.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetSdiversion1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 11 + OpenAccessEnhancedInheritedFieldCount, instance.Sdiversion1, value);
                    return;
                }
            }
            instance.Sdiversion1 = value;
        }
        /// <summary>
        /// Sn read for slot 12.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetSn1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 12 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.Sn1);
                    }
                }
            }
            return instance.Sn1;
        }
        /// <summary>
        /// Sn write for slot 12.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetSn1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 12 + OpenAccessEnhancedInheritedFieldCount, instance.Sn1, value);
                    return;
                }
            }
            instance.Sn1 = value;
        }
        /// <summary>
        /// Version read for slot 13, the highest slot; the literal 13 must stay in step with the
        /// switch cases and fieldList[13].
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String OpenAccessEnhancedGetVersion1(SensorcfgDB instance)
        {
            if (instance.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int fieldNo = 13 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(instance, fieldNo))
                    {
                        return stateManager.GetStringField(instance, fieldNo, instance.Version1);
                    }
                }
            }
            return instance.Version1;
        }
        /// <summary>
        /// Version write for slot 13.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetVersion1(SensorcfgDB instance, String value)
        {
            if (instance.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = instance.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetStringField(instance, 13 + OpenAccessEnhancedInheritedFieldCount, instance.Version1, value);
                    return;
                }
            }
            instance.Version1 = value;
        }
        /// <summary>
        /// Attaches or swaps the manager. The first attachment stores sm directly; later calls let
        /// the current manager decide through ReplacingStateManager.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager sm)
        {
            if (OpenAccessEnhancedStateManager != null)
            {
                // The value returned by ReplacingStateManager is stored, not sm itself, so the
                // outgoing manager controls which manager remains.
                OpenAccessEnhancedStateManager = OpenAccessEnhancedStateManager.ReplacingStateManager(this, sm);
            }
            else
            {
                // No prior manager, so there is nothing to negotiate with and sm is installed as
                // given.
                OpenAccessEnhancedStateManager = sm;
            }
        }
        /// <summary>
        /// Writes one field from the manager, given an absolute index. Subtracting the offset
        /// yields 0 to 13 in field-list order; for example, index 4 sets Model1 from
        /// ReplacingStringField. A manager must already be attached. The backing field is written
        /// directly, so no setter routing or flag test applies.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int index)
        {
            switch (index - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0: 
                    // Slot 0 is the nullable bool, so it uses the Nullable variant, matching its
                    // accessors.
                    Active1 = OpenAccessEnhancedStateManager.ReplacingNullableField<bool>(this, index);
                    return;
                case 1: 
                    Addr1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 2: 
                    Company1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 3: 
                    // Slot 3 uses the typed ReplacingField<long>, matching the SetField<long> call
                    // in the Id setter.
                    Id1 = OpenAccessEnhancedStateManager.ReplacingField<long>(this, index);
                    return;
                case 4: 
                    Model1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 5: 
                    Name1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 6: 
                    R1descr1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 7: 
                    R2descr1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 8: 
                    R3descr1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 9: 
                    R4descr1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 10: 
                    R5descr1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 11: 
                    Sdiversion1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 12: 
                    Sn1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                case 13: 
                    Version1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, index);
                    return;
                // Any index outside offset to offset + 13, such as 14 or -1 with offset 0, throws
                // MemberAccessException. The message is the same for every invalid index.
                default: 
                    throw new MemberAccessException(
                    "Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }
        /// <summary>
        /// The reverse of ReplaceField: it passes the raw backing value for one absolute index to
        /// the manager. It reads fields directly rather than through the getters, so no load is
        /// triggered. A manager must be attached.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int index)
        {
            switch (index - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0: 
                    // Passes Active1 as a nullable bool; a null value is handed over as null.
                    OpenAccessEnhancedStateManager.ProvidedNullableField<bool>(this, index, Active1);
                    return;
                case 1: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, Addr1);
                    return;
                case 2: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, Company1);
                    return;
                case 3: 
                    // Id1 is passed with the long-typed call, as in ReplaceField.
                    OpenAccessEnhancedStateManager.ProvidedField<long>(this, index, Id1);
                    return;
                case 4: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, Model1);
                    return;
                case 5: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, Name1);
                    return;
                case 6: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, R1descr1);
                    return;
                case 7: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, R2descr1);
                    return;
                case 8: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, R3descr1);
                    return;
                case 9: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, R4descr1);
                    return;
                case 10: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, R5descr1);
                    return;
                case 11: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, Sdiversion1);
                    return;
                case 12: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, Sn1);
                    return;
                case 13: 
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, index, Version1);
                    return;
                // Invalid indexes throw here just as they do in ReplaceField.
                default: 
                    throw new MemberAccessException(
                    "Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }
        /// <summary>
        /// Lets an attached manager act before serialization; for a detached object it does
        /// nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize()
        {
            if (OpenAccessEnhancedStateManager != null)
            {
                OpenAccessEnhancedStateManager.PreSerialize(this);
            }
        }
        /// <summary>
        /// Takes the flag value from the manager. For a detached object the flags keep their
        /// current value, 0 on a fresh instance. It must run after a manager is attached, which is
        /// why both NewInstance overloads call it second.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags()
        {
            if (OpenAccessEnhancedStateManager != null)
            {
                OpenAccessEnhancedFlags = OpenAccessEnhancedStateManager.ReplacingFlags(this);
            }
        }
        /// <summary>
        /// Applies ReplaceField to each index in order; for example, [1, 4] sets Addr1 and then
        /// Model1. An empty array does nothing. A null array throws NullReferenceException. An
        /// invalid index throws partway through, leaving the earlier fields already replaced.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] indexes)
        {
            for (int i = 0; i < indexes.Length; i++)
            {
                this.OpenAccessEnhancedReplaceField(indexes[i]);
            }
        }
        /// <summary>
        /// Calls ProvideField for each index in array order, with the same behaviour on empty, null
        /// and invalid input as ReplaceFields.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] indexes)
        {
            for (int i = 0; i < indexes.Length; i++)
            {
                this.OpenAccessEnhancedProvideField(indexes[i]);
            }
        }
        /// <summary>
        /// Factory passed to RegisterType. It yields a blank instance with no manager, flags 0 and
        /// Id1 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            return new SensorcfgDB();
        }

        /// <summary>
        /// Set once to 14 in the static constructor, equal to the length of fieldList.
        /// </summary>
        private static readonly int OpenAccessEnhancedSlotCount;
        /// <summary>
        /// Runs once before the type is first used. It builds one RegistryFieldInfo per slot, in
        /// slot order, from the private field found by reflection and the matching public property
        /// name as the last argument, then registers the type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        static SensorcfgDB()
        {
            // The length 14 must equal the number of switch cases and the 14 returned by
            // OpenAccessEnhancedGetManagedFieldCount; adding a persistent field means changing all
            // of them together.
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] fieldList = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[14];
            // Index 0 here must be the field that the accessors and switches treat as slot 0,
            // which is Active1.
            fieldList[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Active1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "Active");
            fieldList[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Addr1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "Addr");
            fieldList[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Company1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "Company");
            // The Id1 entry is the only one whose first two flags are true, false instead of
            // false, true. This sets it apart as the field tied to the LongIdentity.
            fieldList[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Id1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), true, false, 
            false, "Id");
            fieldList[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Model1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "Model");
            fieldList[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Name1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "Name");
            fieldList[6] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("R1descr1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "R1descr");
            fieldList[7] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("R2descr1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "R2descr");
            fieldList[8] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("R3descr1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "R3descr");
            fieldList[9] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("R4descr1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "R4descr");
            fieldList[10] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("R5descr1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "R5descr");
            fieldList[11] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Sdiversion1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "Sdiversion");
            fieldList[12] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Sn1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "Sn");
            fieldList[13] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorcfgDB).GetField("Version1", 
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, 
            false, "Version");
            // Registers the type with LongIdentity as its object id type, the 14-entry field list,
            // null for the fourth argument and the factory above.
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(SensorcfgDB), 
            typeof(Telerik.OpenAccess.RT.OID.LongIdentity), fieldList, null, 
            OpenAccessEnhancedCreateInstance);
            OpenAccessEnhancedSlotCount = 14;
        }

        /// <summary>
        /// Returns 14 + offset, which is 14 with the offset at its default 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount()
        {
            return 14 + OpenAccessEnhancedInheritedFieldCount;
        }
        /// <summary>
        /// Throws MemberAccessException on every call. The key is carried by
        /// CopyKeyFieldsFromObjectId and NewObjectIdInstance, both of which work on Id1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId oid)
        {
            throw new MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }
        /// <summary>
        /// Casts the id to LongIdentity, so any other id type throws InvalidCastException, and a
        /// null id fails when getKey is called. The key is written straight into Id1, bypassing
        /// OpenAccessEnhancedSetId1, so the manager is not notified.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId oid)
        {
            Telerik.OpenAccess.RT.OID.LongIdentity objectId = (Telerik.OpenAccess.RT.OID.LongIdentity)oid;
            Id1 = objectId.getKey();
        }
        /// <summary>
        /// Builds a fresh LongIdentity from the current Id1. For example, Id1 = 42 gives
        /// LongIdentity(typeof(SensorcfgDB), 42); an instance whose Id was never set yields 0.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            return new Telerik.OpenAccess.RT.OID.LongIdentity(typeof(SensorcfgDB), Id1);
        }
        /// <summary>
        /// Builds the identity from a string and leaves any conversion of that string to
        /// LongIdentity.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string id)
        {
            return new Telerik.OpenAccess.RT.OID.LongIdentity(typeof(SensorcfgDB), id);
        }
        /// <summary>
        /// Creates an instance for a known object id. The manager must be attached before
        /// ReplaceFlags can read from it, and the key copy comes last.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager sm, Telerik.OpenAccess.IObjectId oid)
        {
            SensorcfgDB result = new SensorcfgDB();
            // First step: attach sm. Because the instance is new, sm is stored directly.
            result.OpenAccessEnhancedReplaceStateManager(sm);
            // Flags are copied only after the manager exists; before that, ReplaceFlags would
            // leave them at 0.
            result.OpenAccessEnhancedReplaceFlags();
            // Fills Id1 from the id, so the Id getter returns the key without involving the
            // manager.
            result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(oid);
            return result;
        }
        /// <summary>
        /// Same as the overload above but without a key copy, so Id1 stays 0 until it is set or
        /// replaced.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager sm)
        {
            SensorcfgDB result = new SensorcfgDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }
    }
}

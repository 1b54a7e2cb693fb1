/*
 * Represents one row of wave data (an int key, a long wave id, a float voltage and an int time) as
 * a persistent object for Telerik OpenAccess. The public properties call static get/set helpers.
 * These helpers either use the backing fields directly or, when a state manager is attached and
 * the flags allow it, pass the access through that manager. Each field has a fixed slot number,
 * offset by the inherited field count. That number must agree across the helpers, the
 * ReplaceField/ProvideField switches and the field table registered in the static constructor. A
 * manager is attached through ReplaceStateManager and the flags are pulled from it by
 * ReplaceFlags. With no manager, the state queries return false or null and the object behaves as
 * a plain data holder. Identity is an IntIdentity built from Uid1.
 */
using System;
using DataSnap;
using Dalvanix;
using Dalvanix.WASUP;
using Telerik.OpenAccess;

namespace DataSnap
{
	/// <summary>
	/// Members marked EditorBrowsableState.Never are hidden from editor completion lists, so the
	/// four virtual properties are the visible surface for callers.
	/// </summary>
	public class WavedataDB : global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
	{
		/// <summary>
		/// Slot 0 and the identity key: CopyKeyFieldsFromObjectId writes it from an IntIdentity,
		/// and NewObjectIdInstance reads it to build one.
		/// </summary>
		private int Uid1;
		/// <summary>
		/// Slot 1 in every switch and in the registered field table.
		/// </summary>
		private long Waveid1;
		/// <summary>
		/// Slot 3, not 2: slot order follows the registered table (Uid, Waveid, Wavetime,
		/// Wavevoltage), not the order of these declarations.
		/// </summary>
		private float Wavevoltage1;
		/// <summary>
		/// Slot 2 in every switch and in the registered field table.
		/// </summary>
		private int Wavetime1;

		/// <summary>
		/// Unlike the other three properties, the Uid getter always reads the raw field, and the
		/// setter consults the manager whenever one is attached, whatever the flags.
		/// </summary>
		public virtual int Uid
		{
			get
			{
				return OpenAccessEnhancedGetUid1(this);
			}
			set
			{
				OpenAccessEnhancedSetUid1(this, value);
			}
		}

		/// <summary>
		/// Reads may be answered by the state manager when the field is not yet loaded; writes may
		/// be routed to it so it sees the old and new value.
		/// </summary>
		public virtual long Waveid
		{
			get
			{
				return OpenAccessEnhancedGetWaveid1(this);
			}
			set
			{
				OpenAccessEnhancedSetWaveid1(this, value);
			}
		}

		/// <summary>
		/// Routed through the slot 3 helpers.
		/// </summary>
		public virtual float Wavevoltage
		{
			get
			{
				return OpenAccessEnhancedGetWavevoltage1(this);
			}
			set
			{
				OpenAccessEnhancedSetWavevoltage1(this, value);
			}
		}

		/// <summary>
		/// Routed through the slot 2 helpers.
		/// </summary>
		public virtual int Wavetime
		{
			get
			{
				return OpenAccessEnhancedGetWavetime1(this);
			}
			set
			{
				OpenAccessEnhancedSetWavetime1(this, value);
			}
		}

        /// <summary>
        /// Contains the number of inherited fields
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount;
        
        /// <summary>
        /// Holds reference to the associated state manager.
        /// </summary>
        [System.NonSerializedAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected global::Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;
        
        /// <summary>
        /// Copied from the state manager only by ReplaceFlags, so it stays 0 until a manager is
        /// attached and asked. Getters consult the manager only when it is greater than 0, and
        /// setters whenever it is non-zero, so a negative value routes writes but not reads.
        /// </summary>
        [System.NonSerializedAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected short OpenAccessEnhancedFlags;
        
        /// <summary>
        /// Set to 4 in the static constructor, where it sizes the registered field table; it must
        /// match the number of cases in the slot switches.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent() {
            // The manager field is read once into a local, so the null check and the call use the
            // same reference even if ReplaceStateManager runs in between.
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return false;
            }
            return sm.IsPersistent(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional() {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return false;
            }
            return sm.IsTransactional(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew() {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return false;
            }
            return sm.IsNew(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName) {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return false;
            }
            return sm.IsDirty(this, fieldName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted() {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return false;
            }
            return sm.IsDeleted(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName) {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return;
            }
            sm.MakeDirty(this, fieldName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public global::Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager() {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return null;
            }
            return sm.GetPersistenceManager(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId() {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return null;
            }
            return sm.GetObjectId(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetUid1(WavedataDB instance) {
            return instance.Uid1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetUid1(WavedataDB instance, int value) {
            // The flags are not consulted here, unlike the other setters.
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == false)) {
                // Passes the slot (0 plus the inherited count), the current value and the new
                // value to the manager; this branch does not assign Uid1 itself.
                sm.SetField(instance, (0 + WavedataDB.OpenAccessEnhancedInheritedFieldCount), instance.Uid1, value);
            }
            else {
                instance.Uid1 = value;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static long OpenAccessEnhancedGetWaveid1(WavedataDB instance) {
            // Only a positive flags value makes the getter look at the manager at all.
            if ((instance.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((object.ReferenceEquals(sm, null) == false)) {
                    // With no inherited fields the count is its default 0, so the slot is 1.
                    int slot = 1 + WavedataDB.OpenAccessEnhancedInheritedFieldCount;
                    // The manager is asked for the value only when it reports the slot unloaded;
                    // the current raw value is passed along with the request.
                    if ((sm.IsLoaded(instance, slot) == false)) {
                        return sm.GetField<long>(instance, slot, instance.Waveid1);
                    }
                }
            }
            // Reached when the flags are 0 or negative, no manager is attached, or the slot is
            // already loaded.
            return instance.Waveid1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetWaveid1(WavedataDB instance, long value) {
            // Any non-zero flags value, negative included, routes the write to the manager.
            if ((instance.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((object.ReferenceEquals(sm, null) == false)) {
                    // The early return means the field is assigned directly only when the manager
                    // path is not taken.
                    sm.SetField(instance, (1 + WavedataDB.OpenAccessEnhancedInheritedFieldCount), instance.Waveid1, value);
                    return;
                }
            }
            instance.Waveid1 = value;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetWavetime1(WavedataDB instance) {
            if ((instance.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((object.ReferenceEquals(sm, null) == false)) {
                    int slot = 2 + WavedataDB.OpenAccessEnhancedInheritedFieldCount;
                    if ((sm.IsLoaded(instance, slot) == false)) {
                        return sm.GetField<int>(instance, slot, instance.Wavetime1);
                    }
                }
            }
            return instance.Wavetime1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetWavetime1(WavedataDB instance, int value) {
            if ((instance.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((object.ReferenceEquals(sm, null) == false)) {
                    sm.SetField(instance, (2 + WavedataDB.OpenAccessEnhancedInheritedFieldCount), instance.Wavetime1, value);
                    return;
                }
            }
            instance.Wavetime1 = value;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static float OpenAccessEnhancedGetWavevoltage1(WavedataDB instance) {
            if ((instance.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((object.ReferenceEquals(sm, null) == false)) {
                    int slot = 3 + WavedataDB.OpenAccessEnhancedInheritedFieldCount;
                    if ((sm.IsLoaded(instance, slot) == false)) {
                        return sm.GetField<float>(instance, slot, instance.Wavevoltage1);
                    }
                }
            }
            return instance.Wavevoltage1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetWavevoltage1(WavedataDB instance, float value) {
            if ((instance.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((object.ReferenceEquals(sm, null) == false)) {
                    sm.SetField(instance, (3 + WavedataDB.OpenAccessEnhancedInheritedFieldCount), instance.Wavevoltage1, value);
                    return;
                }
            }
            instance.Wavevoltage1 = value;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm) {
            if ((object.ReferenceEquals(this.OpenAccessEnhancedStateManager, null) == false)) {
                this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, sm);
                return;
            }

            this.OpenAccessEnhancedStateManager = sm;            
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int index) {
            // The inherited count is subtracted to map the absolute slot to this class's fields;
            // with a count of 0, index 2 selects Wavetime1.
            switch ((index - WavedataDB.OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    // The manager supplies the value and it is written to the raw field, bypassing
                    // the setter and any change tracking.
                    this.Uid1 = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, index);
                    return;
                case 1:
                    this.Waveid1 = this.OpenAccessEnhancedStateManager.ReplacingField<long>(this, index);
                    return;
                case 2:
                    this.Wavetime1 = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, index);
                    return;
                case 3:
                    this.Wavevoltage1 = this.OpenAccessEnhancedStateManager.ReplacingField<float>(this, index);
                    return;
            }
            // Any index whose offset falls outside 0 to 3 ends here, after no field has been
            // touched.
            throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int index) {
            // Hands the raw field values to the manager without going through the getters, so no
            // load is triggered.
            switch ((index - WavedataDB.OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, index, this.Uid1);
                    return;
                case 1:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, index, this.Waveid1);
                    return;
                case 2:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, index, this.Wavetime1);
                    return;
                case 3:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, index, this.Wavevoltage1);
                    return;
            }
            throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize() {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return;
            }
            sm.PreSerialize(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags() {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = this.OpenAccessEnhancedStateManager;
            if ((object.ReferenceEquals(sm, null) == true)) {
                return;
            }
            this.OpenAccessEnhancedFlags = sm.ReplacingFlags(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers) {
            for (int i = 0; (i < fieldNumbers.Length); i = (i + 1)) {
                this.OpenAccessEnhancedReplaceField (fieldNumbers[i]);
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers) {
            for (int i = 0; (i < fieldNumbers.Length); i = (i + 1)) {
                this.OpenAccessEnhancedProvideField (fieldNumbers[i]);
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private static global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance() {
            return new WavedataDB();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        static WavedataDB() {
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] infos;
		// A null base type registers the class with no persistent parent.
		global::System.Type baseType = null;
            // Four slots, matching the four cases in the replace and provide switches.
            WavedataDB.OpenAccessEnhancedSlotCount = 4;
			infos = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[WavedataDB.OpenAccessEnhancedSlotCount];
            // The private fields are found by name through reflection, so renaming Uid1 or the
            // others makes GetField return null for that entry. Only this entry has true as its
            // first flag.
            infos[0] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(WavedataDB).GetField("Uid1", (global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic)), true, false, false, "Uid");
            infos[1] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(WavedataDB).GetField("Waveid1", (global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic)), false, true, false, "Waveid");
            infos[2] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(WavedataDB).GetField("Wavetime1", (global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic)), false, true, false, "Wavetime");
            infos[3] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(WavedataDB).GetField("Wavevoltage1", (global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic)), false, true, false, "Wavevoltage");
            // Identity is an integer id, matching the IntIdentity cast in
            // CopyKeyFieldsFromObjectId and the Uid1-based ids built below.
            global::System.Type idType = typeof(global::Telerik.OpenAccess.RT.OID.IntIdentity);
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(global::DataSnap.WavedataDB), idType, infos, baseType, new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(WavedataDB.OpenAccessEnhancedCreateInstance));
            // Registers seven types of this namespace in one list, so this single constructor also
            // names the other persistent classes.
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterAssembly(new global::System.Type[] {
                        typeof(global::DataSnap.WavedataDB),
                        typeof(global::DataSnap.SensorlogDB),
                        typeof(global::DataSnap.WaveheaderDB),
                        typeof(global::DataSnap.SensorcfgDB),
                        typeof(global::DataSnap.SyscfgDB),
                        typeof(global::DataSnap.StatuslogDB),
                        typeof(global::DataSnap.ErrorlogDB)});
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount() {
            return (4 + WavedataDB.OpenAccessEnhancedInheritedFieldCount);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(global::Telerik.OpenAccess.IObjectId oid) {
            throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(global::Telerik.OpenAccess.IObjectId oid) {
            // A null oid passes the cast and then fails on getKey, and an id of any other type
            // throws InvalidCastException.
            global::Telerik.OpenAccess.RT.OID.IntIdentity oidIntIdentity = ((global::Telerik.OpenAccess.RT.OID.IntIdentity)(oid));
            // Writes the raw field, so the manager's SetField is not called for the key.
            Uid1 = oidIntIdentity.getKey();        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance() {
            // Reads Uid1 directly rather than through the Uid getter.
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(global::DataSnap.WavedataDB), this.Uid1);
        }
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string key) {
            // Builds the id from a string key for this type without touching any field of this
            // instance.
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(global::DataSnap.WavedataDB), key);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm, global::Telerik.OpenAccess.IObjectId oid) {
            global::DataSnap.WavedataDB result = new global::DataSnap.WavedataDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(oid);
            return result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm) {
            global::DataSnap.WavedataDB result = new global::DataSnap.WavedataDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }
    }
}

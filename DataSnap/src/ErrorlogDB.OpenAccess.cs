namespace DataSnap {
    using System;
    
    
    /// <summary>
    /// This class is the domain class for ErrorlogDB. Please do not edit this class as this is an automatically generated one. 
    /// </summary>
    public partial class ErrorlogDB : Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable {
        
        private long Logid1;
        
        private long Sensorid1;
        
        private System.Nullable<float> Errcode1;
        
        private System.Nullable<float> Errdata11;
        
        private System.Nullable<float> Errdata21;
        
        private static readonly int OpenAccessEnhancedInheritedFieldCount;
        
        private System.DateTime Time1;
        
        [System.NonSerialized()]
        protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;
        
        [System.NonSerialized()]
        protected short OpenAccessEnhancedFlags;
        
        private static readonly int OpenAccessEnhancedSlotCount;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName) {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName) {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return;
            }
            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static System.Nullable<float> OpenAccessEnhancedGetErrcode1(ErrorlogDB instance) {
            if ((instance.OpenAccessEnhancedFlags > 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int slot = (0 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount);
                    if (!(sm.IsLoaded(instance, slot))) {
                        return sm.GetNullableField<float>(instance, slot, instance.Errcode1);
                    }
                }
            }
            return instance.Errcode1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetErrcode1(ErrorlogDB instance, System.Nullable<float> val) {
            if ((instance.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetNullableField<float>(instance, (0 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount), instance.Errcode1, val);
                    return;
                }
            }
            instance.Errcode1 = val;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static System.Nullable<float> OpenAccessEnhancedGetErrdata11(ErrorlogDB instance) {
            if ((instance.OpenAccessEnhancedFlags > 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int ise_slot = (1 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount);
                    if (!(sm.IsLoaded(instance, ise_slot))) {
                        return sm.GetNullableField<float>(instance, ise_slot, instance.Errdata11);
                    }
                }
            }
            return instance.Errdata11;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetErrdata11(ErrorlogDB instance, System.Nullable<float> val) {
            if ((instance.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetNullableField<float>(instance, (1 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount), instance.Errdata11, val);
                    return;
                }
            }
            instance.Errdata11 = val;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static System.Nullable<float> OpenAccessEnhancedGetErrdata21(ErrorlogDB instance) {
            if ((instance.OpenAccessEnhancedFlags > 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int ise_slot = (2 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount);
                    if (!(sm.IsLoaded(instance, ise_slot))) {
                        return sm.GetNullableField<float>(instance, ise_slot, instance.Errdata21);
                    }
                }
            }
            return instance.Errdata21;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetErrdata21(ErrorlogDB instance, System.Nullable<float> val) {
            if ((instance.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetNullableField<float>(instance, (2 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount), instance.Errdata21, val);
                    return;
                }
            }
            instance.Errdata21 = val;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static long OpenAccessEnhancedGetLogid1(ErrorlogDB instance) {
            return instance.Logid1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetLogid1(ErrorlogDB instance, long val) {
            Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
            if ((sm != null)) {
                sm.SetField<long>(instance, (3 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount), instance.Logid1, val);
                return;
            }
            instance.Logid1 = val;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static long OpenAccessEnhancedGetSensorid1(ErrorlogDB instance) {
            if ((instance.OpenAccessEnhancedFlags > 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int ise_slot = (4 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount);
                    if (!(sm.IsLoaded(instance, ise_slot))) {
                        return sm.GetField<long>(instance, ise_slot, instance.Sensorid1);
                    }
                }
            }
            return instance.Sensorid1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetSensorid1(ErrorlogDB instance, long val) {
            if ((instance.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetField<long>(instance, (4 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount), instance.Sensorid1, val);
                    return;
                }
            }
            instance.Sensorid1 = val;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static System.DateTime OpenAccessEnhancedGetTime1(ErrorlogDB instance) {
            if ((instance.OpenAccessEnhancedFlags > 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int ise_slot = (5 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount);
                    if (!(sm.IsLoaded(instance, ise_slot))) {
                        return sm.GetField<System.DateTime>(instance, ise_slot, instance.Time1);
                    }
                }
            }
            return instance.Time1;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetTime1(ErrorlogDB instance, System.DateTime val) {
            if ((instance.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetField<System.DateTime>(instance, (5 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount), instance.Time1, val);
                    return;
                }
            }
            instance.Time1 = val;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager sm) {
            if ((this.OpenAccessEnhancedStateManager != null)) {
                this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, sm);
            }
            else {
                this.OpenAccessEnhancedStateManager = sm;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int index) {
            switch ((index - ErrorlogDB.OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    this.Errcode1 = this.OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, index);
                    return;
                case 1:
                    this.Errdata11 = this.OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, index);
                    return;
                case 2:
                    this.Errdata21 = this.OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, index);
                    return;
                case 3:
                    this.Logid1 = this.OpenAccessEnhancedStateManager.ReplacingField<long>(this, index);
                    return;
                case 4:
                    this.Sensorid1 = this.OpenAccessEnhancedStateManager.ReplacingField<long>(this, index);
                    return;
                case 5:
                    this.Time1 = this.OpenAccessEnhancedStateManager.ReplacingField<System.DateTime>(this, index);
                    return;
                default:
                    throw new System.MemberAccessException(@"Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int index) {
            switch ((index - ErrorlogDB.OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    this.OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, index, this.Errcode1);
                    return;
                case 1:
                    this.OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, index, this.Errdata11);
                    return;
                case 2:
                    this.OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, index, this.Errdata21);
                    return;
                case 3:
                    this.OpenAccessEnhancedStateManager.ProvidedField<long>(this, index, this.Logid1);
                    return;
                case 4:
                    this.OpenAccessEnhancedStateManager.ProvidedField<long>(this, index, this.Sensorid1);
                    return;
                case 5:
                    this.OpenAccessEnhancedStateManager.ProvidedField<System.DateTime>(this, index, this.Time1);
                    return;
                default:
                    throw new System.MemberAccessException(@"Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return;
            }
            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return;
            }
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldIndices) {
            for (int i = 0; (i < fieldIndices.Length); i = (i + 1)) {
                this.OpenAccessEnhancedReplaceField(fieldIndices[i]);
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldIndices) {
            for (int i = 0; (i < fieldIndices.Length); i = (i + 1)) {
                this.OpenAccessEnhancedProvideField(fieldIndices[i]);
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private static Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance() {
            return new DataSnap.ErrorlogDB();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        static ErrorlogDB() {
            ErrorlogDB.OpenAccessEnhancedSlotCount = 6;
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] infos = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[6];
            infos[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(ErrorlogDB).GetField("Errcode1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Errcode");
            infos[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(ErrorlogDB).GetField("Errdata11", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Errdata1");
            infos[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(ErrorlogDB).GetField("Errdata21", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Errdata2");
            infos[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(ErrorlogDB).GetField("Logid1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, "Logid");
            infos[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(ErrorlogDB).GetField("Sensorid1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Sensorid");
            infos[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(ErrorlogDB).GetField("Time1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Time");
            System.Type baseType = null;
            System.Type idType = typeof(Telerik.OpenAccess.RT.OID.LongIdentity);
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(ErrorlogDB), idType, infos, baseType, ErrorlogDB.OpenAccessEnhancedCreateInstance);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount() {
            return (6 + ErrorlogDB.OpenAccessEnhancedInheritedFieldCount);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId oid) {
            throw new System.MemberAccessException(@"Called CopyKeyFieldsToOjectId with Single Field Id.");
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId oid) {
            Telerik.OpenAccess.RT.OID.LongIdentity oidLongIdentity = ((Telerik.OpenAccess.RT.OID.LongIdentity)(oid));
            this.Logid1 = oidLongIdentity.getKey();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance() {
            return new Telerik.OpenAccess.RT.OID.LongIdentity(typeof(ErrorlogDB), this.Logid1);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string key) {
            return new Telerik.OpenAccess.RT.OID.LongIdentity(typeof(ErrorlogDB), key);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager sm, Telerik.OpenAccess.IObjectId oid) {
            DataSnap.ErrorlogDB result = new DataSnap.ErrorlogDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(oid);
            return result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager sm) {
            DataSnap.ErrorlogDB result = new DataSnap.ErrorlogDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }
    }
}

/*
 * Persistent sensor log record with eight values: five optional float readings, a log id, a sensor
 * id and a timestamp. Each value sits in a private field behind a virtual property, and every read
 * and write goes through a static accessor. The accessors ask an attached OpenAccess StateManager
 * to load unloaded fields and to take writes, and use the plain fields when no manager is attached
 * or the flags forbid it. Each field has a slot number, offset by the inherited field count, and
 * that number must agree across the accessors, the ReplaceField/ProvideField switches and the
 * registry array. The static constructor registers the type with a LongIdentity keyed on Logid,
 * and the NewInstance methods attach a manager, refresh the flags and copy in the key, in that
 * order.
 */
using System;
using Telerik.OpenAccess;
using Telerik.OpenAccess.SPI;
using Telerik.OpenAccess.SPI.dataobjects;
using Telerik.OpenAccess.RT;
using Telerik.OpenAccess.RT.OID;


namespace DataSnap{ 


    public class SensorlogDB : PersistenceCapable
    {
        /// <summary>
        /// Backing store for Logid, at slot 5. It is the only key field: LongIdentity objects are
        /// built from it and copied back into it.
        /// </summary>
        private long Logid1;
        /// <summary>
        /// Unlike the other properties, the getter reads the field directly with no load check,
        /// while the setter still goes through any attached state manager.
        /// </summary>
        public virtual  long Logid { 

			get{
				return OpenAccessEnhancedGetLogid1(this);
			}
			  set{
				OpenAccessEnhancedSetLogid1(this, value);
			}
		 }
        /// <summary>
        /// Slot 6; read and written with the non-nullable GetField/SetField calls.
        /// </summary>
        private long Sensorid1;
        public virtual  long Sensorid { 

			get{
				return OpenAccessEnhancedGetSensorid1(this);
			}
			  set{
				OpenAccessEnhancedSetSensorid1(this, value);
			}
		 }
        /// <summary>
        /// Data1 to Data5 occupy slots 0 to 4. Null is a legal reading and is passed through the
        /// nullable state-manager calls rather than the plain ones.
        /// </summary>
        private Nullable<float> Data11;
        public virtual  Nullable<float> Data1 { 

			get{
				return OpenAccessEnhancedGetData11(this);
			}
			  set{
				OpenAccessEnhancedSetData11(this, value);
			}
		 }
        private Nullable<float> Data21;
        public virtual  Nullable<float> Data2 { 

			get{
				return OpenAccessEnhancedGetData21(this);
			}
			  set{
				OpenAccessEnhancedSetData21(this, value);
			}
		 }
        private Nullable<float> Data31;
        public virtual  Nullable<float> Data3 { 

			get{
				return OpenAccessEnhancedGetData31(this);
			}
			  set{
				OpenAccessEnhancedSetData31(this, value);
			}
		 }
        private Nullable<float> Data41;
        public virtual  Nullable<float> Data4 { 

			get{
				return OpenAccessEnhancedGetData41(this);
			}
			  set{
				OpenAccessEnhancedSetData41(this, value);
			}
		 }
        private Nullable<float> Data51;
        public virtual  Nullable<float> Data5 { 

			get{
				return OpenAccessEnhancedGetData51(this);
			}
			  set{
				OpenAccessEnhancedSetData51(this, value);
			}
		 }
        /// <summary>
        /// Slot 7. DateTime is a value type, so a new record holds DateTime.MinValue rather than
        /// null.
        /// </summary>
        private DateTime Time1;
        public virtual  DateTime Time { 

			get{
				return OpenAccessEnhancedGetTime1(this);
			}
			  set{
				OpenAccessEnhancedSetTime1(this, value);
			}
		 }

        /// <summary>
        /// Added to every local offset to form the slot number passed to the state manager. It is
        /// not assigned in the static constructor, so it stays 0 and slot numbers equal local
        /// offsets; for example, Time is slot 7 + 0 = 7.
        /// </summary>
        private static readonly int OpenAccessEnhancedInheritedFieldCount;

        /// <summary>
        /// Not serialized, so a deserialized copy starts with no manager and every accessor falls
        /// back to the plain fields.
        /// </summary>
        [NonSerialized]
        protected StateManager OpenAccessEnhancedStateManager;

        /// <summary>
        /// Changed only by OpenAccessEnhancedReplaceFlags. Getters take the managed path only when
        /// it is positive and setters whenever it is nonzero, so a negative value routes writes,
        /// but not reads, through the manager. It is also not serialized and starts at 0.
        /// </summary>
        [NonSerialized]
        protected short OpenAccessEnhancedFlags;

        /// <summary>
        /// Set to 8 in the static constructor and used only to size the registry array there.
        /// </summary>
        private static readonly int OpenAccessEnhancedSlotCount;

        /// <summary>
        /// Creates a new instance of the <see cref="SensorlogDB"/> class.
        /// </summary>
        public SensorlogDB(){	}


		// Members of interface PersistenceCapable

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsPersistent()
		{
			// Each status query answers false for a detached object instead of dereferencing a
			// missing manager.
			if (this.OpenAccessEnhancedStateManager == null)
				return false;
			return this.OpenAccessEnhancedStateManager.IsPersistent(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsTransactional()
		{
			if (this.OpenAccessEnhancedStateManager == null)
				return false;
			return this.OpenAccessEnhancedStateManager.IsTransactional(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsNew()
		{
			if (this.OpenAccessEnhancedStateManager == null)
				return false;
			return this.OpenAccessEnhancedStateManager.IsNew(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDirty(string field)
		{
			if (this.OpenAccessEnhancedStateManager == null)
				return false;
			// The field name is forwarded unchanged; this class does not check it against its own
			// property names.
			return this.OpenAccessEnhancedStateManager.IsDirty(this, field);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDeleted()
		{
			if (this.OpenAccessEnhancedStateManager == null)
				return false;
			return this.OpenAccessEnhancedStateManager.IsDeleted(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void OpenAccessEnhancedMakeDirty(string field)
		{
			// A detached object ignores the request, so a write made before a manager is attached
			// is not marked here.
			if (this.OpenAccessEnhancedStateManager == null)
				return;
			this.OpenAccessEnhancedStateManager.MakeDirty(this, field);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
		{
			// Null signals a detached record, one with no state manager attached.
			if (this.OpenAccessEnhancedStateManager == null)
				return null;
			return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IObjectId OpenAccessEnhancedGetObjectId()
		{
			// A detached record has no identity to report, even if Logid1 already holds a value.
			if (this.OpenAccessEnhancedStateManager == null)
				return null;
			return this.OpenAccessEnhancedStateManager.GetObjectId(this);
		}

		// Explicitly declared accessor methods for property Data1

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static Nullable<float> OpenAccessEnhancedGetData11(SensorlogDB _instance)
		{
			// A managed read is attempted only when the flags are positive and a manager is
			// attached; otherwise the plain field is returned as is.
			if (_instance.OpenAccessEnhancedFlags > 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Local offset 0 plus the inherited count gives Data1's slot, which matches
					// case 0 in both switches and fieldInfo[0].
					int fieldNo = 0 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount;
					// For an unloaded slot the manager supplies the value and receives the current
					// field contents; a loaded slot is read straight from the field.
					if (!___stateManager.IsLoaded(_instance, fieldNo))
						return ___stateManager.GetNullableField<float>(_instance, fieldNo, _instance.Data11);
				}
			}
			return _instance.Data11;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetData11(SensorlogDB _instance, Nullable<float> value)
		{
			// Any nonzero flag value sends the write to the manager together with the old and new
			// values, and the local field is not assigned on that path.
			if (_instance.OpenAccessEnhancedFlags != 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					___stateManager.SetNullableField<float>(_instance, 0 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount, _instance.Data11, value);
					// Returning here skips the direct assignment below.
					return;
				}
			}
			// Reached when the flags are zero or no manager is attached, for example on a record
			// freshly built by the public constructor.
			_instance.Data11 = value;
		}


		// Explicitly declared accessor methods for property Data2

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static Nullable<float> OpenAccessEnhancedGetData21(SensorlogDB _instance)
		{
			if (_instance.OpenAccessEnhancedFlags > 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 1, so Data2 is slot 1 while the inherited count is 0; the setter
					// below must use the same offset.
					int fieldNo = 1 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount;
					if (!___stateManager.IsLoaded(_instance, fieldNo))
						return ___stateManager.GetNullableField<float>(_instance, fieldNo, _instance.Data21);
				}
			}
			return _instance.Data21;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetData21(SensorlogDB _instance, Nullable<float> value)
		{
			if (_instance.OpenAccessEnhancedFlags != 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Must match the getter's offset 1, or the manager would track a different
					// field than the one read.
					___stateManager.SetNullableField<float>(_instance, 1 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount, _instance.Data21, value);
					return;
				}
			}
			_instance.Data21 = value;
		}


		// Explicitly declared accessor methods for property Data3

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static Nullable<float> OpenAccessEnhancedGetData31(SensorlogDB _instance)
		{
			if (_instance.OpenAccessEnhancedFlags > 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 2 for Data3, matching case 2 in both switches and fieldInfo[2].
					int fieldNo = 2 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount;
					if (!___stateManager.IsLoaded(_instance, fieldNo))
						return ___stateManager.GetNullableField<float>(_instance, fieldNo, _instance.Data31);
				}
			}
			return _instance.Data31;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetData31(SensorlogDB _instance, Nullable<float> value)
		{
			if (_instance.OpenAccessEnhancedFlags != 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Same offset 2 as the getter; the old value passed is Data31, not another
					// reading.
					___stateManager.SetNullableField<float>(_instance, 2 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount, _instance.Data31, value);
					return;
				}
			}
			_instance.Data31 = value;
		}


		// Explicitly declared accessor methods for property Data4

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static Nullable<float> OpenAccessEnhancedGetData41(SensorlogDB _instance)
		{
			if (_instance.OpenAccessEnhancedFlags > 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 3 for Data4.
					int fieldNo = 3 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount;
					if (!___stateManager.IsLoaded(_instance, fieldNo))
						return ___stateManager.GetNullableField<float>(_instance, fieldNo, _instance.Data41);
				}
			}
			return _instance.Data41;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetData41(SensorlogDB _instance, Nullable<float> value)
		{
			if (_instance.OpenAccessEnhancedFlags != 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 3 again, keeping the write on the slot the getter loads.
					___stateManager.SetNullableField<float>(_instance, 3 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount, _instance.Data41, value);
					return;
				}
			}
			_instance.Data41 = value;
		}


		// Explicitly declared accessor methods for property Data5

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static Nullable<float> OpenAccessEnhancedGetData51(SensorlogDB _instance)
		{
			if (_instance.OpenAccessEnhancedFlags > 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 4 for Data5, the last of the nullable readings.
					int fieldNo = 4 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount;
					if (!___stateManager.IsLoaded(_instance, fieldNo))
						return ___stateManager.GetNullableField<float>(_instance, fieldNo, _instance.Data51);
				}
			}
			return _instance.Data51;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetData51(SensorlogDB _instance, Nullable<float> value)
		{
			if (_instance.OpenAccessEnhancedFlags != 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 4, paired with Data51's old value.
					___stateManager.SetNullableField<float>(_instance, 4 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount, _instance.Data51, value);
					return;
				}
			}
			_instance.Data51 = value;
		}


		// Explicitly declared accessor methods for property Logid

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static long OpenAccessEnhancedGetLogid1(SensorlogDB _instance)
		{
			// Returns the field without consulting the manager, even when flags are set. The key
			// is filled in by OpenAccessEnhancedCopyKeyFieldsFromObjectId when a record comes from
			// OpenAccessEnhancedNewInstance(sm, id).
			return _instance.Logid1;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetLogid1(SensorlogDB _instance, long value)
		{
			// Unlike the other setters there is no flag test: whenever a manager is attached it
			// receives the write for slot 5.
			StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
			if (___stateManager != null)
			{
				___stateManager.SetField<long>(_instance, 5 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount, _instance.Logid1, value);
				return;
			}
			_instance.Logid1 = value; 
		}


		// Explicitly declared accessor methods for property Sensorid

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static long OpenAccessEnhancedGetSensorid1(SensorlogDB _instance)
		{
			if (_instance.OpenAccessEnhancedFlags > 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 6 for Sensorid; uses GetField because a long cannot be null.
					int fieldNo = 6 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount;
					if (!___stateManager.IsLoaded(_instance, fieldNo))
						return ___stateManager.GetField<long>(_instance, fieldNo, _instance.Sensorid1);
				}
			}
			return _instance.Sensorid1;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetSensorid1(SensorlogDB _instance, long value)
		{
			if (_instance.OpenAccessEnhancedFlags != 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 6 in the setter as well, with Sensorid1's old value.
					___stateManager.SetField<long>(_instance, 6 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount, _instance.Sensorid1, value);
					return;
				}
			}
			_instance.Sensorid1 = value;
		}


		// Explicitly declared accessor methods for property Time

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static DateTime OpenAccessEnhancedGetTime1(SensorlogDB _instance)
		{
			if (_instance.OpenAccessEnhancedFlags > 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 7 for Time, the highest slot.
					int fieldNo = 7 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount;
					if (!___stateManager.IsLoaded(_instance, fieldNo))
						return ___stateManager.GetField<DateTime>(_instance, fieldNo, _instance.Time1);
				}
			}
			return _instance.Time1;
		}


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetTime1(SensorlogDB _instance, DateTime value)
		{
			if (_instance.OpenAccessEnhancedFlags != 0)
			{
				StateManager ___stateManager = _instance.OpenAccessEnhancedStateManager;
				if (___stateManager != null)
				{
					// Offset 7, passing Time1's old value.
					___stateManager.SetField<DateTime>(_instance, 7 + SensorlogDB.OpenAccessEnhancedInheritedFieldCount, _instance.Time1, value);
					return;
				}
			}
			_instance.Time1 = value;
		}


		// Replacing methods for managed fields and state manager.

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceStateManager(StateManager sm)
		{
			// When a manager is already attached, the current one is asked through
			// ReplacingStateManager and its result is stored, so the switch goes through it. A
			// detached object simply takes sm.
			if (OpenAccessEnhancedStateManager != null)
				OpenAccessEnhancedStateManager = OpenAccessEnhancedStateManager.ReplacingStateManager(this, sm);
			else
				OpenAccessEnhancedStateManager = sm;
		}




		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceField(int no)
		{
			// Subtracting the inherited count maps the slot back to a local case; for example,
			// with a count of 0, no = 6 selects Sensorid1. Any result outside 0 to 7 throws
			// MemberAccessException.
			switch (no - SensorlogDB.OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					// The manager's value is written straight into the field, bypassing the static
					// setters and their flag checks.
					this.Data11 = this.OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, no);
					return;
				case 1:
					this.Data21 = this.OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, no);
					return;
				case 2:
					this.Data31 = this.OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, no);
					return;
				case 3:
					this.Data41 = this.OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, no);
					return;
				case 4:
					this.Data51 = this.OpenAccessEnhancedStateManager.ReplacingNullableField<float>(this, no);
					return;
				case 5:
					// Logid1 can be replaced here like any other slot, in addition to being filled
					// by OpenAccessEnhancedCopyKeyFieldsFromObjectId.
					this.Logid1 = this.OpenAccessEnhancedStateManager.ReplacingField<long>(this, no);
					return;
				case 6:
					this.Sensorid1 = this.OpenAccessEnhancedStateManager.ReplacingField<long>(this, no);
					return;
				case 7:
					this.Time1 = this.OpenAccessEnhancedStateManager.ReplacingField<DateTime>(this, no);
					return;
				default:
					// The message is fixed text and does not include the slot number actually
					// passed.
					throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideField(int no)
		{
			// Mirrors ReplaceField by handing each slot's current value to the manager. The case
			// order must match, for example slot 2 maps to Data31 in both.
			switch (no - SensorlogDB.OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					// The raw fields are passed rather than the properties, so providing a value
					// never triggers a load through the getters.
					this.OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, no, this.Data11);
					break;
				case 1:
					this.OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, no, this.Data21);
					break;
				case 2:
					this.OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, no, this.Data31);
					break;
				case 3:
					this.OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, no, this.Data41);
					break;
				case 4:
					this.OpenAccessEnhancedStateManager.ProvidedNullableField<float>(this, no, this.Data51);
					break;
				case 5:
					this.OpenAccessEnhancedStateManager.ProvidedField<long>(this, no, this.Logid1);
					break;
				case 6:
					this.OpenAccessEnhancedStateManager.ProvidedField<long>(this, no, this.Sensorid1);
					break;
				case 7:
					this.OpenAccessEnhancedStateManager.ProvidedField<DateTime>(this, no, this.Time1);
					break;
				default:
					throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedPreSerialize()
		{
			// A detached record has nothing to prepare.
			if (OpenAccessEnhancedStateManager == null) 
				return;
			OpenAccessEnhancedStateManager.PreSerialize(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFlags()
		{
			// A detached record keeps its current flags, which stay 0 unless previously replaced.
			if (OpenAccessEnhancedStateManager == null) return;
			OpenAccessEnhancedFlags = OpenAccessEnhancedStateManager.ReplacingFlags(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFields(int[] nos)
		{
			// Slots are processed in array order. A null array throws on Length, and an invalid
			// slot throws partway through, after the earlier slots have already been replaced.
			for (int i = 0; i < nos.Length; i++)
				OpenAccessEnhancedReplaceField(nos[i]); 
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideFields(int[] nos)
		{
			// Same order and failure behaviour as OpenAccessEnhancedReplaceFields, but values flow
			// out to the manager instead of in.
			for (int i = 0; i < nos.Length; i++)
				OpenAccessEnhancedProvideField(nos[i]); 
		}

		// End Replacing methods for managed fields.

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            // Passed to RegisterType below as the factory for new records.
            return new SensorlogDB();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        static SensorlogDB()
        {
            // 8 must equal the number of fieldInfo entries, the switch cases 0 to 7 and the
            // literal in OpenAccessEnhancedGetManagedFieldCount.
            OpenAccessEnhancedSlotCount = 8;
            PersistentClassesRegistry.RegistryFieldInfo[] fieldInfo = new PersistentClassesRegistry.RegistryFieldInfo[OpenAccessEnhancedSlotCount];
            // Each entry looks up the private backing field by name through reflection and pairs
            // it with the public property name. If a backing field is renamed without updating its
            // string, GetField returns null for that entry.
            fieldInfo[0] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorlogDB).GetField("Data11", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Data1");
            fieldInfo[1] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorlogDB).GetField("Data21", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Data2");
            fieldInfo[2] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorlogDB).GetField("Data31", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Data3");
            fieldInfo[3] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorlogDB).GetField("Data41", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Data4");
            fieldInfo[4] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorlogDB).GetField("Data51", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Data5");
            // The Logid entry is the only one with the flag pattern true, false, false. It is also
            // the field wrapped by the LongIdentity below.
            fieldInfo[5] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorlogDB).GetField("Logid1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, "Logid");
            fieldInfo[6] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorlogDB).GetField("Sensorid1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Sensorid");
            fieldInfo[7] = new PersistentClassesRegistry.RegistryFieldInfo(typeof(SensorlogDB).GetField("Time1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Time");
            // Null means no persistent base type is registered, which agrees with the inherited
            // field count staying 0.
            System.Type persistenceBaseType = null;
            // The identity is a single long, which is why the key methods below cast to
            // LongIdentity and read or write Logid1.
            System.Type idType = typeof(Telerik.OpenAccess.RT.OID.LongIdentity);
            PersistentClassesRegistry.RegisterType(typeof(SensorlogDB), idType, fieldInfo, persistenceBaseType, OpenAccessEnhancedCreateInstance);
        }



        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount()
        {
            // With the inherited count at 0 this returns 8, one more than the highest slot.
            return OpenAccessEnhancedInheritedFieldCount + 8;
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(IObjectId id)
        {
            // Always throws. With a single-field LongIdentity, the identity is built from the
            // record by OpenAccessEnhancedNewObjectIdInstance instead of having key fields copied
            // into it.
            throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(IObjectId id)
        {
            // The cast throws InvalidCastException for any other identity type, and a null id
            // fails on the getKey call.
            LongIdentity lid = (LongIdentity)id;
            // Assigns the field directly, bypassing the Logid setter and therefore the state
            // manager.
            this.Logid1 = lid.getKey();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            // The identity reflects whatever Logid1 holds at call time; for example, a record with
            // Logid 42 yields a SensorlogDB identity keyed 42.
            return new LongIdentity(typeof(SensorlogDB), this.Logid1);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance(string key)
        {
            // The string key is passed straight to LongIdentity; this class does no conversion of
            // its own.
            return new LongIdentity(typeof(SensorlogDB), key);
        }

        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm, IObjectId id)
        {
            // Order matters: the manager must be attached before OpenAccessEnhancedReplaceFlags,
            // which returns early when none is present, and only then is the key written into
            // Logid1.
            SensorlogDB result = new SensorlogDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm)
        {
            // Same steps without an identity, so Logid1 keeps its default until it is set or
            // replaced.
            SensorlogDB result = new SensorlogDB();
            result.OpenAccessEnhancedReplaceStateManager(sm);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }
    }
}

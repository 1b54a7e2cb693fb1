/*
 * Holds one record of seven values (wave id, time, steady state, sensor id, scan start, point
 * count and initial volts) as an object persisted by Telerik OpenAccess. Each public property
 * forwards to a static get/set pair. That pair either uses the private field directly or routes
 * through the attached StateManager, depending on the flags and on whether a manager is present.
 * The manager calls back through the ReplaceField and ProvideField switches, which map slot
 * numbers 0 to 6 onto the seven fields in the order the static constructor registers them. The
 * object's identity is the pair Sensorid plus Time, packed into and unpacked from an ObjectId in
 * that order.
 */
namespace DataSnap
{
	using System;
	using Telerik.OpenAccess;
	using Telerik.OpenAccess.Metadata;
	using Telerik.OpenAccess.Query;
	using Telerik.OpenAccess.Data.Common;

	using Telerik.OpenAccess.SPI;

	
	
	/// <summary>
	/// Instances come from two paths. Plain construction attaches no manager, so every accessor
	/// reads and writes plain fields. The NewInstance methods attach a manager and then pull flags
	/// from it.
	/// </summary>
	public class WaveheaderDB : Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
	{
		/// <summary>
		/// The backing fields end in 1 so they differ from the property names. The static
		/// constructor finds them by these exact strings through reflection, so renaming one here
		/// without changing that string makes GetField return null there.
		/// </summary>
		private long Waveid1;
		
		private System.DateTime Time1;
		
		private float Steadystate1;
		
		private long Sensorid1;
		
		private int Scanstart1;
		
		private int Numpoints1;
		
		private float Initialvolts1;
		
		/// <summary>
		/// Every property is virtual and only forwards to its static accessor, so a change in how a
		/// value is read or written belongs in the OpenAccessEnhancedGet/Set methods below.
		/// </summary>
		public virtual long Waveid {
			get {
				return OpenAccessEnhancedGetWaveid1(this);
			}
			set {
				OpenAccessEnhancedSetWaveid1(this, value);
			}
		}
		
		public virtual System.DateTime Time {
			get {
				return OpenAccessEnhancedGetTime1(this);
			}
			set {
				OpenAccessEnhancedSetTime1(this, value);
			}
		}
		
		public virtual float Steadystate {
			get {
				return OpenAccessEnhancedGetSteadystate1(this);
			}
			set {
				OpenAccessEnhancedSetSteadystate1(this, value);
			}
		}
		
		public virtual long Sensorid {
			get {
				return OpenAccessEnhancedGetSensorid1(this);
			}
			set {
				OpenAccessEnhancedSetSensorid1(this, value);
			}
		}
		
		public virtual int Scanstart {
			get {
				return OpenAccessEnhancedGetScanstart1(this);
			}
			set {
				OpenAccessEnhancedSetScanstart1(this, value);
			}
		}
		
		public virtual int Numpoints {
			get {
				return OpenAccessEnhancedGetNumpoints1(this);
			}
			set {
				OpenAccessEnhancedSetNumpoints1(this, value);
			}
		}
		
		public virtual float Initialvolts {
			get {
				return OpenAccessEnhancedGetInitialvolts1(this);
			}
			set {
				OpenAccessEnhancedSetInitialvolts1(this, value);
			}
		}


		/// <summary>
		/// Nothing in the class assigns this, so it stays 0 and every slot number equals its
		/// relative index; for example, Steadystate uses 4 + 0 = 4. The accessors add it and the
		/// switches subtract it, so both sides stay consistent whatever its value.
		/// </summary>
		private static readonly int OpenAccessEnhancedInheritedFieldCount;
		
		/// <summary>
		/// Null until a manager is attached. Every instance helper below treats null as unmanaged
		/// and returns false or null, or falls back to the raw field. It is marked NonSerialized,
		/// so a deserialized copy comes back without a manager.
		/// </summary>
		[NonSerialized]
		protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;
		
		/// <summary>
		/// Copied from the manager by ReplaceFlags. Getters consult the manager only when this is
		/// positive, while setters do so whenever it is nonzero. With -1, a read therefore returns
		/// the raw field, but a write still goes through SetField.
		/// </summary>
		[NonSerialized]
		protected short OpenAccessEnhancedFlags = 0;
		
		/// <summary>
		/// This and the next four state queries answer false on an object with no manager instead
		/// of throwing, so callers can test a freshly constructed instance without a null check.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsPersistent()
		{
			if (OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			
			return OpenAccessEnhancedStateManager.IsPersistent(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsTransactional()
		{
			if (OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			
			return OpenAccessEnhancedStateManager.IsTransactional(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsNew()
		{
			if (OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			
			return OpenAccessEnhancedStateManager.IsNew(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDirty(string fieldName)
		{
			if (OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			
			return OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDeleted()
		{
			if (OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return OpenAccessEnhancedStateManager.IsDeleted(this);
		}
		
		/// <summary>
		/// On an object with no manager this returns without doing anything, so a field marked
		/// dirty before attachment leaves no record.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void OpenAccessEnhancedMakeDirty(string fieldName)
		{
			if (OpenAccessEnhancedStateManager == null)
			{
				return;
			}
			OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
		}
		
		/// <summary>
		/// Returns null when no manager is attached, and GetObjectId below does the same; callers
		/// must check before using the result.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
		{
			if (OpenAccessEnhancedStateManager == null)
			{
				return null;
			}
			return OpenAccessEnhancedStateManager.GetPersistenceManager(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
		{
			if (OpenAccessEnhancedStateManager == null)
			{
				return null;
			}
			return OpenAccessEnhancedStateManager.GetObjectId(this);
		}
		
		/// <summary>
		/// Lazy read for slot 0. With positive flags and a manager, if the slot is not yet loaded,
		/// the manager supplies the value, with the current field passed along as the fallback.
		/// Otherwise the in-memory field is returned as it is. The Numpoints, Scanstart,
		/// Steadystate and Waveid getters follow the same pattern with their own slots.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static float OpenAccessEnhancedGetInitialvolts1(DataSnap.WaveheaderDB instance)
		{
			if ((instance.OpenAccessEnhancedFlags > 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					int relative_field_index = (0 + OpenAccessEnhancedInheritedFieldCount);
					if ((sm.IsLoaded(instance, relative_field_index) == false))
					{
						return sm.GetField<float>(instance, relative_field_index, instance.Initialvolts1);
					}
				}
			}
			return instance.Initialvolts1;
		}
		
		/// <summary>
		/// With nonzero flags and a manager, the new value goes only to SetField together with the
		/// old one, and the field itself is not assigned here. The manager can change it through
		/// OpenAccessEnhancedReplaceField. An object with no manager just stores the value.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetInitialvolts1(DataSnap.WaveheaderDB instance, float value)
		{
			if ((instance.OpenAccessEnhancedFlags != 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					sm.SetField<float>(instance, (0 + OpenAccessEnhancedInheritedFieldCount), instance.Initialvolts1, value);
					return;
				}
			}
			instance.Initialvolts1 = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetNumpoints1(DataSnap.WaveheaderDB instance)
		{
			if ((instance.OpenAccessEnhancedFlags > 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					int relative_field_index = (1 + OpenAccessEnhancedInheritedFieldCount);
					if ((sm.IsLoaded(instance, relative_field_index) == false))
					{
						return sm.GetField<int>(instance, relative_field_index, instance.Numpoints1);
					}
				}
			}
			return instance.Numpoints1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetNumpoints1(DataSnap.WaveheaderDB instance, int value)
		{
			if ((instance.OpenAccessEnhancedFlags != 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					sm.SetField<int>(instance, (1 + OpenAccessEnhancedInheritedFieldCount), instance.Numpoints1, value);
					return;
				}
			}
			instance.Numpoints1 = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetScanstart1(DataSnap.WaveheaderDB instance)
		{
			if ((instance.OpenAccessEnhancedFlags > 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					int relative_field_index = (2 + OpenAccessEnhancedInheritedFieldCount);
					if ((sm.IsLoaded(instance, relative_field_index) == false))
					{
						return sm.GetField<int>(instance, relative_field_index, instance.Scanstart1);
					}
				}
			}
			return instance.Scanstart1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetScanstart1(DataSnap.WaveheaderDB instance, int value)
		{
			if ((instance.OpenAccessEnhancedFlags != 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					sm.SetField<int>(instance, (2 + OpenAccessEnhancedInheritedFieldCount), instance.Scanstart1, value);
					return;
				}
			}
			instance.Scanstart1 = value;
		}
		
		/// <summary>
		/// Sensorid is one of the two identity fields, slot 3. It is filled from the ObjectId in
		/// CopyKeyFieldsFromObjectId, and this getter has no lazy-load path.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static long OpenAccessEnhancedGetSensorid1(DataSnap.WaveheaderDB instance)
		{
			return instance.Sensorid1;
		}
		
		/// <summary>
		/// Unlike the non-key setters, this ignores the flags and goes to the manager whenever one
		/// is attached, so every key change reaches it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetSensorid1(DataSnap.WaveheaderDB instance, long value)
		{
			Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
			if ((sm != null))
			{
				sm.SetField<long>(instance, (3 + OpenAccessEnhancedInheritedFieldCount), instance.Sensorid1, value);
				return;
			}
			instance.Sensorid1 = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static float OpenAccessEnhancedGetSteadystate1(DataSnap.WaveheaderDB instance)
		{
			if ((instance.OpenAccessEnhancedFlags > 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					int relative_field_index = (4 + OpenAccessEnhancedInheritedFieldCount);
					if ((sm.IsLoaded(instance, relative_field_index) == false))
					{
						return sm.GetField<float>(instance, relative_field_index, instance.Steadystate1);
					}
				}
			}
			return instance.Steadystate1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetSteadystate1(DataSnap.WaveheaderDB instance, float value)
		{
			if ((instance.OpenAccessEnhancedFlags != 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					sm.SetField<float>(instance, (4 + OpenAccessEnhancedInheritedFieldCount), instance.Steadystate1, value);
					return;
				}
			}
			instance.Steadystate1 = value;
		}
		
		/// <summary>
		/// Time is the second identity field, slot 5, and is read directly like Sensorid.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.DateTime OpenAccessEnhancedGetTime1(DataSnap.WaveheaderDB instance)
		{
			return instance.Time1;
		}
		
		/// <summary>
		/// Follows the same rule as the Sensorid setter, using the manager whenever one is
		/// attached, with slot 5.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetTime1(DataSnap.WaveheaderDB instance, System.DateTime value)
		{
			Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
			if ((sm != null))
			{
				sm.SetField<System.DateTime>(instance, (5 + OpenAccessEnhancedInheritedFieldCount), instance.Time1, value);
				return;
			}
			instance.Time1 = value;
		}
		
		/// <summary>
		/// Waveid is not part of the ObjectId key; it is lazily loaded through slot 6 like the
		/// non-key fields.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static long OpenAccessEnhancedGetWaveid1(DataSnap.WaveheaderDB instance)
		{
			if ((instance.OpenAccessEnhancedFlags > 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					int relative_field_index = (6 + OpenAccessEnhancedInheritedFieldCount);
					if ((sm.IsLoaded(instance, relative_field_index) == false))
					{
						return sm.GetField<long>(instance, relative_field_index, instance.Waveid1);
					}
				}
			}
			return instance.Waveid1;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetWaveid1(DataSnap.WaveheaderDB instance, long value)
		{
			if ((instance.OpenAccessEnhancedFlags != 0))
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager sm = instance.OpenAccessEnhancedStateManager;
				if ((sm != null))
				{
					sm.SetField<long>(instance, (6 + OpenAccessEnhancedInheritedFieldCount), instance.Waveid1, value);
					return;
				}
			}
			instance.Waveid1 = value;
		}
		
		/// <summary>
		/// When a manager is already attached, the current one decides its successor through
		/// ReplacingStateManager, and the result may differ from sm; only an object with no manager
		/// takes sm directly. Flags are not refreshed here, so callers follow up with ReplaceFlags,
		/// as NewInstance does.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager sm)
		{
			if ((OpenAccessEnhancedStateManager != null))
			{
				OpenAccessEnhancedStateManager = OpenAccessEnhancedStateManager.ReplacingStateManager(this, sm);
			}
			else
			{
				OpenAccessEnhancedStateManager = sm;
			}
		}
		
		/// <summary>
		/// The manager calls this to push a value into one slot. Slot numbers must stay aligned
		/// with the accessor indices and the static constructor array: 0 Initialvolts, 1 Numpoints,
		/// 2 Scanstart, 3 Sensorid, 4 Steadystate, 5 Time, 6 Waveid. Fields are assigned directly,
		/// bypassing the setters, so nothing is reported back. With no manager attached, the call
		/// throws NullReferenceException.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceField(int fieldIndex)
		{
			int relative_field_index = (fieldIndex - OpenAccessEnhancedInheritedFieldCount);
			switch (relative_field_index)
			{
				case 0:
					Initialvolts1 = OpenAccessEnhancedStateManager.ReplacingField<float>(this, fieldIndex);
					return;
				case 1:
					Numpoints1 = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldIndex);
					return;
				case 2:
					Scanstart1 = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldIndex);
					return;
				case 3:
					Sensorid1 = OpenAccessEnhancedStateManager.ReplacingField<long>(this, fieldIndex);
					return;
				case 4:
					Steadystate1 = OpenAccessEnhancedStateManager.ReplacingField<float>(this, fieldIndex);
					return;
				case 5:
					Time1 = OpenAccessEnhancedStateManager.ReplacingField<System.DateTime>(this, fieldIndex);
					return;
				case 6:
					Waveid1 = OpenAccessEnhancedStateManager.ReplacingField<long>(this, fieldIndex);
					return;
			}
			// Any index outside the seven slots ends here, for example 7, or any negative value
			// after subtracting the offset.
			throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
		}
		
		/// <summary>
		/// Works in the reverse direction of ReplaceField, handing the current raw field value to
		/// the manager for the same slot mapping, with no lazy-load check. It also needs an
		/// attached manager.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideField(int fieldIndex)
		{
			int relative_field_index = (fieldIndex - OpenAccessEnhancedInheritedFieldCount);
			switch (relative_field_index)
			{
				case 0:
					OpenAccessEnhancedStateManager.ProvidedField<float>(this, fieldIndex, Initialvolts1);
					return;
				case 1:
					OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldIndex, Numpoints1);
					return;
				case 2:
					OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldIndex, Scanstart1);
					return;
				case 3:
					OpenAccessEnhancedStateManager.ProvidedField<long>(this, fieldIndex, Sensorid1);
					return;
				case 4:
					OpenAccessEnhancedStateManager.ProvidedField<float>(this, fieldIndex, Steadystate1);
					return;
				case 5:
					OpenAccessEnhancedStateManager.ProvidedField<System.DateTime>(this, fieldIndex, Time1);
					return;
				case 6:
					OpenAccessEnhancedStateManager.ProvidedField<long>(this, fieldIndex, Waveid1);
					return;
			}
			throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
		}
		
		/// <summary>
		/// Does nothing when no manager is attached; otherwise lets the manager act on the object
		/// before it is serialized.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedPreSerialize()
		{
			if ((OpenAccessEnhancedStateManager == null))
			{
				return;
			}
			OpenAccessEnhancedStateManager.PreSerialize(this);
		}
		
		/// <summary>
		/// Must run after a manager is attached. With none, the flags stay as they are, which is 0
		/// for a new object, keeping every accessor on the raw-field path.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFlags()
		{
			if ((OpenAccessEnhancedStateManager == null))
			{
				return;
			}
			OpenAccessEnhancedFlags = OpenAccessEnhancedStateManager.ReplacingFlags(this);
		}
		
		/// <summary>
		/// Applies slots in array order; an empty array does nothing and a null array throws. Each
		/// index gets the single-slot handling, so an unknown slot throws and stops the loop
		/// partway, leaving earlier slots already replaced.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFields(int[] fieldIndices)
		{
			for (int i = 0; (i < fieldIndices.Length); i = (i + 1))
			{
				OpenAccessEnhancedReplaceField(fieldIndices[i]);
			}
		}
		
		/// <summary>
		/// Uses the same iteration and failure behaviour as ReplaceFields, but for ProvideField.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideFields(int[] fieldIndices)
		{
			for (int i = 0; (i < fieldIndices.Length); i = (i + 1))
			{
				OpenAccessEnhancedProvideField(fieldIndices[i]);
			}
		}

		/// <summary>
		/// Handed to the registry as a CreateInstance delegate so it can build blank instances; the
		/// result has no manager and zero flags.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
		{
			return new DataSnap.WaveheaderDB();
		}

		/// <summary>
		/// Runs once before the type is first used and registers its seven persistent fields. Array
		/// positions are the slot numbers used throughout, and the last argument of each entry is
		/// the property name. Sensorid and Time, the two identity fields, carry the boolean pattern
		/// (true, false, false), while the rest carry (false, true, false).
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		static WaveheaderDB()
		{
			OpenAccessEnhancedSlotCount = 7;
			Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] inheritanceChainFields = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[OpenAccessEnhancedSlotCount];
			inheritanceChainFields[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DataSnap.WaveheaderDB).GetField("Initialvolts1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, @"Initialvolts");
			inheritanceChainFields[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DataSnap.WaveheaderDB).GetField("Numpoints1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, @"Numpoints");
			inheritanceChainFields[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DataSnap.WaveheaderDB).GetField("Scanstart1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, @"Scanstart");
			inheritanceChainFields[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DataSnap.WaveheaderDB).GetField("Sensorid1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, @"Sensorid");
			inheritanceChainFields[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DataSnap.WaveheaderDB).GetField("Steadystate1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, @"Steadystate");
			inheritanceChainFields[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DataSnap.WaveheaderDB).GetField("Time1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, @"Time");
			inheritanceChainFields[6] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DataSnap.WaveheaderDB).GetField("Waveid1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, @"Waveid");


			// The null base matches the inherited field count staying 0. Identity uses the generic
			// ObjectId, whose key values come from Sensorid and Time below.
			System.Type baseType = null; // no base type
			System.Type identityType = typeof(Telerik.OpenAccess.ObjectId);
			Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(DataSnap.WaveheaderDB), identityType, inheritanceChainFields, baseType, new Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(OpenAccessEnhancedCreateInstance));
		}
		
		/// <summary>
		/// Returns 0 + 7 = 7, which must equal the number of slots registered in the static
		/// constructor.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetManagedFieldCount()
		{
			return (OpenAccessEnhancedInheritedFieldCount + 7);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId oid)
		{
		}
		
		/// <summary>
		/// Restores the two key fields from an ObjectId, with position 0 becoming Sensorid and
		/// position 1 becoming Time, the same order NewObjectIdInstance builds. Fields are assigned
		/// directly, bypassing setters and manager. An argument of another IObjectId type fails the
		/// cast with InvalidCastException.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId oidGeneric)
		{
			Telerik.OpenAccess.ObjectId keys = ((Telerik.OpenAccess.ObjectId)(oidGeneric));
			Sensorid1 = ((long)(keys[0]));
			Time1 = ((System.DateTime)(keys[1]));
		}
		
		/// <summary>
		/// Builds the identity from the current raw key fields without triggering any load. For
		/// example, Sensorid 42 and some Time t yield keys {42, t}.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
		{
			return new Telerik.OpenAccess.ObjectId(typeof(WaveheaderDB), new object[] {
						Sensorid1,
						Time1});
		}
		
		/// <summary>
		/// Builds an ObjectId for this type from a key string, in whatever format ObjectId accepts
		/// for it.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string keys)
		{
			return new Telerik.OpenAccess.ObjectId(keys, typeof(WaveheaderDB));
		}
		
		/// <summary>
		/// Order matters: manager first, then flags, then keys. ReplaceFlags needs the manager to
		/// be attached, and the key fields are written directly, so they are correct whatever the
		/// flags say.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager sm, Telerik.OpenAccess.IObjectId oid)
		{
			DataSnap.WaveheaderDB result = new DataSnap.WaveheaderDB();
			result.OpenAccessEnhancedReplaceStateManager(sm);
			result.OpenAccessEnhancedReplaceFlags();
			result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(oid);
			return result;
		}
		
		/// <summary>
		/// Works like the overload above minus the key copy, leaving Sensorid at 0 and Time at
		/// DateTime.MinValue.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager sm)
		{
			DataSnap.WaveheaderDB result = new DataSnap.WaveheaderDB();
			result.OpenAccessEnhancedReplaceStateManager(sm);
			result.OpenAccessEnhancedReplaceFlags();
			return result;
		}

	
		/// <summary>
		/// Set to 7 in the static constructor and used there to size the registration array.
		/// GetManagedFieldCount writes 7 literally, so both must change together when a field is
		/// added.
		/// </summary>
		private static readonly int OpenAccessEnhancedSlotCount;
	}
}

/*
 * Defines a record that Telerik OpenAccess can store, with an integer key (Uid), snapshot and
 * sensor text fields, a numeric sensor id and five string fields R1 to R5. Each public property
 * forwards to a pair of static accessors. When the object is attached to a StateManager with
 * nonzero flags, reads go through the manager for unloaded fields and writes go through the
 * manager instead of the backing field. The static constructor registers the eleven backing fields
 * by slot number, and the same numbering is hard-coded in every accessor and in both switch
 * statements. NewInstance attaches the state manager first and then reads flags from it, so those
 * calls must stay in that order.
 */
using Telerik.OpenAccess;
using Telerik.OpenAccess.SPI;
using Telerik.OpenAccess.SPI.dataobjects;
using System;

namespace SnapView 
{
/// <summary>
/// Persistent class registered with IntIdentity. It has no base type, so the inherited field count
/// stays 0 and slot numbers equal the offsets written in the code.
/// </summary>
public class DatafolderDB : PersistenceCapable {
  /// <summary>
  /// Integer key behind Uid, at slot 10. It is read directly by its getter, and IntIdentity uses it
  /// as the object id value.
  /// </summary>
  private int Uid1;
  /// <summary>
  /// Reads bypass the state manager entirely, while writes go through it whenever one is attached.
  /// </summary>
  public virtual int Uid {
    get { return OpenAccessEnhancedGetUid1(this); }
    set { OpenAccessEnhancedSetUid1(this, value); }
  }
  private string Snapid1;
  public virtual string Snapid {
    get { return OpenAccessEnhancedGetSnapid1(this); }
    set { OpenAccessEnhancedSetSnapid1(this, value); }
  }
  private string Snapname1;
  public virtual string Snapname {
    get { return OpenAccessEnhancedGetSnapname1(this); }
    set { OpenAccessEnhancedSetSnapname1(this, value); }
  }
  private long Sensorid1;
  public virtual long Sensorid {
    get { return OpenAccessEnhancedGetSensorid1(this); }
    set { OpenAccessEnhancedSetSensorid1(this, value); }
  }
  private string Sensorname1;
  public virtual string Sensorname {
    get { return OpenAccessEnhancedGetSensorname1(this); }
    set { OpenAccessEnhancedSetSensorname1(this, value); }
  }
  private string Sensorsn1;
  public virtual string Sensorsn {
    get { return OpenAccessEnhancedGetSensorsn1(this); }
    set { OpenAccessEnhancedSetSensorsn1(this, value); }
  }
  /// <summary>
  /// The R fields take slots 0 to 4 in the order R1, R2, R3, R4, R5, which is the reverse of their
  /// declaration order here. Their index is set by the registry array and the switches, not by
  /// where they are declared.
  /// </summary>
  private string R51;
  public virtual string R5 {
    get { return OpenAccessEnhancedGetR51(this); }
    set { OpenAccessEnhancedSetR51(this, value); }
  }
  private string R41;
  public virtual string R4 {
    get { return OpenAccessEnhancedGetR41(this); }
    set { OpenAccessEnhancedSetR41(this, value); }
  }
  private string R31;
  public virtual string R3 {
    get { return OpenAccessEnhancedGetR31(this); }
    set { OpenAccessEnhancedSetR31(this, value); }
  }
  private string R21;
  public virtual string R2 {
    get { return OpenAccessEnhancedGetR21(this); }
    set { OpenAccessEnhancedSetR21(this, value); }
  }
  private string R11;
  public virtual string R1 {
    get { return OpenAccessEnhancedGetR11(this); }
    set { OpenAccessEnhancedSetR11(this, value); }
  }
  
  /// <summary>
  /// Parameterless constructor, called by OpenAccessEnhancedCreateInstance and by both NewInstance
  /// overloads before a state manager is attached.
  /// </summary>
  public DatafolderDB() {}


  /// <summary>
  /// No code here assigns this field, so it keeps the default 0. Every "n +
  /// OpenAccessEnhancedInheritedFieldCount" therefore evaluates to n; for example, Snapid resolves
  /// to slot 8 + 0 = 8.
  /// </summary>
  static readonly int OpenAccessEnhancedInheritedFieldCount;
  
  /// <summary>
  /// Excluded from binary serialization, so a deserialized copy starts with no manager. All of its
  /// accessors then fall back to the plain backing fields.
  /// </summary>
  [System.NonSerialized]
  protected StateManager OpenAccessEnhancedStateManager;
  
  /// <summary>
  /// Also excluded from serialization, so a copy starts at 0. Getters consult the manager only when
  /// this is greater than 0, and setters whenever it is nonzero.
  /// </summary>
  [System.NonSerialized]
  protected short OpenAccessEnhancedFlags;
    
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public bool OpenAccessEnhancedIsPersistent() {
    // Each state query below returns false, or does nothing, while the object is detached (no
    // manager). It only asks the manager once one has been attached.
    if (OpenAccessEnhancedStateManager == null) return false;
    return OpenAccessEnhancedStateManager.IsPersistent(this);
  }
  
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public bool OpenAccessEnhancedIsTransactional() {
    if (OpenAccessEnhancedStateManager == null) return false;
    return OpenAccessEnhancedStateManager.IsTransactional(this);
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public bool OpenAccessEnhancedIsNew() {
    if (OpenAccessEnhancedStateManager == null) return false;
    return OpenAccessEnhancedStateManager.IsNew(this);
  }

  /// <summary>
  /// fieldName is passed to the manager unchanged; with no manager the answer is false whatever the
  /// name.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public bool OpenAccessEnhancedIsDirty(string fieldName) {
    if (OpenAccessEnhancedStateManager == null) return false;
    return OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public bool OpenAccessEnhancedIsDeleted() {
    if (OpenAccessEnhancedStateManager == null) return false;
    return OpenAccessEnhancedStateManager.IsDeleted(this);
  }

  /// <summary>
  /// Marking a field dirty on a detached object is silently ignored.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public void OpenAccessEnhancedMakeDirty(string fieldName) {
    if (OpenAccessEnhancedStateManager == null) return;
    OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
  }


  /// <summary>
  /// Returns null when detached, so callers must check for null before using the result.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public IPersistenceManager OpenAccessEnhancedGetPersistenceManager() {
    if (OpenAccessEnhancedStateManager == null) return null;
    return OpenAccessEnhancedStateManager.GetPersistenceManager(this);
  }

  /// <summary>
  /// Null while detached. Once attached, the id comes from the manager rather than being built from
  /// Uid1 here.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public IObjectId OpenAccessEnhancedGetObjectId() {
    if (OpenAccessEnhancedStateManager == null) return null;
    return OpenAccessEnhancedStateManager.GetObjectId(this);
  }

  /// <summary>
  /// Read path for R1 (slot 0). The manager is asked for the value only if flags &gt; 0, a manager
  /// exists and IsLoaded reports slot 0 as not loaded. In every other case the backing field is
  /// returned as is.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetR11(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        // Slot index used for IsLoaded and GetStringField. It must match fields[0] in the static
        // constructor and case 0 in both switches.
        int field = 0 + OpenAccessEnhancedInheritedFieldCount;
        // The current backing value is passed along with the slot, and whatever the manager
        // returns is handed to the caller directly.
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.R11);
      }
    }
    return o.R11;
  }

  /// <summary>
  /// Write path for R1. With nonzero flags and a manager present, the old and new values go to
  /// SetStringField and R11 is not assigned in this method. Otherwise the value is stored directly.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetR11(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        // The return here skips the direct assignment below, so in the managed case the backing
        // field changes only if the manager writes it.
        sm.SetStringField(o, 0 + OpenAccessEnhancedInheritedFieldCount, o.R11, value);
        return;
      }
    }
    o.R11 = value;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetR21(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 1 + OpenAccessEnhancedInheritedFieldCount;
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.R21);
      }
    }
    return o.R21;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetR21(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetStringField(o, 1 + OpenAccessEnhancedInheritedFieldCount, o.R21, value);
        return;
      }
    }
    o.R21 = value;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetR31(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 2 + OpenAccessEnhancedInheritedFieldCount;
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.R31);
      }
    }
    return o.R31;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetR31(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetStringField(o, 2 + OpenAccessEnhancedInheritedFieldCount, o.R31, value);
        return;
      }
    }
    o.R31 = value;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetR41(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 3 + OpenAccessEnhancedInheritedFieldCount;
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.R41);
      }
    }
    return o.R41;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetR41(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetStringField(o, 3 + OpenAccessEnhancedInheritedFieldCount, o.R41, value);
        return;
      }
    }
    o.R41 = value;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetR51(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 4 + OpenAccessEnhancedInheritedFieldCount;
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.R51);
      }
    }
    return o.R51;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetR51(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetStringField(o, 4 + OpenAccessEnhancedInheritedFieldCount, o.R51, value);
        return;
      }
    }
    o.R51 = value;
  }

  /// <summary>
  /// Same read pattern as the string fields, but slot 5 holds a long, so it uses the generic
  /// GetField&lt;long&gt; instead of GetStringField.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static long OpenAccessEnhancedGetSensorid1(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 5 + OpenAccessEnhancedInheritedFieldCount;
        // The generic type argument must match the declared type of Sensorid1 and the
        // ReplacingField<long> and ProvidedField<long> calls for case 5.
        if (!sm.IsLoaded(o, field)) return sm.GetField<long>(o, field, o.Sensorid1);
      }
    }
    return o.Sensorid1;
  }

  /// <summary>
  /// Long counterpart of the string setters, going through SetField&lt;long&gt; at slot 5.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetSensorid1(DatafolderDB o, long value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetField<long>(o, 5 + OpenAccessEnhancedInheritedFieldCount, o.Sensorid1, value);
        return;
      }
    }
    o.Sensorid1 = value;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetSensorname1(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 6 + OpenAccessEnhancedInheritedFieldCount;
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.Sensorname1);
      }
    }
    return o.Sensorname1;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetSensorname1(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetStringField(o, 6 + OpenAccessEnhancedInheritedFieldCount, o.Sensorname1, value);
        return;
      }
    }
    o.Sensorname1 = value;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetSensorsn1(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 7 + OpenAccessEnhancedInheritedFieldCount;
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.Sensorsn1);
      }
    }
    return o.Sensorsn1;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetSensorsn1(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetStringField(o, 7 + OpenAccessEnhancedInheritedFieldCount, o.Sensorsn1, value);
        return;
      }
    }
    o.Sensorsn1 = value;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetSnapid1(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 8 + OpenAccessEnhancedInheritedFieldCount;
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.Snapid1);
      }
    }
    return o.Snapid1;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetSnapid1(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetStringField(o, 8 + OpenAccessEnhancedInheritedFieldCount, o.Snapid1, value);
        return;
      }
    }
    o.Snapid1 = value;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static string OpenAccessEnhancedGetSnapname1(DatafolderDB o) {
    if (o.OpenAccessEnhancedFlags > 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        int field = 9 + OpenAccessEnhancedInheritedFieldCount;
        if (!sm.IsLoaded(o, field)) return sm.GetStringField(o, field, o.Snapname1);
      }
    }
    return o.Snapname1;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetSnapname1(DatafolderDB o, string value) {
    if (o.OpenAccessEnhancedFlags != 0) {
      StateManager sm = o.OpenAccessEnhancedStateManager;
      if (sm != null) {
        sm.SetStringField(o, 9 + OpenAccessEnhancedInheritedFieldCount, o.Snapname1, value);
        return;
      }
    }
    o.Snapname1 = value;
  }

  /// <summary>
  /// Unlike every other getter, this never checks flags or IsLoaded. Uid1 is returned straight from
  /// the object, so the key is expected to be present from the moment of creation.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static int OpenAccessEnhancedGetUid1(DatafolderDB o) {
      return o.Uid1;
  }

  /// <summary>
  /// Does not test the flags. Any attached manager receives the change at slot 10, and only a
  /// detached object gets the direct assignment.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static void OpenAccessEnhancedSetUid1(DatafolderDB o, int value) {
    StateManager sm = o.OpenAccessEnhancedStateManager;
    if (sm != null) {
      sm.SetField<int>(o, 10 + OpenAccessEnhancedInheritedFieldCount, o.Uid1, value);
      return;
    }
    o.Uid1 = value;
  }

  /// <summary>
  /// When a manager is already attached, the current manager chooses the replacement through
  /// ReplacingStateManager and its result is stored. Only a detached object takes sm directly.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedReplaceStateManager(StateManager sm) {
    if (OpenAccessEnhancedStateManager != null) {
      OpenAccessEnhancedStateManager = OpenAccessEnhancedStateManager.ReplacingStateManager(this, sm);
    } else {
      OpenAccessEnhancedStateManager = sm;
    }
  }

  /// <summary>
  /// The manager calls this to push a value into one slot. The slot number is shifted by the
  /// inherited count (0), and the ReplacingStringField or ReplacingField result is written straight
  /// into the backing field, without going through the property setters.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedReplaceField(int fieldIndex) {
    // For example, fieldIndex 5 gives case 5, and Sensorid1 receives ReplacingField<long>. This
    // method assumes a manager is attached, since OpenAccessEnhancedStateManager is dereferenced
    // without a null check.
    switch (fieldIndex - OpenAccessEnhancedInheritedFieldCount) {
      case 0: {
        R11 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 1: {
        R21 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 2: {
        R31 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 3: {
        R41 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 4: {
        R51 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 5: {
        Sensorid1 = OpenAccessEnhancedStateManager.ReplacingField<long>(this, fieldIndex);
        break;
      }
      case 6: {
        Sensorname1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 7: {
        Sensorsn1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 8: {
        Snapid1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 9: {
        Snapname1 = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldIndex);
        break;
      }
      case 10: {
        Uid1 = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldIndex);
        break;
      }
      // Any index outside 0 to 10 after the shift, including negative values, throws
      // MemberAccessException instead of being ignored.
      default: throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)"); 
    }
  }

  /// <summary>
  /// Mirror of OpenAccessEnhancedReplaceField. It hands the current backing value of one slot to
  /// the manager and uses the same slot-to-field mapping, which must stay identical between the two
  /// switches.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedProvideField(int fieldIndex) {
    switch (fieldIndex - OpenAccessEnhancedInheritedFieldCount) {
      case 0: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, R11);
        break;
      }
      case 1: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, R21);
        break;
      }
      case 2: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, R31);
        break;
      }
      case 3: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, R41);
        break;
      }
      case 4: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, R51);
        break;
      }
      case 5: {
        OpenAccessEnhancedStateManager.ProvidedField<long>(this, fieldIndex, Sensorid1);
        break;
      }
      case 6: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, Sensorname1);
        break;
      }
      case 7: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, Sensorsn1);
        break;
      }
      case 8: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, Snapid1);
        break;
      }
      case 9: {
        OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldIndex, Snapname1);
        break;
      }
      case 10: {
        OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldIndex, Uid1);
        break;
      }
      // Out-of-range slots throw here as well, so the manager can only ask for indexes 0 to 10.
      default: throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
    }
  }

  /// <summary>
  /// Lets the attached manager act before serialization. With no manager there is nothing to
  /// prepare, because the manager and flags are not serialized.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedPreSerialize() {
    if (OpenAccessEnhancedStateManager == null) return;
    OpenAccessEnhancedStateManager.PreSerialize(this);
  }

  /// <summary>
  /// Flags come only from the manager. With no manager they keep their current value, which is 0 on
  /// a fresh instance.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedReplaceFlags() {
    if (OpenAccessEnhancedStateManager == null) return;
    OpenAccessEnhancedFlags = OpenAccessEnhancedStateManager.ReplacingFlags(this);
  }
  
  /// <summary>
  /// Applies OpenAccessEnhancedReplaceField to each index in order. An empty array does nothing,
  /// and an invalid index throws part way through, after earlier slots have already been replaced.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers) {
    for (int i = 0; i < fieldNumbers.Length; i++) OpenAccessEnhancedReplaceField(fieldNumbers[i]);
  }
  
  /// <summary>
  /// Same per-index loop for providing values. A bad index stops the loop at that point.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers) {
    for (int i = 0; i < fieldNumbers.Length; i++) OpenAccessEnhancedProvideField(fieldNumbers[i]);
  }
  

  /// <summary>
  /// Size of the registry array built below, and the count of slots 0 to 10.
  /// </summary>
  static readonly int OpenAccessEnhancedSlotCount;
  
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  static DatafolderDB() {
      OpenAccessEnhancedSlotCount = 11;
      
    // The array position of each entry is its slot number. Reordering entries without updating the
    // accessors and switches would map data to the wrong fields.
    Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] fields = 
        new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[OpenAccessEnhancedSlotCount];
    // Each entry pairs a private backing field, found by name through reflection, with the public
    // property name. A renamed backing field would make GetField return null for that entry.
    fields[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("R11", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "R1");
    fields[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("R21", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "R2");
    fields[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("R31", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "R3");
    fields[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("R41", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "R4");
    fields[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("R51", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "R5");
    fields[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("Sensorid1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "Sensorid");
    fields[6] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("Sensorname1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "Sensorname");
    fields[7] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("Sensorsn1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "Sensorsn");
    fields[8] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("Snapid1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "Snapid");
    fields[9] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("Snapname1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         false, true, false,
                         "Snapname");
    // Uid is the only entry with a different boolean pattern. It is the field the IntIdentity key
    // methods below read and write.
    fields[10] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(
                         typeof(DatafolderDB).GetField("Uid1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic  ), 
                         true, false, false,
                         "Uid");
      // A null base type matches the zero inherited field count used in every slot calculation.
      System.Type baseType = null;
      System.Type idType = typeof(Telerik.OpenAccess.RT.OID.IntIdentity);
      // The CreateInstance delegate wraps the private factory, so the registry can build empty
      // instances without a state manager.
      Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(DatafolderDB), idType, fields, baseType, new Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(OpenAccessEnhancedCreateInstance));
  }

  /// <summary>
  /// Reports 11 slots plus inherited ones, which is 11 here. It must stay equal to
  /// OpenAccessEnhancedSlotCount and the number of switch cases.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public static int OpenAccessEnhancedGetManagedFieldCount() {
      return 11 + OpenAccessEnhancedInheritedFieldCount;
  }


  /// <summary>
  /// Throws whenever it is called, since the key is a single int stored in the object, not copied
  /// into an object id.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(IObjectId objectId) {
      throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
  }
  /// <summary>
  /// Reverse direction: the key is read out of the id and written straight into Uid1.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(IObjectId objectId) {
      // The cast throws InvalidCastException for any IObjectId that is not an IntIdentity, and a
      // null id fails when getKey is called.
      Telerik.OpenAccess.RT.OID.IntIdentity oid = (Telerik.OpenAccess.RT.OID.IntIdentity) objectId;
      Uid1 = oid.getKey();
  }

  /// <summary>
  /// Builds an IntIdentity for this type from the current Uid1. For example, an object with Uid1 =
  /// 42 gets an id for (DatafolderDB, 42).
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance() {
      return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(DatafolderDB), Uid1);
  }

  /// <summary>
  /// String overload: the key text is handed to the IntIdentity constructor as is, and this method
  /// does no parsing of its own.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance(string keyValue) {
      return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(DatafolderDB), keyValue);
  }

  /// <summary>
  /// The order matters. The manager is attached first, then flags are read from it, since
  /// OpenAccessEnhancedReplaceFlags needs the manager. Then the key is copied into Uid1 directly,
  /// so the id does not pass through the setter's manager path.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm, IObjectId key) {
      DatafolderDB ret = new DatafolderDB();
      ret.OpenAccessEnhancedReplaceStateManager(sm);
      ret.OpenAccessEnhancedReplaceFlags();
      ret.OpenAccessEnhancedCopyKeyFieldsFromObjectId(key);
      return ret;
  }

  /// <summary>
  /// Same as the overload above without the key step, so Uid1 stays at 0 until it is set.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm) {
      DatafolderDB ret = new DatafolderDB();
      ret.OpenAccessEnhancedReplaceStateManager(sm);
      ret.OpenAccessEnhancedReplaceFlags();
      return ret;
  }

  /// <summary>
  /// Plain factory passed to the registry; the instance has no manager and flags 0, so its
  /// properties act as ordinary fields.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  private static PersistenceCapable OpenAccessEnhancedCreateInstance() {
      return new DatafolderDB();
  }
}
}    

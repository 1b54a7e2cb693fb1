/*
 * Exposes the six persisted fields of an error log row as public properties, each routed through a
 * static OpenAccessEnhanced accessor. Getters may load an unloaded value through the state
 * manager, and setters pass changes to it, so writing the private backing fields directly skips
 * change tracking.
 */
namespace DataSnap
{
  using System;
  using Telerik.OpenAccess;
  using Telerik.OpenAccess.Metadata;
  using Telerik.OpenAccess.Data.Common;
  using Telerik.OpenAccess.Metadata.Fluent;
  using Telerik.OpenAccess.Metadata.Fluent.Advanced;
  
  
  public partial class ErrorlogDB
  {
    /// <summary>
    /// Key field: the getter reads the stored value directly, and the setter goes through any
    /// attached state manager.
    /// </summary>
    public virtual long Logid
    {
      get { return OpenAccessEnhancedGetLogid1(this); }
      set { OpenAccessEnhancedSetLogid1(this, value); }
    }
    
    public virtual long Sensorid
    {
      get { return OpenAccessEnhancedGetSensorid1(this); }
      set { OpenAccessEnhancedSetSensorid1(this, value); }
    }
    
    public virtual Nullable<float> Errcode
    {
      get { return OpenAccessEnhancedGetErrcode1(this); }
      set { OpenAccessEnhancedSetErrcode1(this, value); }
    }
    
    public virtual Nullable<float> Errdata1
    {
      get { return OpenAccessEnhancedGetErrdata11(this); }
      set { OpenAccessEnhancedSetErrdata11(this, value); }
    }
    
    public virtual Nullable<float> Errdata2
    {
      get { return OpenAccessEnhancedGetErrdata21(this); }
      set { OpenAccessEnhancedSetErrdata21(this, value); }
    }
    
    public virtual System.DateTime Time
    {
      get { return OpenAccessEnhancedGetTime1(this); }
      set { OpenAccessEnhancedSetTime1(this, value); }
    }
  }
}

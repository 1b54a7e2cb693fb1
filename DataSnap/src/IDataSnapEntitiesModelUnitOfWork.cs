namespace DataSnap
{
  using Telerik.OpenAccess;
  using System.Linq;

  /// <remarks>
  /// This interface is used for writing strongly-typed code and speeds up development. Use it to resolve the strong dependency from the context class to the concrete application code.
  /// </remarks>
  public interface IDataSnapEntitiesModelUnitOfWork : IUnitOfWork
  {
    /// <summary>
    /// Gets the extent for the persistent class SensorlogDB.
    /// </summary>
    IQueryable<SensorlogDB> SensorlogDBs { get; }
    
    /// <summary>
    /// Gets the extent for the persistent class ErrorlogDB.
    /// </summary>
    IQueryable<ErrorlogDB> ErrorlogDBs { get; }
    
    /// <summary>
    /// Gets the extent for the persistent class SensorcfgDB.
    /// </summary>
    IQueryable<SensorcfgDB> SensorcfgDBs { get; }
    
    /// <summary>
    /// Gets the extent for the persistent class SyscfgDB.
    /// </summary>
    IQueryable<SyscfgDB> SyscfgDBs { get; }
    
    /// <summary>
    /// Gets the extent for the persistent class WavedataDB.
    /// </summary>
    IQueryable<WavedataDB> WavedataDBs { get; }
    
    /// <summary>
    /// Gets the extent for the persistent class WaveheaderDB.
    /// </summary>
    IQueryable<WaveheaderDB> WaveheaderDBs { get; }
    
    /// <summary>
    /// Gets the extent for the persistent class StatuslogDB.
    /// </summary>
    IQueryable<StatuslogDB> StatuslogDBs { get; }
  }
}

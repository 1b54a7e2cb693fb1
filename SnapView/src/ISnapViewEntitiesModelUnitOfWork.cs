namespace SnapView
{
  using Telerik.OpenAccess;
  using System.Linq;

  /// <remarks>
  /// This interface is used for writing strongly-typed code and speeds up development. Use it to resolve the strong dependency from the context class to the concrete application code.
  /// </remarks>
  public interface ISnapViewEntitiesModelUnitOfWork : IUnitOfWork
  {
    /// <summary>
    /// Gets the extent for the persistent class ReadingDB.
    /// </summary>
    IQueryable<ReadingDB> ReadingDBs { get; }
    
    /// <summary>
    /// Gets the extent for the persistent class DatafolderDB.
    /// </summary>
    IQueryable<DatafolderDB> DatafolderDBs { get; }
  }
}

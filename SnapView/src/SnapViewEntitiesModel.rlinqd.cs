/*
 * Defines an OpenAccess data context over a SQL Server Compact 3.5 database, with its mapping read
 * from an embedded rlinq resource. Static fields build the default connection name, backend and
 * metadata once per type, and each constructor passes either those defaults or values from the
 * caller to the base context. Two properties expose the ReadingDB and DatafolderDB sets as
 * queries, and the explicit IUnitOfWork members forward to the base context's own methods.
 */
using System.Linq;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace SnapView
{
    public class SnapViewEntitiesModel : OpenAccessContext, ISnapViewEntitiesModelUnitOfWork, IUnitOfWork
    {
  		private static string connectionStringName = @"SnapviewConnection";
        /// <summary>
        /// Every context built without its own BackendConfiguration shares this one instance.
        /// </summary>
        private static BackendConfiguration backend = GetBackendConfiguration();
        private static MetadataSource metadataSource = XmlMetadataSource.FromAssemblyResource("SnapViewEntityDiagrams.rlinq");

        public SnapViewEntitiesModel() : 
                base(connectionStringName, backend, metadataSource)
        {
        }

        public SnapViewEntitiesModel(string connection) : 
                base(connection, backend, metadataSource)
        {
        }

        public SnapViewEntitiesModel(BackendConfiguration backendConfiguration) : 
                base(connectionStringName, backendConfiguration, metadataSource)
        {
        }

        /// <summary>
        /// The parameter hides the static metadataSource field, so the caller's metadata is used
        /// together with the default backend.
        /// </summary>
        public SnapViewEntitiesModel(string connection, MetadataSource metadataSource) : 
                base(connection, backend, metadataSource)
        {
        }

        public SnapViewEntitiesModel(string connection, BackendConfiguration backendConfiguration, MetadataSource metadataSource) : 
                base(connection, backendConfiguration, metadataSource)
        {
        }

        public IQueryable<ReadingDB> ReadingDBs
        {
            get
            {
                // Returns an IQueryable, so filters the caller adds are composed onto this query.
                return this.GetAll<ReadingDB>();
            }
        }

        public IQueryable<DatafolderDB> DatafolderDBs
        {
            get
            {
                return this.GetAll<DatafolderDB>();
            }
        }

        public static BackendConfiguration GetBackendConfiguration()
        {
            BackendConfiguration backend = new BackendConfiguration();
            backend.Backend = "sqlce";
            backend.ProviderName = "System.Data.SqlServerCe.3.5";
            return backend;
        }

        void Telerik.OpenAccess.IUnitOfWork.Delete(object item)
        {
            // Explicit interface members cannot be reached by simple name, so this call binds to
            // the base context's Delete and does not recurse.
            this.Delete(item);
        }

        void Telerik.OpenAccess.IUnitOfWork.SaveChanges()
        {
            this.SaveChanges();
        }

        void Telerik.OpenAccess.IUnitOfWork.ClearChanges()
        {
            this.ClearChanges();
        }

        void Telerik.OpenAccess.IUnitOfWork.Add(object item)
        {
            this.Add(item);
        }

        IQueryable<T> Telerik.OpenAccess.IUnitOfWork.GetAll<T>()
        {
            return this.GetAll<T>();
        }

        T Telerik.OpenAccess.IUnitOfWork.GetObjectByKey<T>(ObjectKey objectKey)
        {
            return this.GetObjectByKey<T>(objectKey);
        }
    }
}

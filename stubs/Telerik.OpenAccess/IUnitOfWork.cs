// Stand-in for Telerik OpenAccess's IUnitOfWork: the context operations the generated models forward.
using System.Linq;

namespace Telerik.OpenAccess
{
	public interface IUnitOfWork
	{
		void Delete(object entity);

		void SaveChanges();

		void ClearChanges();

		void Add(object entity);

		IQueryable<T> GetAll<T>();

		T GetObjectByKey<T>(ObjectKey objectKey);
	}
}

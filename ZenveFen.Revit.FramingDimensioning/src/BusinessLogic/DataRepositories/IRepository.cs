/*
 * Repository contract that combines the inherited get interface with saving and with deletion by
 * an id of any type.
 */
using ZenveFen.Repository.Repositories.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
  public interface IRepository<T> : IGetRepositoryWithMaybe<T>, ISaveRepository<T>
  {
    void Delete(object id);
  }

  public interface ISaveRepository<in T>
  {
    void Save(T item);
  }
}

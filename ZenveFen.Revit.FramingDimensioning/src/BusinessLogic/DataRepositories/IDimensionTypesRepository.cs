using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
  /// <summary>
  /// The dimension types of the project, as display models keyed by their unique id.
  /// </summary>
  public interface IDimensionTypesRepository : IGetRepositoryWithMaybe<DisplayModel>
  {
  }
}

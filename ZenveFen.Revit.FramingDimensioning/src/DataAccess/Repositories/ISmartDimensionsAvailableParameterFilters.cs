/*
 * Repository contract for element parameter filters. It combines the category-based and
 * Maybe-based get interfaces and exposes a dictionary that maps an integer key to a list of
 * filters.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Repository.Repositories.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
  public interface ISmartDimensionsAvailableParameterFilters :
      IGetRepositoryWithCategory<IFilterBy<Element, Parameter, object>>,
      IGetRepositoryWithMaybe<IFilterBy<Element, Parameter, object>>
  {
    Dictionary<int, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory 
    { 
      get; 
    }
  }
}

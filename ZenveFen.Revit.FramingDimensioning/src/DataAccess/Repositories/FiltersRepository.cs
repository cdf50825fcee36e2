/*
 * Serves a fixed, in-memory set of filter display models through a repository interface. The
 * constructor builds the dictionary once, so both lookups work on it without further setup.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common.Model;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingDimensioning.Common.Providers;
using ZenveFen.Revit.FramingDimensioning.Common.Providers.FilterProviders;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
   public class FiltersRepository : IGetRepositoryWithMaybe<DisplayModel<IFilterProvider>>
   {
      /// <summary>
      /// Built in the constructor. Each key repeats the id given to its DisplayModel.
      /// </summary>
      private Dictionary<string, DisplayModel<IFilterProvider>> _filters;

      public FiltersRepository()
      {
         Initialize();
      }

      /// <summary>
      /// Returns a new list on each call, in dictionary order.
      /// </summary>
      public List<DisplayModel<IFilterProvider>> Get() => _filters.Values.ToList();



      /// <summary>
      /// An unknown id gives None instead of throwing.
      /// </summary>
      public Maybe<DisplayModel<IFilterProvider>> Get(string id)
      {
         if (!_filters.ContainsKey(id.ToString()))
         {
            return Maybe<DisplayModel<IFilterProvider>>.None();
         }
         return Maybe<DisplayModel<IFilterProvider>>.Some(_filters[id]);
      }


      private void Initialize()
      {
         // Holds a single entry, under key "1".
         _filters = new Dictionary<string, DisplayModel<IFilterProvider>>
         {
            {"1", new DisplayModel<IFilterProvider>("1", "Equals", new TextEqualFilterProvider())},
         };
      }
   }
}

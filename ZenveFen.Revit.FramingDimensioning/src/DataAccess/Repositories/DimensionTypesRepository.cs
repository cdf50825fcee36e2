/*
 * Presents the project's linear dimension types as display models keyed by UniqueId. The models
 * are built once, from the provider's document, on first use. GetDimensionType turns an id back
 * into the Revit element, and falls back to the first cached type when the id is unknown.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using ZenveFen.Common.Model;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class DimensionTypesRepository : IDimensionTypesRepository, IGetRepositoryWithMaybe<DisplayModel>
    {
        private IProvider<Document> _documentProvider;

        /// <summary>
        /// Built lazily by GetDimensionTypes, then reused for every later call. Each model holds
        /// the type's UniqueId as its Id and the type's name.
        /// </summary>
        private IDictionary<string, DisplayModel> _dimensionTypeModels;

        public DimensionTypesRepository(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }

        public List<DisplayModel> Get()
        {
            return GetDimensionTypes().Values.ToList();
        }

        public Maybe<DisplayModel> Get(string id)
        {
            var objectId = id.ToString();

            return GetDimensionTypes().ContainsKey(objectId)
                ? Maybe<DisplayModel>.Some(GetDimensionTypes()[objectId])
                : Maybe<DisplayModel>.None();
        }

        private IDictionary<string, DisplayModel> GetDimensionTypes()
        {
            if (_dimensionTypeModels == null)
            {
                // Each dimension type becomes a DisplayModel whose Id is its UniqueId, and that Id
                // is also the dictionary key.
                _dimensionTypeModels = DimensionUtils
                    .GetLinearDimensionTypesInProject(_documentProvider.Provide())
                    .Select(d => new DisplayModel(d.UniqueId, d.Name))
                    .ToDictionary(d => d.Id, d => d);
            }

            return _dimensionTypeModels;
        }

        public DimensionType GetDimensionType(string id)
        {
            var dimType = Get(id);
            DimensionType res = null;
            dimType.Do(d =>
            {
                // Document.GetElement accepts a UniqueId string, and the model's Id holds exactly
                // that.
                res = (DimensionType)_documentProvider.Provide().GetElement(d.Id);
            });

            // When res is still null, the element for the first cached type is returned instead.
            // First throws if the project has no linear dimension types.
            return res ?? (DimensionType)_documentProvider.Provide().GetElement(Get().First().Id); 
        }
    }
}

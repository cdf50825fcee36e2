/*
 * Resolves a dimension type from a string id in the current document, falling back to the
 * project's first linear dimension type.
 */
using System.Linq;

using Autodesk.Revit.DB;

using ZenveFen.ElementUtils;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders
{
    public class DimensionTypeProvider : IValueProvider<string, DimensionType>
    {
        private DimensionType _defaultDimensionType;
        private IProvider<Document> _documentProvider;

        public DimensionTypeProvider(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }

        /// <summary>
        /// Any id that does not resolve to a DimensionType, whether a missing element or another
        /// kind of element, gets the default instead.
        /// </summary>
        public DimensionType Provide(string id)
        {
            var element = _documentProvider.Provide().GetElement(id);

            var dimensionType = element as DimensionType;

            return 
                dimensionType ?? 
                GetDefaultDimensionType();
        }

        /// <summary>
        /// The default is stored after the first non-null lookup, so later calls reuse it even if
        /// the provided document changes. If the project has no linear types, null is returned and
        /// the search runs again on the next call.
        /// </summary>
        private DimensionType GetDefaultDimensionType()
        {
            if (_defaultDimensionType == null)
                _defaultDimensionType = DimensionUtils.GetLinearDimensionTypesInProject(_documentProvider.Provide())
                                                      .FirstOrDefault();

            return _defaultDimensionType;
        }
    }
}

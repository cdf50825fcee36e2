using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.BimCore.Services.ElementFilterProviders
{
    /// <summary>
    /// Makes the collector filter for the elements (not the types) of the given categories; with
    /// inverted, of the elements (not the types) of all other categories.
    /// </summary>
    public class CategoryNotTypeElementsFilterProvider : IValueProvider<List<BuiltInCategory>, ElementFilter>
    {
        private readonly bool _inverted;

        public CategoryNotTypeElementsFilterProvider(bool inverted)
        {
            _inverted = inverted;
        }

        public ElementFilter Provide(List<BuiltInCategory> categories)
        {
            return new LogicalAndFilter(new ElementMulticategoryFilter(categories, _inverted), new ElementIsElementTypeFilter(true));
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets an element through when its name (or that of the element the caster gives for it, such as
    /// its family) starts with one of the names.
    /// </summary>
    public class ElementNameStartWithFilter : IFilter<Element>
    {
        private readonly List<string> _names;

        public ElementNameStartWithFilter(List<string> names)
        {
            _names = names ?? new List<string>();
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        /// <summary>Gives the element whose name is tested; without it, the element's own.</summary>
        public IValueProvider<Element, Element> ElementCaster { get; set; }

        public bool Belongs(Element item)
        {
            string name = (ElementCaster != null ? ElementCaster.Provide(item) : item)?.Name;
            return name != null && _names.Any(x => !string.IsNullOrEmpty(x) && name.StartsWith(x));
        }

        public void Reset()
        {
        }
    }
}

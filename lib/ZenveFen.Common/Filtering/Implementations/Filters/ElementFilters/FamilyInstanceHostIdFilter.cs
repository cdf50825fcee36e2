using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets a family instance through when its host is one of the given elements (by their ids).
    /// </summary>
    public class FamilyInstanceHostIdFilter : IFilter<Element>
    {
        private readonly List<int> _hostIds;

        public FamilyInstanceHostIdFilter(List<int> hostIds)
        {
            _hostIds = hostIds;
        }

        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(Element item)
        {
            return item is FamilyInstance instance && instance.Host != null && _hostIds.Contains(instance.Host.Id.IntegerValue);
        }

        public void Reset()
        {
        }
    }
}

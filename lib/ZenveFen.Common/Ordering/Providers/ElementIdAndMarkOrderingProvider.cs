using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.Ordering.Implementations;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.Ordering.Providers
{
    /// <summary>
    /// The orderings of elements that need no parameter: by id and by mark.
    /// </summary>
    public class ElementIdAndMarkOrderingProvider : IProvider<List<IOrderBy<List<Element>>>>
    {
        public List<IOrderBy<List<Element>>> Provide()
        {
            return new List<IOrderBy<List<Element>>> { new OrderByElementsId(), new OrderByElementMark() };
        }
    }
}

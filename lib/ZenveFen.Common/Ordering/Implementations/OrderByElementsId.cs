using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Ordering.Interfaces;

namespace ZenveFen.Common.Ordering.Implementations
{
    /// <summary>
    /// Orders elements by their id, lowest first.
    /// </summary>
    public class OrderByElementsId : IOrderBy<List<Element>>
    {
        /// <summary>The Guid of the element's id among the parameter infos (ParamInfoGuids.Id_Param).</summary>
        public string Guid => "8AEBBDF9-C0F6-49E1-AD93-4E72AC873D3A";

        public string Name => "Id";

        public List<Element> Order(List<Element> items)
        {
            return items.OrderBy(e => e.Id.IntegerValue).ToList();
        }
    }
}

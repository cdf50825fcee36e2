using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Utilities.Comparers;

namespace ZenveFen.Common.Ordering.Implementations
{
    /// <summary>
    /// Orders elements by their Mark in natural order ("W2" before "W10"); elements without a mark
    /// come first.
    /// </summary>
    public class OrderByElementMark : IOrderBy<List<Element>>
    {
        public string Guid => "7ED87C8E-D77D-470C-8C4D-5C4E72BBACC6";

        public string Name => "Mark";

        public List<Element> Order(List<Element> items)
        {
            return items.OrderBy(e => e.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString() ?? string.Empty,
                new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Utilities.Comparers;

namespace ZenveFen.BimCore.Ordering
{
    /// <summary>
    /// Orders elements by the value that the parameter info reads from them, in natural order (an
    /// element or category by its name); elements whose value can't be read come first.
    /// </summary>
    public class OrderByParamInfoProvider : IOrderBy<List<Element>>
    {
        private readonly ParamInfo _paramInfo;

        public OrderByParamInfoProvider(ParamInfo paramInfo)
        {
            _paramInfo = paramInfo;
        }

        public string Guid => _paramInfo.Guid;

        public string Name => _paramInfo.NameSource;

        public List<Element> Order(List<Element> items)
        {
            return items.OrderBy(ValueOf, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
        }

        private string ValueOf(Element element)
        {
            try
            {
                // An id's element or category goes by its name, as the naming parts read it.
                object value = _paramInfo[element, false];
                return (value is Element e ? e.Name : value is Category c ? c.Name : Convert.ToString(value, CultureInfo.InvariantCulture)) ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}

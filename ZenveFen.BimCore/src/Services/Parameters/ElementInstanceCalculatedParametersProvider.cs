/*
 * Calculated-parameter provider for element instances that ignores its argument and returns an
 * empty sequence, so callers iterating it receive no ParamInfo at all.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.BimCore.Services.Parameters
{
    public class ElementInstanceCalculatedParametersProvider : IValueProvider<Element, IEnumerable<ParamInfo>>
    {
        public IEnumerable<ParamInfo> Provide(Element item)
        {
            return Enumerable.Empty<ParamInfo>();
        }
    }
}

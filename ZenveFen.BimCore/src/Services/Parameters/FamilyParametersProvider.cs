/*
 * Family-stage parameter list holding at most one item: a single fixed built-in parameter read
 * from the given element, yielded only when found.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

using ZenveFen.ElementUtils;

namespace ZenveFen.BimCore.Services.Parameters
{
    public class FamilyParametersProvider : IElementParametersProvider
    {
        public IEnumerable<Parameter> Provide(Element item)
        {
            Parameter fp = item.GetParameter((BuiltInParameter)(-1001550));
            if (fp != null)
            {
                yield return fp;
            }
        }
    }
}

/*
 * Predefined host-parameter provider whose Provide yields exactly one item, a null reference, when
 * enumerated.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

using ZenveFen.BimCore.Models.Parameters;

namespace ZenveFen.BimCore.Services.Parameters
{
    public class ElementHostPredefinedParametersProvider : IPredefinedParametersProvider
    { 
        public IEnumerable<ParamInfo> Provide()
        {
            yield return null;
        }

    }
}

/*
 * Lists a type element's parameters: two fixed built-in parameters first, each only if found, then
 * all ordered parameters with a storage type other than None.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

using ZenveFen.ElementUtils;

namespace ZenveFen.BimCore.Services.Parameters
{
    public class ElementTypeParametersProvider : IElementParametersProvider
    {
        public IEnumerable<Parameter> Provide(Element item)
        {
            Parameter p = item.GetParameter((BuiltInParameter)(-1002002));
            if (p != null)
            {
                yield return p;
            }
            p = item.GetParameter((BuiltInParameter)(-1002001));
            if (p != null)
            {
                yield return p;
            }
            // The None filter applies only to this loop; the two fixed parameters above are
            // yielded whatever their storage type.
            foreach (Parameter par in item.GetOrderedParameters())
            {
                if (par.StorageType != StorageType.None)
                {
                    yield return par;
                }
            }
        }
    }
}

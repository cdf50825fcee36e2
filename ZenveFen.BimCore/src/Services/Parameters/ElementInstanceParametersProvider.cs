/*
 * Lists an element's parameters for the instance stage: three fixed built-in parameters first,
 * each only when the element has it, then every ordered parameter whose storage type is not None.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

using ZenveFen.ElementUtils;
namespace ZenveFen.BimCore.Services.Parameters
{
    public class ElementInstanceParametersProvider : IElementParametersProvider
    {
        public IEnumerable<Parameter> Provide(Element item)
        {
            // Runs lazily; nothing is read from the element until the sequence is enumerated, and
            // nothing here removes repeats.
            Parameter p = item.GetParameter((BuiltInParameter)(-1002100));
            if (p != null)
            {
                yield return p;
            }
            p = item.GetParameter((BuiltInParameter)(-1002052));
            if (p != null)
            {
                yield return p;
            }
            p = item.GetParameter((BuiltInParameter)(-1140362));
            if (p != null)
            {
                yield return p;
            }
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

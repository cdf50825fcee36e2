/*
 * Walks the document's parameter binding map and keeps each binding whose definition is an
 * InternalDefinition whose id leads to a SharedParameterElement. Each kept binding is wrapped in a
 * ParameterBindingInformation, in the map's iteration order.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Shared parameters of documents.
    /// </summary>
    public static class SharedParameterUtils
    {
        /// <summary>
        /// The bindings of the document's parameters that are shared parameters.
        /// </summary>
        public static List<ParameterBindingInformation> CollectExistingSharedParameterBindigs(Document document)
        {
            var result = new List<ParameterBindingInformation>();
            var iterator = document.ParameterBindings.ForwardIterator();
            while (iterator.MoveNext())
            {
                // A definition that is not internal, or whose id gives no element or some other
                // element, is skipped.
                if (iterator.Key is InternalDefinition definition &&
                    document.GetElement(definition.Id) is SharedParameterElement)
                {
                    // Current is the binding stored under Key; a value that is not a Binding
                    // reaches the constructor as null.
                    result.Add(new ParameterBindingInformation(iterator.Current as Binding));
                }
            }

            return result;
        }
    }
}

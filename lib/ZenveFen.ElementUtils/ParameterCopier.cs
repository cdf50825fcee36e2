using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Copies parameter values from the element that an inserted element connects to into the
    /// inserted element.
    /// </summary>
    public static class ParameterCopier
    {
        /// <summary>
        /// Copies the values of the parameters of the group (the source's own with fromInstance, its
        /// type's with fromType) into the inserted element's writable parameters of the same names and
        /// storage.
        /// </summary>
        public static void CopyParametersFromConnectsToInsertedElement(this Element connectsTo, Element inserted, BuiltInParameterGroup group, bool fromInstance, bool fromType)
        {
            if (connectsTo == null || inserted == null)
            {
                return;
            }
            var sources = Enumerable.Empty<Parameter>();
            if (fromInstance)
            {
                sources = sources.Concat(connectsTo.Parameters);
            }
            if (fromType && connectsTo.Document?.GetElement(connectsTo.GetTypeId()) is Element type)
            {
                sources = sources.Concat(type.Parameters);
            }
            foreach (var source in sources.Where(p => p.Definition?.ParameterGroup == group && p.HasValue).ToList())
            {
                var target = inserted.LookupParameter(source.Definition.Name);
                if (target != null && !target.IsReadOnly && target.StorageType == source.StorageType)
                {
                    target.SetParameterValue(source.GetParameterValue());
                }
            }
        }
    }
}

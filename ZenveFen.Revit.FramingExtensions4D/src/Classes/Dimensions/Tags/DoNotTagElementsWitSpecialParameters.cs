using System;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.Tags
{
    /// <summary>
    /// Elements that are not tagged in assembly views: those that the parameters which keep an
    /// element out of its assembly ("Build in Place", "Link to Connected Wall") mark.
    /// </summary>
    public static class DoNotTagElementsWitSpecialParameters
    {
        public static Predicate<Element> GetSkipElementTaggingPredicate()
        {
            return e => e != null &&
                        (e.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE) ||
                         e.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2));
        }
    }
}

using System.Globalization;
using Autodesk.Revit.DB;

namespace ZenveFen.CommonControls.Filtering.Implementations.FiltersBy
{
    /// <summary>
    /// Makes the filters by a parameter of elements, or of their types. A built-in parameter's filter
    /// is known by the parameter's number, any other parameter's by its name.
    /// </summary>
    public static class ElementFilterByFactory
    {
        public static ParameterFilterBy GetBuiltinParameterFilter(BuiltInParameter parameter, Document doc, StorageType storageType,
            ParameterType parameterType = ParameterType.Invalid, bool isTypeParameter = false)
        {
            return new ParameterFilterBy(
                ((int)parameter).ToString(CultureInfo.InvariantCulture),
                LabelUtils.GetLabelFor(parameter),
                new ParameterValueProvider(e => e.get_Parameter(parameter), isTypeParameter));
        }

        /// <summary>A parameter that holds a value to compare (text, number or id), under a name.</summary>
        public static bool IsValidParameterForFiltering(Parameter parameter)
        {
            return parameter?.Definition != null && !string.IsNullOrEmpty(parameter.Definition.Name) && parameter.StorageType != StorageType.None;
        }

        public static ParameterFilterBy GetParameterFilter(Parameter parameter, Document doc, bool isTypeParameter)
        {
            var name = parameter.Definition.Name;
            return new ParameterFilterBy(name, name, new ParameterValueProvider(e => e.LookupParameter(name), isTypeParameter));
        }
    }
}

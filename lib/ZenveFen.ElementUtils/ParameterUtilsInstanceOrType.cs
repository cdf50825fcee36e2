using System;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Reading the element's parameter or, when the element lacks it, its type's; a missing or
    /// empty parameter gives the type's zero value (or "").
    /// </summary>
    public static partial class ParameterUtils
    {
        /// <summary>The element id that the parameter of that name of the element's type holds; null when the type has no such parameter.</summary>
        public static ElementId GetTypeParameterValueAsElementId(this Element element, string name)
        {
            return element?.Document?.GetElement(element.GetTypeId())?.LookupParameter(name)?.AsElementId();
        }

        /// <summary>The value of the parameter of that name of the element's type as text; null when the type has no such parameter.</summary>
        public static string GetTypeParameterValueString(this Element element, string name)
        {
            return element?.Document?.GetElement(element.GetTypeId())?.GetParameterValueString(name);
        }

        public static bool HasParameter(this Element element, string name)
        {
            return element?.LookupParameter(name) != null;
        }

        public static bool HasParameterInstanceOrType(this Element element, string name)
        {
            return element.GetParameter_InstanceOrType(name) != null;
        }

        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(this Element element, string name)
        {
            return ToDouble(element.GetParameter_InstanceOrType(name));
        }

        /// <summary>As above; parameter is set to the parameter read, null when there is none.</summary>
        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(this Element element, string name, ref Parameter parameter)
        {
            parameter = element.GetParameter_InstanceOrType(name);
            return ToDouble(parameter);
        }

        public static int GetParameterValueInstaceOrTypeIntNotNulable(this Element element, string name)
        {
            return (int)Math.Round(ToDouble(element.GetParameter_InstanceOrType(name)));
        }

        public static bool GetParameterValueInstaceOrTypeBooleanNotNulable(this Element element, string name)
        {
            return ToBoolean(element.GetParameter_InstanceOrType(name));
        }

        public static bool GetParameterValueAsBooleanNotNullableInstanceOrType(this Element element, string name)
        {
            return ToBoolean(element.GetParameter_InstanceOrType(name));
        }

        public static string GetParameterValueInstaceOrTypeAsStringNotNullable(this Element element, string name)
        {
            return element.GetParameter_InstanceOrType(name).GetParameterValueAsStringNotNullable(string.Empty);
        }

        /// <summary>
        /// The element's own (instance) parameter as a yes/no value; false when it lacks it.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element element, string name)
        {
            return ToBoolean(element?.LookupParameter(name));
        }

        /// <summary>
        /// The element's built-in parameter as a yes/no value; false when it lacks it.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element element, BuiltInParameter builtInParameter)
        {
            return ToBoolean(element?.GetParameter(builtInParameter));
        }

        /// <summary>
        /// The element id that the built-in parameter holds; InvalidElementId when there is none.
        /// </summary>
        public static ElementId GetParameterValueAsElementId(this Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = element?.GetParameter(builtInParameter);
            if (parameter == null || parameter.StorageType != StorageType.ElementId)
            {
                return ElementId.InvalidElementId;
            }

            return parameter.AsElementId() ?? ElementId.InvalidElementId;
        }

        public static int GetParameterValueInstaceOrTypeIntegerNotNulable(this Element element, string name)
        {
            return element.GetParameterValueInstaceOrTypeIntNotNulable(name);
        }

        /// <summary>
        /// The element's own (instance) parameter as a number; 0 when it lacks it.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(this Element element, string name)
        {
            return ToDouble(element?.LookupParameter(name));
        }

        /// <summary>
        /// The value of the element's parameter of that name or, when it lacks it, of its type's;
        /// null when neither has it.
        /// </summary>
        public static object GetParameterValueInstaceOrType(this Element element, string name)
        {
            Parameter parameter = element.GetParameter_InstanceOrType(name);
            return parameter == null ? null : GetParameterValue(parameter);
        }

        /// <summary>
        /// The value of the element's parameter of that name; exists says whether it has one.
        /// </summary>
        public static object GetParameterValue(this Element element, string name, ref bool exists)
        {
            Parameter parameter = element?.LookupParameter(name);
            exists = parameter != null;
            return parameter == null ? null : GetParameterValue(parameter);
        }

        /// <summary>
        /// The value of the element's built-in parameter; exists says whether it has it.
        /// </summary>
        public static object GetParameterValue(this Element element, BuiltInParameter builtInParameter, ref bool exists)
        {
            Parameter parameter = element?.GetParameter(builtInParameter);
            exists = parameter != null;
            return parameter == null ? null : GetParameterValue(parameter);
        }

        private static double ToDouble(Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
            {
                return 0;
            }

            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return parameter.AsDouble();
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.String:
                    return double.TryParse(parameter.AsString(), System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out double value) ? value : 0;
                default:
                    return 0;
            }
        }

        private static bool ToBoolean(Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
            {
                return false;
            }

            switch (parameter.StorageType)
            {
                case StorageType.Integer:
                    return parameter.AsInteger() != 0;
                case StorageType.Double:
                    return Math.Abs(parameter.AsDouble()) > 1e-9;
                case StorageType.String:
                    return bool.TryParse(parameter.AsString(), out bool value) ? value : parameter.AsString() == "1";
                default:
                    return false;
            }
        }
    }
}

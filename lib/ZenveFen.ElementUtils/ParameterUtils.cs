using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static partial class ParameterUtils
    {
        /// <summary>
        /// Whether the parameter is shown to the user: as its internal definition says; a parameter
        /// with no internal definition (a shared or project parameter) shows.
        /// </summary>
        public static bool IsVisible(Parameter parameter)
        {
            return (parameter.Definition as InternalDefinition)?.Visible ?? true;
        }

        /// <summary>
        /// The element's built-in parameter; null when the element does not have it.
        /// </summary>
        public static Parameter GetParameter(this Element element, BuiltInParameter builtInParameter)
        {
            return element.get_Parameter(builtInParameter);
        }

        /// <summary>
        /// The element's parameter of that name; null when the element does not have it.
        /// </summary>
        public static Parameter GetParameter(this Element element, string name)
        {
            return element.LookupParameter(name);
        }

        /// <summary>
        /// False when the element has no such parameter or it refuses the value.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, int value)
        {
            var parameter = element.get_Parameter(builtInParameter);
            return parameter != null && parameter.Set(value);
        }

        /// <summary>
        /// 0 when the element has no such parameter.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(this Element element, BuiltInParameter builtInParameter)
        {
            return element.get_Parameter(builtInParameter)?.AsDouble() ?? 0;
        }

        /// <summary>
        /// 0 when there is no parameter.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(this Parameter parameter)
        {
            return parameter?.AsDouble() ?? 0;
        }

        /// <summary>
        /// The value of the element's built-in parameter as its storage holds it; null when the
        /// element lacks the parameter or it has no value.
        /// </summary>
        public static object GetParameterValue(this Element element, BuiltInParameter builtInParameter)
        {
            return GetParameterValue(element.get_Parameter(builtInParameter));
        }

        /// <summary>
        /// The value of the element's parameter of that name; null when it is missing or empty.
        /// </summary>
        public static object GetParameterValue(this Element element, string parameterName)
        {
            return GetParameterValue(element.LookupParameter(parameterName));
        }

        /// <summary>
        /// The parameter's value by its storage type: double, int, string or ElementId.
        /// </summary>
        public static object GetParameterValue(this Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
            {
                return null;
            }
            switch (parameter.StorageType)
            {
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.Integer: return parameter.AsInteger();
                case StorageType.String: return parameter.AsString();
                case StorageType.ElementId: return parameter.AsElementId();
                default: return null;
            }
        }

        /// <summary>
        /// Gives the target's built-in parameter the value that the source's has, when the source has
        /// one and the target's can be written.
        /// </summary>
        public static void CopyParameterValue(this Element source, Element target, BuiltInParameter builtInParameter)
        {
            var from = source?.get_Parameter(builtInParameter);
            var to = target?.get_Parameter(builtInParameter);
            if (from == null || !from.HasValue || to == null || to.IsReadOnly)
            {
                return;
            }
            switch (from.StorageType)
            {
                case StorageType.Double: to.Set(from.AsDouble()); break;
                case StorageType.Integer: to.Set(from.AsInteger()); break;
                case StorageType.String: to.Set(from.AsString()); break;
                case StorageType.ElementId: to.Set(from.AsElementId()); break;
            }
        }

        /// <summary>
        /// The built-in parameter's value as a whole number; 0 when it is missing or holds no whole
        /// number.
        /// </summary>
        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter builtInParameter)
        {
            var parameter = element.get_Parameter(builtInParameter);
            return parameter != null && parameter.HasValue && parameter.StorageType == StorageType.Integer ? parameter.AsInteger() : 0;
        }

        /// <summary>
        /// The built-in parameter's value as a number; the default when it is missing or not a number.
        /// </summary>
        public static double GetParameterValueAsDouble(this Element element, BuiltInParameter builtInParameter, double defaultValue)
        {
            var parameter = element.get_Parameter(builtInParameter);
            if (parameter == null || !parameter.HasValue)
            {
                return defaultValue;
            }
            switch (parameter.StorageType)
            {
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.Integer: return parameter.AsInteger();
                default: return defaultValue;
            }
        }

        /// <summary>
        /// Writes the value to the element's built-in parameter; false when it is missing, read-only
        /// or of another storage type.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter builtInParameter, object value)
        {
            var parameter = element.get_Parameter(builtInParameter);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }
            switch (value)
            {
                case double d: return parameter.StorageType == StorageType.Integer ? parameter.Set((int)d) : parameter.Set(d);
                case int i: return parameter.StorageType == StorageType.Double ? parameter.Set((double)i) : parameter.Set(i);
                case bool b: return parameter.Set(b ? 1 : 0);
                case string text: return parameter.Set(text);
                case ElementId id: return parameter.Set(id);
                default: return false;
            }
        }

        /// <summary>
        /// A text parameter as it is, any other as Revit shows it; empty when the element has no
        /// parameter of that name or it holds nothing.
        /// </summary>
        public static string GetParameterValueString(this Element element, string name)
        {
            Parameter parameter = element?.LookupParameter(name);
            if (parameter == null) return string.Empty;
            return (parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString()) ?? string.Empty;
        }

        /// <summary>
        /// A text parameter as it is, any other as Revit shows it; null when the element has no
        /// such built-in parameter.
        /// </summary>
        public static string GetParameterValueString(this Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = element?.get_Parameter(builtInParameter);
            if (parameter == null) return null;
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }

        /// <summary>
        /// The parameter's value as text: a text parameter as it is, any other as Revit shows it (with
        /// its units), or with asDisplayed false as its plain number; empty for no parameter or no value.
        /// </summary>
        public static string GetParameterValueString(this Parameter parameter, bool asDisplayed = true)
        {
            if (parameter == null || !parameter.HasValue) return string.Empty;
            switch (parameter.StorageType)
            {
                case StorageType.String:
                    return parameter.AsString() ?? string.Empty;
                case StorageType.Integer:
                    return asDisplayed ? parameter.AsValueString() ?? string.Empty : parameter.AsInteger().ToString(System.Globalization.CultureInfo.InvariantCulture);
                case StorageType.Double:
                    return asDisplayed ? parameter.AsValueString() ?? string.Empty : parameter.AsDouble().ToString(System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return parameter.AsValueString() ?? string.Empty;
            }
        }

        /// <summary>
        /// The first of the named parameters that the element or its type has; null when it has none
        /// of them.
        /// </summary>
        public static Parameter GetParameter_InstanceOrType(this Element element, List<string> names)
        {
            return names?.Select(name => element.GetParameter_InstanceOrType(name)).FirstOrDefault(p => p != null);
        }

        /// <summary>
        /// The element's parameter of that name, else the one of its type; null when neither has it.
        /// </summary>
        public static Parameter GetParameter_InstanceOrType(this Element element, string name)
        {
            Parameter parameter = element?.LookupParameter(name);
            if (parameter == null && element?.Document != null)
            {
                parameter = element.Document.GetElement(element.GetTypeId())?.LookupParameter(name);
            }
            return parameter;
        }

        /// <summary>
        /// A text parameter as it is, any other as Revit shows it; the default when there is no
        /// parameter or it holds nothing.
        /// </summary>
        public static string GetParameterValueAsStringNotNullable(this Parameter parameter, string defaultValue = "")
        {
            if (parameter == null || !parameter.HasValue) return defaultValue;
            return (parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString()) ?? defaultValue;
        }

        /// <summary>
        /// A number parameter's value; null when there is no such parameter, it holds nothing, or
        /// it is not a number.
        /// </summary>
        public static double? GetParameterValueAsDoubleNullable(this Element element, string name)
        {
            Parameter parameter = element?.LookupParameter(name);
            if (parameter == null || !parameter.HasValue) return null;
            if (parameter.StorageType == StorageType.Double) return parameter.AsDouble();
            if (parameter.StorageType == StorageType.Integer) return parameter.AsInteger();
            return null;
        }

        /// <summary>
        /// Writes the value converted to the parameter's storage; false when the element has no
        /// such parameter, it is read-only, or the value does not convert.
        /// </summary>
        public static bool SetParameterValue(this Element element, string name, object value)
        {
            return SetParameterValue(element?.LookupParameter(name), value);
        }

        public static bool SetParameterValue(this Parameter parameter, object value)
        {
            if (parameter == null || parameter.IsReadOnly) return false;
            try
            {
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        return parameter.Set(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    case StorageType.Integer:
                        return parameter.Set(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                    case StorageType.String:
                        return parameter.Set(Convert.ToString(value, CultureInfo.InvariantCulture));
                    case StorageType.ElementId:
                        ElementId id = value as ElementId ?? new ElementId(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                        return parameter.Set(id);
                    default:
                        return false;
                }
            }
            catch (FormatException) { return false; }
            catch (InvalidCastException) { return false; }
        }

        /// <summary>
        /// The value of the first of the named parameters that the element has (a type's "b" or its
        /// flange width "bf", say); null when it has none of them.
        /// </summary>
        public static object GetValue(this Element element, params string[] names)
        {
            foreach (string name in names)
            {
                Parameter parameter = element?.LookupParameter(name);
                if (parameter != null) return GetParameterValue(parameter);
            }
            return null;
        }

        /// <summary>
        /// Writes each value to the element's parameter of that name; those it lacks are left out.
        /// </summary>
        public static void SetParameterValues(this Element element, System.Collections.Generic.Dictionary<string, object> values)
        {
            foreach (var value in values)
            {
                SetParameterValue(element, value.Key, value.Value);
            }
        }

        /// <summary>
        /// The whole number of the element's parameter of that name; the default when it lacks it
        /// or it holds no whole number.
        /// </summary>
        public static int GetParameterValueAsInteger(this Element element, string name, int defaultValue)
        {
            var parameter = element.LookupParameter(name);
            return parameter != null && parameter.HasValue && parameter.StorageType == StorageType.Integer ? parameter.AsInteger() : defaultValue;
        }

        /// <summary>
        /// The built-in parameter's value as a whole number; the default when it is missing or holds no
        /// whole number.
        /// </summary>
        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter builtInParameter, int defaultValue)
        {
            var parameter = element.get_Parameter(builtInParameter);
            return parameter != null && parameter.HasValue && parameter.StorageType == StorageType.Integer ? parameter.AsInteger() : defaultValue;
        }

        /// <summary>
        /// The element's built-in parameter, else its type's; null when neither has it.
        /// </summary>
        public static Parameter GetParameter_InstanceOrType(this Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = element?.get_Parameter(builtInParameter);
            if (parameter == null && element?.Document != null)
            {
                parameter = element.Document.GetElement(element.GetTypeId())?.get_Parameter(builtInParameter);
            }
            return parameter;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementExtentions
{
    /// <summary>
    /// A parameter as a setting names it (and stores it in XML): built-in by its BuiltinParam, shared
    /// by its Guid, else by its Name, read from the element or, for a type parameter, from its type.
    /// An entry that stands for no parameter (None, a default) carries only a Name and an mlCode, the
    /// key of its text.
    /// </summary>
    public class ParameterInfoBase
    {
        public string Name { get; set; }

        public string mlCode { get; set; }

        public BuiltInParameter BuiltinParam { get; set; } = BuiltInParameter.INVALID;

        public string Guid { get; set; }

        public bool IsTypeParameter { get; set; }

        public BuiltInParameterGroup ParameterGroup { get; set; } = BuiltInParameterGroup.INVALID;

        public static ParameterInfoBase CreateParameterInfoBase(Parameter parameter, bool isTypeParameter)
        {
            int id = parameter.Id?.IntegerValue ?? 0;
            return new ParameterInfoBase
            {
                Name = parameter.Definition.Name,
                BuiltinParam = id < 0 ? (BuiltInParameter)id : BuiltInParameter.INVALID,
                Guid = parameter.IsShared ? parameter.GUID.ToString() : null,
                IsTypeParameter = isTypeParameter,
                ParameterGroup = parameter.Definition.ParameterGroup
            };
        }

        /// <summary>
        /// The element's parameters of the type given, and with includeTypeParameters those of its
        /// type too.
        /// </summary>
        public static List<ParameterInfoBase> GetAllParametersFromElement(Element element, bool includeTypeParameters, ParameterType parameterType)
        {
            var result = element.Parameters.Cast<Parameter>()
                .Where(p => p.Definition.ParameterType == parameterType)
                .Select(p => CreateParameterInfoBase(p, false))
                .ToList();
            if (includeTypeParameters && element.Document?.GetElement(element.GetTypeId()) is Element type)
            {
                result.AddRange(type.Parameters.Cast<Parameter>()
                    .Where(p => p.Definition.ParameterType == parameterType)
                    .Select(p => CreateParameterInfoBase(p, true)));
            }
            return result;
        }

        /// <summary>
        /// The parameter on the element (or its type) that the info names; null for no element, no
        /// info, an entry that names no parameter, or a parameter that the element lacks.
        /// </summary>
        public static Parameter GetParameter(Element element, ParameterInfoBase info)
        {
            if (element == null || info == null)
                return null;
            Element type = element.Document?.GetElement(element.GetTypeId());
            IEnumerable<Element> holders = info.IsTypeParameter ? new[] { type, element } : new[] { element, type };
            foreach (Element holder in holders.Where(h => h != null))
            {
                Parameter parameter = holder.Parameters.Cast<Parameter>().FirstOrDefault(p => Names(p, info));
                if (parameter != null)
                    return parameter;
            }
            return null;
        }

        private static bool Names(Parameter parameter, ParameterInfoBase info)
        {
            if (info.BuiltinParam != BuiltInParameter.INVALID)
                return parameter.Id?.IntegerValue == (int)info.BuiltinParam;
            if (!string.IsNullOrEmpty(info.Guid))
                return parameter.IsShared && parameter.GUID.ToString() == info.Guid;
            return string.IsNullOrEmpty(info.mlCode) && parameter.Definition.Name == info.Name;
        }

        /// <summary>
        /// Whether the two name the same parameter, or are the same entry that names none.
        /// </summary>
        public static bool AreEqual(ParameterInfoBase first, ParameterInfoBase second)
        {
            if (first == null || second == null)
                return first == second;
            if (!string.IsNullOrEmpty(first.mlCode) || !string.IsNullOrEmpty(second.mlCode))
                return first.mlCode == second.mlCode;
            if (first.BuiltinParam != BuiltInParameter.INVALID || second.BuiltinParam != BuiltInParameter.INVALID)
                return first.BuiltinParam == second.BuiltinParam;
            if (!string.IsNullOrEmpty(first.Guid) || !string.IsNullOrEmpty(second.Guid))
                return string.Equals(first.Guid, second.Guid, StringComparison.OrdinalIgnoreCase);
            return first.Name == second.Name && first.IsTypeParameter == second.IsTypeParameter;
        }

        public static ParameterInfoBase GetNoneParameterInfoBase()
        {
            return new ParameterInfoBase { Name = "None", mlCode = "labelNone" };
        }
    }
}

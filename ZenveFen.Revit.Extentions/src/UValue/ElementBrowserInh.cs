using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.Extentions.UValue
{
    /// <summary>
    /// The element browser's controllers: what the modify form lists of an element and how it
    /// writes a changed value back.
    /// </summary>
    public static class ElementBrowserInh
    {
        /// <summary>
        /// Lists the parameters that its settings file names (in the tool's application data
        /// folder). Without the file, the parameters that the elements can change are listed and
        /// written to the file, where the list can be edited. Values are shown and written as
        /// they are stored (numbers in Revit's internal units).
        /// </summary>
        public class UValueElementInfoControlerTruss
        {
            private readonly string _settingsFileName;

            public UValueElementInfoControlerTruss(string settingsFileName)
            {
                _settingsFileName = settingsFileName;
            }

            public List<string> GetParameterNames(IEnumerable<Element> elements)
            {
                string path = ApplicationData.GetFileName(_settingsFileName, false);
                var names = File.Exists(path) ? Serializer.DeserializeXml(typeof(List<string>), path, true, true) as List<string> : null;
                if (names != null)
                {
                    return names;
                }
                names = elements.SelectMany(e => e.Parameters)
                    .Where(p => !p.IsReadOnly && (p.StorageType == StorageType.String || p.StorageType == StorageType.Integer || p.StorageType == StorageType.Double))
                    .Select(p => p.Definition.Name)
                    .Distinct()
                    .OrderBy(name => name)
                    .ToList();
                Serializer.SerializeXml(names, path);
                return names;
            }

            /// <summary>
            /// Null when the element has no such parameter.
            /// </summary>
            public string GetValue(Element element, string parameterName)
            {
                Parameter parameter = element.LookupParameter(parameterName);
                return parameter == null ? null : parameter.GetParameterValueString(false);
            }

            /// <summary>
            /// False when the parameter is missing or read-only, or the value does not convert to it.
            /// </summary>
            public bool SetValue(Element element, string parameterName, string value)
            {
                return element.SetParameterValue(parameterName, value);
            }
        }
    }
}

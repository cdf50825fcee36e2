using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// The preview of a type in a settings page: its name and its parameters with their values,
    /// in the order the type lists them. No type gives an empty preview.
    /// </summary>
    public class ParameterGroupVM
    {
        public ParameterGroupVM(Element element)
        {
            Name = element?.Name ?? string.Empty;
            Parameters = element == null
                ? new List<KeyValuePair<string, string>>()
                : element.GetOrderedParameters()
                    .Select(p => new KeyValuePair<string, string>(p.Definition.Name, p.AsValueString() ?? p.AsString()))
                    .ToList();
        }

        public string Name { get; }

        public List<KeyValuePair<string, string>> Parameters { get; }
    }
}

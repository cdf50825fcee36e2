using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses;

namespace ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// One field of a rule as a window shows and a file keeps it: its name and caption, its value
    /// as text (and, for a length, the value in the model's units with its unit type), the type of
    /// the value, the group it shows in, and the choices of a list.
    /// </summary>
    public class RuleParameter
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string ValueString { get; set; }

        public double ValueDouble { get; set; }

        public UnitType? UnitType { get; set; }

        public string Format { get; set; }

        public string Group { get; set; }

        public bool ReadOnly { get; set; }

        public string ToolTipDescription { get; set; }

        /// <summary>
        /// Whether a separating line shows before the field.
        /// </summary>
        public bool Separtator { get; set; }

        public List<KeyValue> KeyValues { get; set; }

        /// <summary>
        /// The type of the value; a file keeps its name (DataTypeString).
        /// </summary>
        [XmlIgnore]
        public Type DataType { get; set; }

        public string DataTypeString { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// The type (of dimension or text note) that a setting uses, kept by name, with the types of
    /// the project that can be chosen.
    /// </summary>
    public class DimensionTypeConfigItem
    {
        public string TypeName { get; set; } = "";

        [XmlIgnore]
        public List<ElementAndIdAndName> AvailableTypes { get; private set; } = new List<ElementAndIdAndName>();

        [XmlIgnore]
        public ElementAndIdAndName SelectedType { get; set; }

        public static List<ElementAndIdAndName> GetAllDimensionTypesInProject(Document doc) => TypesOf(doc, typeof(DimensionType));

        public static List<ElementAndIdAndName> GetAllTextNoteTypesInProject(Document doc) => TypesOf(doc, typeof(TextNoteType));

        /// <summary>
        /// Offers the types of T among the given ones and chooses the one of the kept name (the
        /// first one when the project has no type of that name).
        /// </summary>
        public void SetAllTemplates<T>(Document doc, List<ElementAndIdAndName> types) where T : Element
        {
            AvailableTypes = (types ?? new List<ElementAndIdAndName>()).Where(x => x.Elem is T).ToList();
            SelectedType = AvailableTypes.FirstOrDefault(x => x.Name == TypeName) ?? AvailableTypes.FirstOrDefault();
            if (SelectedType != null)
                TypeName = SelectedType.Name;
        }

        public DimensionTypeConfigItem GetCopy()
        {
            return (DimensionTypeConfigItem)MemberwiseClone();
        }

        private static List<ElementAndIdAndName> TypesOf(Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type)
                .Select(x => new ElementAndIdAndName(x, x.Id, x.Name))
                .OrderBy(x => x.Name)
                .ToList();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// How the dimensions of one direction of a frame view are made: on which side of the frame,
    /// how far from it (on the sheet), and with which dimension type (kept by id, unique id and name;
    /// none for the document's default type).
    /// </summary>
    public class FrameDimensionConfigItem
    {
        public FrameDimensionConfigItem()
        {
        }

        public FrameDimensionConfigItem(FrameDimensionType frameDimensioningType, FrameDimensionPositionType positionType)
        {
            FrameDimensioningType = frameDimensioningType;
            PositionType = positionType;
        }

        public FrameDimensionType FrameDimensioningType { get; set; }

        public FrameDimensionPositionType PositionType { get; set; }

        /// <summary>The distance of the dimension line from the frame, on the sheet.</summary>
        public double DistanceFromFrame { get; set; }

        public int DimensionTypeID { get; set; } = -1;

        public string DimensionTypeUID { get; set; } = "";

        public string DimensionTypeName { get; set; } = "";

        [XmlIgnore]
        public ElementId DimensionTypeId
        {
            get => new ElementId(DimensionTypeID);
            set => DimensionTypeID = value?.IntegerValue ?? -1;
        }

        /// <summary>The dimension types that the window offers; not kept.</summary>
        [XmlIgnore]
        public List<ElementIdAndName> AllDimensionTypes { get; set; }

        public void SetDimensionTypes(List<ElementIdAndName> allDimensionTypes) => AllDimensionTypes = allDimensionTypes;

        /// <summary>The dimension type of the document: by unique id, else by name, else by id; null for the default type.</summary>
        public DimensionType GetDimensionType(Document doc)
        {
            var types = new FilteredElementCollector(doc).OfClass(typeof(DimensionType)).Cast<DimensionType>().ToList();
            return types.FirstOrDefault(t => t.UniqueId == DimensionTypeUID)
                   ?? types.FirstOrDefault(t => !string.IsNullOrEmpty(DimensionTypeName) && t.Name == DimensionTypeName)
                   ?? types.FirstOrDefault(t => t.Id.IntegerValue == DimensionTypeID);
        }

        /// <summary>Takes the unique id and name of the dimension type of the id from the document.</summary>
        public void UpdateTypeInfo(Document doc)
        {
            Element type = doc?.GetElement(DimensionTypeId);
            DimensionTypeUID = type?.UniqueId ?? "";
            DimensionTypeName = type?.Name ?? "";
        }

        /// <summary>
        /// How far from the frame, in the model, the dimension line of the view stands: the distance on
        /// the sheet, plus the height of the dimension type's text, at the view's scale.
        /// </summary>
        public double GetDimensionDistanceFromFrame(Document doc, DimensionType dimensionType, View view, Curve line, ReferenceArray references)
        {
            double textSize = dimensionType?.get_Parameter(BuiltInParameter.TEXT_SIZE)?.AsDouble() ?? 0;
            return (DistanceFromFrame + textSize) * (view?.Scale ?? 1);
        }
    }
}

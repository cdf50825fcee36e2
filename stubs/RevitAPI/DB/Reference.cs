// Stand-in for Autodesk.Revit.DB.Reference (Revit API): a reference to an element or to a face,
// edge or point of its geometry.
namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element) : this(element?.Id ?? ElementId.InvalidElementId, ElementReferenceType.REFERENCE_TYPE_NONE, null) { }

        /// <summary>Stand-in: a reference to a geometry object of an element.</summary>
        public Reference(ElementId elementId, ElementReferenceType referenceType, GeometryObject geometryObject)
        {
            ElementId = elementId;
            ElementReferenceType = referenceType;
            GeometryObject = geometryObject;
        }

        public ElementId ElementId { get; }

        public ElementReferenceType ElementReferenceType { get; }

        public XYZ GlobalPoint { get; set; }

        /// <summary>Stand-in: the face, edge or curve that the reference stands for, if any.</summary>
        public GeometryObject GeometryObject { get; }

        public string ConvertToStableRepresentation(Document document) =>
            (document?.GetElement(ElementId)?.UniqueId ?? ElementId.ToString()) + ":" + ElementReferenceType;
    }
}

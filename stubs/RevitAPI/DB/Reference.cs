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

        /// <summary>
        /// The reference that ConvertToStableRepresentation wrote: its element by unique id (or id) and its kind;
        /// throws when the string is not one, as Revit does.
        /// </summary>
        public static Reference ParseFromStableRepresentation(Document document, string representation)
        {
            int colon = representation?.LastIndexOf(':') ?? -1;
            if (colon < 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The string is not a stable representation of a reference.");
            string element = representation.Substring(0, colon);
            Element found = null;
            foreach (Element e in document.Elements) if (e.UniqueId == element || e.Id.ToString() == element) { found = e; break; }
            if (found == null || !System.Enum.TryParse(representation.Substring(colon + 1), out ElementReferenceType type))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The string is not a stable representation of a reference.");
            return new Reference(found.Id, type, null);
        }
    }
}

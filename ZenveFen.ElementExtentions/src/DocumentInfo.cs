using Autodesk.Revit.DB;

namespace ZenveFen.ElementExtentions
{
    /// <summary>
    /// A document that the main one shows (itself, or a linked model) with where it is placed: points
    /// and directions go between the main document's space and the document's own.
    /// </summary>
    public class DocumentInfo
    {
        public DocumentInfo(Document doc, Transform transform)
        {
            Doc = doc;
            Transform = transform;
        }

        public Document Doc { get; }

        /// <summary>From the document's own space into the main document's.</summary>
        public Transform Transform { get; }

        public XYZ OfPointInInstance(XYZ pointInMainDocument) => Transform.Inverse.OfPoint(pointInMainDocument);

        public XYZ OfVectorInInstance(XYZ vectorInMainDocument) => Transform.Inverse.OfVector(vectorInMainDocument);

        public XYZ OfPointInMainDocument(XYZ pointInInstance) => Transform.OfPoint(pointInInstance);
    }
}

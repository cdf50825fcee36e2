using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Geometry;

namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows picking planar faces of any element.
    /// </summary>
    public class PlanarFaceSelectionFilter : ISelectionFilter
    {
        private readonly Document _document;

        public PlanarFaceSelectionFilter(Document document)
        {
            _document = document;
        }

        public bool AllowElement(Element elem) => elem != null;

        public bool AllowReference(Reference reference, XYZ position) => GetFaceFromReference(reference) != null;

        /// <summary>The planar face that the reference points at, placed; null for any other.</summary>
        public FaceAndTransfom GetFaceFromReference(Reference reference)
        {
            FaceAndTransfom face = reference.GetFaceFromReference(_document);
            return face?.Face is PlanarFace ? face : null;
        }
    }
}

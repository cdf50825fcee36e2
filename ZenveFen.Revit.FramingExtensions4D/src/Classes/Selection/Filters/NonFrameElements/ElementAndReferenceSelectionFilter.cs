/*
 * Revit selection filters that split element checks from reference checks. A composite forwards
 * AllowElement to one filter and AllowReference to another, and two subclasses fix the element
 * filter to stud or nogging filters while taking the reference filter from the caller. A
 * standalone filter accepts any element but only those picked faces whose normal passes
 * IsVectorsEqualAnySide against a given direction.
 */
using Autodesk.Revit.UI.Selection;
using ZenveFen.Geometry;

using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;


using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
    /// <summary>
    /// Each check is forwarded without a null guard, so both filters have to be supplied or the
    /// call throws.
    /// </summary>
    public class ElementAndReferenceSelectionFilter : ISelectionFilter
    {
        #region Private Fields

        private readonly ISelectionFilter _elementFilter;
        private readonly ISelectionFilter _referenceFilter;
        #endregion


        public ElementAndReferenceSelectionFilter(ISelectionFilter elementFilter, ISelectionFilter referenceFilter)
        {
            _elementFilter = elementFilter;
            _referenceFilter = referenceFilter;
        }



        public bool AllowElement(Element elem)
        {
            return _elementFilter.AllowElement(elem);
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return _referenceFilter.AllowReference(reference, position);
        }
    }

    public class StudByFaceSelectionFilter : ElementAndReferenceSelectionFilter
    {
        public StudByFaceSelectionFilter(ISelectionFilter referenceFilter) :
            base(new FrameHostStudSelectionFilter(null), referenceFilter)
        {
        }
    }

    public class NoggingByFaceSelectionFilter : ElementAndReferenceSelectionFilter
    {
        public NoggingByFaceSelectionFilter(ISelectionFilter referenceFilter) :
            base(MultiHostAllignService.GetNoggingToAlignSelectionFilter(), referenceFilter)
        {
        }
    }

    public class LocationLineBasedElementFaceByDirection : ISelectionFilter
    {
        private readonly XYZ _directionAnySide;
        /// <summary>
        /// Kept because resolving a face from a Reference goes through FaceUtils, which needs the
        /// document.
        /// </summary>
        private Document _doc;

        public LocationLineBasedElementFaceByDirection(Document doc, XYZ directionAnySide)
        {
            _doc = doc;
            _directionAnySide = directionAnySide;
        }


        public bool AllowElement(Element elem)
        {
            // Every element passes, leaving the face direction test in AllowReference as the only
            // criterion.
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            var faceFromReference = GetFaceFromReference(reference);
            // References that FaceUtils cannot turn into a face are rejected.
            if (faceFromReference == null)
                return false;

            return faceFromReference.GetNormal().IsVectorsEqualAnySide(_directionAnySide);
        }
        public FaceAndTransfom GetFaceFromReference(Reference r)
        {
            return FaceUtils.GetFaceFromReference(r, _doc);
        }
    }
}

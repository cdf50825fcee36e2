using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Elevations of elements in the project's coordinates, or in the shared coordinates of the
    /// active project location.
    /// </summary>
    public class CalculateCoordinates
    {
        private readonly UIApplication _uiApp;
        private readonly bool _shared;

        public CalculateCoordinates(UIApplication uiApp, bool shared)
        {
            _uiApp = uiApp;
            _shared = shared;
        }

        /// <summary>
        /// The elevation of the top of the element's bounding box, moved first by the transform of
        /// a linked document when there is one. Throws for an element without a box.
        /// </summary>
        public double CalculateProjectElevationTop(Element element, Transform linkTransform)
        {
            XYZ top = element.get_BoundingBox(null).Max;
            if (linkTransform != null) top = linkTransform.OfPoint(top);
            if (_shared) top = _uiApp.ActiveUIDocument.Document.ActiveProjectLocation.GetTotalTransform().OfPoint(top);
            return top.Z;
        }
    }
}

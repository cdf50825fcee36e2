using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A profile contour read along the frame's vectors: the plane it lies in (P), the bounding
    /// planes it is measured by (BP), its outer loop (ContourLoop) and the closed loops inside it
    /// that are cut out as well (AdditionalInnerClosedLoops, e.g. drillings milled as contours).
    /// </summary>
    public class ProfileByVectors
    {
        public Plane P { get; set; }

        public BoundingPlanes BP { get; set; }

        public List<Curve> ContourLoop { get; set; }

        public List<List<Curve>> AdditionalInnerClosedLoops { get; set; } = new List<List<Curve>>();
    }
}

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Structural framing beams.
    /// </summary>
    public static class BeamUtils
    {
        /// <summary>
        /// True for a framing instance placed as a beam on a location curve.
        /// </summary>
        public static bool isBeam(FamilyInstance instance)
        {
            return instance.StructuralType == StructuralType.Beam && instance.Location is LocationCurve;
        }

        /// <summary>
        /// The beam's location line raised to the top of the beam, as its bounding box gives it;
        /// null when the beam has no straight location line or no box.
        /// </summary>
        public static Curve GetTopBoundLine(Application application, FamilyInstance beam)
        {
            Line line = (beam.Location as LocationCurve)?.Curve as Line;
            BoundingBoxXYZ box = beam.get_BoundingBox(null);
            if (line == null || box == null) return null;
            XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
            return Line.CreateBound(new XYZ(start.X, start.Y, box.Max.Z), new XYZ(end.X, end.Y, box.Max.Z));
        }
    }
}

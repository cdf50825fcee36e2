using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.ElementUtils.GeometryUtils
{
    /// <summary>
    /// Location curves of elements, and splitting an element along its location curve.
    /// </summary>
    public static class LocationExtensionUtils
    {
        /// <summary>
        /// The element's location curve as the document holds it now, a framing member's moved to its top edge
        /// by its justification (as 010's copy, Curves.GetLocationCurveCurveRecalculated); null when it has none.
        /// </summary>
        public static Curve GetLocationCurveCurveRecalculated(this Element element)
        {
            Curve curve = LocationUtils.GetLocationCurveCurve(element);
            return curve == null || element.Category?.Id.IntegerValue != GlobalConstantsCategories.StructuralFraming ? curve
                : Line.CreateBound(BeamUtils.RecalculateBeamPoint(element, curve.GetEndPoint(0)), BeamUtils.RecalculateBeamPoint(element, curve.GetEndPoint(1)));
        }

        /// <summary>
        /// Splits a straight curve-based element at the point projected onto it: the element keeps
        /// the part from its start to the point, and a copy of it, which is returned, takes the
        /// part from the point to the end. Null when the point falls on an end or past it.
        /// </summary>
        public static Element SplitElement(this Element element, XYZ point)
        {
            LocationCurve location = element.Location as LocationCurve;
            Line line = location?.Curve as Line;
            if (line == null) return null;
            XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
            XYZ splitPoint = line.Project(point).XYZPoint;
            const double tolerance = 1e-6;
            if (splitPoint.DistanceTo(start) < tolerance || splitPoint.DistanceTo(end) < tolerance) return null;

            ElementId copyId = null;
            foreach (ElementId id in ElementTransformUtils.CopyElement(element.Document, element.Id, XYZ.Zero)) copyId = id;
            Element copy = element.Document.GetElement(copyId);
            location.Curve = Line.CreateBound(start, splitPoint);
            ((LocationCurve)copy.Location).Curve = Line.CreateBound(splitPoint, end);
            return copy;
        }

        /// <summary>
        /// The location curve of a framing member moved to its bottom edge; other elements' as it is.
        /// </summary>
        public static Curve GetLocationCurveCurveRecalculatedToBottom(this Element element)
        {
            Curve curve = LocationUtils.GetLocationCurveCurve(element);
            if (curve == null || element.Category?.Id.IntegerValue != GlobalConstantsCategories.StructuralFraming)
            {
                return curve;
            }

            XYZ side = null, top = null;
            VectorUtils.GetVectorsOfElementCrossSection(element, ref side, ref top);
            if (side == null)
            {
                return curve;
            }

            XYZ down = top * -BeamUtils.GetH(element);
            return Line.CreateBound(BeamUtils.RecalculateBeamPoint(element, curve.GetEndPoint(0)) + down,
                BeamUtils.RecalculateBeamPoint(element, curve.GetEndPoint(1)) + down);
        }
    }
}

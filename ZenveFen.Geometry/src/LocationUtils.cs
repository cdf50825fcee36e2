using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Locations of elements.
    /// </summary>
    public static class LocationUtils
    {
        /// <summary>
        /// The curve of an element placed along a curve; null for any other element.
        /// </summary>
        public static Curve GetLocationCurveCurve(this Element element)
        {
            return (element?.Location as LocationCurve)?.Curve;
        }

        /// <summary>The start of the element's location curve; null when it has none.</summary>
        public static XYZ GetLocationCurvesStartPoint(this Element element)
        {
            return element.GetLocationCurveCurve()?.GetEndPoint(0);
        }

        /// <summary>
        /// The line of an element placed along a straight line; null for any other element.
        /// </summary>
        public static Line GetLocationCurveLine(this Element element)
        {
            return GetLocationCurveCurve(element) as Line;
        }

        /// <summary>
        /// A copy of the element's location line, which the caller may change without moving the
        /// element; null for an element that is not placed along a straight line.
        /// </summary>
        public static Line GetLocationCurveLineAsCopy(this Element element)
        {
            return GetLocationCurveLine(element)?.Clone() as Line;
        }

        /// <summary>
        /// A copy of the element's location curve, which the caller may change without moving the
        /// element; null for an element that is not placed along a curve.
        /// </summary>
        public static Curve GetLocationCurveCurveAsCopy(this Element element)
        {
            return GetLocationCurveCurve(element)?.Clone();
        }

        /// <summary>
        /// The point of an element placed by a point; null for any other element.
        /// </summary>
        public static XYZ GetLocationPointPoint(this Element element)
        {
            return (element?.Location as LocationPoint)?.Point;
        }

        /// <summary>
        /// The unit direction from the start to the end of the element's location curve; null for an
        /// element that has none.
        /// </summary>
        public static XYZ GetVectorOfElementLocationCurve(this Element element)
        {
            var curve = GetLocationCurveCurve(element);
            return curve == null ? null : (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }

        /// <summary>
        /// The unit direction from the start to the end of the element's location line; null for an
        /// element that is not placed along a straight line.
        /// </summary>
        public static XYZ GetVectorOfElementLocationLine(this Element element)
        {
            var line = GetLocationCurveLine(element);
            return line == null ? null : (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
        }

        /// <summary>Sets the curve of an element placed along a curve; does nothing for any other element.</summary>
        public static void SetLocationCurveCurve(this Element element, Curve curve)
        {
            if (element?.Location is LocationCurve location)
            {
                location.Curve = curve;
            }
        }

        /// <summary>True when the element is placed along a curve equal to the curve given.</summary>
        public static bool IsLocationCurveEqualToCurve(this Element element, Curve curve)
        {
            return element?.Location is LocationCurve location && curve != null && location.Curve.IsCurvesEqual(curve);
        }

        /// <summary>
        /// Sets the curve of an element placed along a curve unless it already lies there; true when
        /// the curve was set.
        /// </summary>
        public static bool SetLocationCurveCurveIfCurvesDiffers(this Element element, Curve curve)
        {
            if (element?.Location is LocationCurve location && curve != null && !location.Curve.IsCurvesEqual(curve))
            {
                location.Curve = curve;
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for an element placed by a point.
        /// </summary>
        public static bool IsElementPointBased(Element element)
        {
            return element?.Location is LocationPoint;
        }

        /// <summary>The end (0 the start, 1 the end) of the element's location curve.</summary>
        public static XYZ GetCurveEndPoint(this Element element, int end)
        {
            return GetLocationCurveCurve(element).GetEndPoint(end);
        }

        /// <summary>The middle of the element's location curve.</summary>
        public static XYZ GetCurveMiddlePoint(this Element element)
        {
            return GetLocationCurveCurve(element).GetMiddlePointOfCurve();
        }

        /// <summary>The middle of the element's bounding box in the model; null when it has none.</summary>
        public static XYZ GetBoundingBoxMidPoint(this Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box == null ? null : (box.Min + box.Max) / 2;
        }

        /// <summary>Whether the element stands on a location curve.</summary>
        public static bool IsElementCurveBased(this Element element)
        {
            return element?.Location is LocationCurve;
        }

        /// <summary>Whether the element stands on a straight location curve.</summary>
        public static bool IsElementLineBased(this Element element)
        {
            return (element?.Location as LocationCurve)?.Curve is Line;
        }
    }
}

/*
 * Copies a curve's two end points into a SerializableCurvePoints. For an arc it also copies the
 * point halfway along, because the two ends and that middle point together fix the arc again.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Turns a bound line or arc into its storable points; null for no curve.
    /// </summary>
    public static class SerializableCurveFactory
    {
        public static SerializableCurvePoints Create(Curve curve)
        {
            if (curve == null)
            {
                return null;
            }
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            var points = new SerializableCurvePoints
            {
                StartX = start.X, StartY = start.Y, StartZ = start.Z,
                EndX = end.X, EndY = end.Y, EndZ = end.Z
            };
            if (curve is Arc)
            {
                // Normalized parameter 0.5 is halfway by angle, which on an arc is also halfway by
                // length. Curves other than arcs keep only their ends and leave IsArc false.
                XYZ middle = curve.Evaluate(0.5, true);
                points.IsArc = true;
                points.MiddleX = middle.X;
                points.MiddleY = middle.Y;
                points.MiddleZ = middle.Z;
            }
            return points;
        }
    }
}

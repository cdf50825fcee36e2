using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// A member with the curve it is placed along, and the slope of that curve once it is worked out.
    /// </summary>
    public class FamilyInstanceCurve
    {
        public FamilyInstance InstanceElement;

        public Curve CurveOfInstance;

        /// <summary>The angle of the curve with a horizontal plane, in radians.</summary>
        public double HorizontalSlopeAngle;

        public FamilyInstanceCurve(FamilyInstance instance, Curve curve)
        {
            InstanceElement = instance;
            CurveOfInstance = curve;
        }

        /// <summary>
        /// Sets HorizontalSlopeAngle from the curve, when it is a line; other curves keep 0.
        /// </summary>
        public void SetSlopeAngleForInstanceByHorizontalPlane()
        {
            Line line = CurveOfInstance as Line;
            if (line != null)
                HorizontalSlopeAngle = AngleUtils.GetAngleWithHorizontalPlain(line);
        }
    }
}

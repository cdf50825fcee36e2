/*
 * Holds a wall core's curve and width together with a WallAndInteger value, and tests whether two
 * such members meet. The test measures each member's endpoints against the other's vertical plane,
 * using the core widths as tolerances.
 */
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    public class TJoinCrossMember {
        private WallAndInteger _info;
        private double _coreWidth;
        private Curve _coreCurve;

        public double CoreWidth {
            get => _coreWidth;
            set => _coreWidth = value;
        }

        public Curve CoreCurve {
            get => _coreCurve;
            set => _coreCurve = value;
        }

        public WallAndInteger Info {
            get => _info;
            set => _info = value;
        }

        public TJoinCrossMember(double coreWidth, Curve coreCurve, WallAndInteger info) {
            _coreWidth = coreWidth;
            _coreCurve = coreCurve;
            _info = info;
        }

        /// <summary>
        /// Returns true if either test passes; a null member or any exception gives false. In the
        /// first test, this curve's nearer endpoint must lie within half this width of the other
        /// curve's plane: width 0.5 and distance 0.2 pass. In the second, the other curve's nearer
        /// endpoint distance plus half this width must fit in half the other width: 0.2 + 0.25 ≤
        /// 0.5 for widths 0.5 and 1.0.
        /// </summary>
        public bool IsIntersecting(TJoinCrossMember otherMember) {
            try {
                if (otherMember != null) {
                    // myPlane is built from the other member and otherPlane from this one; each
                    // passes through its curve's start and contains the curve direction and Z.
                    Plane myPlane = PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurve(otherMember.CoreCurve).CrossProduct(XYZ.BasisZ), CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
                    Plane otherPlane = PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurve(CoreCurve).CrossProduct(XYZ.BasisZ), CurveUtils.GetEndPoint(CoreCurve, 0));


                    XYZ projection1 = ProjectionUtils.PointProjectionOnPlane(myPlane, CurveUtils.GetEndPoint(CoreCurve, 0));
                    XYZ projection2 = ProjectionUtils.PointProjectionOnPlane(myPlane, CurveUtils.GetEndPoint(CoreCurve, 1));
                    double distance = projection1.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 0));
                    if (projection2.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 1)) < distance) {
                        distance = projection2.DistanceTo(CurveUtils.GetEndPoint(CoreCurve, 1));
                    }
                    // Equality within tolerance also passes.
                    if (distance < CoreWidth / 2 || DoubleUtilities.IsDoublesEqual(distance, CoreWidth / 2)) {
                        return true;
                    }

                    projection1 = ProjectionUtils.PointProjectionOnPlane(otherPlane, CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
                    projection2 = ProjectionUtils.PointProjectionOnPlane(otherPlane, CurveUtils.GetEndPoint(otherMember.CoreCurve, 1));
                    distance = projection1.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 0));
                    if (projection2.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 1)) < distance) {
                        distance = projection2.DistanceTo(CurveUtils.GetEndPoint(otherMember.CoreCurve, 1));
                    }
                    distance = distance + CoreWidth / 2;
                    if (distance < otherMember.CoreWidth / 2 || DoubleUtilities.IsDoublesEqual(distance, otherMember.CoreWidth / 2)) {
                        return true;
                    }
                }
            }
            catch {
            }
            return false;
        }
    }
}

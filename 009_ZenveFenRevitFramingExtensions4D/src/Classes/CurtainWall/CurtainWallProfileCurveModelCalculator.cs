using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CurtainWall
{
    /// <summary>
    /// The outline of a curtain wall in its own plane: its location curve at the bottom and at the
    /// top of the wall, joined by plumb lines at both ends.
    /// </summary>
    public class CurtainWallProfileCurveModelCalculator
    {
        /// <summary>
        /// The closed outline (bottom, end side, top, start side); empty when the wall has no
        /// location curve or no extent.
        /// </summary>
        public static CurveArray CalculateProfile(Element curtainWall)
        {
            var profile = new CurveArray();
            Curve location = (curtainWall?.Location as LocationCurve)?.Curve;
            BoundingBoxXYZ box = curtainWall?.get_BoundingBox(null);
            if (location == null || box == null || box.Max.Z - box.Min.Z <= 0)
            {
                return profile;
            }
            double z = location.GetEndPoint(0).Z;
            Curve bottom = location.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * (box.Min.Z - z)));
            Curve top = location.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * (box.Max.Z - z))).CreateReversed();
            profile.Append(bottom);
            profile.Append(Line.CreateBound(bottom.GetEndPoint(1), top.GetEndPoint(0)));
            profile.Append(top);
            profile.Append(Line.CreateBound(top.GetEndPoint(1), bottom.GetEndPoint(0)));
            return profile;
        }
    }
}

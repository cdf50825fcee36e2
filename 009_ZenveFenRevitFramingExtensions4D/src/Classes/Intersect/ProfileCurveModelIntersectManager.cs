using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Intersect
{
    /// <summary>
    /// Intersects lines with all the curves (bottom, sides and top) of a profile curve model on its datum.
    /// </summary>
    public class ProfileCurveModelIntersectManager : IntersectManager
    {
        public ProfileCurveModelIntersectManager(ProfileCurveModel profile, FrameDatumPlane datumPlane)
            : base(profile?.AllCurves, datumPlane)
        {
        }
    }
}

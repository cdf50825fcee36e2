using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.ProfileCurveModel
{
    /// <summary>
    /// Intersects lines with all the curves (bottom, sides and top) of a profile curve model on its datum.
    /// </summary>
    public class ProfileCurveModelIntersectManager : IntersectManager
    {
        public ProfileCurveModelIntersectManager(ZenveFen.Geometry.DataClasses.ProfileCurveModel profile, FrameDatumPlane datumPlane)
            : base(profile?.AllCurves, datumPlane)
        {
        }
    }
}

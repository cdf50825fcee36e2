// Stand-in for Autodesk.Revit.DB.Plane (RevitAPI.dll): an infinite plane given by origin, unit normal and two in-plane axes.
namespace Autodesk.Revit.DB
{
    public class Plane
    {
        private Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize();
            Origin = origin;
            var helper = System.Math.Abs(Normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            XVec = helper.CrossProduct(Normal).Normalize();
            YVec = Normal.CrossProduct(XVec);
        }

        public XYZ Normal { get; }
        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => new Plane(normal, origin);
    }
}

using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller
{
    public static class IntersectingVerticalElementsProvider
    {
        /// <summary>
        /// The element's location line laid level at the height of its start, the line along
        /// which vertical elements meet it; null for an element without a location line.
        /// </summary>
        public static Curve GetHorizontalCurve(FamilyInstance element)
        {
            Curve curve = (element?.Location as LocationCurve)?.Curve;
            if (curve == null)
            {
                return null;
            }
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            end = new XYZ(end.X, end.Y, start.Z);
            return start.IsAlmostEqualTo(end) ? curve : Line.CreateBound(start, end);
        }
    }
}

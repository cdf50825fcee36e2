using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.GeometryUtils
{
    /// <summary>
    /// A member's section sizes called on the element (see BeamUtils.GetH and GetB).
    /// </summary>
    public static class ElementSizeExtensions
    {
        public static double GetH(this Element element)
        {
            return BeamUtils.GetH(element);
        }

        public static double GetB(this Element element)
        {
            return BeamUtils.GetB(element);
        }
    }
}

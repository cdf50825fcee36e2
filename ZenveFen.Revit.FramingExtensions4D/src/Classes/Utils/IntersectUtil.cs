using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class IntersectUtil
    {
        /// <summary>
        /// How far apart two parallel lines of the document lie, measured square to the first.
        /// </summary>
        public static double GetDistanceBetweenParallelLines(this Document doc, Line line1, Line line2)
        {
            return line1.GetDistanceBetweenParallelLines(line2);
        }
    }
}

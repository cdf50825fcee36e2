/*
 * Maps a bound line through a transform by transforming both end points and building a new bound
 * line between them.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class TransformExtensions
    {
        public static Line OfLine(this Transform transform, Line line)
        {
            // A null line comes back as null rather than throwing.
            if (line == null)
            {
                return line;
            }
            return Line.CreateBound(transform.OfPoint(line.GetEndPoint(0)),
                transform.OfPoint(line.GetEndPoint(1)));
        }
    }
}

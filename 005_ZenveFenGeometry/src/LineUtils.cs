using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    public static class LineUtils
    {
        public static Line NewLineBound(XYZ startPoint, XYZ endPoint)
        {
            return Line.CreateBound(startPoint, endPoint);
        }

        /// <summary>
        /// Moves the start back by startExtension and the end on by endExtension, along the line's
        /// direction. A negative value shortens that end.
        /// </summary>
        public static Line LengthenLine(Line line, double startExtension, double endExtension)
        {
            var direction = line.Direction;
            return NewLineBound(line.GetEndPoint(0) - direction * startExtension, line.GetEndPoint(1) + direction * endExtension);
        }
    }
}

using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// A line or an arc as plain numbers that XML can hold: its end points and, for an arc, the
    /// point at its middle.
    /// </summary>
    public class SerializableCurvePoints
    {
        public double StartX { get; set; }
        public double StartY { get; set; }
        public double StartZ { get; set; }
        public double EndX { get; set; }
        public double EndY { get; set; }
        public double EndZ { get; set; }
        public bool IsArc { get; set; }
        public double MiddleX { get; set; }
        public double MiddleY { get; set; }
        public double MiddleZ { get; set; }

        /// <summary>The line between the end points, or the arc through them and the middle point.</summary>
        public Curve ToCurve()
        {
            XYZ start = new XYZ(StartX, StartY, StartZ);
            XYZ end = new XYZ(EndX, EndY, EndZ);
            if (IsArc)
            {
                return Arc.Create(start, end, new XYZ(MiddleX, MiddleY, MiddleZ));
            }
            return Line.CreateBound(start, end);
        }
    }
}

using Autodesk.Revit.DB;

namespace ZenveFen.SplitExtentions.SplitBusinessLogic
{
    /// <summary>
    /// The overlap of two collinear lines, and what is left of each line before (left) and after
    /// (right) the overlap. A part that is not there stays null.
    /// </summary>
    public class LineIntersectionResult
    {
        public Line IntersectionLine { get; set; }
        public Curve Line1LeftReminder { get; set; }
        public Curve Line1RightReminder { get; set; }
        public Curve Line2LeftReminder { get; set; }
        public Curve Line2RightReminder { get; set; }
    }
}

using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The three directions of a frame: its normal, and the left-to-right and bottom-to-top axes
    /// of its plane.
    /// </summary>
    public class FrameVectorBase
    {
        public XYZ Normal { get; set; }

        public XYZ LeftToRight { get; set; }

        public XYZ BottomToTop { get; set; }
    }
}

using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A curve found while framing, with the plane it lies in.
    /// </summary>
    public class CurveAndSegmentBase
    {
        public Curve C { get; set; }

        public Plane CurvePlane { get; set; }
    }
}

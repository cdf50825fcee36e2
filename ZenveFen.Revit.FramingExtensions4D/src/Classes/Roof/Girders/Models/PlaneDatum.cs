using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models
{
    /// <summary>
    /// The common plane of a girder's side beams, its frame vectors (bottom to top up the slope,
    /// left to right level, the normal up) and the slope angle.
    /// </summary>
    public class PlaneDatum
    {
        public Plane P { get; set; }

        public FrameVectorBase FV { get; set; }

        public double SlopeAngle { get; set; }
    }
}

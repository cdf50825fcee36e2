using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details
{
    /// <summary>A flat face of a member: its normal and a point on it.</summary>
    public class PlannarFaceData
    {
        public PlannarFaceData(XYZ normal, XYZ origin)
        {
            Normal = normal;
            Origin = origin;
        }

        public XYZ Normal { get; }

        public XYZ Origin { get; }
    }
}

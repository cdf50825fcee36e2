using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.ArcModel
{
    /// <summary>
    /// The directions of a frame's base plane at one point: along the frame's length (on an arc
    /// wall, the arc's tangent there) and the frame's normal.
    /// </summary>
    public class FrameBasePlaneVectors
    {
        public FrameBasePlaneVectors(XYZ lengthDirection, XYZ normal)
        {
            LengthDirection = lengthDirection;
            Normal = normal;
        }

        public XYZ LengthDirection { get; }

        public XYZ Normal { get; }
    }
}

using Autodesk.Revit.DB;

namespace ZenveFen.SplitExtentions.Models
{
    /// <summary>
    /// An element as it is split: the points where it starts and ends along the direction it is split
    /// in.
    /// </summary>
    public class ElementInfo
    {
        public ElementInfo(XYZ startPoint, XYZ endPoint, XYZ profileCurveDirection)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            ProfileCurveDirection = profileCurveDirection;
        }

        public XYZ StartPoint { get; }

        public XYZ EndPoint { get; }

        public XYZ ProfileCurveDirection { get; }

        public double Length => (EndPoint - StartPoint).DotProduct(ProfileCurveDirection);
    }
}

// Stand-in for Autodesk.Revit.DB.Outline (Revit API): an axis-aligned box between two corners.
namespace Autodesk.Revit.DB
{
    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }

        /// <summary>Grows (or shrinks) the box about its centre by the factor.</summary>
        public void Scale(double scaleFactor)
        {
            XYZ center = (MinimumPoint + MaximumPoint) / 2;
            MinimumPoint = center + (MinimumPoint - center) * scaleFactor;
            MaximumPoint = center + (MaximumPoint - center) * scaleFactor;
        }

        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        /// <summary>True when the boxes touch or overlap, each grown by the tolerance.</summary>
        public bool Intersects(Outline outline, double tolerance) =>
            MinimumPoint.X <= outline.MaximumPoint.X + tolerance && outline.MinimumPoint.X <= MaximumPoint.X + tolerance
            && MinimumPoint.Y <= outline.MaximumPoint.Y + tolerance && outline.MinimumPoint.Y <= MaximumPoint.Y + tolerance
            && MinimumPoint.Z <= outline.MaximumPoint.Z + tolerance && outline.MinimumPoint.Z <= MaximumPoint.Z + tolerance;

        /// <summary>True when the point lies in the box grown by the tolerance.</summary>
        public bool Contains(XYZ point, double tolerance) =>
            point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance
            && point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance
            && point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;
    }
}

using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The outward directions of the sides of a member: of a frame or layer (left, right, bottom,
    /// top, back, front), or of a beam as a saw sees it (the side on the table and the one on top,
    /// across its width; the side at the fence and the one opposite, across its height).
    /// </summary>
    public class PositionVectors
    {
        public XYZ Left { get; set; }
        public XYZ Right { get; set; }
        public XYZ Bottom { get; set; }
        public XYZ Top { get; set; }
        public XYZ Back { get; set; }
        public XYZ Front { get; set; }

        public XYZ TableSide { get; set; }
        public XYZ TopSide { get; set; }
        public XYZ FenceSide { get; set; }
        public XYZ FenceSideOp { get; set; }

        /// <summary>The normal of a profile read along these vectors: its front direction.</summary>
        public XYZ N => Front;

        public PositionVectors Clone() => (PositionVectors)MemberwiseClone();
    }
}

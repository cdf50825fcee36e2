using System.Windows.Shapes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// One member of a custom join as the preview draws it: its shape (a section polygon, or a
    /// circle for a wall reinforcement), its size and turns, where it goes, and its place in the
    /// group of members that one entry of the join makes.
    /// </summary>
    public class BeamItemOnGrid
    {
        public Polygon Poly { get; set; }

        public Ellipse Round { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public bool Rotate90 { get; set; }

        public bool Rotate180 { get; set; }

        /// <summary>Gap before this member, in preview units (only the group's first member has one).</summary>
        public double Spacing { get; set; }

        /// <summary>The entry's spacing, in preview units, which every member of the group keeps.</summary>
        public double GroupSpacing { get; set; }

        /// <summary>Shared by the members that one entry makes.</summary>
        public string GroupUid { get; set; }

        public JoinItemPossition Position { get; set; }

        public JoinItemRotatedPositionType RotatedPosition { get; set; }

        /// <summary>How this member attaches (only the group's first member has one).</summary>
        public JoinItemAllignType AllignType { get; set; }

        public int IndexInGroup { get; set; }

        public int TotalCountInGroup { get; set; }

        /// <summary>
        /// How the group attaches: the first member's alignment, which the others repeat when the
        /// generator gives them none.
        /// </summary>
        public JoinItemAllignType GroupAlignType { get; set; }
    }
}

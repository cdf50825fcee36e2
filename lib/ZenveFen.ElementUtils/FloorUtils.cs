namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// How the span direction of a floor is found; the framing tool settings set these as for roofs.
    /// </summary>
    public static class FloorUtils
    {
        /// <summary>Take the span direction from a line-based element hosted on the floor.</summary>
        public static bool SearchForHostedLineBasedSpanDirectionElement;

        /// <summary>Turn the span direction found by 90 degrees clockwise.</summary>
        public static bool RotateRoofSpanDirection90DegreeClockwise;

        /// <summary>
        /// The position of a floor stood upright as a wall, taken back to the model: X onto its
        /// left-to-right direction, Z onto its bottom-to-top direction; the inverse stands it upright.
        /// </summary>
        public static Autodesk.Revit.DB.Transform GetFloorTransformToWallPossiton(Autodesk.Revit.DB.XYZ bottomToTop, Autodesk.Revit.DB.XYZ leftToRight)
        {
            var x = leftToRight.Normalize();
            var z = bottomToTop.Normalize();
            var y = z.CrossProduct(x);
            var transform = Autodesk.Revit.DB.Transform.Identity;
            transform.BasisX = x;
            transform.BasisY = y;
            transform.BasisZ = z;
            return transform;
        }
    }
}

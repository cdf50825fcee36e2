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
        /// The turn that stands a floor upright as a wall: its left-to-right direction onto X, its
        /// bottom-to-top direction onto Z.
        /// </summary>
        public static Autodesk.Revit.DB.Transform GetFloorTransformToWallPossiton(Autodesk.Revit.DB.XYZ bottomToTop, Autodesk.Revit.DB.XYZ leftToRight)
        {
            var x = leftToRight.Normalize();
            var z = bottomToTop.Normalize();
            var y = z.CrossProduct(x);
            var transform = Autodesk.Revit.DB.Transform.Identity;
            transform.BasisX = new Autodesk.Revit.DB.XYZ(x.X, y.X, z.X);
            transform.BasisY = new Autodesk.Revit.DB.XYZ(x.Y, y.Y, z.Y);
            transform.BasisZ = new Autodesk.Revit.DB.XYZ(x.Z, y.Z, z.Z);
            return transform;
        }
    }
}

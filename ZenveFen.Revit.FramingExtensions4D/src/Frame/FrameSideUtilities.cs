namespace ZenveFen.Revit.FramingExtensions4D.Frame
{
    public static class FrameSideUtilities
    {
        /// <summary>
        /// The side that a letter of a configuration name stands for ("L1Y0X..." and the like):
        /// L left, R right, C center, S sided, D distance, E external automatic, A automatic side
        /// with an external horizontal in the center; any other text gives Undefined.
        /// </summary>
        public static FrameSide GetSide(string sideName)
        {
            switch (sideName)
            {
                case "L":
                    return FrameSide.Left;
                case "R":
                    return FrameSide.Right;
                case "C":
                    return FrameSide.Center;
                case "S":
                    return FrameSide.Sided;
                case "D":
                    return FrameSide.Distance;
                case "E":
                    return FrameSide.ExternalAutomatic;
                case "A":
                    return FrameSide.AutomaticSideAndExternalHorizontalCenter;
                default:
                    return FrameSide.Undefined;
            }
        }

        /// <summary>True when elements of side are wanted by a setting that names one side, or both (LeftAndRight).</summary>
        public static bool IsOpeningSideAllowed(FrameSide wantedSides, FrameSide side)
        {
            return wantedSides == FrameSide.LeftAndRight || wantedSides == side;
        }
    }
}

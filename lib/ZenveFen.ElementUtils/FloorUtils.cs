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
    }
}

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// How the span direction of a roof is found; the framing tool settings set these.
    /// </summary>
    public static class RoofUtilities
    {
        /// <summary>Take the span direction from a line-based element hosted on the roof.</summary>
        public static bool SearchForHostedLineBasedSpanDirectionElement;

        /// <summary>Turn the span direction found by 90 degrees clockwise.</summary>
        public static bool RotateRoofSpanDirection90DegreeClockwise;
    }
}

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>How the other wall meets the frame: ending at it (T) or crossing it, with walls on both sides.</summary>
    public enum TJoinConnectionType
    {
        T,
        Cross
    }
}

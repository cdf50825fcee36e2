namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VJoin
{
    /// <summary>
    /// Whether the frames of two walls meeting at an angle are cut along the bisecting (mitre)
    /// plane.
    /// </summary>
    public enum FrameJoinMiterType
    {
        Miter,
        NonMiter,
    }
}

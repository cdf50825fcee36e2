namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    /// <summary>
    /// Which layers of a wall's compound structure take part: those inside the core on the
    /// interior side, those outside it on the exterior side, or all.
    /// </summary>
    public enum LayerFunction
    {
        All,
        Internal,
        External,
    }
}

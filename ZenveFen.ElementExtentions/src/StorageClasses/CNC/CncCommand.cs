namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// A CNC operation on a framing member; each CncCommandInfo gives one of them its machine code.
    /// </summary>
    public enum CncCommand
    {
        Dimple,
        Swage,
        EndTruss,
        LipCut,
        Notch,
        StraightCut,
        DimpleOrIndentOrHoleXy,
        BlindFixing,
        NumberOfScrews
    }
}

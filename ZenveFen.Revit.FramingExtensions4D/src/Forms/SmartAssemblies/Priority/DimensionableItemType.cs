namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// The kinds of items of an assembly view that smart dimensions measure, in the order of their priority.
    /// </summary>
    public enum DimensionableItemType
    {
        Unknown,
        HostedElements,
        Openings,
        HostedMasses,
        HostedSteelElements,
        ClosedLoopHoles,
        TotalDimenison,
        CutOpeningByDepth,
        CutOpeningNonStandart,
        CutHole,
        Rebar,
        SmartDimensions,
        GravityPoint,
        Grid
    }
}

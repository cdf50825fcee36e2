namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// Whether vertical split lines of sheathing run through openings too, or everywhere but across
    /// the opening (its cripples and trimmers give no split lines).
    /// </summary>
    public enum VerticalPartSplitThroughOpeningType
    {
        Throughtout,
        ThroughtoutExecptOpening,
    }
}

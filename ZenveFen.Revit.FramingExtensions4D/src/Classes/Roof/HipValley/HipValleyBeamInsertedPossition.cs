namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public enum HipValleyBeamInsertedPossition
    {
        /// <summary>No position given: as a filter, it matches a beam inserted in any position.</summary>
        Any = 0,
    }
}

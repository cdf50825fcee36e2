namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Which L and T joins a connection setting looks for; the settings keep it (the first member
    /// is what a new setting holds and what stored settings without it read back).
    /// </summary>
    public enum LTJoinsConnectionSubtype
    {
        All
    }
}

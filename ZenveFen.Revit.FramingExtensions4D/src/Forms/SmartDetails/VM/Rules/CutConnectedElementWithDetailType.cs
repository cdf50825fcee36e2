namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Whether the placed detail cuts the connected element; the settings keep it (the first
    /// member is what a new setting holds and what stored settings without it read back).
    /// </summary>
    public enum CutConnectedElementWithDetailType
    {
        None
    }
}

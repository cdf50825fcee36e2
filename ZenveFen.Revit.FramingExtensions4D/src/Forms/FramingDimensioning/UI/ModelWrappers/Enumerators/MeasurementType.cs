namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.Enumerators
{
    /// <summary>
    /// The direction of a measurement of a dimensioning rule.
    /// </summary>
    public enum MeasurementType
    {
        Horizontal,
        Vertical,
        Diagonal
    }
}

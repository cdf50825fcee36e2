namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// The category of the elements that a connection looks for.
    /// </summary>
    public enum ConnectToCategory
    {
        StructuralFraming,
        Roof
    }
}

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// How the sheet of an assembly is numbered.
    /// </summary>
    public enum AssemblyViewSheetNumberType
    {
        AssemblyName,
        AssemblyNameAndNumber,
    }
}

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// How elements are sorted and numbered.
    /// </summary>
    public class SortAndNumberingConfiguration
    {
    }
}

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>What the sort-mark configurations of a folder are read for.</summary>
    public enum SmConfigType
    {
        SmForFoundation,
        SmForSortMarkTool,
    }
}

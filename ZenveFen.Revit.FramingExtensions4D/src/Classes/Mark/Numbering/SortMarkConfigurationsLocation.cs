/*
 * Where sort-mark configurations are kept: the tool's folder or the user's folder.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public enum SortMarkConfigurationsLocation
    {
        SortMarkToolFolder,
        UserSortMarkFolder
    }
}

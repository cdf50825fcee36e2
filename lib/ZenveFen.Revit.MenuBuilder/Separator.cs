namespace ZenveFen.Revit.MenuBuilder
{
    /// <summary>
    /// A line between two groups of commands.
    /// </summary>
    public class Separator : MenuItem
    {
    }
}

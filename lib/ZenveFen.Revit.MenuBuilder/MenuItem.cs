namespace ZenveFen.Revit.MenuBuilder
{
    /// <summary>
    /// What a panel or a drop-down button holds: a button, a command or a separator.
    /// </summary>
    public abstract class MenuItem
    {
    }
}

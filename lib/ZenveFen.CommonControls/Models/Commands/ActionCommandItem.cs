namespace ZenveFen.CommonControls.Models.Commands
{
    /// <summary>
    /// A command of a floating command menu: its caption, tooltip and the action it runs.
    /// </summary>
    public class ActionCommandItem
    {
    }
}

namespace ZenveFen.CommonControls.Models.Commands
{
    /// <summary>
    /// Gives a floating command menu its commands.
    /// </summary>
    public class ActionCommandProvider
    {
    }
}

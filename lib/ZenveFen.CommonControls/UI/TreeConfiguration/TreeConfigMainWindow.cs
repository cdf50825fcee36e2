namespace ZenveFen.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configuration tree window.
    /// </summary>
    public class TreeConfigMainWindow
    {
    }
}

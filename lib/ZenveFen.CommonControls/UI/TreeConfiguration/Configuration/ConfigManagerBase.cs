namespace ZenveFen.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// The base of the managers of a configuration tree window.
    /// </summary>
    public class ConfigManagerBase
    {
    }
}

namespace ZenveFen.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// Manages the configurations of a kind through their repository, for a configuration tree window.
    /// </summary>
    public class GenericConfigManager<T, TVm>
    {
    }
}

using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// What the smart details configuration window shows of one configuration: its tree of rule
    /// nodes and their tabs.
    /// </summary>
    public class ConfigurationTreeWindowVM : TreeWindowVM
    {
    }
}

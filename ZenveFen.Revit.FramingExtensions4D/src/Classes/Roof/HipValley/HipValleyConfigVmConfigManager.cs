using Autodesk.Revit.DB;
using ZenveFen.CommonControls.UI.TreeConfiguration;
using ZenveFen.CommonControls.UI.TreeConfiguration.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Binds the configuration tree window to the hip/valley configurations of the frame layer,
    /// each shown with the roof mark configuration.
    /// </summary>
    public class HipValleyConfigVmConfigManager : GenericConfigManager<HipValleyConfigVm, HipValleyVmTreeWindowVM>
    {
        public HipValleyConfigVmConfigManager(TreeConfigMainWindow form, Document doc)
            : base(HipValleyConfigRepository.GetRepository(doc, FrameLayerType.Frame), x => new HipValleyVmTreeWindowVM(x, HipValleyMarkRepository.GetRepository()), form, doc)
        {
        }
    }
}

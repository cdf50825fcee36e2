using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Binds an opening configuration to the framing window with the frame's types filter and its
    /// setting of extendable element ends, where the window's own binding takes no filter and
    /// extendable ends.
    /// </summary>
    public class BindOpeningConfigToViewHellper : IBindCondigurationToFramingWindow
    {
        private readonly MainWindow _form;
        private readonly TypesFilter _typesFilter;
        private readonly bool _extendEndsEnabled;

        public BindOpeningConfigToViewHellper(MainWindow form, TypesFilter typesFilter, bool extendEndsEnabled)
        {
            _form = form;
            _typesFilter = typesFilter;
            _extendEndsEnabled = extendEndsEnabled;
        }

        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType, Config.ConfigurationType ct)
        {
            _form.BindCurrentConfig(configBase, materialType, _typesFilter, _extendEndsEnabled, ct);
        }
    }
}

using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify
{
    /// <summary>
    /// Binds the opening configuration chosen in the window to the window's view, with the types
    /// filter and the formulas switch of the frame whose opening is modified.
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

        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType, ConfigurationType ct)
        {
            _form.BindCurrentConfig(configBase, materialType, _typesFilter, _extendEndsEnabled, ct);
        }
    }
}

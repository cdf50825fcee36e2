/*
 * Wraps a CutsSettings model for the UI with a single flag, IncludeCuts, which is read and written
 * through the base class's GetValue and SetValue under its own property name.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class CutsSettingsWrapper : ModelWrapper<CutsSettings>
    {
        public CutsSettingsWrapper(CutsSettings model) : base(model)
        {
        }

        public bool IncludeCuts
        {
            get { return GetValue<bool>(nameof(IncludeCuts)); }
            set { SetValue(value, nameof(IncludeCuts)); }
        }
    }
}

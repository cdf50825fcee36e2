/*
 * Lets the UI bind to the model picked in a SelectionDisplayModel. SelectedModel is read and
 * written through the base wrapper's GetValue and SetValue rather than through a local field.
 */
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class SelectionDisplayModelWrapper : ModelWrapper<SelectionDisplayModel>
    {
        #region Constructors

        public SelectionDisplayModelWrapper(SelectionDisplayModel model) : base(model)
        {
        }

        public DisplayModel SelectedModel
        {
            get => GetValue<DisplayModel>();
            set => SetValue(value);
        }

        #endregion Constructors
    }
}

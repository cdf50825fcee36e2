/*
 * Holds the currently selected display model, starting with a new empty DisplayModel so that it is
 * never null initially.
 */
using ZenveFen.Common.Model;

namespace ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels
{
    public class SelectionDisplayModel
    {
        public SelectionDisplayModel()
        {
            SelectedModel = new DisplayModel();
        }

        public DisplayModel SelectedModel { get; set; }
    }
}

/*
 * Holds dimension grouping settings as an array of selections, which the constructor fills through
 * Initialize.
 */
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class GroupingConfiguration
    {
        public GroupingConfiguration()
        {
            Initialize();
        }

        public SelectionDisplayModel[] DimensionGroups { get; set; }

        private void Initialize()
        {
            // Creates three slots, each selecting a new DisplayModel built from "0" and
            // string.Empty, so DimensionGroups has three non-null entries right after
            // construction, until a caller replaces the array through the public setter.
            DimensionGroups = new SelectionDisplayModel[]
            {
                new SelectionDisplayModel(){ SelectedModel = new DisplayModel("0", string.Empty)},
                new SelectionDisplayModel(){ SelectedModel = new DisplayModel("0", string.Empty)},
                new SelectionDisplayModel(){ SelectedModel = new DisplayModel("0", string.Empty)},
            };
                
        }
    }
}

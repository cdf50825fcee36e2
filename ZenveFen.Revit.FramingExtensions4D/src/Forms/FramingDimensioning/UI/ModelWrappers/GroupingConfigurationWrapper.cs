/*
 * Wraps a GroupingConfiguration so its DimensionGroups can be bound as selection wrappers, one
 * SelectionDisplayModelWrapper per model group, built once in the constructor.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class GroupingConfigurationWrapper : ModelWrapper<GroupingConfiguration>
    {
        public GroupingConfigurationWrapper(GroupingConfiguration model) : base(model)
        {
            InitializeCollections();
        }

        public SelectionDisplayModelWrapper[] DimensionGroups { get; private set; }

        private void InitializeCollections()
        {
            // The array is a snapshot in model order, so three model groups give three wrappers.
            // Groups added to the model later do not appear here, and a null DimensionGroups makes
            // Select throw.
            DimensionGroups = Model.DimensionGroups.Select(d => new SelectionDisplayModelWrapper(d)).ToArray();
        }
    }
}

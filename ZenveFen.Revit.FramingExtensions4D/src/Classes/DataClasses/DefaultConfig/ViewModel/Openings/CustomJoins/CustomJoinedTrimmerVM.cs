using Autodesk.Revit.DB;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    /// <summary>
    /// The page of one custom joint of the trimmers between joined openings (left, middle, right
    /// or centre), which can take the main trimmer type for all its members.
    /// </summary>
    public class CustomJoinedTrimmerVM : CustomJoinVmBase
    {
        public CustomJoinedTrimmerVM(string displayName, JoinedTrimmer trimmer, CustomConnectionBase customConnection, bool extendEndsEnabled,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeft, IEventAggregator eventAggregator)
            : base(customConnection, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, isLeft, eventAggregator)
        {
            GroupName = "Joined Trimmer";
            DisplayName = displayName;
        }

        /// <summary>
        /// Gives every member of the joint the type.
        /// </summary>
        public void SetTypeForAllTrimmers(SerializedTypeByDepth type)
        {
            if (type == null || _connection?.Definition?.Items == null) return;
            foreach (CustomJoinItemWithType item in _connection.Definition.Items)
            {
                item.TypeDefinition = new SerializedTypeByDepth(type);
            }
        }
    }
}

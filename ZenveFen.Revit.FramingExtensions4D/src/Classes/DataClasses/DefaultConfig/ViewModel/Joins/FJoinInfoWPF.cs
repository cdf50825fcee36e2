/*
 * Builds the settings page of a free join end as a thin layer over RotatableConnectionBaseVM. The
 * constructor fixes the join kind and the group name. Each CreateRuleParameters overload chooses
 * which connection config to edit and hands it to the base builder, together with a shared
 * JoinTypeInfo that turns on only the distance row. Both UpdateFromRuleParameters overloads ignore
 * their arguments and call the same base write-back.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The page of a free (F) join end: link to wall, the side stud offset, end
    /// offsets and the custom join, for a frame end or for the default settings of the join type.
    /// </summary>
    public class FJoinInfoWPF : RotatableConnectionBaseVM
    {
        /// <summary>
        /// Shared by every instance; it turns on only the side stud distance row and no blocking
        /// rows.
        /// </summary>
        private static readonly JoinTypeInfo FJoinTypeInfo = new JoinTypeInfo { IsDistance = true };
        private readonly WallJoinType _joinType;

        public FJoinInfoWPF(WallJoinType joinType, TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator)
            : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            _joinType = joinType;
            // The group name is "FJoin" followed by the join type's enum name, so each F join type
            // gets its own group.
            GroupName = "FJoin" + joinType;
        }

        public void CreateRuleParameters(EndFrameSegment endSegment, Document doc, TotalFrame frame, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // For a frame end, the segment's own connection config is edited with the frame's
            // defaults as reference; the final true marks an instance edit.
            CreateFrameEndRuleParameters(doc, beamCache, ct, endSegment.ConnectionConfig, _joinType, frame.GetDefaultFrameInfo(), FJoinTypeInfo, true);
        }

        public void CreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // For the defaults, the F connection config of this join type is taken from the
            // default wall frame, and the flag is false.
            CreateFrameEndRuleParameters(doc, beamCache, ct, defaultsFrameInfo.DefaultWallFrame.GetFConnectionConfig(_joinType), _joinType, defaultsFrameInfo, FJoinTypeInfo, false);
        }

        public void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
        {
            UpdateFrameEndRuleParameters();
        }

        public void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            UpdateFrameEndRuleParameters();
        }
    }
}

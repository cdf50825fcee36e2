/*
 * Builds the settings page of an L join end over RotatableConnectionBaseVM. Its JoinTypeInfo turns
 * on the distance row and also the blocking, blocking length and blocking offset rows, and isLJoin
 * tells the base builder that this is an L join. A frame end edits its segment's connection
 * config. The defaults edit either the internal or the outer L config of the default wall frame,
 * depending on the join type. Both update overloads ignore their arguments and call the base
 * write-back.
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
    /// The page of an L join end: link to wall, the side stud offset, blocking, end offsets and
    /// the custom join of the end's connection.
    /// </summary>
    public class LJoinInfoVM : RotatableConnectionBaseVM
    {
        /// <summary>
        /// Shared by all instances: the distance row plus all three blocking rows.
        /// </summary>
        private static readonly JoinTypeInfo LJoinTypeInfo = new JoinTypeInfo { IsDistance = true, IsBlocking = true, IsBlockingLength = true, IsBlockingOffset = true };
        private readonly WallJoinType _joinType;

        public LJoinInfoVM(WallJoinType joinType, TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator)
            : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            _joinType = joinType;
            // The group is "LJoin" plus the join type name, which gives each L join kind its own
            // group.
            GroupName = "LJoin" + joinType;
        }

        public void CreateRuleParameters(EndFrameSegment endSegment, Document doc, TotalFrame frame, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // The true flag marks a frame-end (instance) edit, and the frame's defaults are passed
            // as reference.
            CreateFrameEndRuleParameters(doc, beamCache, ct, endSegment.ConnectionConfig, _joinType, frame.GetDefaultFrameInfo(), LJoinTypeInfo, true, isLJoin: true);
        }

        /// <summary>The page of the configuration's L join of this kind: outer, or inner for LI.</summary>
        public void CreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            var wallFrame = defaultsFrameInfo.DefaultWallFrame;
            // Only WallJoinType.LI selects LConnectionConfigInternal; every other join type falls
            // through to LConnectionConfig.
            CreateFrameEndRuleParameters(doc, beamCache, ct, _joinType == WallJoinType.LI ? wallFrame.LConnectionConfigInternal : wallFrame.LConnectionConfig,
                _joinType, defaultsFrameInfo, LJoinTypeInfo, false, isLJoin: true);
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

/*
 * Builds the settings page of a V join end over RotatableConnectionBaseVM. Its JoinTypeInfo marks
 * the page as a V join and turns on two side stud distances, first and second, with no blocking
 * rows. A frame end edits its segment's connection config. The defaults take this join type's V
 * connection config from the default wall frame. The update overloads ignore their arguments and
 * call the base write-back.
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
    /// The page of a V join end: link to wall, the side stud offsets (first and second), end
    /// offsets and the custom join, for a frame end or for the default settings of the join type.
    /// </summary>
    public class VJoinInfoWPF : RotatableConnectionBaseVM
    {
        /// <summary>
        /// IsDistanceSecond adds the second stud offset row, which none of the other join pages
        /// turn on.
        /// </summary>
        private static readonly JoinTypeInfo VJoinTypeInfo = new JoinTypeInfo { IsVJoin = true, IsDistance = true, IsDistanceSecond = true };
        private readonly WallJoinType _joinType;

        public VJoinInfoWPF(WallJoinType joinType, TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator)
            : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            _joinType = joinType;
            // "VJoin" plus the join type name keeps each V join kind in its own group.
            GroupName = "VJoin" + joinType;
        }

        public void CreateRuleParameters(EndFrameSegment endSegment, Document doc, TotalFrame frame, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // The isVJoin flag and the true instance flag go to the base builder, together with
            // the frame's default info.
            CreateFrameEndRuleParameters(doc, beamCache, ct, endSegment.ConnectionConfig, _joinType, frame.GetDefaultFrameInfo(), VJoinTypeInfo, true, isVJoin: true);
        }

        public void CreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // GetVConnectionConfig picks the defaults' config by this page's join type.
            CreateFrameEndRuleParameters(doc, beamCache, ct, defaultsFrameInfo.DefaultWallFrame.GetVConnectionConfig(_joinType), _joinType, defaultsFrameInfo, VJoinTypeInfo, false, isVJoin: true);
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

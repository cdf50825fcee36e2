/*
 * Builds the settings page of a T join over RotatableConnectionBaseVM, with the join type fixed to
 * WallJoinType.T instead of passed in. Its JoinTypeInfo shows the distance row and the three
 * blocking rows, and isTJoin marks it as a T join for the base builder. One CreateRuleParameters
 * overload edits a TJoinInfo's own connection config; the other edits the default wall frame's
 * TConnectionConfig. Both update overloads ignore their arguments and call the base write-back.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The page of a T join: link to wall, the side stud offset, blocking, end offsets and the
    /// custom join of the T join's connection.
    /// </summary>
    public class TJoinInfoVM : RotatableConnectionBaseVM
    {
        /// <summary>
        /// Shows the same rows as the L join page: distance, blocking, blocking length and blocking
        /// offset.
        /// </summary>
        private static readonly JoinTypeInfo TJoinTypeInfo = new JoinTypeInfo { IsDistance = true, IsBlocking = true, IsBlockingLength = true, IsBlockingOffset = true };

        public TJoinInfoVM(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator)
            : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            // A single fixed group name is used, since the constructor takes no join type.
            GroupName = "TJoin";
        }

        public void CreateRuleParameters(TJoinInfo tJoinInfo, Document doc, TotalFrame frame, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // The true flag marks an edit of one join's instance config, with the frame's defaults
            // as reference.
            CreateFrameEndRuleParameters(doc, beamCache, ct, tJoinInfo.ConnectionConfig, WallJoinType.T, frame.GetDefaultFrameInfo(), TJoinTypeInfo, true, isTJoin: true);
        }

        /// <summary>The page of the configuration's T join.</summary>
        public void CreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // The false flag marks an edit of the configuration defaults.
            CreateFrameEndRuleParameters(doc, beamCache, ct, defaultsFrameInfo.DefaultWallFrame.TConnectionConfig, WallJoinType.T, defaultsFrameInfo, TJoinTypeInfo, false, isTJoin: true);
        }

        public void UpdateFromRuleParameters(TJoinInfo tJoinInfo, Document doc)
        {
            UpdateFrameEndRuleParameters();
        }

        public void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            UpdateFrameEndRuleParameters();
        }
    }
}

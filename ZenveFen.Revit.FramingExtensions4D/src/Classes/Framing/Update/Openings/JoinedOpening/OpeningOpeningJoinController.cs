/*
 * Decides whether the trimmers of a joined-opening configuration let framing pass through at the
 * bottom (sill) and top (header) levels, and forwards pass-through distance queries to the
 * configuration's trimmer. Both levels use the same chain: the config check calls the trimmer
 * check, which needs the left, center and right custom types all to pass, and each type needs
 * every one of its items to pass. The top chain carries the header stud type down to the per-item
 * test. Every member is static, and none of them shares state.
 */
#region Namespaces

using System.Linq;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;
using CustomJoinItemWithType =
    ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomJoinItemWithType;

#endregion

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    /// <summary>
    /// Holds only static members and keeps no instance state.
    /// </summary>
    public class OpeningOpeningJoinController
    {
        #region bottom

        internal static bool IsConfigAllowingToJoinLeftRightOnBottom(JoinedOpeningConfig joinConfig)
        {
            // True only when the trimmer's left, center and right custom types all pass at the
            // bottom.
            return CanPassThroughBottom(joinConfig.Trimmer);
        }

        internal static bool CanPassThroughBottom(DataClasses.DefaultConfig.OpeningModel.JoinedOpening.JoinedTrimmer joinedTrimmer)
        {
            // The && operators short-circuit, so a failing left type skips the center and right
            // checks, and one null side makes the whole result false.
            return
                CanPassOnBottom(joinedTrimmer.LeftCustom) &&
                CanPassOnBottom(joinedTrimmer.CenterCustom) &&
                CanPassOnBottom(joinedTrimmer.RightCustom);
        }

        public static bool CanPassOnBottom(
            DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType joinedTrimmerLayeredTypes)
        {
            // A missing custom type blocks passing instead of allowing it.
            if (joinedTrimmerLayeredTypes == null)
            {
                return false;
            }

            // Only the items of CustomTypeLeft are tested. A null anywhere in the chain gives
            // null, and null == true is false. An empty Items list makes All return true.
            return joinedTrimmerLayeredTypes.CustomTypeLeft?.Definition?.Items?.All(IsAllowedToPassAtBottom) == true;
        }

        public static bool IsAllowedToPassAtBottom(CustomJoinItemWithType item)
        {
            // An item with no join definition, or with a Count of zero, sets no limit and falls
            // through to return true.
            if (item?.JoinItemDefinition?.Count > 0)
            {
                var t = item.JoinItemDefinition.TrimmerData;
                // An item that has a definition but no trimmer data blocks passing.
                if (t == null)
                {
                    return false;
                }

                return TrimmerTypeUtils.IsTrimmerAllowingToPassAtSillLevel(t.TrimmerType);
            }

            return true;
        }

        internal static bool GetPassThroughDistanceBottom(
            FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween,
            DataClasses.DefaultConfig.ViewModel.ToolSettings toolSettings, JoinedOpeningConfig inBetweenJoinedOpeningConfig,
            Document doc, double coreLayerWidth, bool left, out double distanceToStop,
            out double lengthen, out TwoElementsConnectionType connection)
        {
            // Moves left to the end for the trimmer's own method and discards one extra out value
            // that callers here do not need.
            return inBetweenJoinedOpeningConfig.Trimmer.GetPassThroughDistanceBottom(fv, inBetween, doc, toolSettings, coreLayerWidth, out distanceToStop, out lengthen, out _, out connection, left);
        }

        #endregion

        #region top

        internal static bool IsConfigAllowingToJoinLeftRightOnTop(JoinedOpeningConfig joinConfig, StudType headerStudType)
        {
            return
                CanPassThroughTop(joinConfig.Trimmer, headerStudType);
        }

        internal static bool CanPassThroughTop(DataClasses.DefaultConfig.OpeningModel.JoinedOpening.JoinedTrimmer joinedTrimmer, StudType headerStudType)
        {
            // Follows the same rules as the bottom chain, passing headerStudType down to each
            // item.
            return
                CanPassOnTop(joinedTrimmer.LeftCustom, headerStudType) &&
                CanPassOnTop(joinedTrimmer.CenterCustom, headerStudType) &&
                CanPassOnTop(joinedTrimmer.RightCustom, headerStudType);
        }

        public static bool CanPassOnTop(DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType joinedTrimmerLayeredTypes, StudType headerStudType)
        {
            if (joinedTrimmerLayeredTypes == null)
            {
                return false;
            }

            // As at the bottom, only CustomTypeLeft is checked; a null chain gives false and an
            // empty list gives true.
            return joinedTrimmerLayeredTypes.CustomTypeLeft?.Definition?.Items?.All(item => IsAllowedToPassAtTop(item, headerStudType)) == true;
        }

        public static bool IsAllowedToPassAtTop(CustomJoinItemWithType item, StudType headerStudType)
        {
            if (item?.JoinItemDefinition?.Count > 0)
            {
                var t = item.JoinItemDefinition.TrimmerData;
                if (t == null)
                {
                    return false;
                }

                // Unlike the sill test, this result also depends on the header stud type.
                return TrimmerTypeUtils.IsTrimmerAllowingToPassAtHeaderLevel(t.TrimmerType, headerStudType);
            }

            return true;
        }

        internal static bool GetPassThroughDistanceTop(FrameVectorBase fv, InBetweenVerticalOpeningJoin inBetween,
            DataClasses.DefaultConfig.ViewModel.ToolSettings toolSettings, JoinedOpeningConfig inBetweenJoinedOpeningConfig,
            Document doc, double coreLayerWidth, bool left,
            out TwoElementsConnectionType connection, out double distanceToStop, out double lengthen,
            StudType headerStudType)
        {
            // In the trimmer's signature, connection comes after headerStudType and left comes
            // last; one out value is discarded.
            return inBetweenJoinedOpeningConfig.Trimmer.GetPassThroughDistanceTop(
                fv, inBetween, doc, toolSettings, coreLayerWidth, out distanceToStop, out lengthen,
                out _, headerStudType, out connection, left);
        }

        #endregion
    }
}

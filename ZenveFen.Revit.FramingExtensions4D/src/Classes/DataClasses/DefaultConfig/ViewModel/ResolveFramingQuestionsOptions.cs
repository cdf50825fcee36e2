using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The answers that framing takes without asking, when solving framing problems
    /// automatically is on: what to do with a host that is already framed, and whether to go on
    /// when a link or other data is missing.
    /// </summary>
    public class ResolveFramingQuestionsOptions
    {
        public const string SolveAutomaticallyRuleName = "rpSolveFrameProblemsAutomatically";
        public const string AlreadyFramedRuleName = "rpFrameHostAlreadyFramedResolve";
        public const string LinkOrDataMissingRuleName = "rpFrameLinkOrOtherDataIsMissingResolve";

        public bool SolveFrameProblemsAutomatically { get; set; }

        public FrameHostAlreadyFramedResolveOptions FrameHostAlreadyFramedResolve { get; set; }

        public FrameLinkOrOtherDataIsMissingResolveOptions FrameLinkOrOtherDataIsMissingResolve { get; set; }

        /// <summary>
        /// Whether framing takes these answers instead of asking.
        /// </summary>
        public bool HasResolutions()
        {
            return SolveFrameProblemsAutomatically;
        }

        /// <summary>
        /// The action for a host that is already framed, as the answer chosen here says.
        /// </summary>
        public FrameAction ResolveAlreadyFramed()
        {
            switch (FrameHostAlreadyFramedResolve)
            {
                case FrameHostAlreadyFramedResolveOptions.Delete:
                    return FrameAction.DeleteAndReframe;
                case FrameHostAlreadyFramedResolveOptions.Update:
                    return FrameAction.Update;
                default:
                    return FrameAction.Skip;
            }
        }

        /// <summary>
        /// Adds the rows of the options; the answers can be chosen only while solving
        /// automatically is on.
        /// </summary>
        public void CreateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(SolveAutomaticallyRuleName,
                FramingLocalizationUtils.GetString("globalCaptionSolveFrameProblemsAutomatically"), SolveFrameProblemsAutomatically));
            ruleParameters.Add(RuleParameterExtended.CreateEnumParameter(AlreadyFramedRuleName,
                FramingLocalizationUtils.GetString("globalCaptionFrameHostAlreadyFramed"), FrameHostAlreadyFramedResolve));
            ruleParameters.Add(RuleParameterExtended.CreateEnumParameter(LinkOrDataMissingRuleName,
                FramingLocalizationUtils.GetString("globalCaptionFrameLinkOrOtherDataIsMissing"), FrameLinkOrOtherDataIsMissingResolve));
            AutoSolvePropertyChanged(ruleParameters);
        }

        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            SolveFrameProblemsAutomatically = ruleParameters.UpdateBoolean(SolveAutomaticallyRuleName, SolveFrameProblemsAutomatically);
            FrameHostAlreadyFramedResolve = ruleParameters.UpdateEnum(AlreadyFramedRuleName, FrameHostAlreadyFramedResolve);
            FrameLinkOrOtherDataIsMissingResolve = ruleParameters.UpdateEnum(LinkOrDataMissingRuleName, FrameLinkOrOtherDataIsMissingResolve);
        }

        /// <summary>
        /// Makes the answers editable only while solving automatically is on.
        /// </summary>
        public static void AutoSolvePropertyChanged(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            bool automatic = ruleParameters.UpdateBoolean(SolveAutomaticallyRuleName, false);
            ruleParameters.SetReadOnlyForParameter(AlreadyFramedRuleName, !automatic);
            ruleParameters.SetReadOnlyForParameter(LinkOrDataMissingRuleName, !automatic);
        }
    }
}

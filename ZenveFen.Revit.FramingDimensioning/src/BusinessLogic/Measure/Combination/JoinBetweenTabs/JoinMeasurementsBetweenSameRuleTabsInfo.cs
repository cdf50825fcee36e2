/*
 * Holds a rule identifier and a priority string. JoinSameRuleDifferentTabs groups infos by the
 * identifier and uses priority "0" as the merge target.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    public class JoinMeasurementsBetweenSameRuleTabsInfo
    {
        public string RuleUid;
        public string Priority;

        public JoinMeasurementsBetweenSameRuleTabsInfo(string ruleUid, string priority)
        {
            RuleUid = ruleUid;
            Priority = priority;
        }
    }
}

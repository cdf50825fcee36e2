/*
 * Exchanges values with a rule parameter set in both directions. One method adds parameters using
 * a length format and a group identifier; the other updates values from a result set.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters;
    using Autodesk.Revit.DB;

    public interface IRuleParameterProvider
    {
        /// <summary>
        /// The set is passed by ref, so an implementation may replace the caller's instance.
        /// </summary>
        void AddRuleParameters(ref RuleParameterSet ruleParameterSet, Document doc, string lengthFormat, string groupIdent);

        void UpdateFromRuleParameters(Document doc, RuleParameterSet rezultParameters);
    }
}

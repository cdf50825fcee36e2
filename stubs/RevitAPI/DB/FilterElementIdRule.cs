// Stand-in for Autodesk.Revit.DB.FilterElementIdRule (Revit API): compares the element id that a
// parameter holds with the rule's id.
namespace Autodesk.Revit.DB
{
    public class FilterElementIdRule : FilterRule
    {
        private readonly ParameterValueProvider _valueProvider;
        private readonly FilterNumericRuleEvaluator _evaluator;
        private readonly ElementId _ruleValue;

        /// <summary>
        /// Unlike Revit, whose constructor throws on a null argument, this stub stores any of the
        /// three without a check.
        /// </summary>
        public FilterElementIdRule(ParameterValueProvider valueProvider, FilterNumericRuleEvaluator evaluator, ElementId ruleValue)
        {
            _valueProvider = valueProvider;
            _evaluator = evaluator;
            _ruleValue = ruleValue;
        }

        internal override bool ElementPasses(Element element)
        {
            Parameter parameter = _valueProvider.GetParameter(element);
            if (parameter == null || parameter.StorageType != StorageType.ElementId) return false;
            ElementId value = parameter.AsElementId();
            return value != null && _evaluator.Evaluate(value.IntegerValue.CompareTo(_ruleValue.IntegerValue));
        }
    }
}

// Stand-in for Autodesk.Revit.DB.FilterNumericRuleEvaluator (Revit API): compares a numeric value with
// a rule's value.
namespace Autodesk.Revit.DB
{
    public abstract class FilterNumericRuleEvaluator
    {
        /// <summary>Stand-in: the result of the comparison of the two, as CompareTo gives it.</summary>
        internal abstract bool Evaluate(int comparison);
    }
}

// Stand-in for Autodesk.Revit.DB.FilterNumericEquals (Revit API): passes a value equal to the rule's value.
namespace Autodesk.Revit.DB
{
    public class FilterNumericEquals : FilterNumericRuleEvaluator
    {
        internal override bool Evaluate(int comparison) => comparison == 0;
    }
}

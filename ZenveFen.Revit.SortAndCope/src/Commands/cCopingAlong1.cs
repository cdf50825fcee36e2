/*
 * A Revit command built on SortAndCopeCommand, set apart only by its Action string "CopingAlong1".
 */
using Autodesk.Revit.Attributes;

namespace ZenveFen.Revit.SortAndCope.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cCopingAlong1 : SortAndCopeCommand
    {
        public override string Action => "CopingAlong1";
    }
}

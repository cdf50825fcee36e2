/*
 * A Revit command built on SortAndCopeCommand, set apart only by its Action string
 * "Coping2Columns".
 */
using Autodesk.Revit.Attributes;

namespace ZenveFen.Revit.SortAndCope.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cCoping2Columns : SortAndCopeCommand
    {
        public override string Action => "Coping2Columns";
    }
}

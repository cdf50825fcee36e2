/*
 * A Revit command built on SortAndCopeCommand, set apart only by its Action string
 * "CopingSelected".
 */
using Autodesk.Revit.Attributes;

namespace ZenveFen.Revit.SortAndCope.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cCopingSelected : SortAndCopeCommand
    {
        public override string Action => "CopingSelected";
    }
}

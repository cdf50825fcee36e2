/*
 * A Revit command built on SortAndCopeCommand, set apart only by its Action string
 * "RemoveCopings".
 */
using Autodesk.Revit.Attributes;

namespace ZenveFen.Revit.SortAndCope.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cRemoveCopings : SortAndCopeCommand
    {
        public override string Action => "RemoveCopings";
    }
}

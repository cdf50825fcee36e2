/*
 * A Revit command built on SortAndCopeCommand, set apart only by its Action string
 * "ChangeCopingDistance".
 */
using Autodesk.Revit.Attributes;

namespace ZenveFen.Revit.SortAndCope.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cChangeCopingDistance : SortAndCopeCommand
    {
        public override string Action => "ChangeCopingDistance";
    }
}

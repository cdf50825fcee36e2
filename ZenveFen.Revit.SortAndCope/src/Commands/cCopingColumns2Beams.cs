/*
 * A Revit command built on SortAndCopeCommand, set apart only by its Action string
 * "CopingColumns2Beams".
 */
using Autodesk.Revit.Attributes;

namespace ZenveFen.Revit.SortAndCope.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cCopingColumns2Beams : SortAndCopeCommand
    {
        public override string Action => "CopingColumns2Beams";
    }
}

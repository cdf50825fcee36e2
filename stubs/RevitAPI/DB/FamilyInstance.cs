// Stand-in for Autodesk.Revit.DB.FamilyInstance (Revit API): a placed family symbol.
namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        public FamilyInstance(FamilySymbol symbol)
        {
            Symbol = symbol;
        }

        public FamilySymbol Symbol { get; set; }

        public Element Host { get; set; }

        /// <summary>Stand-in: the MEP space the instance stands in, as the host set it.</summary>
        public Mechanical.Space Space { get; set; }

        public override ElementId GetTypeId() => Symbol?.Id ?? base.GetTypeId();
    }
}

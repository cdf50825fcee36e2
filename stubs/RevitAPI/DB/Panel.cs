// Stand-in for Autodesk.Revit.DB.Panel (Revit API): a panel of a curtain wall or curtain system.
namespace Autodesk.Revit.DB
{
    public class Panel : FamilyInstance
    {
        public Panel(FamilySymbol symbol) : base(symbol)
        {
        }
    }
}

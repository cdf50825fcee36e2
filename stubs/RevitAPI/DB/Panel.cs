// Stand-in for Autodesk.Revit.DB.Panel (Revit API): a panel of a curtain wall or curtain system.
namespace Autodesk.Revit.DB
{
    public class Panel : FamilyInstance
    {
        public Panel(FamilySymbol symbol) : base(symbol)
        {
        }

        /// <summary>The panel's placement, as its instance transform.</summary>
        public Transform Transform => GetTransform();
    }
}

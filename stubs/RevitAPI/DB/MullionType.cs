// Stand-in for Autodesk.Revit.DB.MullionType (Revit API): a type of curtain wall mullion.
namespace Autodesk.Revit.DB
{
    public class MullionType : FamilySymbol
    {
        public MullionType(Family family) : base(family) { }
    }
}

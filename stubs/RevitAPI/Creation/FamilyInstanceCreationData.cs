// Stand-in for Autodesk.Revit.Creation.FamilyInstanceCreationData (Revit API): what one instance of a
// batch is made of, for Document.NewFamilyInstances2.
namespace Autodesk.Revit.Creation
{
    public class FamilyInstanceCreationData
    {
        internal FamilyInstanceCreationData(Autodesk.Revit.DB.Curve curve, Autodesk.Revit.DB.FamilySymbol symbol, Autodesk.Revit.DB.Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            Curve = curve;
            Symbol = symbol;
            Level = level;
            StructuralType = structuralType;
        }

        internal Autodesk.Revit.DB.Curve Curve { get; }

        internal Autodesk.Revit.DB.FamilySymbol Symbol { get; }

        internal Autodesk.Revit.DB.Level Level { get; }

        internal Autodesk.Revit.DB.Structure.StructuralType StructuralType { get; }
    }
}

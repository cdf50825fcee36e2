// Stand-in for Autodesk.Revit.Creation.Application (Revit API): the session's creation methods, which make
// geometry that no document holds.
namespace Autodesk.Revit.Creation
{
    public class Application
    {
        /// <summary>Options for reading an element's geometry, as Revit's defaults.</summary>
        public Autodesk.Revit.DB.Options NewGeometryOptions() => new Autodesk.Revit.DB.Options();

        /// <summary>The data of a curve-based instance for a batch creation.</summary>
        public FamilyInstanceCreationData NewFamilyInstanceCreationData(Autodesk.Revit.DB.Curve curve, Autodesk.Revit.DB.FamilySymbol symbol, Autodesk.Revit.DB.Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType) =>
            new FamilyInstanceCreationData(curve, symbol, level, structuralType);
    }
}

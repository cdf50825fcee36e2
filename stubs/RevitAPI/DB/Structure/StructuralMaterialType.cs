// Stand-in for Autodesk.Revit.DB.Structure.StructuralMaterialType (Revit API); values as Revit's.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralMaterialType
    {
        Undefined = 0,
        Steel = 1,
        Concrete = 2,
        PrecastConcrete = 3,
        Wood = 4,
        Other = 5,
        /// <summary>Stand-in: the metal framing material that the CNC Exporter's menu tells apart.</summary>
        Metal = 6,
    }
}

// Stand-in for Autodesk.Revit.DB.StructuralAsset (Revit API): the physical properties of a material; the stand-in keeps its name and density (mass per cubic foot).
namespace Autodesk.Revit.DB
{
    public class StructuralAsset
    {
        public StructuralAsset(string name, StructuralAssetClass structuralAssetClass)
        {
            Name = name;
            StructuralAssetClass = structuralAssetClass;
        }

        public string Name { get; set; }

        public StructuralAssetClass StructuralAssetClass { get; }

        /// <summary>Mass per unit volume, in kilograms per cubic foot (Revit's internal units).</summary>
        public double Density { get; set; }
    }
}

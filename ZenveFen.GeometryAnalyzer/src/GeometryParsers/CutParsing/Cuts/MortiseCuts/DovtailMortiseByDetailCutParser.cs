using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    /// <summary>
    /// Dovetail mortises cut by a detail: a structural connection family whose family name names
    /// a dovetail mortise.
    /// </summary>
    public class DovtailMortiseByDetailCutParser
    {
        public static bool IsDovtailMortiseElement(FamilyInstance familyInstance)
        {
            var familyName = familyInstance.Symbol.FamilyName;
            return DetailFamilyNames.NamesDovetail(familyName) && DetailFamilyNames.Names(familyName, "mortise");
        }
    }
}

using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts
{
    /// <summary>
    /// Dovetail tenons cut by a dovetail detail: a structural connection family whose family name
    /// names a dovetail tenon.
    /// </summary>
    public class DovtailTenonByDovtailDetailCutParser
    {
        public static bool IsDovtailTenonsElement(FamilyInstance familyInstance)
        {
            var familyName = familyInstance.Symbol.FamilyName;
            return DetailFamilyNames.NamesDovetail(familyName) && DetailFamilyNames.Names(familyName, "tenon");
        }
    }
}

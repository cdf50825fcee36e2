using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    /// <summary>
    /// Tenons cut by a detail: a structural connection family whose family name names a tenon.
    /// </summary>
    public class TenonByDetailCutParser
    {
        /// <summary>
        /// A tenon detail whose family name names it rounded (or round).
        /// </summary>
        public static bool IsRoundedTenon(FamilyInstance familyInstance)
        {
            var familyName = familyInstance.Symbol.FamilyName;
            return DetailFamilyNames.Names(familyName, "tenon") && DetailFamilyNames.Names(familyName, "round");
        }
    }
}

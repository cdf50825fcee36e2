using Autodesk.Revit.DB;

namespace ZenveFen.Revit.SortAndCope.Core
{
    /// <summary>
    /// The extension form (beam.isBeam(), angle.Tangent()) in which the commands call Core's rules.
    /// </summary>
    public static class CoreExtensions
    {
        public static bool isBeam(this FamilyInstance beam) => Core.isBeam(beam);

        public static double Tangent(this double angleRadians) => Core.Tangent(angleRadians);
    }
}

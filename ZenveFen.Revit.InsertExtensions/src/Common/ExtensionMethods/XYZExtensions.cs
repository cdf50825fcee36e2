/*
 * Tests two vectors for parallelism by normalizing both and comparing within a tolerance,
 * defaulting to 0.0001.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class XYZExtensions
    {
        public static bool IsParallel(this XYZ source, XYZ other, double tolerance = 0.0001)
        {
            var sourceNorm = source.Normalize();
            var otherNorm = other.Normalize();

            // Comparing against the negated vector too makes opposite directions count as
            // parallel, such as (0,0,1) and (0,0,-2).
            return sourceNorm.IsAlmostEqualTo(otherNorm, tolerance) 
                || sourceNorm.IsAlmostEqualTo(-otherNorm, tolerance);
        }
    }
}

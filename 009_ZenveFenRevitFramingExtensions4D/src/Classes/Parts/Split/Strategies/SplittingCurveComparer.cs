using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplittingCurveComparer : IEqualityComparer<SplittingCurve>
    {
        /// <summary>
        /// Two curves are equal when their geometry matches within 0.0001 ft. Tag and source
        /// element are ignored.
        /// </summary>
        public bool Equals(SplittingCurve x, SplittingCurve y)
        {
            return Geometry.CurveUtils.IsCurvesEqual(x.SplitCurve, y.SplitCurve, 0.0001);
        }

        public int GetHashCode(SplittingCurve obj)
        {
            // Hashes from the endpoint text. Curves that are equal within the tolerance but whose
            // endpoints print differently can land in different buckets. A reversed curve hashes
            // differently.
            try
            {
                return (Geometry.CurveUtils.GetEndPoint(obj.SplitCurve, 0).ToString() + Geometry.CurveUtils.GetEndPoint(obj.SplitCurve, 1).ToString()).GetHashCode();
            }
            catch { }

            // If endpoint access fails, falls back to the reference hash.
            return obj.GetHashCode();
        }
    }
}

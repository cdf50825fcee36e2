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
            // Equality uses a tolerance, so no coordinate-based hash stays consistent with it.
            // All curves share one hash and Equals decides.
            return 0;
        }
    }
}

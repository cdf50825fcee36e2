using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Geometry.DataClasses
{
    /// <summary>
    /// Profiles are equal when they hold as many curves and each curve of the one equals a curve of
    /// the other, in either direction: the same hole, whatever objects hold it.
    /// </summary>
    public class ProfileCurveModelEqualityComparer : IEqualityComparer<ProfileCurveModel>
    {
        public bool Equals(ProfileCurveModel x, ProfileCurveModel y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            var curvesX = x.AllCurves;
            var curvesY = y.AllCurves;
            return curvesX.Count == curvesY.Count && curvesX.All(c => c.IsCurvesEqualAnyDirection(curvesY));
        }

        public int GetHashCode(ProfileCurveModel obj)
        {
            return obj?.AllCurves.Count ?? 0;
        }
    }
}

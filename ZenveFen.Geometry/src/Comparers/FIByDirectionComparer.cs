using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Orders family instances by where they stand along a direction: the middle of the location
    /// curve, or the location point, projected on it (first the one furthest against it).
    /// </summary>
    public class FIByDirectionComparer : IComparer<FamilyInstance>
    {
        private readonly XYZ_ByDirectionComparer _points;

        public FIByDirectionComparer(XYZ direction)
        {
            _points = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(FamilyInstance x, FamilyInstance y)
        {
            return _points.Compare(PlaceOf(x), PlaceOf(y));
        }

        private static XYZ PlaceOf(FamilyInstance instance)
        {
            return instance.GetLocationCurveCurve()?.GetMiddlePointOfCurve() ?? instance.GetLocationPointPoint();
        }
    }
}

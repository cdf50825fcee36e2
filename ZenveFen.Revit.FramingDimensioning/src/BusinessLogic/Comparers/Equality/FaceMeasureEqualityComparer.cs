/*
 * Decides whether two face measures match. They need the same Count, left-to-right spans of equal
 * length within tolerance, and spans that still match after projection onto the first measure's
 * width and length planes. The hash mixes only directions and Count, which leaves position and
 * length to Equals.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using ZenveFen.Utilities.Comparers;
using ZenveFen.Geometry.Comparers;

using ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class FaceMeasureEqualityComparer : IEqualityComparer<FaceMeasureBase>
    {
        #region FIELDS
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private IEqualityComparer<double> _doubleEqualityComparer;
        #endregion

        public FaceMeasureEqualityComparer()
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _doubleEqualityComparer = new DoubleEqualityComparerWithTolerance();
        }

        public bool Equals(FaceMeasureBase measure1, FaceMeasureBase measure2)
        {
            if(measure1.Count != measure2.Count)
                return false;

            // Line.CreateBound rejects endpoints closer than Revit's short-curve tolerance, so a
            // measure whose Left and Right coincide throws here.
            Line lineMeasure1 = Line.CreateBound(measure1.Left, measure1.Right);
            Line lineMeasure2 = Line.CreateBound(measure2.Left, measure2.Right);

            bool twoLinesHaveTheSameLength = _doubleEqualityComparer.Equals(lineMeasure1.Length, lineMeasure2.Length);

            if(!twoLinesHaveTheSameLength)
                return false;

            // Both lines are projected with measure1's planes only; measure2's planes are never
            // read.
            Plane[] planes = new[] {measure1.WidthPlane, measure1.LengthPlane};
            IEqualityComparer<Line> lineOnPlanesEqualityComparer = new LineOnPlanesEqualityComparer(planes);

            return lineOnPlanesEqualityComparer.Equals(lineMeasure1, lineMeasure2);
        }

        public int GetHashCode(FaceMeasureBase measure)
        {
            // Each direction is hashed together with its negation, so reversing RightDirection or
            // UpDirection leaves the hash unchanged, because h(v)^h(-v) equals h(-v)^h(v).
            return _pointEqualityComparer.GetHashCode(measure.RightDirection) ^
                   _pointEqualityComparer.GetHashCode(measure.UpDirection) ^
                   _pointEqualityComparer.GetHashCode(-measure.RightDirection) ^
                   _pointEqualityComparer.GetHashCode(-measure.UpDirection) ^
                   measure.Count.GetHashCode();
        }
    }
}

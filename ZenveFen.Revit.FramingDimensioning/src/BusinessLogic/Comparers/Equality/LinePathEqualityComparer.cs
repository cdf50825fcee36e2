/*
 * Treats two lines as lying on one path when their directions pass ParallelVectorEqualityComparer
 * and line2's origin, projected onto a plane built from line1's direction and origin, lands on
 * line1's origin. Lengths are not compared.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class LinePathEqualityComparer : IEqualityComparer<Autodesk.Revit.DB.Line>
    {
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private IEqualityComparer<XYZ> _parallelVectorEqualityComparer;

        public LinePathEqualityComparer()
        {
            _pointEqualityComparer = new PointEqualityComparer();
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer();
        }

        public bool Equals(Autodesk.Revit.DB.Line line1, Autodesk.Revit.DB.Line line2)
        {
            bool isOnSamePath = _parallelVectorEqualityComparer.Equals(line1.Direction, line2.Direction);

            if(!isOnSamePath) return false;

            // If NewPlane takes the direction as the normal, origins (0,0,0) and (5,0,0) on
            // X-direction lines both project to (0,0,0) and match, while (5,1,0) projects to
            // (0,1,0) and does not.
            Plane plane = PlaneUtils.NewPlane(line1.Direction, line1.Origin);

            XYZ pFrom2Proj = plane.Project(line2.Origin);

            return _pointEqualityComparer.Equals(pFrom2Proj, line1.Origin);
        }

        public int GetHashCode(Autodesk.Revit.DB.Line line)
        {
            // Only direction feeds the hash, so parallel lines on different paths share a bucket
            // and Equals tells them apart.
            return _parallelVectorEqualityComparer.GetHashCode(line.Direction);
        }
    }
}

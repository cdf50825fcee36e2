using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// Orders edge points along a direction: first the one furthest against it, so the first and
    /// the last are the most distant pair.
    /// </summary>
    public class PointAndEdgeDirectionComaparer : IComparer<PointAndItem>
    {
        private readonly XYZ_ByDirectionComparer _pointComparer;

        public PointAndEdgeDirectionComaparer(XYZ direction)
        {
            _pointComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(PointAndItem x, PointAndItem y)
        {
            return _pointComparer.Compare(x.Point, y.Point);
        }
    }
}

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
        private readonly XYZ_ByDirectionComparer _points;

        public PointAndEdgeDirectionComaparer(XYZ direction)
        {
            _points = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(PointAndItem x, PointAndItem y)
        {
            return _points.Compare(x.Point, y.Point);
        }
    }
}

using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Orders the points where a line met faces (each with its face) along a direction: first the
    /// one furthest against it.
    /// </summary>
    public class PointAndElementComaparer : IComparer<Tuple<XYZ, Face>>
    {
        private readonly XYZ_ByDirectionComparer _points;

        /// <summary>The points compare by the direction alone; the faces' document takes no part.</summary>
        public PointAndElementComaparer(XYZ direction, Document document)
        {
            _points = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, Face> x, Tuple<XYZ, Face> y)
        {
            return _points.Compare(x.Item1, y.Item1);
        }
    }
}

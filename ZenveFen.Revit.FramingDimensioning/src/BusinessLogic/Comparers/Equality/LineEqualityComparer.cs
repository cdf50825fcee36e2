/*
 * Compares Revit lines endpoint by endpoint through a point comparer, which by default is a
 * PointEqualityComparer built with precision 4.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class LineEqualityComparer : IEqualityComparer<Autodesk.Revit.DB.Line>
    {
        private readonly int _precision;
        private readonly double _tolerance;

        private IEqualityComparer<XYZ> _pointEqualityComparer;

        public LineEqualityComparer()
            : this(4) { }

        public LineEqualityComparer(int precision)
            : this(precision, new PointEqualityComparer(precision))
        { }

        /// <summary>
        /// With this constructor the supplied point comparer alone decides equality; precision does
        /// not reach it.
        /// </summary>
        public LineEqualityComparer(int precision, IEqualityComparer<XYZ> pointEqualityComparer)
        {
            _precision = precision;
            // Precision 4 gives 10^-4 = 0.0001.
            _tolerance = Math.Pow(10, -_precision);
            _pointEqualityComparer = pointEqualityComparer;
        }

        public bool Equals(Autodesk.Revit.DB.Line line1, Autodesk.Revit.DB.Line line2)
        {
            XYZ lineFrom1 = line1.GetEndPoint(0), lineTo1 = line1.GetEndPoint(1);
            XYZ lineFrom2 = line2.GetEndPoint(0), lineTo2 = line2.GetEndPoint(1);

            // Start is matched to start and end to end, so a line from A to B does not equal one
            // from B to A, although the two get the same hash because XOR ignores order.
            return _pointEqualityComparer.Equals(lineFrom1, lineFrom2)
                && _pointEqualityComparer.Equals(lineTo1, lineTo2);
        }

        public int GetHashCode(Autodesk.Revit.DB.Line line)
        {
            return _pointEqualityComparer.GetHashCode(line.GetEndPoint(0)) ^ _pointEqualityComparer.GetHashCode(line.GetEndPoint(1));
        }
    }
}

/*
 * Orders point-and-segment tuples by their Item1 point along a fixed direction, using
 * XYZ_ByDirectionComparer.
 */
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    public class TupleXYZCurveAndSegmentInfoByDirectionComparer : IComparer<Tuple<XYZ, CurveAndSegmentInfo>>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public TupleXYZCurveAndSegmentInfoByDirectionComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, CurveAndSegmentInfo> x, Tuple<XYZ, CurveAndSegmentInfo> y)
        {
            try
            {
                // Only the point is compared; the CurveAndSegmentInfo in Item2 has no effect on
                // the order. Any exception gives 0.
                return _xyzComparer.Compare(x.Item1, y.Item1);
            }
            catch
            {
            }
            return 0;
        }
    }
}

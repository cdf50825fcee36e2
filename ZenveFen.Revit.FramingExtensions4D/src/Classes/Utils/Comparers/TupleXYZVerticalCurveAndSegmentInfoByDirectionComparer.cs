/*
 * Orders tuples of a point and a curve with its vertical segment by their Item1 point along a
 * fixed direction, using XYZ_ByDirectionComparer.
 */
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    public class TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer : IComparer<Tuple<XYZ, CurveAndVerticalSegment>>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, CurveAndVerticalSegment> x, Tuple<XYZ, CurveAndVerticalSegment> y)
        {
            try
            {
                // Item2 plays no part in the order. If the comparison throws, the pair is reported
                // as equal.
                return _xyzComparer.Compare(x.Item1, y.Item1);
            }
            catch
            {
            }
            return 0;
        }
    }
}

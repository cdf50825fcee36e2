/*
 * Orders pairs of a point and a split by where the point lies along a given direction. The
 * comparison is delegated to XYZ_ByDirectionComparer and looks only at the points.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class TupleXYZComparer : IComparer<Tuple<XYZ, SegmentSplitInfo>>
    {
        private ZenveFen.Geometry.Comparers.XYZ_ByDirectionComparer _xyzComparer;

        public TupleXYZComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new ZenveFen.Geometry.Comparers.XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, SegmentSplitInfo> x, Tuple<XYZ, SegmentSplitInfo> y)
        {
            // Any exception, for example from a null pair, makes the two pairs compare as equal.
            try
            {
                return _xyzComparer.Compare(x.Item1, y.Item1);
            }
            catch { }
            return 0;
        }
    }
}

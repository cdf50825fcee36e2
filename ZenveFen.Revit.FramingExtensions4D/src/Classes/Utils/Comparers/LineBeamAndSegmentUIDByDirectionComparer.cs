/*
 * Orders beam-and-segment records by where the first endpoint of their SegmentLine lies along a
 * fixed direction, using XYZ_ByDirectionComparer.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    public class LineBeamAndSegmentUIDByDirectionComparer : IComparer<LineBeamAndSegmentUID>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public LineBeamAndSegmentUIDByDirectionComparer(XYZ direction)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(LineBeamAndSegmentUID x, LineBeamAndSegmentUID y)
        {
            try
            {
                // Only endpoint 0 is used, so the result depends on which way each SegmentLine
                // runs. Any exception makes the pair compare as equal.
                return _xyzComparer.Compare(CurveUtils.GetEndPoint(x.SegmentLine, 0), CurveUtils.GetEndPoint(y.SegmentLine, 0));
            }
            catch
            {
            }
            return 0;
        }
    }
}

/*
 * Orders pairs of a curve and a vertical segment by where their curve's first endpoint lies along
 * a given direction, using XYZ_ByDirectionComparer.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers
{

    public class CurveAndVerticalFrameSegmentByDirectionComparer : IComparer<CurveAndVerticalSegment>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public CurveAndVerticalFrameSegmentByDirectionComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(CurveAndVerticalSegment x, CurveAndVerticalSegment y)
        {
            try
            {
                // Only endpoint 0 of each curve C is compared. Any exception makes the two items
                // compare as equal (0), so a sort never fails because of this comparer.
                return _xyzComparer.Compare(CurveUtils.GetEndPoint(x.C, 0), CurveUtils.GetEndPoint(y.C, 0));
            }
            catch
            {
            }
            return 0;
        }
    }
}

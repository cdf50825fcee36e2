/*
 * Orders vertical frame segments by the endpoint of each segment's ProfileCurve along a given
 * direction, using XYZ_ByDirectionComparer.
 */
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
    public class VerticalFrameSegmentByDirectionComparer : IComparer<VerticalFrameSegment>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public VerticalFrameSegmentByDirectionComparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(VerticalFrameSegment x, VerticalFrameSegment y)
        {
            try
            {
                // Both segments are compared by the point that GetEndPoint returns. Any exception,
                // such as a missing ProfileCurve, makes them compare as equal.
                return _xyzComparer.Compare(x.ProfileCurve.GetEndPoint(), y.ProfileCurve.GetEndPoint());
            }
            catch
            {
            }
            return 0;
        }
    }
}

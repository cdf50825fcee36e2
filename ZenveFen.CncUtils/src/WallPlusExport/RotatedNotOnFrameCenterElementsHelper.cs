using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.CncUtils.WallPlusExport
{
    /// <summary>
    /// Brings the members that are rotated out of the frame's plane or stand off its centre onto
    /// the plane of the frame (through the host's location line, across the frame's normal), so
    /// that the machine takes the frame as one plane.
    /// </summary>
    public class RotatedNotOnFrameCenterElementsHelper
    {
        private readonly Plane _framePlane;

        public RotatedNotOnFrameCenterElementsHelper(Element frameHost, List<TotalFrame> frames)
        {
            var normal = frames?.Select(x => x?.CommonWallFrameInfo?.FrameV?.Normal).FirstOrDefault(x => x != null);
            var line = frameHost?.GetLocationCurveCurve() as Line;
            if (normal != null && line != null)
            {
                _framePlane = Plane.CreateByNormalAndOrigin(normal, line.GetEndPoint(0));
            }
        }

        /// <summary>The elements, each line that leaves the frame's plane replaced by its projection onto it.</summary>
        public List<CNCElement> ProjectRotatedNotCenteredElementsOnFramePlane(List<CNCElement> elements)
        {
            if (_framePlane == null)
            {
                return elements;
            }
            foreach (var element in elements)
            {
                if (element.CurveOfInstance is Line line)
                {
                    var start = ProjectionUtils.PointProjectionOnPlane(_framePlane, line.GetEndPoint(0));
                    var end = ProjectionUtils.PointProjectionOnPlane(_framePlane, line.GetEndPoint(1));
                    if ((!start.IsAlmostEqualTo(line.GetEndPoint(0)) || !end.IsAlmostEqualTo(line.GetEndPoint(1))) && start.DistanceTo(end) > 0.001)
                    {
                        element.CurveOfInstance = Line.CreateBound(start, end);
                    }
                }
            }
            return elements;
        }
    }
}

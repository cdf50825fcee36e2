using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;

namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// A member of a frame as a CNC machine takes it: the instance on its location curve, the frame
    /// it belongs to, and the commands (machine operations) found for it with their distances
    /// from its start.
    /// </summary>
    public class CNCElement : FamilyInstanceCurve
    {
        public CNCElement() : base(null, null)
        {
        }

        public CNCElement(FamilyInstance instance, Curve curve) : base(instance, curve)
        {
        }

        /// <summary>The member as found, with its connections and operations.</summary>
        protected CNCElement(CNCElement member) : base(member.InstanceElement, member.CurveOfInstance)
        {
            ParentElement = member.ParentElement;
            MemberType = member.MemberType;
            RawCommandsAndDistances = member.RawCommandsAndDistances;
            LenghtenedLine = member.LenghtenedLine;
            startLenght = member.startLenght;
            ConnectedElements = member.ConnectedElements;
            PointOfInstance = member.PointOfInstance;
            TypeOfConnection = member.TypeOfConnection;
            ExternalCommandCode = member.ExternalCommandCode;
        }

        /// <summary>The frame's host (a wall, floor, roof or truss).</summary>
        public Element ParentElement;

        public CNCElementType MemberType;

        /// <summary>The machine operations: each a distance from the member's start and the command code.</summary>
        public List<Tuple<double, string>> RawCommandsAndDistances;

        /// <summary>
        /// The location line with the member's ends lengthened to its real ends; the location line
        /// itself until CollectLengheningData sets it.
        /// </summary>
        public Line LenghtenedLine { get => _lenghtenedLine ?? CurveOfInstance as Line; set => _lenghtenedLine = value; }

        internal Line _lenghtenedLine;

        /// <summary>
        /// The length the machine cuts: that of the lengthened line, else that of the location
        /// curve.
        /// </summary>
        public double memberLenght => LenghtenedLine?.Length ?? CurveOfInstance?.Length ?? 0;

        public string FM_SortMark => CNCElementCollection.GetFM_SortMark(InstanceElement);

        /// <summary>
        /// The sort mark of the member's host member ("FM HostMemberSortMark", or the older
        /// "FM HostSortMark" when that is empty).
        /// </summary>
        public string FM_HostMemberSortMark
        {
            get
            {
                var mark = InstanceElement.GetParameterValueString("FM HostMemberSortMark");
                return string.IsNullOrWhiteSpace(mark) ? InstanceElement.GetParameterValueString("FM HostSortMark") : mark;
            }
        }

        public string FramingMemberType => InstanceElement.GetParameterValueString("Framing Member Type");

        /// <summary>How far the lengthened line reaches back before the location curve's start.</summary>
        public double startLenght;

        /// <summary>The members that meet this one, each with the point where it meets it.</summary>
        public List<CNCElement> ConnectedElements = new List<CNCElement>();

        /// <summary>The point on this member's line where it meets the member it is connected to.</summary>
        public XYZ PointOfInstance;

        /// <summary>As a connected element: how the member it is connected to meets it.</summary>
        public CncConnectionType TypeOfConnection;

        /// <summary>
        /// As a connected element: the operation it brings onto the member it is connected to (its
        /// own "CNC Command"); null when it has none.
        /// </summary>
        public string ExternalCommandCode;

        /// <summary>
        /// Sets LenghtenedLine: the location line reaching to the member's real ends, taken from its
        /// solids with fromGeometry, else from its start and end extension parameters with
        /// fromExtensionParameters, else the location line itself. A member whose location curve is
        /// not a line gets none.
        /// </summary>
        public void CollectLengheningData(bool fromExtensionParameters, bool fromGeometry)
        {
            if (!(CurveOfInstance is Line line) || !line.IsBound)
            {
                LenghtenedLine = null;
                return;
            }
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            double startExtension = 0;
            double endExtension = 0;
            if (fromGeometry)
            {
                double reach = line.Length + 100;
                var probe = Line.CreateBound(start - line.Direction * reach, end + line.Direction * reach);
                var options = new SolidCurveIntersectionOptions { ResultType = SolidCurveIntersectionMode.CurveSegmentsInside };
                var along = new List<double>();
                foreach (var solid in InstanceElement.GetSolids())
                {
                    var inside = solid.IntersectWithCurve(probe, options);
                    for (int i = 0; i < inside.SegmentCount; i++)
                    {
                        var segment = inside.GetCurveSegment(i);
                        along.Add((segment.GetEndPoint(0) - start).DotProduct(line.Direction));
                        along.Add((segment.GetEndPoint(1) - start).DotProduct(line.Direction));
                    }
                }
                if (along.Count > 0)
                {
                    startExtension = -along.Min();
                    endExtension = along.Max() - line.Length;
                }
            }
            else if (fromExtensionParameters)
            {
                startExtension = InstanceElement.get_Parameter(BuiltInParameter.START_EXTENSION)?.AsDouble() ?? 0;
                endExtension = InstanceElement.get_Parameter(BuiltInParameter.END_EXTENSION)?.AsDouble() ?? 0;
            }
            startLenght = startExtension;
            LenghtenedLine = Line.CreateBound(start - line.Direction * startExtension, end + line.Direction * endExtension);
        }
    }
}

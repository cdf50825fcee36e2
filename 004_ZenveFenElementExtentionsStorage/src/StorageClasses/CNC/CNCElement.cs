using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;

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

        /// <summary>The frame's host (a wall, floor, roof or truss).</summary>
        public Element ParentElement;

        public CNCElementType MemberType;

        /// <summary>The machine operations: each a distance from the member's start and the command code.</summary>
        public List<Tuple<double, string>> RawCommandsAndDistances;

        /// <summary>The location line with the member's ends lengthened to its real ends.</summary>
        public Line LenghtenedLine;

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
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Analyzers;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A profile contour read along the frame's vectors: the plane it lies in (P), the bounding
    /// planes it is measured by (BP), its outer loop (ContourLoop) and the closed loops inside it
    /// that are cut out as well (AdditionalInnerClosedLoops, e.g. drillings milled as contours).
    /// </summary>
    public class ProfileByVectors
    {
        public Plane P { get; set; }

        public BoundingPlanes BP { get; set; }

        public List<Curve> ContourLoop { get; set; }

        public List<List<Curve>> AdditionalInnerClosedLoops { get; set; } = new List<List<Curve>>();

        /// <summary>The directions the profile is read along (Right, Top, and its plane's normal N).</summary>
        public PositionVectors PV { get; set; }

        /// <summary>The closed loops inside the outer loop (the profile's openings).</summary>
        public List<List<Curve>> InnerClosedLoops { get; set; } = new List<List<Curve>>();

        /// <summary>
        /// The runs of the outer loop that leave its bounding box's sides (the notches cut into the
        /// outline), each run in the loop's order.
        /// </summary>
        public List<List<Curve>> InnerContourCurves { get; set; } = new List<List<Curve>>();

        /// <summary>The openings and the additional loops together.</summary>
        public List<List<Curve>> AllInnerClosedLoops => InnerClosedLoops.Concat(AdditionalInnerClosedLoops).ToList();

        /// <summary>All the profile's curves: the outer loop's, then those of the loops inside it.</summary>
        public List<Curve> Profile => (ContourLoop ?? new List<Curve>()).Concat(AllInnerClosedLoops.SelectMany(l => l)).ToList();

        /// <summary>
        /// The outer loop running clockwise (seen with PV.Right to the right and PV.Top up) from
        /// its lowest point on the left side.
        /// </summary>
        public List<Curve> ContourLoopStartingFromLeftSide =>
            CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(null, ContourLoop, PV.Right, PV.Top, 1e-6);

        /// <summary>The same loop, run the other way round from the same point.</summary>
        public List<Curve> ContourLoopStartingFromLeftSideCounterclockwise =>
            Enumerable.Reverse(ContourLoopStartingFromLeftSide).Select(c => c.CreateReversed()).ToList();
    }
}

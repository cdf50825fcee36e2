using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A saw cut: a plane through the beam, at one of its ends (an end cut) or along it. Angles are
    /// in radians: Angle is the angle between the beam's axis and the cut's trace on the reference
    /// side, Bevel the angle between the axis and its trace on the side across; a square end cut
    /// has both at π/2.
    /// </summary>
    public class MachineOperation : CutBase
    {
        private const double AngleTolerance = 1e-6;

        public double Angle { get; set; }

        public double Bevel { get; set; }

        /// <summary>
        /// The cut on the other side that makes one ridge or valley cut with this one.
        /// </summary>
        public MachineOperation CombinedCut { get; set; }

        public double CrossMeas1 { get; set; }

        public double CrossMeas2 { get; set; }

        public double CutDepth { get; set; }

        public PositionSide CutFaceSide { get; set; }

        public List<FaceInfo> CutFaces { get; set; } = new List<FaceInfo>();

        public double CutLenght { get; set; }

        public double CutWidth { get; set; }

        public double CutWidthByOppositeSide { get; set; }

        public FaceInfo DepthFace { get; set; }

        public double DepthV { get; set; }

        public double DistanceFromEnd1 { get; set; }

        public double DistanceFromStartOnOposideSide { get; set; }

        public XYZ InsertionPoint { get; set; }

        public Plane MainFacePlane { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// The cuts by their angle, the angles in the order that they first come.
        /// </summary>
        public static Dictionary<double, List<MachineOperation>> GroupEndCutsByAngle(List<MachineOperation> cuts) =>
            GroupBy(cuts, c => c.Angle);

        /// <summary>
        /// The cuts by their bevel, the bevels in the order that they first come.
        /// </summary>
        public static Dictionary<double, List<MachineOperation>> GroupEndCutsByBevel(List<MachineOperation> cuts) =>
            GroupBy(cuts, c => c.Bevel);

        private static Dictionary<double, List<MachineOperation>> GroupBy(List<MachineOperation> cuts, Func<MachineOperation, double> key)
        {
            var groups = new Dictionary<double, List<MachineOperation>>();
            foreach (MachineOperation cut in cuts ?? new List<MachineOperation>())
            {
                double value = key(cut);
                double? existing = groups.Keys.Cast<double?>().FirstOrDefault(k => Math.Abs(k.Value - value) < AngleTolerance);
                if (existing.HasValue)
                {
                    groups[existing.Value].Add(cut);
                }
                else
                {
                    groups.Add(value, new List<MachineOperation> { cut });
                }
            }
            return groups;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers
{
    /// <summary>
    /// Cuts along a beam's sides (hip and ridge cuts, longitudinal cuts).
    /// </summary>
    public class AlongSideCutParser
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Two cuts along the beam on its two sides (left and right of its top) over the same stretch
        /// are made as one: the first gets the second as its CombinedCut, and the second leaves the
        /// beam's cuts.
        /// </summary>
        public static void GroupAlongSideCuts(IParsedBeamWithCuts beam)
        {
            List<MachineOperation> along = beam?.Cuts?.OfType<MachineOperation>()
                .Where(c => c.Type == CutType.HipAndRidge || c.Type == CutType.Longitudinalcut).ToList();
            if (along == null)
            {
                return;
            }
            foreach (MachineOperation cut in along)
            {
                if (!beam.Cuts.Contains(cut) || cut.CombinedCut != null)
                {
                    continue;
                }
                MachineOperation partner = along.FirstOrDefault(other => other != cut && beam.Cuts.Contains(other) && other.CombinedCut == null
                    && other.Type == cut.Type && other.CutFaceSide != cut.CutFaceSide
                    && System.Math.Min(cut.DistanceFromStart1 + cut.CutLenght, other.DistanceFromStart1 + other.CutLenght)
                       - System.Math.Max(cut.DistanceFromStart1, other.DistanceFromStart1) > Tolerance);
                if (partner != null)
                {
                    cut.CombinedCut = partner;
                    beam.Cuts.Remove(partner);
                }
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A log house joint: the lap cuts at one place along the beam, on two to four of its sides,
    /// made as one. Its reference side (Position) is the lap whose machine reference side is
    /// lowest (1 top, 2 front, 3 bottom, 4 back); Lap1 is that lap, Lap2 the lap on the opposite
    /// side, Lap3 the lap on the next side (the reference edge) and Lap4 the lap on the side
    /// across from it; a side without a lap has none. The P values and lap shifts are the
    /// distances of a joint placed by a detail.
    /// </summary>
    public class BlockHouseHalfLapBTL : CutBase
    {
        public BlockHouseHalfLapBTL(List<SeatCut> laps)
        {
            Type = CutType.BlockHouseHalfLap;
            ShapingLapCuts = laps;
            var bySide = new Dictionary<int, SeatCut>();
            foreach (SeatCut lap in laps)
            {
                int side = CutParsingHelperUtils.GetRederenceSide(lap.Position);
                if (!bySide.ContainsKey(side))
                {
                    bySide[side] = lap;
                }
            }
            int reference = bySide.Keys.Min();
            Lap1 = bySide[reference];
            Lap2 = LapOn(bySide, reference + 2);
            Lap3 = LapOn(bySide, reference + 1);
            Lap4 = LapOn(bySide, reference + 3);
            Position = Lap1.Position;
            DistanceFromStart1 = laps.Min(l => l.DistanceFromStart1);
        }

        /// <summary>
        /// The lap cuts that the joint is made of.
        /// </summary>
        public List<SeatCut> ShapingLapCuts { get; }

        public SeatCut Lap1 { get; set; }

        public SeatCut Lap2 { get; set; }

        public SeatCut Lap3 { get; set; }

        public SeatCut Lap4 { get; set; }

        public double Lap3Shift { get; set; }

        public double Lap4Shift { get; set; }

        public double P03 { get; set; }

        public double P08 { get; set; }

        public double P09 { get; set; }

        public double P10 { get; set; }

        public double P11 { get; set; }

        public double P12 { get; set; }

        public double P13 { get; set; }

        public double P14 { get; set; }

        public double P15 { get; set; }

        private static SeatCut LapOn(Dictionary<int, SeatCut> bySide, int side) =>
            bySide.TryGetValue((side - 1) % 4 + 1, out SeatCut lap) ? lap : null;
    }
}

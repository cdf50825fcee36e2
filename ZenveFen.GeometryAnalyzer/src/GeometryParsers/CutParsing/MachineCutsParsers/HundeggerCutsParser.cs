using System.Collections.Generic;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdsMouthCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DrillCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SawCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers
{
    /// <summary>
    /// The cuts of a member as the Hundegger exporter reads them: end cuts are clean cuts at the
    /// start (StartCut) or end (EndCut), cuts on a side keep the side's name (Top, Front, Bottom,
    /// Back: the machine's reference sides 1 to 4), tenons point to the Left or Right end and
    /// square corners are Rectangular. For its CLT machine, the cuts of panels as the BVX exporter
    /// reads them: sides R, F, Bt and B (1 to 4), ends Lt and L (5 and 6).
    /// </summary>
    public class HundeggerCutsParser : ChainedCutsParser
    {
        private HundeggerCutsParser(List<ICutParser> parsers) : base(parsers)
        {
        }

        public static HundeggerCutsParser CreateHundeggerCutsParser(DocumentContainer docH, CncType cncType)
        {
            if (cncType == CncType.CltMachine)
            {
                return new HundeggerCutsParser(new List<ICutParser>
                {
                    new EndSawCutParser(CutType.Cut, CutPosition.Lt, CutPosition.L),
                    new DrillCutParser(CutType.Drill, BvxName),
                    new HousingCutParser(CutType.FractionalSeat, CutType.UnknownHolePocket, CutType.RectangularHole, CutType.Mortise, TenonShape.RectangularMortise, false, BvxName)
                });
            }
            return new HundeggerCutsParser(new List<ICutParser>
            {
                new TenonByDetailCutParser(CutType.Tenon, Name, VectorDirection.Left, VectorDirection.Right, TenonShape.Rectangular, TenonShape.Round),
                new EndSawCutParser(CutType.CleanCut, CutPosition.StartCut, CutPosition.EndCut),
                new BirdsMouthCutParser(CutType.BirdsMouth, Name),
                new DrillCutParser(CutType.Drilling, Name),
                new HousingCutParser(CutType.SeatCut, CutType.Morase, CutType.RectangleHole, CutType.Mortise, TenonShape.Rectangular, false, Name)
            });
        }

        private static CutPosition Name(CutPosition position) =>
            position == CutPosition.Left ? CutPosition.StartCut : position == CutPosition.Right ? CutPosition.EndCut : position;

        private static CutPosition BvxName(CutPosition position)
        {
            switch (position)
            {
                case CutPosition.Top: return CutPosition.R;
                case CutPosition.Front: return CutPosition.F;
                case CutPosition.Bottom: return CutPosition.Bt;
                case CutPosition.Back: return CutPosition.B;
                case CutPosition.Left: return CutPosition.Lt;
                default: return CutPosition.L;
            }
        }
    }
}

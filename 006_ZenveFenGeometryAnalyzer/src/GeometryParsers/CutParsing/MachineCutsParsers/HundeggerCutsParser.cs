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
    /// square corners are Rectangular.
    /// </summary>
    public class HundeggerCutsParser : ChainedCutsParser
    {
        private HundeggerCutsParser(List<ICutParser> parsers) : base(parsers)
        {
        }

        /// <summary>
        /// The parser for the machine: a CLT machine takes the cuts in its panels, not tenons and
        /// bird's mouths.
        /// </summary>
        public static HundeggerCutsParser CreateHundeggerCutsParser(DocumentContainer docH, CncType cncType)
        {
            var parsers = new List<ICutParser>();
            if (cncType != CncType.CltMachine)
            {
                parsers.Add(new TenonByDetailCutParser(CutType.Tenon, Name, VectorDirection.Left, VectorDirection.Right, TenonShape.Rectangular, TenonShape.Round));
                parsers.Add(new EndSawCutParser(CutType.CleanCut, CutPosition.StartCut, CutPosition.EndCut));
                parsers.Add(new BirdsMouthCutParser(CutType.BirdsMouth, Name));
            }
            parsers.Add(new DrillCutParser(CutType.Drilling, Name));
            parsers.Add(new HousingCutParser(CutType.SeatCut, CutType.Morase, CutType.RectangleHole, CutType.Mortise, TenonShape.Rectangular, false, Name));
            return new HundeggerCutsParser(parsers);
        }

        private static CutPosition Name(CutPosition position) =>
            position == CutPosition.Left ? CutPosition.StartCut : position == CutPosition.Right ? CutPosition.EndCut : position;
    }
}

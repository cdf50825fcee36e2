using System.Collections.Generic;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdsMouthCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DrillCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SawCuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers
{
    /// <summary>
    /// The cuts of a member for the Randek (RCS) machine, a saw for wall frames: its end cuts,
    /// bird's mouths, drillings, laps, housings and holes, placed and named as for BTLx, whose
    /// frame measures the Randek analyzer shares.
    /// </summary>
    public class RCSCutsParser : ChainedCutsParser
    {
        private RCSCutsParser(List<ICutParser> parsers) : base(parsers)
        {
        }

        public static RCSCutsParser CreateRCSCutsParser(DocumentContainer docH) =>
            new RCSCutsParser(new List<ICutParser>
            {
                new EndSawCutParser(CutType.Cut, CutPosition.Left, CutPosition.Right),
                new BirdsMouthCutParser(CutType.BirdsMouth, BTLXCutsParser.Name),
                new DrillCutParser(CutType.Drill, BTLXCutsParser.Name),
                new HousingCutParser(CutType.SeatCut, CutType.HousingCut, CutType.HousingRect, CutType.Mortise, TenonShape.Square, false, BTLXCutsParser.Name)
            });
    }
}

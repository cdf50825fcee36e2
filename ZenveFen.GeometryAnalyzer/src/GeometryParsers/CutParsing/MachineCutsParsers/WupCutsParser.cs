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
    /// The cuts of a frame member as the WUP exporter reads them: end cuts are Cuts at the front
    /// (FrontHe1A, the start) or back (BackHe1B, the end) of the member, drillings in an end are at
    /// its StartPoint or EndPoint, and the sides are TS (top), FS (front), BS (bottom) and FSO (the
    /// side opposite the front). Housings and holes are milled as rectangles (Rectangular, or
    /// RectangularThrough when they go through), laps as seats (Seat).
    /// </summary>
    public class WupCutsParser : ChainedCutsParser
    {
        private WupCutsParser(List<ICutParser> parsers) : base(parsers)
        {
        }

        public static WupCutsParser CreateWupCutsParser(DocumentContainer docH) =>
            new WupCutsParser(new List<ICutParser>
            {
                new EndSawCutParser(CutType.Cut, CutPosition.FrontHe1A, CutPosition.BackHe1B),
                new BirdsMouthCutParser(CutType.BirdsMouth, Name),
                new DrillCutParser(CutType.Drill, Name),
                new HousingCutParser(CutType.Seat, CutType.Rectangular, CutType.RectangularThrough, CutType.Rectangular, TenonShape.Square, true, Name)
            });

        private static CutPosition Name(CutPosition position)
        {
            switch (position)
            {
                case CutPosition.Left: return CutPosition.StartPoint;
                case CutPosition.Right: return CutPosition.EndPoint;
                case CutPosition.Top: return CutPosition.TS;
                case CutPosition.Front: return CutPosition.FS;
                case CutPosition.Bottom: return CutPosition.BS;
                case CutPosition.Back: return CutPosition.FSO;
                default: return position;
            }
        }
    }
}

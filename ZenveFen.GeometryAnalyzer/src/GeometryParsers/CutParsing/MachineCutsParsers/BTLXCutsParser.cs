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
    /// The cuts of a member or part as the BTLx exporter reads them: end cuts are Cuts at the Left
    /// (start) or Right (end), the sides are Top, Left (front), Bottom and Right (back): the
    /// reference sides 1 to 4; drillings in an end are at its Start or End. Tenons point to the
    /// start (Negative) or the end (Positive) and square corners are Square.
    /// </summary>
    public class BTLXCutsParser : ChainedCutsParser
    {
        private BTLXCutsParser(List<ICutParser> parsers) : base(parsers)
        {
        }

        public static BTLXCutsParser CreateBTLXCutsParser(DocumentContainer docH, CncType sawType) =>
            new BTLXCutsParser(new List<ICutParser>
            {
                new TenonByDetailCutParser(CutType.Tenon, Name, VectorDirection.Negative, VectorDirection.Positive, TenonShape.Square, TenonShape.Rounded),
                new EndSawCutParser(CutType.Cut, CutPosition.Left, CutPosition.Right),
                new BirdsMouthCutParser(CutType.BirdsMouth, Name),
                new DrillCutParser(CutType.Drill, Name),
                new HousingCutParser(CutType.SeatCut, CutType.HousingCut, CutType.HousingRect, CutType.Mortise, TenonShape.Square, false, Name)
            });

        /// <summary>
        /// The parser for sheathing parts: their drillings and their pockets and holes.
        /// </summary>
        public static BTLXCutsParser CreateBTLXCutsParserForSheats(DocumentContainer docH, CncType sawType) =>
            new BTLXCutsParser(new List<ICutParser>
            {
                new DrillCutParser(CutType.Drill, Name),
                new HousingCutParser(CutType.SeatCut, CutType.HousingCut, CutType.HousingRect, CutType.Mortise, TenonShape.Square, false, Name)
            });

        internal static CutPosition Name(CutPosition position)
        {
            switch (position)
            {
                case CutPosition.Left: return CutPosition.Start;
                case CutPosition.Right: return CutPosition.End;
                case CutPosition.Front: return CutPosition.Left;
                case CutPosition.Back: return CutPosition.Right;
                default: return position;
            }
        }
    }
}

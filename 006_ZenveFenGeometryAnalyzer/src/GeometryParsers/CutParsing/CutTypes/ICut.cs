using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A cut worked out on a parsed element: the bounding plane it opens onto, how it is made, and
    /// the faces it leaves.
    /// </summary>
    public interface ICut
    {
        CutPosition Position { get; }

        CutType Type { get; }

        CutInfo CutData { get; }

        /// <summary>
        /// True for an opening: a cut that runs through the element from one side to the opposite
        /// one and reaches no other bounding plane.
        /// </summary>
        bool IsOpeningCut();
    }
}

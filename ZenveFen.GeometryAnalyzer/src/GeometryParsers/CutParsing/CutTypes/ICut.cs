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
        /// Tells this cut apart from the others.
        /// </summary>
        string GUID { get; }

        /// <summary>
        /// How far along the element from its start plane the cut begins; the exporters order the
        /// cuts by it.
        /// </summary>
        double DistanceFromStart1 { get; }

        /// <summary>
        /// True for an opening: a cut that runs through the element from one side to the opposite
        /// one and reaches no other bounding plane.
        /// </summary>
        bool IsOpeningCut();

        /// <summary>
        /// True when the other cut is the same cut: of the same class, kind and place, at the same
        /// distance from the start, made by the same faces.
        /// </summary>
        bool AreEqual(ICut other);
    }
}

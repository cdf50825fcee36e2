using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// Where another member (Beam) or a detail meets a beam, to be marked on it: the side
    /// (Position) and the outline (Loop) of the meeting, with its lines across and along the beam.
    /// </summary>
    public class MarkingInfo
    {
        /// <summary>
        /// The member that meets the marked beam; null for a detail's marking.
        /// </summary>
        public IParsedBeam Beam { get; set; }

        /// <summary>The UniqueId of the member whose position is marked (Beam's element).</summary>
        public string MarkedUID => Beam?.E?.UniqueId;

        /// <summary>
        /// The end of the meeting member that touches the marked beam.
        /// </summary>
        public CutPosition BeamEndPosition { get; set; }

        public Curve CenterCurvePerpedicularToLc { get; set; }

        public Curve CenterParallelCurve { get; set; }

        /// <summary>
        /// True when the outline lies on the marked beam's bounding side, not inside it.
        /// </summary>
        public bool IsOnBounding { get; set; }

        public List<Curve> Loop { get; set; } = new List<Curve>();

        public MarkingInfoType MarkType { get; set; }

        /// <summary>
        /// The detail whose position is marked, for a detail's marking.
        /// </summary>
        public Element MarkingDetailElement { get; set; }

        public List<Curve> PerpedicularCurvesToLc { get; set; } = new List<Curve>();

        public List<Curve> PerpedicularCurvesToLcFullWidth { get; set; } = new List<Curve>();

        public CutPosition Position { get; set; }
    }
}

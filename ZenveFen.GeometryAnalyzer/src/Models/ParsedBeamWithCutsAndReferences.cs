using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A parsed beam's bounding planes and cuts, with the end point references of the edges of its
    /// faces and of its cuts' faces.
    /// </summary>
    public class ParsedBeamWithCutsAndReferences
    {
        public BoundingPlanes BP { get; set; }

        public List<ICut> Cuts { get; set; } = new List<ICut>();

        public List<PointAndReferenceEdgeFaceInfo> AllReferences { get; set; } = new List<PointAndReferenceEdgeFaceInfo>();
    }
}

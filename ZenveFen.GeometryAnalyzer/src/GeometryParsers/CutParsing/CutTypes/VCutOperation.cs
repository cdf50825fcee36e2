using System.Collections.Generic;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A V cut (double cut): two saw cuts meeting in a line, each with its angle, bevel and side.
    /// </summary>
    public class VCutOperation : CutBase
    {
        public double Angle1 { get; set; }

        public double Angle2 { get; set; }

        public double Bevel1 { get; set; }

        public double Bevel2 { get; set; }

        public double CrossMeas1 { get; set; }

        public double CrossMeas2 { get; set; }

        public double CutCenterDistanceFromLeftSide { get; set; }

        public double CutCenterDistanceFromRightSide { get; set; }

        public List<FaceInfo> CutFaces { get; set; } = new List<FaceInfo>();

        public double DistanceFromStart2 { get; set; }

        public VectorDirection Orientation { get; set; }

        public CutPosition ReferenceSide1 { get; set; }

        public CutPosition ReferenceSide2 { get; set; }
    }
}

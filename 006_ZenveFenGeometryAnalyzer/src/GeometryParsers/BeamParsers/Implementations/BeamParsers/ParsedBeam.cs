using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BeamParsers
{
    public class ParsedBeam : IParsedBeam
    {
        public ParsedBeam(Element e, BoundingPlanes bp, List<FaceInfo> faces)
        {
            E = e;
            BP = bp;
            Faces = faces;
        }

        public Element E { get; set; }

        public Document Doc => E?.Document;

        public BoundingPlanes BP { get; set; }

        public List<FaceInfo> Faces { get; }

        public List<CutInfo> InitialCutouts { get; set; } = new List<CutInfo>();
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using static ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SawCuts
{
    /// <summary>
    /// An end cut: one plane face that cuts through the whole beam across its axis, nearer one end
    /// than the other. It gives a saw cut at that end, measured where it crosses the beam's centre
    /// line, with the angles of its traces on the top side (Angle) and the front side (Bevel).
    /// </summary>
    public class EndSawCutParser : ICutParser
    {
        private readonly CutType _type;
        private readonly CutPosition _atStart;
        private readonly CutPosition _atEnd;

        public EndSawCutParser(CutType type, CutPosition atStart, CutPosition atEnd)
        {
            _type = type;
            _atStart = atStart;
            _atEnd = atEnd;
        }

        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            BoundingPlanes bp = element?.BP;
            List<FaceInfo> faces = FacesOf(cutInfo);
            if (bp?.Left == null || bp.Right == null || bp.SidePlanes.Count < 4 || faces.Count != 1
                || Math.Abs(faces[0].N.DotProduct(bp.Right.Normal)) < Tolerance)
            {
                return null;
            }
            Plane cut = PlaneOf(faces[0]);
            // Where the cut crosses the beam's four long edges, as parts of the beam's length.
            var along = new List<double>();
            foreach (Plane first in new[] { bp.Top, bp.Bottom })
            {
                foreach (Plane second in new[] { bp.Front, bp.Back })
                {
                    XYZ start = Intersection(bp.Left, first, second);
                    XYZ end = Intersection(bp.Right, first, second);
                    along.Add(cut.Normal.DotProduct(cut.Origin - start) / cut.Normal.DotProduct(end - start));
                }
            }
            if (along.Any(t => t < -Tolerance || t > 1 + Tolerance))
            {
                return null;
            }
            bool atStart = along.Average() < 0.5;
            XYZ centreStart = Intersection(bp.Left, PlaneBetween(bp.Top, bp.Bottom), PlaneBetween(bp.Front, bp.Back));
            XYZ centreEnd = Intersection(bp.Right, PlaneBetween(bp.Top, bp.Bottom), PlaneBetween(bp.Front, bp.Back));
            XYZ centre = centreStart + (centreEnd - centreStart) * cut.Normal.DotProduct(cut.Origin - centreStart) / cut.Normal.DotProduct(centreEnd - centreStart);
            return new List<ICut>
            {
                new MachineOperation
                {
                    Type = _type,
                    Position = atStart ? _atStart : _atEnd,
                    CutData = cutInfo,
                    CutFaces = faces,
                    MainFacePlane = cut,
                    InsertionPoint = centre,
                    DistanceFromStart1 = Depth(centre, bp.StartPlaneForDistance),
                    Angle = AngleToAxis(bp, cut.Normal.CrossProduct(bp.Top.Normal)),
                    Bevel = AngleToAxis(bp, cut.Normal.CrossProduct(bp.Front.Normal))
                }
            };
        }

        private static Plane PlaneBetween(Plane side, Plane opposite) =>
            Plane.CreateByNormalAndOrigin(side.Normal, (side.Origin + opposite.Origin) / 2);
    }
}

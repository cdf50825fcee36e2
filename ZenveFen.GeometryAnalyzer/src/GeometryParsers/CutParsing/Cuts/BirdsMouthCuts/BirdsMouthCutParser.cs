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

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdsMouthCuts
{
    /// <summary>
    /// A bird's mouth: two plane faces, both slanting to the beam's axis and to its sides, that
    /// meet in a line running across the beam from one side to the opposite one, and open onto a
    /// third side between the beam's ends. Along the beam the notch begins where its first face
    /// leaves that side; its depth is that of the line where the faces meet.
    /// </summary>
    public class BirdsMouthCutParser : ICutParser
    {
        private readonly CutType _type;
        private readonly Func<CutPosition, CutPosition> _positionName;

        public BirdsMouthCutParser(CutType type, Func<CutPosition, CutPosition> positionName)
        {
            _type = type;
            _positionName = positionName;
        }

        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            BoundingPlanes bp = (element as IParsedBeam)?.BP;
            List<FaceInfo> faces = FacesOf(cutInfo);
            if (bp?.Left == null || bp.Right == null || bp.SidePlanes.Count < 4 || faces.Count != 2)
            {
                return null;
            }
            XYZ across = faces[0].N.CrossProduct(faces[1].N);
            CutPosition acrossSide = across.GetLength() < Tolerance ? CutPosition.None : PositionAlong(bp, across.Normalize());
            if (!Sides.Contains(acrossSide) || faces.Any(f => PositionAlong(bp, f.N) != CutPosition.None))
            {
                return null;
            }
            Plane first = PlaneOf(faces[0]), second = PlaneOf(faces[1]);
            Plane acrossPlane = bp.GetBoundingPlaneByPosition(acrossSide);
            XYZ edge = Intersection(first, second, acrossPlane);
            // The side that the notch opens onto: of the two sides along the meeting line, the one
            // that the faces reach.
            int index = Array.IndexOf(Sides, acrossSide);
            List<XYZ> corners = Corners(faces).ToList();
            List<CutPosition> reached = new[] { Sides[(index + 1) % 4], Sides[(index + 3) % 4] }
                .Where(s => corners.Min(c => Depth(c, bp.GetBoundingPlaneByPosition(s))) < Tolerance).ToList();
            if (edge == null || reached.Count != 1)
            {
                return null;
            }
            CutPosition side = reached[0];
            Plane sidePlane = bp.GetBoundingPlaneByPosition(side);
            double depth = Depth(edge, sidePlane);
            XYZ firstOut = Intersection(first, sidePlane, acrossPlane);
            XYZ secondOut = Intersection(second, sidePlane, acrossPlane);
            double length = Depth(bp.Right.Origin, bp.Left);
            if (depth < Tolerance || depth > Thickness(bp, side) - Tolerance || firstOut == null || secondOut == null
                || new[] { firstOut, secondOut }.Any(p => Depth(p, bp.Left) < Tolerance || Depth(p, bp.Left) > length - Tolerance))
            {
                return null;
            }
            if (Depth(secondOut, bp.StartPlaneForDistance) < Depth(firstOut, bp.StartPlaneForDistance))
            {
                (first, second, firstOut, secondOut) = (second, first, secondOut, firstOut);
            }
            return new List<ICut>
            {
                new BirdMouthSimple
                {
                    Type = _type,
                    Position = _positionName(side),
                    CutData = cutInfo,
                    CutFaces = faces,
                    MainFacePlane = first,
                    InsertionPoint = edge,
                    DistanceFromStart1 = Depth(firstOut, bp.StartPlaneForDistance),
                    CutLenght = firstOut.DistanceTo(secondOut),
                    CutWidth = Thickness(bp, acrossSide),
                    CutDepth = depth,
                    DepthOfConnectionEdgeToCutPositionSide = depth,
                    Inclination1 = AngleToPlane(first.Normal.CrossProduct(across), sidePlane),
                    Inclination2 = AngleToPlane(second.Normal.CrossProduct(across), sidePlane)
                }
            };
        }
    }
}

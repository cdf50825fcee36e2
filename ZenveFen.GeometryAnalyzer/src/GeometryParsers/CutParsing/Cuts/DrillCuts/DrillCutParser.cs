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

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DrillCuts
{
    /// <summary>
    /// A drilled hole: a cylinder, its side made of five or more plane faces all along one axis
    /// with their edges on one circle (a solid's curved side, made flat segment by segment), and at
    /// most two faces across the axis (its ends). The hole is entered where its axis meets a
    /// bounding plane of the beam (when it runs through, on the side first among top, front,
    /// bottom, back, start and end), and is as deep as its axis runs inside the beam.
    /// </summary>
    public class DrillCutParser : ICutParser
    {
        private const int MinSideFaces = 5;

        private readonly CutType _type;
        private readonly Func<CutPosition, CutPosition> _positionName;

        public DrillCutParser(CutType type, Func<CutPosition, CutPosition> positionName)
        {
            _type = type;
            _positionName = positionName;
        }

        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            BoundingPlanes bp = element?.BP;
            List<FaceInfo> faces = FacesOf(cutInfo);
            if (bp?.Left == null || bp.Right == null || bp.SidePlanes.Count < 4 || faces.Count < MinSideFaces)
            {
                return null;
            }
            // The axis is square to the most faces' normals.
            XYZ axis = faces.SelectMany(f => faces.Select(g => f.N.CrossProduct(g.N)))
                .Where(v => v.GetLength() > 0.1).Select(v => v.Normalize())
                .OrderByDescending(v => faces.Count(f => Math.Abs(f.N.DotProduct(v)) < Tolerance)).FirstOrDefault();
            if (axis == null)
            {
                return null;
            }
            List<FaceInfo> sides = faces.Where(f => Math.Abs(f.N.DotProduct(axis)) < Tolerance).ToList();
            if (sides.Count < MinSideFaces || faces.Count - sides.Count > 2)
            {
                return null;
            }
            List<XYZ> points = Corners(sides).ToList();
            XYZ centre = CircleCentre(points.Select(p => p - axis * p.DotProduct(axis)).ToList());
            if (centre == null)
            {
                return null;
            }
            double radius = (points[0] - axis * points[0].DotProduct(axis)).DistanceTo(centre);
            if (points.Any(p => Math.Abs((p - axis * p.DotProduct(axis)).DistanceTo(centre) - radius) > Tolerance * Math.Max(1, radius)))
            {
                return null;
            }
            double from = points.Min(p => p.DotProduct(axis));
            double to = points.Max(p => p.DotProduct(axis));
            // The part of the axis inside the beam, and the planes where it goes in and out.
            double inside = double.MinValue, outside = double.MaxValue;
            CutPosition entry = CutPosition.None, exit = CutPosition.None;
            foreach (CutPosition position in Sides.Concat(new[] { CutPosition.Left, CutPosition.Right }))
            {
                Plane plane = bp.GetBoundingPlaneByPosition(position);
                double along = axis.DotProduct(plane.Normal);
                if (Math.Abs(along) < Tolerance)
                {
                    continue;
                }
                double at = (plane.Origin - centre).DotProduct(plane.Normal) / along;
                if (along < 0 && at > inside + Tolerance)
                {
                    inside = at;
                    entry = position;
                }
                else if (along > 0 && at < outside - Tolerance)
                {
                    outside = at;
                    exit = position;
                }
            }
            bool opensAtFrom = from <= inside + Tolerance;
            bool opensAtTo = to >= outside - Tolerance;
            if (Math.Min(to, outside) - Math.Max(from, inside) < Tolerance || !(opensAtFrom || opensAtTo))
            {
                return null;
            }
            // A hole open at both ends is entered from the side that comes first.
            bool fromEntry = opensAtFrom && (!opensAtTo || Array.IndexOf(Order, entry) <= Array.IndexOf(Order, exit));
            CutPosition drillPosition = fromEntry ? entry : exit;
            Plane positionPlane = bp.GetBoundingPlaneByPosition(drillPosition);
            XYZ insertion = centre + axis * (fromEntry ? inside : outside);
            var drill = new DrillCut
            {
                Type = _type,
                Position = _positionName(drillPosition),
                CutData = cutInfo,
                Diameter = 2 * radius,
                Depth = Math.Min(to, outside) - Math.Max(from, inside),
                InsertionPoint = insertion,
                CutPositionPlane = positionPlane,
                DistanceFromStart1 = Depth(insertion, bp.StartPlaneForDistance),
                Bevel = AngleToPlane(axis, positionPlane),
                Angle = AngleToAxis(bp, axis - positionPlane.Normal * axis.DotProduct(positionPlane.Normal))
            };
            if (drillPosition == CutPosition.Left || drillPosition == CutPosition.Right)
            {
                drill.crossMeasPlane1 = bp.Front;
                drill.CrossMeas1 = Depth(insertion, bp.Front);
                drill.CrossMeas2 = Depth(insertion, bp.Top);
            }
            else
            {
                bp.FindLeftRightSidePlanesForCutPossition(positionPlane, out Plane left, out Plane right);
                drill.crossMeasPlane1 = left;
                drill.CrossMeas1 = Depth(insertion, left);
            }
            return new List<ICut> { drill };
        }

        private static readonly CutPosition[] Order = Sides.Concat(new[] { CutPosition.Left, CutPosition.Right }).ToArray();

        /// <summary>
        /// The centre of the circle through the points (all in one plane), from the first three
        /// that do not lie on one line; null when there are none.
        /// </summary>
        private static XYZ CircleCentre(List<XYZ> points)
        {
            XYZ a = points[0];
            foreach (XYZ b in points.Skip(1))
            {
                foreach (XYZ c in points.Skip(2))
                {
                    XYZ ab = b - a, ac = c - a;
                    XYZ normal = ab.CrossProduct(ac);
                    if (normal.GetLength() < Tolerance)
                    {
                        continue;
                    }
                    // The circumcentre of the triangle abc.
                    XYZ offset = (normal.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(normal) * ab.DotProduct(ab))
                        / (2 * normal.DotProduct(normal));
                    return a + offset;
                }
            }
            return null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using static ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    /// <summary>
    /// Tenons cut by a detail: a structural connection family whose family name names a tenon.
    /// The detail's faces in the beam are the tenon's shoulders, square to the beam's axis, and its
    /// cheeks, parallel to the beam's sides, their normals pointing out of the detail into the
    /// tenon. The tenon stands between the cheeks (or the beam's sides where there are none), from
    /// its shoulders to the nearer end of the beam.
    /// </summary>
    public class TenonByDetailCutParser : ICutParser
    {
        private readonly CutType _type;
        private readonly Func<CutPosition, CutPosition> _positionName;
        private readonly VectorDirection _atStart;
        private readonly VectorDirection _atEnd;
        private readonly TenonShape _square;
        private readonly TenonShape _rounded;

        public TenonByDetailCutParser(CutType type, Func<CutPosition, CutPosition> positionName,
            VectorDirection atStart, VectorDirection atEnd, TenonShape square, TenonShape rounded)
        {
            _type = type;
            _positionName = positionName;
            _atStart = atStart;
            _atEnd = atEnd;
            _square = square;
            _rounded = rounded;
        }

        /// <summary>
        /// A tenon detail whose family name names it rounded (or round).
        /// </summary>
        public static bool IsRoundedTenon(FamilyInstance familyInstance)
        {
            var familyName = familyInstance.Symbol.FamilyName;
            return DetailFamilyNames.Names(familyName, "tenon") && DetailFamilyNames.Names(familyName, "round");
        }

        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            BoundingPlanes bp = (element as IParsedBeam)?.BP;
            var detail = cutInfo?.CuttingElement as FamilyInstance;
            string familyName = detail?.Symbol?.FamilyName ?? "";
            List<FaceInfo> faces = FacesOf(cutInfo);
            if (bp?.Left == null || bp.Right == null || bp.SidePlanes.Count < 4
                || !DetailFamilyNames.Names(familyName, "tenon") || DetailFamilyNames.NamesDovetail(familyName))
            {
                return null;
            }
            List<FaceInfo> shoulders = faces.Where(f => Math.Abs(Math.Abs(f.N.DotProduct(bp.Right.Normal)) - 1) < Tolerance).ToList();
            List<FaceInfo> cheeks = faces.Where(f => Sides.Contains(PositionAlong(bp, f.N))).ToList();
            if (shoulders.Count == 0 || cheeks.Count == 0 || shoulders.Count + cheeks.Count != faces.Count)
            {
                return null;
            }
            List<double> shoulderAt = shoulders.Select(f => Depth(PlaneOf(f).Origin, bp.Left)).ToList();
            double length = Depth(bp.Right.Origin, bp.Left);
            if (shoulderAt.Any(x => Math.Abs(x - shoulderAt[0]) > Tolerance))
            {
                return null;
            }
            bool atStart = shoulderAt[0] < length / 2;
            // The tenon's extent across the beam: from the front and up from the bottom.
            double width = Thickness(bp, CutPosition.Front), height = Thickness(bp, CutPosition.Top);
            double front = 0, back = width, bottom = 0, top = height;
            foreach (FaceInfo cheek in cheeks)
            {
                Plane plane = PlaneOf(cheek);
                if (Math.Abs(cheek.N.DotProduct(bp.Top.Normal)) > 0.5)
                {
                    double at = Depth(plane.Origin, bp.Bottom);
                    if (cheek.N.DotProduct(bp.Top.Normal) > 0) bottom = Math.Max(bottom, at);
                    else top = Math.Min(top, at);
                }
                else
                {
                    double at = Depth(plane.Origin, bp.Front);
                    if (cheek.N.DotProduct(bp.Back.Normal) > 0) front = Math.Max(front, at);
                    else back = Math.Min(back, at);
                }
            }
            if (back - front < Tolerance || top - bottom < Tolerance)
            {
                return null;
            }
            bool rounded = IsRoundedTenon(detail);
            // Across the reference side from its left side plane, as the other cuts on a side are measured.
            bp.FindLeftRightSidePlanesForCutPossition(bp.Top, out Plane left, out _);
            double fromLeft = left == bp.Front ? front : width - back;
            return new List<ICut>
            {
                new Tenon
                {
                    Type = _type,
                    Position = _positionName(CutPosition.Top),
                    CutData = cutInfo,
                    Orientation = atStart ? _atStart : _atEnd,
                    DistanceFromStart1 = Depth(PlaneOf(shoulders[0]).Origin, bp.StartPlaneForDistance),
                    Length = atStart ? shoulderAt[0] : length - shoulderAt[0],
                    Width = back - front,
                    Depth = top - bottom,
                    StartDepth = height - top,
                    DistanceFromReferenceSide = fromLeft,
                    CrossMeas = fromLeft,
                    Shape = rounded ? _rounded : _square,
                    Radius = rounded ? Math.Min(back - front, top - bottom) / 2 : 0,
                    Angle = Math.PI / 2,
                    Bevel = Math.PI / 2
                }
            };
        }
    }
}

/*
 * Recognises box-shaped cuts from a cut's faces and turns each into a single RectHoleCut, SeatCut,
 * MortiseCut or HousingCut. Calculate measures the faces' corners against the beam to get the
 * cut's span along the axis and its clearance from each side. It classifies the cut by which sides
 * it touches, then builds the chosen cut with its sizes, centre and distance from the start plane.
 * The cut types and square shape given at construction are stamped on the result, and positionName
 * maps the side to the position stored on it. Any shape it cannot read yields null.
 */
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

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts
{
    /// <summary>
    /// A box-shaped cut between the beam's ends, its faces square to the beam's axis or parallel to
    /// its sides, read by the sides it reaches: a rectangular hole when it runs from one side
    /// through to the opposite one, a seat (lap) cut when it runs across the whole width of one
    /// side, and a housing when it reaches one side only (a mortise when its detail's family name
    /// names one). A machine that mills housings as rectangular holes of a depth gets them as such.
    /// </summary>
    public class HousingCutParser : ICutParser
    {
        private readonly CutType _seat;
        private readonly CutType _housing;
        private readonly CutType _hole;
        private readonly CutType _mortise;
        private readonly TenonShape _square;
        private readonly bool _housingAsHole;
        /// <summary>
        /// Maps the beam side the cut opens on to the position stored on the cut.
        /// </summary>
        private readonly Func<CutPosition, CutPosition> _positionName;

        public HousingCutParser(CutType seat, CutType housing, CutType hole, CutType mortise, TenonShape square,
            bool housingAsHole, Func<CutPosition, CutPosition> positionName)
        {
            _housingAsHole = housingAsHole;
            _seat = seat;
            _housing = housing;
            _hole = hole;
            _mortise = mortise;
            _square = square;
            _positionName = positionName;
        }

        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            BoundingPlanes bp = element?.BP;
            List<FaceInfo> faces = FacesOf(cutInfo);
            // The beam needs both end planes and four side planes. A single face whose normal
            // PositionAlong cannot place rejects the whole cut.
            if (bp?.Left == null || bp.Right == null || bp.SidePlanes.Count < 4 || faces.Count == 0
                || faces.Any(f => PositionAlong(bp, f.N) == CutPosition.None))
            {
                return null;
            }
            double length = Depth(bp.Right.Origin, bp.Left);
            List<XYZ> corners = Corners(faces).ToList();
            // The cut's extent along the beam, and from each side inwards, within the beam.
            double from = corners.Min(c => Clamp(Depth(c, bp.Left), length));
            double to = corners.Max(c => Clamp(Depth(c, bp.Left), length));
            // For each side, this is the smallest distance of any corner from that side, and near
            // zero means the cut reaches it. For example, a cut 40 deep from the top of a 100-high
            // beam gives top 0 and bottom 60.
            Dictionary<CutPosition, double> nearest = Sides.ToDictionary(s => s,
                s => corners.Min(c => Clamp(Depth(c, bp.GetBoundingPlaneByPosition(s)), Thickness(bp, s))));
            List<CutPosition> reached = Sides.Where(s => nearest[s] < Tolerance).ToList();
            // Rejects a cut with no length, one touching either end plane, or one with no extent
            // between some pair of opposite sides.
            if (to - from < Tolerance || from < Tolerance || to > length - Tolerance
                || Sides.Any(s => Thickness(bp, s) - nearest[s] - nearest[Opposite(s)] < Tolerance))
            {
                return null;
            }
            string familyName = (cutInfo.CuttingElement as FamilyInstance)?.Symbol?.FamilyName ?? "";
            // Two opposite reached sides make a through hole, three make a seat, and one makes a
            // housing or mortise. For example, top and bottom make a hole, while top, front and
            // back make a seat.
            bool hole = reached.Count == 2 && reached[1] == Opposite(reached[0]);
            bool seat = reached.Count == 3;
            bool mortise = reached.Count == 1 && DetailFamilyNames.Names(familyName, "mortise") && !DetailFamilyNames.NamesDovetail(familyName);
            // Any other pattern, such as two adjacent sides or no side at all, is not read by this
            // parser.
            if (!hole && !seat && reached.Count != 1)
            {
                return null;
            }
            // A seat opens on the side whose opposite is not reached; every other kind opens on
            // its only or first reached side.
            CutPosition side = seat ? reached.Single(s => !reached.Contains(Opposite(s))) : reached[0];
            CutType type = hole ? _hole : seat ? _seat : mortise ? _mortise : _housing;
            Plane sidePlane = bp.GetBoundingPlaneByPosition(side);
            bp.FindLeftRightSidePlanesForCutPossition(sidePlane, out Plane left, out Plane right);
            CutPosition leftSide = PositionOf(bp, left);
            // This is the depth from the opening side to the cut's floor; in the example above it
            // is 100 - 60 = 40.
            double depth = Thickness(bp, side) - nearest[Opposite(side)];
            // Width runs across the opening side between its left and right planes, and fromLeft
            // is the clearance to the left plane.
            double fromLeft = nearest[leftSide];
            double width = Thickness(bp, leftSide) - fromLeft - nearest[Opposite(leftSide)];
            // Decides whether the start distance counts from the left or the right end. For
            // example, a length of 500 and a cut from 100 to 160 give 100 from the left or 340
            // from the right.
            bool startIsLeft = bp.StartPlaneForDistance.Normal.IsAlmostEqualTo(bp.Left.Normal);
            // The centre of the cut's opening on its side.
            XYZ centre = Intersection(Plane.CreateByNormalAndOrigin(bp.Left.Normal, bp.Left.Origin - bp.Left.Normal * ((from + to) / 2)),
                sidePlane, Plane.CreateByNormalAndOrigin(left.Normal, left.Origin - left.Normal * (fromLeft + width / 2)));
            // Half-extents of the opening, along the axis and across the side, used to place the
            // side planes and the hole's loop around the centre.
            XYZ along = bp.Right.Normal * ((to - from) / 2), across = right.Normal * (width / 2);
            double distanceFromStart = startIsLeft ? from : length - to;
            CutBase cut;
            // With housingAsHole, a plain housing is also built as a rectangular hole, but its
            // Type remains the housing type.
            if (hole || (_housingAsHole && !seat && !mortise))
            {
                cut = new RectHoleCut
                {
                    CutDepth = depth, CutLenght = to - from, CutWidth = width, DistanceFromReferenceSide = fromLeft,
                    CutPositionPlane = sidePlane, InsertionPoint = centre, AngleDir = bp.Right.Normal,
                    LeftSidePlane = Plane.CreateByNormalAndOrigin(left.Normal, centre - across),
                    RightSidePlane = Plane.CreateByNormalAndOrigin(right.Normal, centre + across),
                    OpeningLoopOnPositionPlane = new List<Curve>
                    {
                        Line.CreateBound(centre - along - across, centre + along - across),
                        Line.CreateBound(centre + along - across, centre + along + across),
                        Line.CreateBound(centre + along + across, centre - along + across),
                        Line.CreateBound(centre - along + across, centre - along - across)
                    },
                    Angle = Math.PI / 2, Bevel = Math.PI / 2
                };
            }
            else if (seat)
            {
                // A seat also records the distance from the start to its centre, half its length
                // beyond its near end. It takes as CenterFace the first face parallel to the
                // opening side.
                cut = new SeatCut
                {
                    CutDepth = depth, CutLenght = to - from, CutWidth = width, DistanceFromReferenceSide = fromLeft,
                    CutPositionPlane = sidePlane, InsertionPoint = centre, AngleDir = bp.Right.Normal,
                    DistanceFromStartByCenter = distanceFromStart + (to - from) / 2,
                    CenterFace = faces.FirstOrDefault(f => f.N.IsAlmostEqualTo(sidePlane.Normal) || f.N.IsAlmostEqualTo(sidePlane.Normal.Negate())),
                    LeftSidePlane = Plane.CreateByNormalAndOrigin(left.Normal, centre - across),
                    RightSidePlane = Plane.CreateByNormalAndOrigin(right.Normal, centre + across),
                    Angle = Math.PI / 2, Bevel = Math.PI / 2
                };
            }
            else if (mortise)
            {
                // A mortise takes the square shape given at construction; no Bevel or
                // InsertionPoint is set on it here.
                cut = new MortiseCut
                {
                    CutDepth = depth, CutLenght = to - from, CutWidth = width, DistanceFromReferenceSide = fromLeft,
                    CutPositionPlane = sidePlane, AngleDir = bp.Right.Normal, Shape = _square, Angle = Math.PI / 2
                };
            }
            else
            {
                // A housing carries only its sizes, clearance and angles, with no planes or
                // centre.
                cut = new HousingCut
                {
                    CutDepth = depth, CutLenght = to - from, CutWidth = width, DistanceFromReferenceSide = fromLeft,
                    Angle = Math.PI / 2, Bevel = Math.PI / 2
                };
            }
            // The shared fields are set after the branch, so every kind of cut gets them in the
            // same way.
            cut.Type = type;
            cut.Position = _positionName(side);
            cut.CutData = cutInfo;
            cut.DistanceFromStart1 = distanceFromStart;
            // A recognised shape always gives a list holding exactly one cut.
            return new List<ICut> { cut };
        }
    }
}

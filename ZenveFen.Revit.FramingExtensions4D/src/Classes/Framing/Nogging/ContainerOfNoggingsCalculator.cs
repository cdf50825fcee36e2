/*
 * Builds the vertical boundaries that noggings can be placed between in a wall frame, and pairs
 * neighbouring boundaries into ContainerOfNoggings objects. Boundaries come from the frame's left
 * and right side segments (AddSide) and from both sides of each opening (AddOpenings). Each
 * boundary is a line whose ends are pushed 50 units further apart along the frame's vertical, then
 * shifted sideways by the width of end framing, trimmers or king studs, and gathered into the
 * shared BoundingSegments list. The list is sorted along the frame's start-to-end direction, and
 * consecutive entries become containers. A side or opening that throws while being built adds no
 * segment and does not stop the others.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// Collects boundary segments in BoundingSegments and turns them into nogging containers;
    /// results depend on the wall frame held by the framing manager passed in.
    /// </summary>
    public class ContainerOfNoggingsCalculator
    {
        /// <summary>
        /// Unit-like vector along the wall from its start to its end, used both to sort boundaries
        /// and to shift them sideways; Negate() gives the direction toward the start.
        /// </summary>
        private readonly XYZ FrameStartToEndDirection;

        /// <summary>
        /// Vertical direction of the frame, used to lengthen every boundary line downward at
        /// endpoint 0 and upward at endpoint 1.
        /// </summary>
        private readonly XYZ FrameBottomToTopDirection;

        private readonly TotalFrame TotalWallFrame;

        private readonly Document Doc;

        /// <summary>
        /// Layer profile whose ProfilePlane pushes boundary curves sideways by side and opening
        /// offsets.
        /// </summary>
        private readonly HostObjectProfileInLayer FrameHostProfile;

        /// <summary>
        /// Shared accumulator filled by AddSide and AddOpenings; nothing in this class clears it,
        /// so every public call on the same instance appends more segments to those already
        /// present.
        /// </summary>
        private readonly List<CurveAndVerticalSegment> BoundingSegments =
            new List<CurveAndVerticalSegment>();

        /// <summary>
        /// Source of the frame, its host wall and document; it is also passed to
        /// FrameEndsCalculator and the king-stud managers.
        /// </summary>
        private readonly WallFramingManager _framingManager;

        /// <summary>
        /// Leaves every field but BoundingSegments null; the calculation methods need the
        /// three-argument constructor.
        /// </summary>
        public ContainerOfNoggingsCalculator()
        {

        }

        /// <summary>
        /// Caches the frame and its two directions once, so every later shift uses the same
        /// orientation.
        /// </summary>
        public ContainerOfNoggingsCalculator(WallFramingManager framingManager, Document doc, HostObjectProfileInLayer frameHostProfile)
        {
            _framingManager = framingManager;
            TotalWallFrame = _framingManager.Frame;

            FrameStartToEndDirection = TotalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            FrameBottomToTopDirection = TotalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
            Doc = doc;
            FrameHostProfile = frameHostProfile;
        }

        /// <summary>
        /// Returns one container per pair of neighbouring boundaries. Example: sorted [left end,
        /// opening A left, opening A right, right end] gives three containers: (left end, A left),
        /// (A left, A right) and (A right, right end). With fewer than two segments the list is
        /// empty.
        /// </summary>
        public List<ContainerOfNoggings> CalculateVerticalContainers()
        {
            List<ContainerOfNoggings> containersOfNogging = new List<ContainerOfNoggings>();

            // Adds both wall ends and every opening side to BoundingSegments before sorting.
            CalculateBoundingSegments();

            CurveAndVerticalFrameSegmentByDirectionComparer comparer =
                new CurveAndVerticalFrameSegmentByDirectionComparer(FrameStartToEndDirection, Doc);

            // The comparer orders segments along FrameStartToEndDirection, so index order matches
            // position along the wall.
            BoundingSegments.Sort(comparer);

            // Stops at Count - 1 so that i + 1 stays in range; each inner segment is shared by the
            // container before it and the one after.
            for (int i = 0; i < BoundingSegments.Count - 1; i++)
            {
                ContainerOfNoggings container = new ContainerOfNoggings();
                container.SideOneOfContainer = BoundingSegments[i];
                container.SideTwoOfContainer = BoundingSegments[i + 1];
                containersOfNogging.Add(container);
            }

            return containersOfNogging;
        }

        /// <summary>
        /// Uses only the two wall-end boundaries, ignoring openings, and returns the container
        /// between them, or null when fewer than two were found.
        /// </summary>
        public ContainerOfNoggings CalculateSingleVerticalContainerFromFrame()
        {
            ContainerOfNoggings container = null;

            AddSide(FrameSide.Left);
            AddSide(FrameSide.Right);

            CurveAndVerticalFrameSegmentByDirectionComparer comparer =
                new CurveAndVerticalFrameSegmentByDirectionComparer(FrameStartToEndDirection, Doc);

            BoundingSegments.Sort(comparer);

            // If BoundingSegments already held segments from an earlier call, the first two after
            // sorting may not be this call's wall ends.
            if (BoundingSegments.Count > 1)
            {
                container = new ContainerOfNoggings();
                container.SideOneOfContainer = BoundingSegments[0];
                container.SideTwoOfContainer = BoundingSegments[1];

            }

            return container;
        }

        /// <summary>
        /// Order matters only for filling the list; CalculateVerticalContainers sorts it
        /// afterwards.
        /// </summary>
        private void CalculateBoundingSegments()
        {
            // AddSide and each opening catch their own errors, so this catch only handles failures
            // outside them, such as enumerating FrameOpenings.
            try
            {
                AddSide(FrameSide.Left);
                AddSide(FrameSide.Right);

                AddOpenings();
            }
            catch
            {
            }

        }

        /// <summary>
        /// For each opening, produces a left and a right boundary just outside the opening's
        /// framing members, tagged with the opening's UID.
        /// </summary>
        private void AddOpenings()
        {
            foreach (FrameOpening frameOpening in TotalWallFrame.FrameOpenings)
            {
                try
                {
                    // Openings without OpeningInfo add no boundaries.
                    if (frameOpening.OpeningInfo != null)
                    {
                        Line beginSegmentLine =
                        frameOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(
                            TotalWallFrame.CommonWallFrameInfo.FrameV,
                            frameOpening, true, true);

                        Line endSegmentLine =
                            frameOpening.OpeningInfo.GetRightCurveWithOpeningOffset(
                                TotalWallFrame.CommonWallFrameInfo.FrameV,
                                frameOpening, true, true);

                        // Holds the extra width of the first trimmer or king stud; the boundary is
                        // moved outward by it, the left line toward the start and the right line
                        // toward the end.
                        double additionalBoundingWidth = 0;

                        // A joined opening is bounded by the outer edges of its leftmost and
                        // rightmost member openings, replacing the lines computed above.
                        if (frameOpening.IsJoinedOpening())
                        {
                            JoinedFrameOpening joinedOpening = frameOpening.JoinedOpening;

                            CustomJoinKingStudManager leftCustomManager =
                                joinedOpening.GetMostLeftKingManager(Doc, _framingManager.Frame);

                            CustomJoinKingStudManager rightCustomManager =
                                joinedOpening.GetMostRightKingManager(Doc, _framingManager.Frame);

                            MainTrimmerStudManager leftTrimmerManager =
                                joinedOpening.LeftTrimmerManager;

                            MainTrimmerStudManager rightTrimmerManager =
                                joinedOpening.RightTrimmerManager;

                            // The earlier single-opening lines are overwritten here with the outer
                            // members' left and right curves.
                            FrameOpening mostLeftFrameOpening = frameOpening.JoinedOpening.GetMostLeftOpening();
                            FrameOpening mostRightFrameOpening = frameOpening.JoinedOpening.GetMostRightOpening();

                            beginSegmentLine =
                                mostLeftFrameOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(
                                    TotalWallFrame.CommonWallFrameInfo.FrameV,
                                    mostLeftFrameOpening, true, true);

                            endSegmentLine =
                                mostRightFrameOpening.OpeningInfo.GetRightCurveWithOpeningOffset(
                                    TotalWallFrame.CommonWallFrameInfo.FrameV,
                                    mostRightFrameOpening, true, true);

                            // On each side a trimmer takes precedence; custom king studs are used
                            // only when there are no trimmers and the manager exists and has items
                            // on that side. Example: a left trimmer 0.15 wide moves both endpoints
                            // of the left line by 0.15 toward the start.
                            if (leftTrimmerManager.HasTrimmers())
                            {
                                additionalBoundingWidth =
                                    leftTrimmerManager.GetFirstItemDimension(FrameSide.Left);

                                beginSegmentLine =
                                    LineUtils.NewLineBound(CurveUtils.GetEndPoint(beginSegmentLine, 0) +
                                                           FrameStartToEndDirection.Negate() *
                                                           additionalBoundingWidth,
                                        CurveUtils.GetEndPoint(beginSegmentLine, 1) +
                                        FrameStartToEndDirection.Negate() * additionalBoundingWidth);

                            }
                            else if (leftCustomManager != null && leftCustomManager.HasCount(FrameSide.Left))
                            {
                                additionalBoundingWidth =
                                    leftCustomManager.GetFirstItemDimension(FrameSide.Left);
                                beginSegmentLine =
                                    LineUtils.NewLineBound(CurveUtils.GetEndPoint(beginSegmentLine, 0) +
                                                           FrameStartToEndDirection.Negate() *
                                                           additionalBoundingWidth,
                                        CurveUtils.GetEndPoint(beginSegmentLine, 1) +
                                        FrameStartToEndDirection.Negate() * additionalBoundingWidth);

                            }

                            // Same choice for the right side, shifting the line toward the frame
                            // end.
                            if (rightTrimmerManager.HasTrimmers())
                            {
                                additionalBoundingWidth =
                                    rightTrimmerManager.GetFirstItemDimension(FrameSide.Right);

                                endSegmentLine =
                                    LineUtils.NewLineBound(CurveUtils.GetEndPoint(endSegmentLine, 0) +
                                                           FrameStartToEndDirection * additionalBoundingWidth,
                                        CurveUtils.GetEndPoint(endSegmentLine, 1) + FrameStartToEndDirection * additionalBoundingWidth);

                            }
                            else if (rightCustomManager != null && rightCustomManager.HasCount(FrameSide.Right))
                            {
                                additionalBoundingWidth =
                                    rightCustomManager.GetFirstItemDimension(FrameSide.Right);
                                endSegmentLine =
                                    LineUtils.NewLineBound(CurveUtils.GetEndPoint(endSegmentLine, 0) +
                                                           FrameStartToEndDirection * additionalBoundingWidth,
                                        CurveUtils.GetEndPoint(endSegmentLine, 1) + FrameStartToEndDirection * additionalBoundingWidth);

                            }

                        }
                        else if (frameOpening.HasTrimmers())
                        {
                            // A single opening with trimmers moves each side outward by its
                            // innermost trimmer width, which can differ between left and right.
                            double leftAdditionalWidth =
                                frameOpening.GetMostInsideTrimmerElementsWidth(FrameSide.Left);
                            double rightAdditionalWidth = frameOpening.GetMostInsideTrimmerElementsWidth(FrameSide.Right);
                            beginSegmentLine =
                                LineUtils.NewLineBound(CurveUtils.GetEndPoint(beginSegmentLine, 0) +
                                                       FrameStartToEndDirection.Negate() * leftAdditionalWidth,
                                    CurveUtils.GetEndPoint(beginSegmentLine, 1) +
                                    FrameStartToEndDirection.Negate() * leftAdditionalWidth);
                            endSegmentLine =
                                LineUtils.NewLineBound(CurveUtils.GetEndPoint(endSegmentLine, 0) +
                                                       FrameStartToEndDirection * rightAdditionalWidth,
                                    CurveUtils.GetEndPoint(endSegmentLine, 1) + FrameStartToEndDirection * rightAdditionalWidth);

                        }
                        else if (frameOpening.HasKingBeams())
                        {
                            // Without trimmers, king beams give the shift widths from the
                            // opening's custom king manager for each side.
                            var joinKingStudManager = frameOpening.GetCustomKingManager(Doc, _framingManager.Frame);

                            double leftAdditionalWidth = joinKingStudManager.GetFirstItemDimension(FrameSide.Left);
                            double rightAdditionalWidth =
                                joinKingStudManager.GetFirstItemDimension(FrameSide.Right);
                            beginSegmentLine =
                                LineUtils.NewLineBound(CurveUtils.GetEndPoint(beginSegmentLine, 0) +
                                                       FrameStartToEndDirection.Negate() * leftAdditionalWidth,
                                    CurveUtils.GetEndPoint(beginSegmentLine, 1) +
                                    FrameStartToEndDirection.Negate() * leftAdditionalWidth);
                            endSegmentLine =
                                LineUtils.NewLineBound(CurveUtils.GetEndPoint(endSegmentLine, 0) +
                                                       FrameStartToEndDirection * rightAdditionalWidth,
                                    CurveUtils.GetEndPoint(endSegmentLine, 1) + FrameStartToEndDirection * rightAdditionalWidth);

                        }

                        // Runs for every opening type: endpoint 0 moves 50 units down and endpoint
                        // 1 moves 50 units up, which lengthens the line when endpoint 0 is the
                        // lower end.
                        beginSegmentLine =
                            LineUtils.NewLineBound(CurveUtils.GetEndPoint(beginSegmentLine, 0) +
                                                   FrameBottomToTopDirection.Negate() * 50,
                                CurveUtils.GetEndPoint(beginSegmentLine, 1) + FrameBottomToTopDirection * 50);

                        endSegmentLine =
                            LineUtils.NewLineBound(CurveUtils.GetEndPoint(endSegmentLine, 0) +
                                                   FrameBottomToTopDirection.Negate() * 50,
                                CurveUtils.GetEndPoint(endSegmentLine, 1) + FrameBottomToTopDirection * 50);

                        // Begin and end boundaries are labelled Left and Right so each segment
                        // knows which side of the opening it is on.
                        VerticalFrameSegment beginVerticalSegment =
                            new VerticalFrameSegment(beginSegmentLine, 0, FrameSide.Left);

                        VerticalFrameSegment endVerticalSegment =
                            new VerticalFrameSegment(endSegmentLine, 0, FrameSide.Right);

                        // Each boundary segment gets one default FramingBeam, so its beam list
                        // holds at least one entry.
                        beginVerticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(
                            new FramingBeam());
                        endVerticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(
                            new FramingBeam());

                        // Only single openings are pushed out by the opening's own left and right
                        // offsets; joined openings keep the positions computed from their outer
                        // members.
                        if (!frameOpening.IsJoinedOpening())
                        {
                            beginVerticalSegment.ProfileCurve.SetCurve(
                                FrameHostProfile.ProfilePlane.GetCurvePushedAlongsideCurve(
                                    beginVerticalSegment.ProfileCurve.GetCurve(),
                                    FrameStartToEndDirection.Negate(), frameOpening.OpeningInfo.OffsetInfo.LeftOffset));

                            endVerticalSegment.ProfileCurve.SetCurve(
                                FrameHostProfile.ProfilePlane.GetCurvePushedAlongsideCurve(
                                    endVerticalSegment.ProfileCurve.GetCurve(), FrameStartToEndDirection,
                                    frameOpening.OpeningInfo.OffsetInfo.RightOffset));
                        }

                        // Opening boundaries carry this UID, while wall-end boundaries built in
                        // AddSide pass null.
                        string opnUid = frameOpening.OpeningInfo.OpeningUID;

                        CurveAndVerticalSegment beginCurveAndVerticalSegment = new CurveAndVerticalSegment(
                            beginVerticalSegment.ProfileCurve.GetLine(), beginVerticalSegment, null, opnUid);

                        CurveAndVerticalSegment endCurveAndVerticalSegment = new CurveAndVerticalSegment(
                            endVerticalSegment.ProfileCurve.GetLine(), endVerticalSegment, null, opnUid);

                        // Both sides are added together, so an opening contributes either two
                        // segments or none if anything above threw.
                        BoundingSegments.Add(beginCurveAndVerticalSegment);
                        BoundingSegments.Add(endCurveAndVerticalSegment);
                    }
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Builds the boundary for one wall end from the first side segment on that side, moved
        /// inward by the end framing width minus its overhang and pushed by the frame's side
        /// offset; no side segment means no boundary.
        /// </summary>
        private void AddSide(FrameSide frameSide)
        {
            try
            {
                var endFrameSegment = TotalWallFrame.SideSegments.FirstOrDefault(x => x.Side == frameSide);

                if (endFrameSegment != null)
                {
                    double additionalHeight;

                    // additionalHeight is returned by this call but not used later in this method.
                    FamilySymbol familySymbol = endFrameSegment.GetWallEndFramingSymbol(
                        endFrameSegment.JoinType, Doc, FrameHostProfile, TotalWallFrame, out additionalHeight);

                    Line curveLine = endFrameSegment.ProfileCurve.GetLine();

                    // Same 50-unit lengthening as the opening boundaries.
                    curveLine =
                        LineUtils.NewLineBound(CurveUtils.GetEndPoint(curveLine, 0) + FrameBottomToTopDirection.Negate() * 50,
                            CurveUtils.GetEndPoint(curveLine, 1) + FrameBottomToTopDirection * 50);

                    // A new FrameEndsCalculator is created on each call just to read this side's
                    // family symbol offset.
                    double startOnTopOverhangLength =
                        new FrameEndsCalculator(_framingManager).GetSideFamilySymbolOffset(frameSide);

                    double wallEndWidth = OrientedXyzBoxUtils.GetWallEndWidth(_framingManager.FrameHost.ParentHost as Wall, endFrameSegment,
                        familySymbol, _framingManager.Frame.CommonWallFrameInfo.FrameV,
                        _framingManager.FrameHost.Document);

                    // Example: wallEndWidth 0.30 and overhang 0.10 give 0.20, so a left line moves
                    // 0.20 toward the end and a right line moves 0.20 toward the start.
                    double curveAdditionalWidth = wallEndWidth - startOnTopOverhangLength;

                    // Left ends move along the start-to-end direction and right ends against it,
                    // so both move toward the middle of the wall.
                    if (frameSide == FrameSide.Left)
                    {
                        curveLine = LineUtils.NewLineBound(
                            CurveUtils.GetEndPoint(curveLine, 0) + FrameStartToEndDirection * curveAdditionalWidth,
                            CurveUtils.GetEndPoint(curveLine, 1) + FrameStartToEndDirection * curveAdditionalWidth);
                    }
                    else
                    {
                        curveLine = LineUtils.NewLineBound(
                            CurveUtils.GetEndPoint(curveLine, 0) + FrameStartToEndDirection.Negate() * curveAdditionalWidth,
                            CurveUtils.GetEndPoint(curveLine, 1) +
                            FrameStartToEndDirection.Negate() * curveAdditionalWidth);
                    }

                    VerticalFrameSegment verticalSegment = new VerticalFrameSegment(curveLine, 0, frameSide);
                    FramingBeam framingBeam = new FramingBeam();
                    verticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(framingBeam);

                    // Push direction points outward: toward the start on the left side and toward
                    // the end on the right side.
                    XYZ direction = FrameStartToEndDirection.Negate();

                    double frameSideOffset = TotalWallFrame.GetSideOffset(frameSide);

                    if (frameSide == FrameSide.Right)
                    {
                        direction = FrameStartToEndDirection;
                    }

                    // The side offset is negated before the push, so a positive offset from
                    // GetSideOffset is applied against the outward direction chosen above.
                    frameSideOffset = -frameSideOffset;

                    verticalSegment.ProfileCurve.SetCurve(FrameHostProfile.ProfilePlane.GetCurvePushedAlongsideCurve(
                        verticalSegment.ProfileCurve.GetCurve(),
                        direction, frameSideOffset));

                    // Wall-end segments have a null UID, which separates them from opening
                    // boundaries.
                    CurveAndVerticalSegment curveAndVerticalSegment = new CurveAndVerticalSegment(
                        verticalSegment.ProfileCurve.GetLine(), verticalSegment, null, null);

                    BoundingSegments.Add(curveAndVerticalSegment);
                }

            }
            catch
            {
            }

        }
    }
}

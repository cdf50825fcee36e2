/*
 * Produces the splitting curves that cut a Revit Part into sheathing pieces, changing the
 * stud-attached strategy so that vertical lines are laid out freely by sheet width or by flagged
 * framing members. SplitVertically finds the part's extreme points along the placement direction
 * and adds optional edge, preset-offset and opening-side lines. It then either steps sheet-width
 * lines from one or both ends or places lines at members whose SplitPart parameter is set, and
 * finally adds ridge and smart-wall lines. Every vertical line goes through
 * AddVerticalDivisionLine into the inherited _verticalDivisionCurves, and lines tagged
 * SplitOnOpeningSide must already be in that list when GenerateSplitLines reads them back. The
 * static PartSplitter.NewNRoundSplitingAlgorithm switch chooses between point-by-point placement
 * here and the shared _splitLinesGenerator.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Autodesk.Revit.DB;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Utilities;
using ZenveFen.WorkshopDrawings.Model;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using static ZenveFen.ElementUtils.GeometryUtils.ElementGeometryBoundaryUtils;
using static ZenveFen.Geometry.CurveUtils;
using static ZenveFen.Geometry.VectorUtils;
using static ZenveFen.Geometry.PointUtils;
using static System.Linq.Enumerable;
using static ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings.FetchVerticalLinesAndBeamsSettings;
using static ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameUtils;
using static ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Keeps every inherited member of PartDividingAttachToStuds and overrides only how vertical
    /// split lines are produced. It also overrides horizontal lines, but only when horizontal
    /// splitting by element parameter is switched on.
    /// </summary>
    public class PartDividingFreeLinesVertically : PartDividingAttachToStuds
    {
        /// <summary>
        /// Passes all collaborators straight to the base strategy; no state of its own is set up
        /// here.
        /// </summary>
        public PartDividingFreeLinesVertically(SplitLinesGenerator splitLinesGenerator, FramingHost frameHost, List<SplitByFrame> splitByFrames,
            PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo, List<SplittingCurve> openingProfileSplitCurves, PartSplitter.SplitPriorityMode splitPriority)
                : base(splitLinesGenerator, frameHost, splitByFrames, sheathingConfig, partJoinInfo, openingProfileSplitCurves, splitPriority)
        {
        }

        /// <summary>
        /// Returns the inherited _verticalDivisionCurves list after appending this part's vertical
        /// lines, so anything already in that list stays in the result. Each line is built with
        /// bp.GetLineBetweenBounds through a point, so bp bounds every line.
        /// </summary>
        protected override List<SplittingCurve> SplitVertically(Part part, TwoBoundingPlanes bp)
        {
            var oldSelectedSplitDirection = sheathingLayout.HorizontalSheatingPlacementDirection;

            // Rows alternate by their index in the original element list: indexes 0, 2 and 4 are
            // first rows, while 1, 3 and 5 are second rows, which get the overlap step in
            // GenerateSplitLines.
            var isSecondRow = bp.IndexOfThisElementInOriginal % 2 == 1;

            // When the first row is not to be made of complete sheets, FromStart and FromEnd are
            // swapped only for the GetDirection call, so the direction is computed as if sheets
            // started from the opposite end; any other value, such as Both, is left as it is.
            if (!sheathingLayout.CompleateSheetsinFirstRow)
            {
                if (sheathingLayout.HorizontalSheatingPlacementDirection == HorizontalSheathingDirection.FromStart)
                {
                    sheathingLayout.HorizontalSheatingPlacementDirection = HorizontalSheathingDirection.FromEnd;
                }
                else if (sheathingLayout.HorizontalSheatingPlacementDirection == HorizontalSheathingDirection.FromEnd)
                {
                    sheathingLayout.HorizontalSheatingPlacementDirection = HorizontalSheathingDirection.FromStart;
                }
            }

            GetDirection(out bool isNormalToConstruction, out XYZ direction);

            // The swap is undone right after GetDirection, so GenerateSplitLines below still sees
            // the user's placement direction, including Both.
            if (!sheathingLayout.CompleateSheetsinFirstRow)
            {
                sheathingLayout.HorizontalSheatingPlacementDirection = oldSelectedSplitDirection;
            }

            // dirFirstPoint and dirLastPoint are the part's extreme points along direction; every
            // later position is measured from them.
            part.GetMostDistantPointsOfElement(direction, FrameV.Normal, FrameV.BottomToTop, out XYZ dirFirstPoint, out XYZ dirLastPoint);

            XYZ dividePossitionsFromStart = dirFirstPoint;
            XYZ dividePossitionsFromEnd = dirLastPoint;

            // These two lines are the templates that GenerateSplitLines translates step by step;
            // they are moved here only when a preset start or end offset applies.
            Curve intersectionLineFromStart = bp.GetLineBetweenBounds(dividePossitionsFromStart, false);
            Curve intersectionLineFromEnd = bp.GetLineBetweenBounds(dividePossitionsFromEnd, false); 

            // This keeps the raw start point; the preset start offset below moves only
            // dividePossitionsFromStart.
            var startDividePoint = dividePossitionsFromStart;

            // Adds a line exactly on the part's start edge, before any preset offset shifts the
            // start position.
            if (sheathingLayout.SpecialStartEndSplitLines)
            {
                AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(dividePossitionsFromStart,false)));
            }

            // Start and end presets are checked separately, so a custom first sheet and a custom
            // last sheet can apply together.
            bool isPreSet = HasPreDefinedSplitPositionByStudNumberOrOffsetStart(bp);
            bool isPreSetEnd = HasPreDefinedSplitPositionByStudNumberOrOffsetEnd();

            if (isPreSet)
            {

                // GetFirstSheetDelta works from the inherited frameVerticals as they stand now,
                // before AddSplitsByBeamParameter may clear and refill that list further down.
                var delta = GetFirstSheetDelta(direction, dividePossitionsFromStart, frameVerticals);

                // A delta of -1 signals no custom size; any other value moves the start. Example:
                // start at 0 with delta 600 gives a line at 600, and regular stepping then
                // continues from 600. firstSheetIsCustomSize is not a local, so its value outlives
                // this call.
                firstSheetIsCustomSize = !ZenveFen.Utilities.DoubleUtilities.IsDoublesEqual(delta, -1);

                if (firstSheetIsCustomSize)
                {
                    dividePossitionsFromStart += direction * delta;
                    intersectionLineFromStart = bp.GetLineBetweenBounds(dividePossitionsFromStart, false);
                    AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromStart));
                }
            }

            if (isPreSetEnd)
            {
                // The end offset is measured back from dirLastPoint against direction; with the
                // part ending at 5000 and a delta of 800, the end line lands at 4200, and regular
                // stepping treats 4200 as the end.
                var delta = GetLastSheetDelta(direction, dirLastPoint);
                if (!ZenveFen.Utilities.DoubleUtilities.IsDoublesEqual(delta, -1))
                {
                    dividePossitionsFromEnd = dirLastPoint + (direction.Negate() * delta);
                    intersectionLineFromEnd = bp.GetLineBetweenBounds(dividePossitionsFromEnd, false);
                    AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromEnd));
                }
            }

            // GenerateSplitLines snaps sheet steps onto lines already collected with the
            // SplitOnOpeningSide tag, so this call has to run before it for any such lines it adds
            // to take part.
            if (sheathingLayout.SplitVerticalyNearOpeningType.IsSplitRequired())
            {
                AddSplitsOnOpeningSide(bp, dividePossitionsFromStart, dividePossitionsFromEnd, direction);
            }


            // Sheet-width stepping and parameter-driven splitting exclude each other; with the
            // parameter option on, no sheet-width stepping is done.
            if (!sheathingLayout.VerticalSplitByElementSplitParameter)
            {
                GenerateSplitLines(isSecondRow, dividePossitionsFromStart, direction, dividePossitionsFromEnd, intersectionLineFromStart, intersectionLineFromEnd, part);
            }
            else
            {
                AddSplitsByBeamParameter(bp, dividePossitionsFromStart, dividePossitionsFromEnd, direction);
            }

            // The end-edge line uses dividePossitionsFromEnd, so after a preset end offset it sits
            // at the offset position. The start-edge line, by contrast, was added before the start
            // offset.
            if (sheathingLayout.SpecialStartEndSplitLinesEnd)
            {
                AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(dividePossitionsFromEnd, false)));
            }


            if (sheathingLayout.SplitBySteepedTopRidge)
            {
                var profileCurbeModel = PartAnalyzer.GetPartProfileCurveModel(part, FrameV);
                var curves = profileCurbeModel.TopCurves;
                // Top profile curves parallel to the bottom-to-top direction, within a tolerance
                // of 0.01, are the vertical steps of a stepped top. A full-height split line is
                // placed through the first endpoint of each and tagged SteepedTopRidge.
                var curvesInStudDirection = curves.Where(x => AreParallel(x, FrameV.BottomToTop, 0.01)).ToList();
                curvesInStudDirection.ForEach(x => AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(GetEndPoint(x, 0), false), "SteepedTopRidge")));
            }

            if (sheathingLayout.SplitBySteepedBottomRidge)
            {
                // Works the same as the top case, using the profile's bottom curves and the
                // SteepedBottomRidge tag; the profile model is computed again when both options
                // are on.
                var profileCurbeModel = PartAnalyzer.GetPartProfileCurveModel(part, FrameV);
                var curves = profileCurbeModel.BottomCurves;
                var curvesInStudDirection = curves.Where(x => AreParallel(x, FrameV.BottomToTop, 0.01)).ToList();
                curvesInStudDirection.ForEach(x => AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(GetEndPoint(x, 0), false), "SteepedBottomRidge")));
            }


            // Smart-wall splitting gets the raw start point but the start line as it stands after
            // any preset start offset. GenerateSplitLines moved only its own copy of that
            // reference, so stepped lines do not shift it.
            var smartWallSplittingLines = _smartWallsIntegration.SplitBySmartWallsSettings(part, startDividePoint, intersectionLineFromStart);

            smartWallSplittingLines.ForEach(AddVerticalDivisionLine);
            return _verticalDivisionCurves;
        }

        

        /// <summary>
        /// When HorizontalSplitByElementSplitParameter is set, horizontal lines come only from
        /// framing members flagged with SplitPart, plus opening lines when requested; otherwise the
        /// base strategy builds them from the same arguments.
        /// </summary>
        protected override List<SplittingCurve> GenerateHorizontalSplitLines(Part part, TwoBoundingPlanes bpWidth, out List<SplittingCurve> shortHorizontalSplits, bool addHorizontalOpeningSplitLines = true)
        {
            if (sheathingLayout.HorizontalSplitByElementSplitParameter)
            {
                var split = GenerateHorizontalSplitLinesBySplitParameter(part, bpWidth, FrameV, sheathingLayout.SpecialStartEndSplitLines,
                   sheathingLayout.SpecialStartEndSplitLinesEnd, out shortHorizontalSplits);

                if (addHorizontalOpeningSplitLines)
                {
                    split.AddRange(GenerateHorizontalOpeningSplitLines());
                }

                return split;
            }

            return base.GenerateHorizontalSplitLines(part, bpWidth, out shortHorizontalSplits, addHorizontalOpeningSplitLines);
        }

        /// <summary>
        /// Collects horizontal lines at framing members whose SplitPart parameter is true and whose
        /// segment runs along the left-to-right direction, optionally adding lines at the part's
        /// bottom and top extremes. An exception ends collection and returns what was gathered up
        /// to that point.
        /// </summary>
        List<SplittingCurve> GenerateHorizontalSplitLinesBySplitParameter(Part part, TwoBoundingPlanes bp, FrameVectorBase frameVectors,
            bool addFirstSplitLine, bool addLastSplitLine, out List<SplittingCurve> shortHorizontalSplits)
        {
            shortHorizontalSplits = new List<SplittingCurve>();
            var horizontalDivisionCurves = new List<SplittingCurve>();
            try
            {
                var allBeams = new List<LineBeamAndSegmentUID>();

                foreach (var splitByFrame in _splitByFrames)
                {
                    var connectors = splitByFrame.Frame.GetHorizontalLinesAndBeams(_document, true, true, false, true);
                    allBeams.AddRange(connectors);
                }

                // Entries without a SegmentBeam are dropped before the parameter is read.
                var beamsToSplitFromAll = allBeams.FindAll(x => x.SegmentBeam != null && GetParameterValueAsBooleanNotNullable(x.SegmentBeam, GLOBAL_PARAMETERS.SplitPart));

                var leftToRight = GetLeftToRightDirection();
                // IsVectorsEqualAnySide keeps members drawn in either sense, so a segment running
                // right-to-left still counts.
                beamsToSplitFromAll = beamsToSplitFromAll.Where(x => x.SegmentLine.Direction.IsVectorsEqualAnySide(leftToRight)).ToList();

                // Only the old algorithm with the crossing-or-on-bounds option applies this extra
                // filter; the new algorithm takes the list as it is here.
                if (!PartSplitter.NewNRoundSplitingAlgorithm && sheathingLayout.SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds)
                    beamsToSplitFromAll = new SplitChecker().FirstRoundSplitFilterBeamsWithSplitParameter(beamsToSplitFromAll, bp, _splitPriority);


                var bottomToTopDirection = frameVectors.BottomToTop;

                // The extreme points along bottom-to-top give the part's lowest and highest
                // positions, and interior splits are kept only between them.
                part.GetMostDistantPointsOfElement(bottomToTopDirection, frameVectors.Normal, bottomToTopDirection,
                    out var dividePossitionsFromStart, out var dividePossitionsFromEnd);

                // firstLine serves both as the optional bottom edge line and as the template that
                // the old algorithm moves upward for each split.
                var firstLine = bp.GetLineBetweenBounds(dividePossitionsFromStart, false);
                if (addFirstSplitLine)
                {
                    horizontalDivisionCurves.Add(new SplittingCurve(firstLine, "HoriznotalSplit"));
                }

                if (!PartSplitter.NewNRoundSplitingAlgorithm)
                {
                    // Each member is represented by the first endpoint of its segment, and sorting
                    // along bottom-to-top puts the lines in ascending height order.
                    var splitPoints = beamsToSplitFromAll.Select(x => x.SegmentLine.GetEndPoint(0)).ToList();
                    splitPoints.Sort(new XYZ_ByDirectionComparer(FrameV.BottomToTop));


                    foreach (var point in splitPoints)
                    {
                        // Only points above the bottom extreme and below the top extreme pass.
                        // Example: extremes at 0 and 2400 with a member at 1200 give a copy of
                        // firstLine moved 1200 up.
                        if (dividePossitionsFromStart.GetVector(point).IsVectorPointingToSide(frameVectors.BottomToTop)
                            && dividePossitionsFromEnd.GetVector(point).IsVectorPointingToSide(frameVectors.BottomToTop.Negate()))
                        {
                            var distance = dividePossitionsFromStart.GetDistance(point, frameVectors.BottomToTop);
                            var moveRight = Transform.CreateTranslation(bottomToTopDirection * distance);
                            var divisionLineFromStart = firstLine.CreateTransformed(moveRight);

                            // The member is found again by matching its first endpoint, and its
                            // segment line becomes the limit curve; if two members share that
                            // point, the first in list order is used.
                            var beam = beamsToSplitFromAll.FirstOrDefault(x => x.SegmentLine.GetEndPoint(0).IsTwoPointsEqual(point));
                            Curve limitCurve = null;
                            if (beam != null)
                            {
                                limitCurve = beam.SegmentLine;
                            }

                            horizontalDivisionCurves.Add(new SplittingCurve(divisionLineFromStart, limitCurve, "HoriznotalSplit"));
                        }
                    }
                }
                else
                {
                    // The generator returns lengthened curves. Those that do not reach the outer
                    // profile are moved out to shortHorizontalSplits, so the returned list keeps
                    // only the profile-crossing ones.
                    var lengthenDividingsCut = _splitLinesGenerator.GenerateLengthenIfIntersectsOuterProfile(beamsToSplitFromAll);
                    lengthenDividingsCut.ForEach(x => x.Tag = "HoriznotalSplit");
                    shortHorizontalSplits = lengthenDividingsCut.FindAll(x => !x.IntersectsOuterProfile);

                    lengthenDividingsCut.RemoveAll(x => !x.IntersectsOuterProfile);
                    horizontalDivisionCurves.AddRange(lengthenDividingsCut);
                }

                if (addLastSplitLine)
                {
                    // The top edge line is appended last, so in the old algorithm the list runs
                    // bottom edge, interior splits, then top edge.
                    horizontalDivisionCurves.Add(new SplittingCurve(bp.GetLineBetweenBounds(dividePossitionsFromEnd, false), "HoriznotalSplit"));
                }
            }
            catch
            {
            }

            return horizontalDivisionCurves;

        }

        /// <summary>
        /// Steps sheet-width split lines across the part, but only when framing-part-dimension
        /// divisions are enabled; otherwise it adds nothing. The first step of a second row is
        /// overlap plus offset, the first step of any other row is the offset when nonzero, and
        /// every later step is the sheet width. In one-directional mode lines step from the start
        /// only; in Both mode each pass steps one line from each end.
        /// </summary>
        private void GenerateSplitLines(bool isSecondRow, XYZ currendDivisionPossitionFromStart, XYZ direction, XYZ currendDivisionPossitionFromEnd,
            Curve intersectionLineFromStart, Curve intersectionLineFromEnd, Part part)
        {
            var i = 0;
            var sicOrder = sheetDimensions.Width;

            var externalSplits = new List<SplittingCurve>();

            //SplitOnOpeningSide splitting must be taken from already generated _verticalDivisionCurves. 
            //Because when filtered during generating procedure, only curves splitting whole part array.

            if (sheathingLayout.SplitOnOpeningSideIsRequired())
            {
                // The opening-side lines are sorted along direction, so the snap helper meets them
                // in order from the start side.
                externalSplits = _verticalDivisionCurves.FindAll(x => x.Tag == "SplitOnOpeningSide").OrderBy(x => x.SplitCurve, new CurveByDirectionComparer(direction)).ToList();
            }

            var differenceBetweenBeginings = sheathingLayout.HorizontalDivisionOffset;

            // The second-row overlap applies only when PerpendicularToStudJoist is set; otherwise
            // a second row starts with just the offset.
            var overlapToRow2 = sheathingLayout.PerpendicularToStudJoist ? sheathingLayout.SecondRowOverlapDistance : 0;

            if (sheathingLayout.HorizontalSheatingPlacementDirection != HorizontalSheathingDirection.Both)
            {
                if (_smartWallsIntegration.IsGenerateDivisionsByFramingPartDimensionsEnabled())
                {
                    // The sheet width is never changed inside the loop, so the loop ends only
                    // through a break; a zero width skips stepping entirely.
                    while (!sheetDimensions.Width.IsDoublesEqual(0))
                    {
                        if (isSecondRow && i == 0)
                        {
                            sicOrder = overlapToRow2 + differenceBetweenBeginings;
                        }
                        else
                        {
                            sicOrder = sheetDimensions.Width;
                            if (i == 0 && !differenceBetweenBeginings.IsZero())
                            {
                                sicOrder = differenceBetweenBeginings;
                            }
                        }

                        // A zero first step, for example a second row with no overlap and no
                        // offset, places nothing and moves on to the width steps.
                        if (!sicOrder.IsDoublesEqual(0))
                        {
                            var newDivisionPointFromStart = currendDivisionPossitionFromStart + (direction * sicOrder);

                            newDivisionPointFromStart = ChangePointsIsExternalSplitsExistsInCurrentRange(externalSplits,
                                currendDivisionPossitionFromStart, newDivisionPointFromStart, direction, ref sicOrder);

                            // Stepping stops once the next position would land within
                            // ShortCurveTolerance of the end or past it. Example: start 0, end
                            // 5000, width 1250 and no offset give lines at 1250, 2500 and 3750;
                            // the next step at 5000 leaves zero room and breaks. A second row with
                            // overlap 600 gives 600, 1850, 3100 and 4350.
                            double anotherPointDelta = newDivisionPointFromStart.GetDistanceWithSign(currendDivisionPossitionFromEnd, direction);

                            if ((anotherPointDelta > 0 && (anotherPointDelta > _document.Application.ShortCurveTolerance)))
                            {
                                // The translation uses sicOrder, which the snap may have
                                // shortened, so the line lands on the external split rather than a
                                // full width away.
                                var trans = Transform.CreateTranslation(direction * sicOrder);
                                intersectionLineFromStart = intersectionLineFromStart.CreateTransformed(trans);
                                AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromStart));
                                currendDivisionPossitionFromStart = newDivisionPointFromStart;
                            }
                            else
                            {
                                break;
                            }
                        }
                        i++;
                    }
                }
            }
            else
            {
                if (_smartWallsIntegration.IsGenerateDivisionsByFramingPartDimensionsEnabled())
                {
                    // Runs, while the sheet width is nonzero, until a pass places no line from
                    // either side; each pass may add one line from the start and one from the
                    // end, so the two fronts meet in the middle.
                    while (!sheetDimensions.Width.IsDoublesEqual(0))
                    {
                        bool skipGeneraging = false;
                        if (isSecondRow && i == 0)
                        {
                            sicOrder = overlapToRow2 + differenceBetweenBeginings;
                            skipGeneraging = sicOrder.IsDoublesEqual(0);
                        }
                        else
                        {
                            sicOrder = sheetDimensions.Width;
                            if (i == 0 && !differenceBetweenBeginings.IsZero())
                            {
                                sicOrder = differenceBetweenBeginings;
                            }
                        }

                        if (!skipGeneraging)
                        {
                            var newDivisionPointFromStart = currendDivisionPossitionFromStart + (direction * sicOrder);
                            newDivisionPointFromStart = ChangePointsIsExternalSplitsExistsInCurrentRange(externalSplits,
                                currendDivisionPossitionFromStart, newDivisionPointFromStart, direction, ref sicOrder);

                            double anotherPointDelta = newDivisionPointFromStart.GetDistanceWithSign(currendDivisionPossitionFromEnd, direction);

                            // For a positive sheet width these two tests amount to the new start
                            // point still lying short of the current end point; unlike the
                            // one-directional loop, no short-curve tolerance is applied.
                            bool endOnEnd = anotherPointDelta > (sheetDimensions.Width);
                            if (!endOnEnd && anotherPointDelta > 0)
                            {
                                endOnEnd = true;
                            }

                            //Like FromStart
                            if (endOnEnd)
                            {
                                var trans = Transform.CreateTranslation(direction * sicOrder);
                                intersectionLineFromStart = intersectionLineFromStart.CreateTransformed(trans);
                                AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromStart));
                                currendDivisionPossitionFromStart = newDivisionPointFromStart;

                            }

                            //Like FromEnd
                            if (isSecondRow && i == 0)
                            {
                                sicOrder = overlapToRow2 + differenceBetweenBeginings;
                            }
                            else
                            {
                                sicOrder = sheetDimensions.Width;
                                if (i == 0 && !differenceBetweenBeginings.IsZero())
                                {
                                    sicOrder = differenceBetweenBeginings;
                                }
                            }

                            // The end side steps back against direction by the same step rule, and
                            // its room is measured to the start position just updated in this
                            // pass.
                            var newDivisionPointFromEnd = currendDivisionPossitionFromEnd + (direction.Negate() * sicOrder);
                            newDivisionPointFromEnd = ChangePointsIsExternalSplitsExistsInCurrentRange(externalSplits,
                                currendDivisionPossitionFromEnd, newDivisionPointFromEnd, direction.Negate(), ref sicOrder);

                            double anotherPointDelta2 = newDivisionPointFromEnd.GetDistanceWithSign(currendDivisionPossitionFromStart, direction.Negate());


                            bool endOnEnd2 = anotherPointDelta2 > (sheetDimensions.Width);

                            if (!endOnEnd2 && anotherPointDelta2 > 0)
                            {
                                endOnEnd2 = true;
                            }
                            //Like FromEnd
                            if (endOnEnd2)
                            {
                                var trans = Transform.CreateTranslation(direction.Negate() * sicOrder);
                                intersectionLineFromEnd = intersectionLineFromEnd.CreateTransformed(trans);
                                AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromEnd));
                                currendDivisionPossitionFromEnd = newDivisionPointFromEnd;
                            }

                            // The loop stops as soon as either side fails to place a line.
                            // Example: start 0, end 5000, width 1250: the first pass adds 1250 and
                            // 3750, and the second adds 2500 from the start. The end step to 2500
                            // then has no room left, so the loop ends.
                            if (!(endOnEnd && endOnEnd2))
                            {
                                break;
                            }
                        }
                        i++;
                    }
                }

            }
        }

        /// <summary>
        /// Snaps a proposed step onto an external split that lies between the current and proposed
        /// positions along direction, and rewrites splitDistance through ref to the distance
        /// actually travelled. With current 0, proposed 1250 and a split at 900, it returns 900 and
        /// splitDistance becomes 900. The first matching split in list order wins; if none matches,
        /// the proposed point is returned unchanged.
        /// </summary>
        private XYZ ChangePointsIsExternalSplitsExistsInCurrentRange(List<SplittingCurve> externalSplits,
            XYZ currendDivisionPossitionFromStart, XYZ newDivisionPointFromStart, XYZ direction, ref double splitDistance)
        {
            if (externalSplits.Any())
            {
                var externalSplit = externalSplits.FirstOrDefault(x =>
                currendDivisionPossitionFromStart.GetVector(x.SplitCurve.GetEndPoint(0)).IsVectorPointingToSide(direction)
                && x.SplitCurve.GetEndPoint(0).GetVector(newDivisionPointFromStart).IsVectorPointingToSide(direction));

                if (externalSplit != null)
                {
                    var splitPoint = externalSplit.SplitCurve.GetEndPoint(0);
                    splitDistance = currendDivisionPossitionFromStart.GetDistance(splitPoint, direction);
                    return splitPoint;
                }
            }

            return newDivisionPointFromStart;
        }

        /// <summary>
        /// Rebuilds the inherited frameVerticals from every split frame, then places a vertical
        /// line at each member flagged with SplitPart. Because frameVerticals is cleared first,
        /// code that reads it afterwards sees only this refreshed list. An exception stops
        /// processing, and the lines already added are kept.
        /// </summary>
        private void AddSplitsByBeamParameter(TwoBoundingPlanes bp, XYZ divideStartPoint, XYZ divideEndPoint, XYZ direction)
        {
            try
            {
                frameVerticals.Clear();
                foreach (var splitByFrame in _splitByFrames)
                {
                    // Settings are rebuilt for each frame: all vertical elements with copied and
                    // external ones included, opening elements built in place no longer excluded,
                    // then adjusted to the sheathing layout.
                    var settings = FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings(true);
                    settings.CopiedAndExternalElementsInFrame = true;
                    settings.OpeningSettings.DontTakeBuildInPlace = false;
                    settings = PartSplittingStrategyBase.GetFetchBeamsFromFrameSettings(settings, sheathingLayout);

                    // Around openings, the innermost element, the elements after it and T-rotated
                    // elements are all fetched as well.
                    var sheetIntersectionSettings = new SheathigNearOpeningsSettings();
                    sheetIntersectionSettings.BottomToTopDirection = FrameV.BottomToTop;
                    sheetIntersectionSettings.IncludeElementMostInsideToOpening = true;
                    sheetIntersectionSettings.IncludeElementsAfterMostInsideToOpening = true;
                    sheetIntersectionSettings.IncludeTRotatedElement = true;
                    frameVerticals.AddRange(splitByFrame.Frame.GetVerticalLinesAndBeams(_document, sheetIntersectionSettings, settings, true));
                }

                var beamsToSplitFromAll = frameVerticals.FindAll(x => x.SegmentBeam != null
                && GetParameterValueAsBooleanNotNullable(x.SegmentBeam, GLOBAL_PARAMETERS.SplitPart));
                if (!PartSplitter.NewNRoundSplitingAlgorithm)
                {
                    foreach (var beam in beamsToSplitFromAll)
                    {
                        if (beam.SegmentLine != null)
                        {
                            var point = beam.SegmentLine.GetEndPoint(0);
                            // Only members whose segment starts between the start and end
                            // positions produce a line.
                            if (divideStartPoint.GetVector(point).IsVectorPointingToSide(direction)
                                && divideEndPoint.GetVector(point).IsVectorPointingToSide(direction.Negate()))
                            {
                                var splittingCurve = bp.GetLineBetweenBounds(point, false);
                                if (splittingCurve != null)
                                {
                                    Curve limitCurve = null;
                                    // With the crossing-or-on-bounds option, the beam's location
                                    // curve becomes the split's limit curve; without it, no limit
                                    // curve is given.
                                    if ((sheathingLayout.SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds) )
                                    {
                                        limitCurve = LocationUtils.GetLocationCurveCurve(beam.SegmentBeam);
                                    }

                                    AddVerticalDivisionLine(new SplittingCurve(splittingCurve, limitCurve));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The new algorithm lengthens the flagged members and lets the generator turn
                    // them into lines bounded by bp.
                    var lengthenDividingsCut = _splitLinesGenerator.GenerateLengthenIfIntersectsOuterProfile(beamsToSplitFromAll);
                    var split = _splitLinesGenerator.Generate(bp, lengthenDividingsCut);
                    split.ForEach(AddVerticalDivisionLine);
                }
                
            }
            catch
            {
            }
        }


    }
}

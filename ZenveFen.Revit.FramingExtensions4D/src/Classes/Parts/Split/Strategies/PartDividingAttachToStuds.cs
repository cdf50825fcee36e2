using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.WorkshopDrawings.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Splits a sheathing part into boards. Horizontal lines come from row layout, opening tops and
    /// bottoms and joined openings. Vertical lines are then placed band by band along the studs and
    /// cut back where they would cross a header or sill line.
    /// </summary>
    public class PartDividingAttachToStuds : PartSplittingStrategyBase, IPartDividingStrategy
    {
        protected readonly PartSplitter.SplitPriorityMode _splitPriority;

        public List<TwoBoundingPlanes> BoundingPlanes;
        private readonly List<SplittingCurve> _horizontalDivisionCurves = new List<SplittingCurve>();
        protected readonly List<SplittingCurve> _verticalDivisionCurves = new List<SplittingCurve>();
        private readonly List<SplittingCurve> _openingProfileSplitCurves = new List<SplittingCurve>();

        public bool AddJoinedOpeningTopBottomLines = true;
        public bool SplitOutVerticalCurvesIntersectingHeaderSill = true;

        public PartDividingAttachToStuds(
            SplitLinesGenerator splitLinesGenerator,
            FramingHost frameHost,
            List<SplitByFrame> splitByFrames,
            PartOrSheathingConfiguration sheathingConfig,
            PartJoinInfo partJoinInfo,
            List<SplittingCurve> openingProfileSplitCurves,
            PartSplitter.SplitPriorityMode splitPriority) :
            base(splitLinesGenerator, splitByFrames, sheathingConfig, partJoinInfo, frameHost.Document, frameHost.Fv)
        {
            _openingProfileSplitCurves = openingProfileSplitCurves;
            _splitPriority = splitPriority;
        }

        public virtual List<SplittingCurve> GenerateDivisionCurves(Part part)
        {
            // These planes bound the whole part width, from the join start point to the join end
            // point, measured along the left-to-right direction.
            var bpWidth = new TwoBoundingPlanes()
            {
                Plane1 = PlaneUtils.NewPlane(GetLeftToRightDirection(), partJoinInfo.PartStartPoint),
                Plane2 = PlaneUtils.NewPlane(GetLeftToRightDirection(), partJoinInfo.PartEndPoint),
                Plane1IsBottomOfOriginal = true,
                Plane2IsTopOfOriginal = true
            };

            // False is passed so that opening top and bottom lines are not mixed into the band
            // planes. They are added once, below, as division curves only.
            var horizontalSplits = GenerateHorizontalSplitLines(part, bpWidth, out var shortHorizontalSplits, false);

            // GetBoundingPlanes builds the bands from consecutive lines, so the lines must be
            // ordered bottom to top first.
            horizontalSplits.Sort(new SplittingCurvesByDirectionComparer(FrameV.BottomToTop));

            part.GetMostDistantPointsOfElement(FrameV.BottomToTop, FrameV.Normal, FrameV.BottomToTop, out var first, out var second);
            BoundingPlanes = PartSplitCalculationUtils.GetBoundingPlanes(first, second, FrameV.BottomToTop, horizontalSplits.Select(x => x.SplitCurve).ToList());
            // Bands thinner than Revit's short curve tolerance are dropped, because no valid
            // vertical line could be created inside them.
            BoundingPlanes.RemoveAll(x => x.GetDistanceBetweenPlanes() < _document.Application.ShortCurveTolerance || x.GetDistanceBetweenPlanes().IsDoublesEqual(_document.Application.ShortCurveTolerance));

            // The order matters here. Every horizontal curve, including the Header and Sill lines,
            // must be collected before SplitVertically runs, because AddVerticalDivisionLine reads
            // _horizontalDivisionCurves to trim vertical lines.
            _horizontalDivisionCurves.AddRange(horizontalSplits);
            _horizontalDivisionCurves.AddRange(GenerateHorizontalOpeningSplitLines());
            _horizontalDivisionCurves.AddRange(shortHorizontalSplits);
            if (AddJoinedOpeningTopBottomLines)
            {
                _horizontalDivisionCurves.AddRange(CreateJoinedOpeningsHorizontalSplitLines());
            }
            // Vertical lines are generated separately for each horizontal band. Each band can
            // start its stagger differently (see
            // HasPreDefinedSplitPositionByStudNumberOrOffsetStart).
            foreach (var plane in BoundingPlanes)
            {
                SplitVertically(part, plane);
            }

            // Horizontal, vertical and opening-profile curves are returned together in one list.
            // The caller makes no difference between them.
            var resultToReturn = new List<SplittingCurve>();
            resultToReturn.AddRange(_horizontalDivisionCurves);
            resultToReturn.AddRange(_verticalDivisionCurves);
            resultToReturn.AddRange(_openingProfileSplitCurves);

            return resultToReturn;
        }

        protected virtual List<SplittingCurve> GenerateHorizontalSplitLines(Part part, TwoBoundingPlanes bpWidth, out List<SplittingCurve> shortHorizontalSplits, bool addHorizontalOpeningSplitLines = true)
        {
            shortHorizontalSplits = new List<SplittingCurve>();

            var horizontalSplits = PartSplitCalculationUtils.GenereateHorizontalSplitLines(part, bpWidth, FrameV, sheetDimensions, sheathingLayout.SpecialStartEndSplitLines,
                sheathingLayout.SpecialStartEndSplitLinesEnd, sheathingLayout.DivisionOffset,
                _smartWallsIntegration, sheathingLayout.SecondRowOverlapDistance.IsMoreThenZero() && sheathingLayout.ParallelToStudJoist);

            if (addHorizontalOpeningSplitLines)
            {
                horizontalSplits.AddRange(GenerateHorizontalOpeningSplitLines());
            }

            return horizontalSplits;
        }

        protected List<SplittingCurve> GenerateHorizontalOpeningSplitLines()
        {
            if (sheathingLayout.HorizontalSplitOnOpeningSide)
            {
                // Opening top and bottom lines are generated only when the layout asks for
                // horizontal splits at opening sides. Otherwise the list is empty.
                var generator = SplitHorizontalyOnOpeningTopBottomFactory.Create(sheathingLayout, _splitByFrames, _document, additionalOpeningOffset?.Offset);
                return generator.Generate();
            }

            return new List<SplittingCurve>();
        }

        protected List<SplittingCurve> CreateJoinedOpeningsHorizontalSplitLines()
        {
            var results = new List<SplittingCurve>();
            try
            {
                foreach (var splittingFrame in _splitByFrames)
                {
                    if (splittingFrame.Frame.HasFrameOpenings())
                    {
                        foreach (var item in splittingFrame.Frame.FrameOpenings)
                        {
                            if (item.IsJoinedOpening())
                            {
                                item.JoinedOpening.OpeningsInJoin.ForEach(x=>
                                {
                                    // The top points of every opening in the join are set before
                                    // the updater runs, so the calculation model works from
                                    // current top positions.
                                    x.OpeningInfo.SetTopPoint(splittingFrame.FrameHost.Fv.BottomToTop);
                                });
                                

                                var joinedOpeningUpdater = new JoinedOpeningUpdater(splittingFrame.FrameHost, splittingFrame.Frame,
                                    splittingFrame.FrameHost.Fv, splittingFrame.Frame.LayerInfo.MainLayer.Layer.Width);

                                joinedOpeningUpdater.CalculateIntermediateData(item.JoinedOpening, false);
                                JoinedOpeningCalculationModel calculationModel = joinedOpeningUpdater.GetCalculationModel();
                                var bottomLines = calculationModel.GetBottomLinesSpanningOpenings(_document, false);
                                var topLines = calculationModel.GetTopLinesSpanningOpenings(_document, GLOBAL_SETTINGS.StandartHeaderStudType, false);

                                foreach (var item1 in topLines)
                                {
                                    var originalLine = item1.GetOriginalLine(splittingFrame.FrameHost.Fv);
                                    // The line is lengthened by the gap widths of the first and
                                    // last in-between, so it reaches across the gaps at both ends.
                                    var line = originalLine.LengthenLine(item1.InBetweens.First().InBetween.GapWidth, item1.InBetweens.Last().InBetween.GapWidth);

                                    // The tag is what AddVerticalDivisionLine later matches to
                                    // trim vertical lines.
                                    results.Add(new SplittingCurve(line, "Header"));
                                }
                                foreach (var item2 in bottomLines)
                                {
                                    var originalLine = item2.GetOriginalLine(splittingFrame.FrameHost.Fv);
                                    var line = originalLine.LengthenLine(item2.InBetweens.First().InBetween.GapWidth, item2.InBetweens.Last().InBetween.GapWidth);

                                    results.Add(new SplittingCurve(line, "Sill"));
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return results;
        }

        protected virtual List<SplittingCurve> SplitVertically(Part part, TwoBoundingPlanes bp)
        {
            var divideByQuoinZone = false;
            GetDirection(out divideByQuoinZone, out var direction);
            XYZ leftToRightDirection = GetLeftToRightDirection();
            // The L-corner override applies only when framing is present and the quoin zone is not
            // already active.
            if (_splitByFrames != null && _splitByFrames.Any() && !divideByQuoinZone)
            {
                var recalculateLCorners = RecalculateLCorners.IsRecalculateLCornersEnabled(_splitByFrames.FirstOrDefault()?.Frame);
                if (recalculateLCorners)
                {
                    var t1 = partJoinInfo.StartJoinInfo != null &&
                             (partJoinInfo.StartJoinInfo._wall0JoinType == WallJoinType.FLE ||
                              partJoinInfo.StartJoinInfo._wall0JoinType == WallJoinType.L);
                    var t2 = partJoinInfo.EndJoinInfo != null &&
                             (partJoinInfo.EndJoinInfo._wall0JoinType == WallJoinType.FLE ||
                              partJoinInfo.EndJoinInfo._wall0JoinType == WallJoinType.L);
                    // With L or FLE joins at both ends, the part is divided from both sides,
                    // running left to right. With such a join only at the end, the split runs from
                    // right to left so that it starts at that corner. With one only at the start,
                    // the direction is kept as it is.
                    if (t1 || t2)
                    {
                        if (t1 && t2)
                        {
                            divideByQuoinZone = true;
                            direction = GetLeftToRightDirection();
                        }
                        else if (t2)
                        {
                            direction = GetLeftToRightDirection().Negate();
                        }
                    }
                }
            }
            // When the working direction is reversed, the join info is flipped and the start and
            // end connection settings are reloaded, so that "start" means the side where the
            // splitting begins.
            var isJoinInfoFlipped = !leftToRightDirection.IsVectorsEqual(direction);
            if (isJoinInfoFlipped)
            {
                partJoinInfo.Flip();
                InitPartStartEndJoinConnectionSettings();
            }

            var predefinedStart = HasPreDefinedSplitPositionByStudNumberOrOffsetStart(bp);
            var predefinedEnd = HasPreDefinedSplitPositionByStudNumberOrOffsetEnd();

            part.GetMostDistantPointsOfElement(direction, FrameV.Normal, FrameV.BottomToTop, out var divideStartPoint, out var divideEndPoint);
            // The untouched extremes are kept because the smart-walls divisions below are measured
            // from the real part start, not from the shifted one.
            var divideStartPointOriginal = divideStartPoint;
            var divideEndPointOriginal = divideEndPoint;


            if (sheathingLayout.SplitBySteepedTopRidge)
            {
                var model = PartAnalyzer.GetPartProfileCurveModel(part, FrameV);
                var curvesInfoTop = model.TopCurves;
                var topCurves = curvesInfoTop.Where(x => CurveUtils.AreParallel(x, FrameV.BottomToTop, 0.01)).ToList();
                topCurves.ForEach(x =>
                {
                    AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(x.GetEndPoint(0), false), "SteepedTopRidge"));
                });
            }

            if (sheathingLayout.SplitBySteepedBottomRidge)
            {
                var model = PartAnalyzer.GetPartProfileCurveModel(part, FrameV);
                var curvesInfoBottom = model.BottomCurves;
                var bottomCurves = curvesInfoBottom.Where(x => CurveUtils.AreParallel(x, FrameV.BottomToTop, 0.01)).ToList();
                bottomCurves.ForEach(x =>
                {
                    AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(x.GetEndPoint(0), false), "SteepedBottomRidge"));
                });
            }

            if (sheathingLayout.SpecialStartEndSplitLines)
            {
                AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(divideStartPoint)));
            }
            // The special end line is added only at the very end, after all other vertical lines.
            Line divisionEndLine = null;
            if (sheathingLayout.SpecialStartEndSplitLinesEnd)
            {
                divisionEndLine = bp.GetLineBetweenBounds(divideEndPoint);
            }
            if (predefinedStart)
            {
                var sheetWidth = GetFirstSheetDelta(direction, divideStartPoint, frameVerticals);
                // A width of -1 means no custom first sheet. The start point moves only when a
                // real width is returned.
                firstSheetIsCustomSize = !sheetWidth.IsDoublesEqual(-1);
                if (firstSheetIsCustomSize)
                {
                    divideStartPoint = divideStartPoint + direction * sheetWidth;
                }
            }
            if (predefinedEnd)
            {
                var sheetWidth = GetLastSheetDelta(direction, divideEndPoint);

                if (!sheetWidth.IsDoublesEqual(-1))
                {
                    // The cut goes one custom sheet width in from the end. The end point moves
                    // there too, so the later filling stops at this cut.
                    var divisionLine = bp.GetLineBetweenBounds(divideEndPoint + direction.Negate() * sheetWidth);
                    divideEndPoint = divideEndPoint + direction.Negate() * sheetWidth;
                    AddVerticalDivisionLine(new SplittingCurve(divisionLine));
                }
            }

            if (sheathingLayout.SplitVerticalyNearOpeningType.IsSplitRequired())
            {
                AddSplitsOnOpeningSide(bp, divideStartPoint, divideEndPoint, direction);
            }

            if (!divideByQuoinZone)
            {
                SplitOnOpeningSide(_verticalDivisionCurves, direction, divideStartPoint, divideEndPoint, bp);
            }
            else
            {
                var firstDivisionLine = bp.GetLineBetweenBounds(divideStartPoint);
                var secondDivisionLine = bp.GetLineBetweenBounds(divideEndPoint);
                if (firstSheetIsCustomSize)
                {
                    AddVerticalDivisionLine(new SplittingCurve(firstDivisionLine));
                }
                var divideStartPointInBetweenReal = divideStartPoint;
                var divideEndPointInBetweenReal = divideEndPoint;

                // With a sheet width of zero no step moves, so no lines are generated.
                if ((_smartWallsIntegration?.IsGenerateDivisionsByFramingPartDimensionsEnabled() ?? false)
                    && !sheetDimensions.Width.IsDoublesEqual(0))
                {
                    double firstSheetWidth;
                    XYZ divideStartPointInBetween;
                    bool isMoreThenMaximumWidth;
                    double distance;
                    bool isDivisionNeeded;
                    // Each pass places one cut one sheet width in from the current start and one
                    // cut one sheet width in from the current end, then moves both points inward.
                    // The loop ends once either side has no positive gap left. For example, with
                    // 4-wide sheets across 0 to 10, the first pass cuts at 4 and at 6.
                    do
                    {
                        firstSheetWidth = GetFirstSheetWidth(sheetDimensions, divideStartPointInBetweenReal, direction, frameVerticals);
                        // A width of -1 or 0 falls back to the standard sheet width, so each step
                        // always moves forward.
                        if (firstSheetWidth.IsDoublesEqual(-1) || firstSheetWidth.IsDoublesEqual(0))
                        {
                            firstSheetWidth = sheetDimensions.Width;
                        }
                        divideStartPointInBetween = divideStartPointInBetweenReal + direction * firstSheetWidth;
                        distance = PointUtils.GetDistanceWithSign(divideStartPointInBetween, divideEndPointInBetweenReal, direction);
                        isMoreThenMaximumWidth = distance > sheetDimensions.Width;
                        // Any positive remaining gap also counts. In effect, a cut is made
                        // whenever the next cut stays short of the opposite point.
                        if (!isMoreThenMaximumWidth && distance > 0)
                        {
                            isMoreThenMaximumWidth = true;
                        }
                        if (isMoreThenMaximumWidth)
                        {
                            var transform = Transform.CreateTranslation(direction * firstSheetWidth);
                            firstDivisionLine = firstDivisionLine.CreateTransformed(transform) as Line;
                            AddVerticalDivisionLine(new SplittingCurve(firstDivisionLine));
                            divideStartPointInBetweenReal = divideStartPointInBetween;
                        }

                        // The last sheet is measured the same way, but from the end and walking
                        // backwards.
                        var lastSheetWidth = GetFirstSheetWidth(sheetDimensions, divideEndPointInBetweenReal, direction.Negate(), frameVerticals);
                        if (lastSheetWidth == -1 || lastSheetWidth.IsDoublesEqual(0))
                        {
                            lastSheetWidth = sheetDimensions.Width;
                        }
                        var divideEndPointInBetween = divideEndPointInBetweenReal + direction.Negate() * lastSheetWidth;
                        var distance2 = PointUtils.GetDistanceWithSign(divideEndPointInBetween, divideStartPointInBetweenReal, direction.Negate());
                        isDivisionNeeded = distance2 > sheetDimensions.Width;
                        if (!isDivisionNeeded && distance2 > 0)
                        {
                            isDivisionNeeded = true;
                        }

                        if (isDivisionNeeded)
                        {
                            var transform = Transform.CreateTranslation(direction.Negate() * lastSheetWidth);
                            secondDivisionLine = secondDivisionLine.CreateTransformed(transform) as Line;
                            AddVerticalDivisionLine(new SplittingCurve(secondDivisionLine));
                            divideEndPointInBetweenReal = divideEndPointInBetween;
                        }
                    }
                    while ((isMoreThenMaximumWidth && isDivisionNeeded));
                }
            }

            var customDivisions = _smartWallsIntegration?.SplitBySmartWallsSettings(part, divideStartPointOriginal, bp);
            customDivisions?.ForEach(AddVerticalDivisionLine);

            if (divisionEndLine != null)
            {
                AddVerticalDivisionLine(new SplittingCurve(divisionEndLine));
            }

            if (isJoinInfoFlipped)
            {
                partJoinInfo.Flip();
                InitPartStartEndJoinConnectionSettings();
            }

            return _verticalDivisionCurves;
        }

        /// <summary>
        /// A predefined end position is ignored for layouts perpendicular to the studs.
        /// </summary>
        protected bool HasPreDefinedSplitPositionByStudNumberOrOffsetEnd() => endConnectionSettings.HasPreDefinedSplitPositionByStudNumberOrOffset() && !sheathingLayout.PerpendicularToStudJoist;
        /// <summary>
        /// In perpendicular layouts every odd-indexed band is treated as having a predefined start.
        /// Alternate rows therefore begin with a custom first sheet, which offsets their joints.
        /// </summary>
        protected bool HasPreDefinedSplitPositionByStudNumberOrOffsetStart(TwoBoundingPlanes bp) =>
            (startConnectionSettings.HasPreDefinedSplitPositionByStudNumberOrOffset() ||
            (sheathingLayout.PerpendicularToStudJoist && bp.IndexOfThisElementInOriginal % 2 == 1));

        protected void AddVerticalDivisionLine(SplittingCurve splittingCurve)
        {
            try
            {
                var isAdded = false;
                if (SplitOutVerticalCurvesIntersectingHeaderSill)
                {
                    try
                    {
                        // Only lines tagged "Header" or "Sill" take part in trimming.
                        // CreateJoinedOpeningsHorizontalSplitLines creates them with exactly these
                        // tags.
                        var openingEdgeCurves = _horizontalDivisionCurves.FindAll(x => x.Tag != null && (x.Tag == "Header" || x.Tag == "Sill"));
                        if (openingEdgeCurves.Any())
                        {
                            // Both lines are intersected in the wall plane through the vertical
                            // line's start, so a small out-of-plane offset does not hide a
                            // crossing.
                            var intersectionPlane = PlaneUtils.NewPlane(FrameV.Normal, splittingCurve.SplitCurve.GetEndPoint(0));
                            var intersections = openingEdgeCurves.FindAll(x => IntersectionUtils.GetLinesIntersectionPointOnPlane(intersectionPlane, x.SplitCurve as Line, splittingCurve.SplitCurve as Line) != null);
                            if (intersections.Any())
                            {
                                var pieces = new List<SplittingCurve>();

                                var originalLineStart = splittingCurve.SplitCurve.GetEndPoint(0);
                                var originalLineEnd = splittingCurve.SplitCurve.GetEndPoint(1);
                                // Crossings are ordered bottom to top by the midpoint of each
                                // horizontal line.
                                var lst = intersections.Select(sc => new Tuple<XYZ, SplittingCurve>(sc.SplitCurve.GetMiddlePointOfCurve(), sc)).ToList();
                                var comparer = new PointAndTComparer<SplittingCurve>(FrameV.BottomToTop);
                                lst.Sort(comparer);

                                // The piece from the line's start up to the lowest crossing is
                                // kept, and likewise the piece from the highest crossing to the
                                // line's end. Everything between them is rebuilt below.
                                var tl1 = LineUtils.NewLineBound(originalLineStart, ProjectionUtils.GetPointProjected(lst.First().Item2.SplitCurve, originalLineStart));
                                pieces.Add(new SplittingCurve(tl1));
                                var tl2 = LineUtils.NewLineBound(ProjectionUtils.GetPointProjected(lst.Last().Item2.SplitCurve, originalLineEnd), originalLineEnd);
                                pieces.Add(new SplittingCurve(tl2));

                                // A piece between crossings is kept only when a Header lies
                                // directly below a Sill, which is the wall between two stacked
                                // openings. Spans from a Sill up to a Header fall inside an
                                // opening and are dropped.
                                for (var ii = 0; ii < lst.Count - 1; ii++)
                                {
                                    var pair1 = lst[ii];
                                    var pair2 = lst[ii + 1];
                                    if (pair1.Item2.Tag == "Header" && pair2.Item2.Tag == "Sill")
                                    {
                                        var tl3 = LineUtils.NewLineBound(ProjectionUtils.GetPointProjected(pair1.Item2.SplitCurve, originalLineStart), ProjectionUtils.GetPointProjected(pair2.Item2.SplitCurve, originalLineStart));
                                        pieces.Add(new SplittingCurve(tl3));
                                    }
                                }

                                _verticalDivisionCurves.AddRange(pieces);
                                isAdded = true;
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                // A line that crosses no header or sill, or trimming that is switched off, is
                // added unchanged.
                if (!isAdded)
                {
                    _verticalDivisionCurves.Add(splittingCurve);
                }
            }
            catch
            {

            }
        }

        private void SplitOnOpeningSide(List<SplittingCurve> divisionCurves, XYZ direction, XYZ divideStartPoint, XYZ divideEndPoint, TwoBoundingPlanes bp)
        {
            var divideStartPointInBetweenReal = divideStartPoint;
            var divideEndPointInBetweenReal = divideStartPoint;
            var firstDivisionLine = bp.GetLineBetweenBounds(divideStartPoint);
            if (firstSheetIsCustomSize)
            {
                AddVerticalDivisionLine(new SplittingCurve(firstDivisionLine));
            }

            // Starting from the start point, the start moves forward one sheet width per step,
            // using the framing-based width or the standard width. The loop stops once the start
            // has passed the end; with a sheet width of zero it does not run.
            if (_smartWallsIntegration?.IsGenerateDivisionsByFramingPartDimensionsEnabled() ?? false)
            {
                while (!sheetDimensions.Width.IsDoublesEqual(0))
                {
                    var sheetWidth = GetFirstSheetWidth(sheetDimensions, divideStartPointInBetweenReal, direction, frameVerticals);
                    if (sheetWidth.IsDoublesEqual(-1) || sheetWidth.IsDoublesEqual(0))
                    {
                        sheetWidth = sheetDimensions.Width;
                    }
                    var transform = Transform.CreateTranslation(direction * sheetWidth);
                    firstDivisionLine = firstDivisionLine.CreateTransformed(transform) as Line;
                    divideStartPointInBetweenReal = divideStartPointInBetweenReal + direction * sheetWidth;
                    if (!VectorUtils.GetVector(divideStartPointInBetweenReal, divideEndPoint).IsVectorsEqual(XYZ.Zero) &&
                        !VectorUtils.GetVector(divideStartPointInBetweenReal, divideEndPoint).IsVectorPointingToSide(direction, 0))
                    {
                        break;
                    }

                    var distance = PointUtils.GetDistanceWithSign(divideEndPointInBetweenReal, divideEndPoint, direction);
                    // A cut is added only when the distance tested here is more than one sheet
                    // width. A distance of one width or less adds no cut.
                    var isMoreThenMaximumWidth = distance < sheetDimensions.Width || distance.IsDoublesEqual(sheetDimensions.Width);
                    if (!isMoreThenMaximumWidth)
                    {
                        AddVerticalDivisionLine(new SplittingCurve(firstDivisionLine));
                    }

                    divideEndPointInBetweenReal = divideStartPointInBetweenReal;
                }
            }
        }

        protected void AddSplitsOnOpeningSide(TwoBoundingPlanes bp, XYZ divideStartPoint, XYZ divideEndPoint, XYZ direction)
        {
            try
            {
                // Segments tagged "--SIDE--" mark opening sides. Only those lying strictly between
                // the current start and end points get a vertical line.
                foreach (var tla in frameVerticals.FindAll(x => x.SegmentUID == "--SIDE--"))
                {
                    if (tla.SegmentLine != null)
                    {
                        var lineStart = tla.SegmentLine.GetEndPoint(0);
                        if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(divideStartPoint, lineStart), direction, 0) && VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(divideEndPoint, lineStart), direction.Negate(), 0))
                        {
                            var divisionLine = bp.GetLineBetweenBounds(lineStart);
                            if (divisionLine != null)
                            {
                                AddVerticalDivisionLine(new SplittingCurve(divisionLine,
                                    nameof(SplitOnOpeningSide)));
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}

/*
 * Works out where a Revit part is split into sheathing sheets, and how wide the first and last
 * sheet are. The protected constructor reads the connection settings, layout and sheet dimensions
 * from the configuration. It then marks whether each opening's bottom is valid, collects vertical
 * stud and beam lines from every frame into frameVerticals, and, when the layout asks for it, adds
 * lines beside openings tagged "--SIDE--". Derived strategies call GetDirection to get the
 * placement direction, then GetFirstSheetDelta or GetLastSheetDelta. These measure the signed
 * distance from a start or end point to each collected vertical and pick one of those distances as
 * the sheet width. frameVerticals is filled once during construction; GetLastSheetDelta reads it
 * directly, while GetFirstSheetDelta works on whatever list it is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SpliSinglePart;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// The constructor is protected, so only derived strategies create instances, and they share
    /// the fields below.
    /// </summary>
    public class PartSplittingStrategyBase
    {
        /// <summary>
        /// Created as the last step of the constructor from the configuration's split settings,
        /// with null for the other two arguments.
        /// </summary>
        protected SmartWallsIntegration _smartWallsIntegration;
        protected PartOrSheathingConfiguration sheathingConfig;
        protected PartJoinInfo partJoinInfo;
        protected Document _document;
        protected PartConnectionSettings startConnectionSettings;
        protected PartConnectionSettings endConnectionSettings;
        protected SheathingLayout sheathingLayout;
        protected SheathingOpeningOffset additionalOpeningOffset;
        /// <summary>
        /// The frame's direction vectors. LeftToRight is the axis that GetDirection and every
        /// distance measurement rely on.
        /// </summary>
        protected readonly FrameVectors FrameV;
        protected bool firstSheetIsCustomSize = false;

        /// <summary>
        /// Split candidates: vertical lines fetched from each frame, plus any opening side lines
        /// tagged "--SIDE--".
        /// </summary>
        protected readonly List<LineBeamAndSegmentUID> frameVerticals;
        protected readonly List<SplitByFrame> _splitByFrames;
        protected readonly SplitLinesGenerator _splitLinesGenerator;
        /// <summary>
        /// Kept only when the layout is neither parallel nor perpendicular to the studs; otherwise
        /// the constructor replaces it.
        /// </summary>
        protected SheetDimensions sheetDimensions = new SheetDimensions { Width = 3.93700787, Length = 24 };
        protected List<LineBeamAndSegmentUID> frameSidePredeterminedSplits = new List<LineBeamAndSegmentUID>();

        /// <summary>
        /// The steps must run in this order. Connection settings need sheathingConfig and
        /// partJoinInfo. Sheet dimensions need sheathingLayout. Fetch settings need FrameV. Side
        /// lines need frameVerticals to exist.
        /// </summary>
        protected PartSplittingStrategyBase(SplitLinesGenerator splitLinesGenerator, List<SplitByFrame> splitByFrames, PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo, Document doc, FrameVectors fv)
        {
            this._splitByFrames = splitByFrames;
            this.sheathingConfig = sheathingConfig;
            this.partJoinInfo = partJoinInfo;
            this._document = doc;
            this._splitLinesGenerator = splitLinesGenerator;
            // Reads sheathingConfig and partJoinInfo, so it must follow the two assignments above.
            this.InitPartStartEndJoinConnectionSettings();
            this.sheathingLayout = sheathingConfig.GetSheathingLayout(partJoinInfo);
            this.additionalOpeningOffset = sheathingConfig.GetSheathingOpeningOffsetAdditional(partJoinInfo);

            // The two layout flags are checked independently. If both were true, the horizontal
            // dimensions set below would overwrite these.
            if (sheathingLayout.ParallelToStudJoist)
            {
                sheetDimensions =
                    sheathingConfig.GetSheathingDimensions().Vertical;
                sheetDimensions.Flip(false);
            }

            if (sheathingLayout.PerpendicularToStudJoist)
            {
                sheetDimensions =
                    sheathingConfig.GetSheathingDimensions().Horizontal;
                sheetDimensions.Flip(true);
            }
            // While the single-part split form is open, the direction last picked there replaces
            // the configured placement direction.
            if (SplitSingleVM.IsFormShowing())
            {
                sheathingLayout.HorizontalSheatingPlacementDirection =
                    SplitSingleVM.LastPickedHorizontalSheatingPlacementDirection;
            }


            // Decides whether elements beyond the innermost one next to an opening are also
            // fetched, based on the layout's IncludeInnerKing.
            var fetchBeamSettings = new SheathigNearOpeningsSettings
            {
                IncludeElementMostInsideToOpening = false,
                IncludeElementsAfterMostInsideToOpening = sheathingLayout.IncludeInnerKing,
            };

            // FrameV must be assigned here because the next line reads BottomToTop from it.
            this.FrameV = fv;
            fetchBeamSettings.BottomToTopDirection = FrameV.BottomToTop;
            // Runs before the verticals are fetched, so each opening's IsBottomValid flag is
            // already set when TotalFrameUtils reads the frames.
            this.SetIsBottomValid();

            frameVerticals = new List<LineBeamAndSegmentUID>();
            // The default fetch settings are adjusted to the layout before any frame is read.
            var fetchBeamsFromFrameSettings = GetFetchBeamsFromFrameSettings(
                FetchVerticalLinesAndBeamsSettings.GetDefaultSettings(), sheathingLayout);

            // The verticals of all frames go into one list, appended in the order of
            // _splitByFrames.
            foreach (var spf in _splitByFrames)
            {
                frameVerticals.AddRange(TotalFrameUtils.GetVerticalLinesAndBeams(spf.Frame, doc, fetchBeamSettings,
                    fetchBeamsFromFrameSettings, true));
            }
            // Must come after the loop, because it removes and adds "--SIDE--" entries in the list
            // built above.
            this.GenerateDataSplitOnOpeningSide();

            _smartWallsIntegration = new SmartWallsIntegration(sheathingConfig.GetSplitSettings(), this._document, null, null);
        }

        /// <summary>
        /// Changes the passed settings object in place and returns that same instance.
        /// </summary>
        protected static FetchVerticalLinesAndBeamsSettings GetFetchBeamsFromFrameSettings(
            FetchVerticalLinesAndBeamsSettings fetchBeamsSettings, SheathingLayout sheathingLayout)
        {
            // In this mode cripples and trimmers above and below openings are not fetched, so no
            // split line is taken from them.
            if (sheathingLayout.VerticalSplitThroughOpeningType ==
                VerticalPartSplitThroughOpeningType.ThroughtoutExecptOpening)
            {
                fetchBeamsSettings.OpeningSettings.BottomCripple = false;
                fetchBeamsSettings.OpeningSettings.BottomTrimmer = false;
                fetchBeamsSettings.OpeningSettings.TopCripple = false;
                fetchBeamsSettings.OpeningSettings.TopTrimmer = false;
            }

            // Vertical noggings are fetched and reduced to the centre axis of their block, so they
            // can serve as split lines.
            if (sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter)
            {
                fetchBeamsSettings.CustomBlockSettings.VerticalNoggingGetBlockCenterAxis = true;
                fetchBeamsSettings.VerticalNoggings = true;
            }

            return fetchBeamsSettings;
        }

        private void SetIsBottomValid()
        {
            // An exception anywhere ends the whole loop silently. Openings of earlier frames keep
            // their new flag; later ones keep their old value.
            try
            {
                foreach (var sbyf in _splitByFrames)
                {
                    // Indexing prof[0] assumes the profile has at least one curve; an empty
                    // profile throws and is swallowed by the catch.
                    var prof = FrameHostProfileReader.CalculateProfile(sbyf.FrameHost, null);
                    // The datum plane has the host's normal and passes through the start point of
                    // the profile's first curve.
                    ProfileIntersectionProvider prInters = new ProfileIntersectionProvider(prof,
                        new FrameDatumPlane(sbyf.FrameHost, PlaneUtils.NewPlane(sbyf.FrameHost.Fv.Normal,
                            CurveUtils.GetEndPoint(prof[0], 0))));

                    foreach (var frameOpening in sbyf.Frame.FrameOpenings)
                    {
                        // Every single opening of a frame opening gets its own flag.
                        foreach (FrameOpening opening in frameOpening.GetSingleFrameOpenings(false))
                        {
                            opening.OpeningInfo.IsBottomValid = FrameOpeningUtils.IsFrameOpeningBottomValid(prInters,
                                opening, sbyf.Frame.CommonWallFrameInfo.FrameV);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds opening side lines to frameVerticals only when the layout's vertical split near
        /// openings type requires it. Failures are swallowed, and any lines added before the
        /// failure stay in the list.
        /// </summary>
        private void GenerateDataSplitOnOpeningSide()
        {
            try
            {
                if (sheathingLayout.SplitVerticalyNearOpeningType.IsSplitRequired())
                {
                    // Clears side lines from any earlier run, so repeated calls do not add
                    // duplicate candidates.
                    frameVerticals.RemoveAll(x => x.SegmentUID == "--SIDE--");

                    // This is the same configuration value the constructor stores in
                    // additionalOpeningOffset, fetched again; a null result means no extra offset.
                    var sheathingOpeningOffset = sheathingConfig.GetSheathingOpeningOffsetAdditional(partJoinInfo);

                    OpeningOffsets additionalOffset = null;

                    if (sheathingOpeningOffset != null)
                    {
                        additionalOffset = sheathingOpeningOffset.Offset;
                    }

                    foreach (SplitByFrame sbyf in _splitByFrames)
                    {
                        foreach (var frameOpening in sbyf.Frame.FrameOpenings)
                        {
                            // A joined opening is split into its single openings so that each gets
                            // its own left and right line. Any other opening is used as a whole.
                            if (frameOpening.IsJoinedOpening())
                            {
                                foreach (var opening in frameOpening.GetSingleFrameOpenings(false))
                                {
                                    AddOpeningSideLines(sbyf.Frame, opening, true, true, additionalOffset);
                                }
                            }
                            else
                            {
                                AddOpeningSideLines(sbyf.Frame, frameOpening, true, true, additionalOffset);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Openings narrower than the layout's minimal width get no side lines. The addLeft and
        /// addRight flags are cleared when no nearest element is found on that side.
        /// </summary>
        private void AddOpeningSideLines(TotalFrame splitByFrame, FrameOpening fOpening, bool addLeft = true,
            bool addRight = true, OpeningOffsets additionalOffsets = null)
        {
            if (fOpening.OpeningInfo.Width.IsMoreOrEqual(sheathingLayout.MinimalWidthOfOpeningForSplit))
            {
                XYZ direction = splitByFrame.CommonWallFrameInfo.FrameV.BottomToTop;

                // Sets the opening's top point along the frame's BottomToTop before its side
                // curves are built.
                fOpening.OpeningInfo.SetTopPoint(direction);

                Line leftCurve = fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(
                    splitByFrame.CommonWallFrameInfo.FrameV, fOpening, true, true);

                Line rightCurve = fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(
                    splitByFrame.CommonWallFrameInfo.FrameV, fOpening, true, true);

                if (additionalOffsets != null)
                {
                    leftCurve = LineUtils.MoveLine(leftCurve,
                        splitByFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() *
                        additionalOffsets.LeftOffset);
                    rightCurve =
                        LineUtils.MoveLine(rightCurve,
                            splitByFrame.CommonWallFrameInfo.FrameV.LeftToRight *
                            additionalOffsets.RightOffset);
                }

                // When required, each side line is replaced by the nearest stud line found from
                // that line's start point, searching away from the opening. If nothing is found,
                // that side is dropped instead of keeping the offset line.
                if (sheathingLayout.SplitVerticalyNearOpeningType.IsNearestElementRequired())
                {
                    INearestStudFinder nsf = SplitPartsNearestStudByOpeningFactory.Create(splitByFrame, _document,
                        sheathingLayout.SplitVerticalyNearOpeningType);

                    var line = nsf.FindNearest(leftCurve.GetEndPoint(0),
                        splitByFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate());

                    if (line != null)
                    {
                        leftCurve = line;
                    }
                    else
                    {
                        addLeft = false;
                    }

                    line = nsf.FindNearest(rightCurve.GetEndPoint(0),
                        splitByFrame.CommonWallFrameInfo.FrameV.LeftToRight);

                    if (line != null)
                    {
                        rightCurve = line;
                    }
                    else
                    {
                        addRight = false;
                    }
                }

                // Both lines are lengthened by 50 at each end, after any replacement.
                leftCurve = LineUtils.LengthenLine(leftCurve, 50, 50);
                rightCurve = LineUtils.LengthenLine(rightCurve, 50, 50);
                if (addLeft)
                {
                    // The "--SIDE--" tag marks these lines for GetFirstSheetWidth and for the
                    // RemoveAll at the start of GenerateDataSplitOnOpeningSide.
                    frameVerticals.Add(new LineBeamAndSegmentUID(leftCurve, "--SIDE--", null));
                }

                if (addRight)
                {
                    frameVerticals.Add(new LineBeamAndSegmentUID(rightCurve, "--SIDE--", null));
                }
            }
        }

        /// <summary>
        /// Start and end settings come from the wall join type at each end of the part; the boolean
        /// argument tells start from end.
        /// </summary>
        protected void InitPartStartEndJoinConnectionSettings()
        {
            startConnectionSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo,
                partJoinInfo.StartJoinInfo._wall0JoinType, true);
            endConnectionSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo,
                partJoinInfo.EndJoinInfo._wall0JoinType, false);
        }

        /// <summary>
        /// FromStart and Both use LeftToRight, and FromEnd uses it negated. Only Both sets
        /// fromBothSides. Any other value keeps the defaults set first.
        /// </summary>
        protected void GetDirection(out bool fromBothSides, out XYZ direction)
        {
            fromBothSides = false;
            direction = GetLeftToRightDirection();
            switch (sheathingLayout.HorizontalSheatingPlacementDirection)
            {
                case HorizontalSheathingDirection.FromStart:
                    direction = GetLeftToRightDirection();
                    break;
                case HorizontalSheathingDirection.FromEnd:
                    direction = GetLeftToRightDirection().Negate();
                    break;
                case HorizontalSheathingDirection.Both:
                    direction = GetLeftToRightDirection();
                    fromBothSides = true;
                    break;
            }
        }

        protected XYZ GetLeftToRightDirection()
        {
            return this.FrameV.LeftToRight;
        }

        /// <summary>
        /// Gets first sheet width base on position of sheeting seconding to flags.
        /// </summary>
        /// <param name="sheetDimensions">Sheet dimentions.</param>
        /// <param name="startPoint">Start point of frame stud or nogging opening.</param>
        /// <param name="frameStartToEndDirection">Frame start end direction.</param>
        /// <param name="cantSplitAtFirstElementInFrame">flag allow to /disallow split at begining of frame.</param>
        protected double GetFirstSheetWidth(
            SheetDimensions sheetDimensions,
            XYZ startPoint,
            XYZ frameStartToEndDirection,
            List<LineBeamAndSegmentUID> frameVerticals,
            int studNumber = -1,
            bool findClosestPlusMinus = false,
            bool cantSplitAtFirstElementInFrame = false)
        {
            // -1 means no width was chosen. It is returned when no candidate fits, when
            // AllignWithStuds is off and no tagged line matches, or when an exception is caught.
            double firstSheetWidth = -1;
            try
            {
                // Verticals are grouped by the signed distance from startPoint to their midpoint
                // along the direction. Keys must be exactly equal to share a group, so distances
                // that differ only slightly form separate groups.
                var verticalsByDistances =
                    frameVerticals.GroupBy(
                            x => startPoint.GetDistanceInVerctorWithSign(x.SegmentLine.GetMiddlePointOfCurve(),
                                frameStartToEndDirection))
                        .ToDictionary(x => x.Key, x => x.ToList());


                if (!findClosestPlusMinus)
                {
                    // Default mode. Candidates lie between 0 and Width inclusive. With
                    // AllignWithStuds the loop keeps overwriting firstSheetWidth, so the farthest
                    // candidate wins. For example, with Width 4 and keys -0.2, 1.3, 2.6, 3.9, 5.2,
                    // dropping -0.2 gives 3.9.
                    if (studNumber == -1)
                    {
                        var sortedVD = verticalsByDistances.OrderBy(x => x.Key).ToList();
                        
                        // After sorting, the element with the smallest distance is dropped unless
                        // cantSplitAtFirstElementInFrame is true. That element may lie behind the
                        // start point. The stud-number and closest-distance branches below drop
                        // their first element the same way.
                        if(!cantSplitAtFirstElementInFrame && sortedVD.Count > 0)
                            sortedVD.RemoveAt(0);

                        foreach (var verticalsByDistance in sortedVD)
                        {
                            if ((verticalsByDistance.Key >= 0 &&
                                 verticalsByDistance.Key < sheetDimensions.Width) ||
                                verticalsByDistance.Key
                                    .IsDoublesEqual(sheetDimensions.Width))
                            {
                                if (sheathingLayout.AllignWithStuds)
                                {
                                    firstSheetWidth = verticalsByDistance.Key;
                                }

                                var vdKey = verticalsByDistance.Key;

                                // Because keys are visited in ascending order, the nearest group
                                // that holds a side line is returned ahead of any stud alignment;
                                // a distance of 0 is skipped.
                                if (SplitOnOpeningSideIsRequired())
                                {
                                    if (verticalsByDistance.Value.Any(x => x.SegmentUID == "--SIDE--") &&
                                        !vdKey.IsDoublesEqual(0))
                                    {
                                        return vdKey;
                                    }
                                }

                                // Secondary-system lines tagged "DirectSplit" also end the search,
                                // but only when that layout option is on.
                                if (verticalsByDistance.Value.Any(x => x.Tag == "DirectSplit") &&
                                    sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter && 
                                    !vdKey.IsDoublesEqual(0))
                                {
                                    return vdKey;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Stud-number mode works on distinct distances. The smallest is dropped
                        // first, then negatives are removed, and studNumber picks a 1-based
                        // position among the rest.
                        var verticalsByDist = verticalsByDistances.Keys.OrderBy(x => x)
                            .ToList();
                        if (!cantSplitAtFirstElementInFrame && verticalsByDist.Count > 0)
                            verticalsByDist.RemoveAt(0);
                        verticalsByDist
                            .RemoveAll(x => x < 0);

                        // The count check keeps the index valid. For example, with keys -0.2, 1.3,
                        // 2.6 and studNumber 2, the list after dropping is 1.3, 2.6, so 2.6 is
                        // returned if it is no more than Width.
                        if (verticalsByDist
                                .Count >= studNumber &&
                            (verticalsByDist[studNumber - 1] < sheetDimensions.Width ||
                             verticalsByDist[studNumber - 1]
                                 .IsDoublesEqual(sheetDimensions.Width)))
                        {
                            return verticalsByDist[studNumber - 1];
                        }
                    }
                }
                else
                {
                    // Closest mode. Candidates may reach Length instead of Width, and the result
                    // is the one whose distance is closest to Width. With zero or negative Width
                    // this branch is skipped and -1 is returned.
                    if (sheetDimensions.Width > 0)
                    {
                        var orderedVerticals =
                            verticalsByDistances.OrderBy(
                                x => x.Key).ToList();
                        
                        if(!cantSplitAtFirstElementInFrame && orderedVerticals.Count > 0)
                            orderedVerticals.RemoveAt(0);

                        var deltas = new List<Tuple<double, double>>();

                        foreach (var verticalsByDistance in orderedVerticals)
                        {
                            if ((verticalsByDistance.Key >= 0 &&
                                 verticalsByDistance.Key < sheetDimensions.Length) ||
                                verticalsByDistance.Key
                                    .IsDoublesEqual(sheetDimensions.Length))
                            {
                                // Each tuple holds the gap to Width and the distance itself. For
                                // example, with Width 2 and keys 0.5, 1.8, 3.1, the gaps are 1.5,
                                // 0.2 and 1.1.
                                deltas.Add(new Tuple<double, double>(
                                        Math.Abs(sheetDimensions.Width - verticalsByDistance.Key),
                                        verticalsByDistance.Key));

                                if (sheathingLayout.AllignWithStuds)
                                {
                                    firstSheetWidth = verticalsByDistance.Key;
                                }

                                var vdKey = verticalsByDistance.Key;

                                if (SplitOnOpeningSideIsRequired())
                                {
                                    if (verticalsByDistance.Value.Any(x => x.SegmentUID == "--SIDE--") &&
                                        !vdKey.IsDoublesEqual(0))
                                    {
                                        return vdKey;
                                    }
                                }

                                if (verticalsByDistance.Value.Any(x => x.Tag == "DirectSplit") &&
                                    sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter && 
                                    !vdKey.IsDoublesEqual(0))
                                {
                                    return vdKey;
                                }
                            }
                        }
                        // Returns the distance with the smallest gap, 1.8 in the example above.
                        // With no candidates First throws, the catch swallows it, and -1 is
                        // returned.
                        return deltas.OrderBy(x => x.Item1).First().Item2;
                    }
                }
            }
            catch
            {
            }

            return firstSheetWidth;
        }
        
        
        /// <summary>
        /// Unlike GetFirstSheetWidth, this sorts individual verticals and drops neither the first
        /// one nor negative distances. studNumber is a 1-based position, and the distance is
        /// accepted only if it does not exceed Width.
        /// </summary>
        private double GetFirstSheetWidthByStudNumber(SheetDimensions sheetDimensions, XYZ startPoint,
            XYZ frameStartToEndDirection, List<LineBeamAndSegmentUID> frameVerticals, int studNumber)
        {
            double firstSheetWidth = -1;
            try
            {
                var verticalsByDistance =
                    frameVerticals.OrderBy(
                            x => startPoint.GetDistanceInVerctorWithSign(x.SegmentLine.GetMiddlePointOfCurve(),
                                frameStartToEndDirection))
                        .ToList();

                // Equivalent to requiring at least studNumber verticals. A shorter list leaves the
                // result at -1.
                if (verticalsByDistance.Count() > studNumber - 1)
                {
                    var distance = startPoint.GetDistanceInVerctorWithSign(
                        verticalsByDistance[studNumber - 1].SegmentLine.GetMiddlePointOfCurve(),
                        frameStartToEndDirection);

                    // A negative distance also passes this test, since it is below Width.
                    if (distance < sheetDimensions.Width ||
                        distance.IsDoublesEqual(sheetDimensions.Width))
                    {
                        firstSheetWidth = distance;
                    }
                }
            }
            catch
            {
            }

            return firstSheetWidth;
        }


        /// <summary>
        /// Width of the first sheet measured from divideStartPoint along the direction. A fixed
        /// offset from the end takes priority, then a stud-number position, then the general
        /// search.
        /// </summary>
        protected double GetFirstSheetDelta(XYZ direction, XYZ divideStartPoint,
            List<LineBeamAndSegmentUID> frameVerticals)
        {
            double firstSheetWidth = -1;

            if (sheathingLayout.ParallelToStudJoist)
            {
                if (startConnectionSettings.HasPreDefinedSplitPositionWithOffsetFromEnd())
                {
                    return startConnectionSettings.SplitWithOffsetFromEnd;
                }
                else
                {
                    // For joins other than T the stud number is resolved by plain ordering. For T
                    // joins it goes through GetFirstSheetWidth, which drops the nearest element
                    // and negative distances first.
                    if (startConnectionSettings.HasPreDefinedSplitPositionByStudNumber() &&
                        partJoinInfo.StartJoinInfo._wall0JoinType != WallJoinType.T)
                    {
                        firstSheetWidth = GetFirstSheetWidthByStudNumber(sheetDimensions, divideStartPoint,
                            direction, frameVerticals, startConnectionSettings.SplitAtStudPossition);
                    }
                    else
                    {
                        int studnumber = -1;
                        if (startConnectionSettings.HasPreDefinedSplitPositionByStudNumber() &&
                            partJoinInfo.StartJoinInfo._wall0JoinType == WallJoinType.T)
                        {
                            studnumber = startConnectionSettings.SplitAtStudPossition;
                        }

                        firstSheetWidth = GetFirstSheetWidth(sheetDimensions, divideStartPoint, direction,
                            frameVerticals, studnumber, false, false);
                    }
                }
            }
            else
            {
                // Perpendicular layouts use the closest mode only with AllignWithStuds on;
                // otherwise the result stays -1.
                if (sheathingLayout.AllignWithStuds)
                {
                    // A temporary size: the second-row overlap distance as Width, and the real
                    // sheet width as Length. It is then flipped the same way as the horizontal
                    // dimensions in the constructor.
                    var newsd = new SheetDimensions
                    {
                        Width = sheathingLayout.SecondRowOverlapDistance,
                        Length = sheetDimensions.Width,
                    };
                    newsd.Flip(true);
                    firstSheetWidth = GetFirstSheetWidth(newsd, divideStartPoint, direction, frameVerticals, -1,
                        true, false);
                }
            }

            return firstSheetWidth;
        }

        /// <summary>
        /// Mirror of GetFirstSheetDelta for the end of the part. It measures from endPoint against
        /// the negated direction and uses the end connection settings and the frameVerticals field.
        /// </summary>
        protected double GetLastSheetDelta(XYZ direction, XYZ endPoint)
        {
            double firstSheetWidth = 0;
            if (sheathingLayout.ParallelToStudJoist)
            {
                if (endConnectionSettings.HasPreDefinedSplitPositionWithOffsetFromEnd())
                {
                    return endConnectionSettings.SplitWithOffsetFromEnd;
                }
                else
                {
                    if (endConnectionSettings.HasPreDefinedSplitPositionByStudNumber() &&
                        partJoinInfo.EndJoinInfo._wall0JoinType != WallJoinType.T)
                    {
                        // The direction is negated so that distances grow from the end back toward
                        // the start.
                        firstSheetWidth = GetFirstSheetWidthByStudNumber(sheetDimensions, endPoint, direction.Negate(),
                            frameVerticals, endConnectionSettings.SplitAtStudPossition);
                    }
                    else
                    {
                        int studnumber = -1;
                        if (endConnectionSettings.HasPreDefinedSplitPositionByStudNumber() &&
                            partJoinInfo.EndJoinInfo._wall0JoinType == WallJoinType.T)
                        {
                            studnumber = endConnectionSettings.SplitAtStudPossition;
                        }

                        firstSheetWidth = GetFirstSheetWidth(sheetDimensions, endPoint, direction.Negate(),
                            frameVerticals, studnumber, false, false);
                    }
                }
            }
            else
            {
                // Unlike the first-sheet case, the perpendicular layout always runs the closest
                // search here, whether or not AllignWithStuds is set.
                var newsd = new SheetDimensions
                {
                    Width = sheathingLayout.SecondRowOverlapDistance,
                    Length = sheetDimensions.Width,
                };
                newsd.Flip(true);
                firstSheetWidth =
                    GetFirstSheetWidth(newsd, endPoint, direction.Negate(), frameVerticals, -1, true,
                        false);
            }

            return firstSheetWidth;
        }

        /// <summary>
        /// Used by GetFirstSheetWidth to decide whether a "--SIDE--" line can end the search.
        /// </summary>
        private bool SplitOnOpeningSideIsRequired()
        {
            return sheathingLayout.SplitOnOpeningSideIsRequired();
        }
    }
}

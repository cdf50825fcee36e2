/*
 * Turns a frame into the lines and boxes that nogging and detail placement work from. The
 * constructor copies the settings and at once fills the protection boxes: the openings' boxes plus
 * a box around each cripple group the nogging settings forbid crossing. GetCalculated then gathers
 * into one CalculatedOutterProfile the plate lines, wall ends, studs, T-join centres, added
 * verticals and each opening's members with its header and sill outlines. Each vertical is tagged
 * by kind and carries its opening's UID. Plate heights come from the plate settings' blocks, and
 * lines read from beam locations are projected onto the frame plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// A frame as lines for the noggings and details that are laid between its members: the
    /// plate lines (the plates' inner faces, or the profile itself for the gross profile), the
    /// verticals (studs, wall ends, T joins, added verticals) and the openings' members, and the
    /// boxes that noggings must keep out of (openings, cripple zones).
    /// </summary>
    public class FrameAsCurveModel
    {
        private readonly NoggingInfo _noggingInfo;
        private readonly Document _doc;
        private readonly TotalFrame _frame;
        private readonly Plane _framePlane;
        private readonly WallFramingManager _frameManager;
        private readonly FramingUpdater _framingUpdater;
        private readonly bool _useLongNoggings;
        private readonly bool _ignoreStudsCreatedByOpenings;
        private readonly bool _calculateTaper;
        private readonly bool _isSpanFramingEnabled;
        private readonly bool _calculateTopCover;
        private readonly bool _calculateDetailsExtensions;
        /// <summary>
        /// Null means every support stud is used.
        /// </summary>
        private readonly Func<AdditionalVerticalAdditionalStudCreateData, bool> _supportStudFilter;
        private readonly Predicate<AdditionalElementCreateData> _additionalHorizontalElementFilter;
        private readonly Func<List<NoggingsManager>, List<NoggingsManager>> _filterNoggingManagers;
        private readonly Func<Curve, AdditionalElementCreateData, Curve> _transformAdditionalSplitCrossedStudsCurve;

        public FrameAsCurveModel(NoggingInfo noggingInfo, Document doc, TotalFrame frame, FrameDatumPlane framePlane,
            WallFramingManager frameManager, FramingUpdater framingUpdater, bool useLongNoggings,
            bool ignoreStudsCreatedByOpenings = false, bool calculateTaper = false, bool isSpanFramingEnabled = false,
            bool calculateTopCover = false, bool calculateDetailsExtensions = false,
            Func<AdditionalVerticalAdditionalStudCreateData, bool> supportStudFilter = null,
            Predicate<AdditionalElementCreateData> additionalHorizontalElementFilter = null,
            Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null,
            Func<Curve, AdditionalElementCreateData, Curve> transformAdditionalSplitCrossedStudsCurve = null)
        {
            // A null noggingInfo becomes a default one, so BuildBoxes can always read its crossing
            // flags.
            _noggingInfo = noggingInfo ?? new NoggingInfo();
            _doc = doc;
            _frame = frame;
            // Only the plane is kept; when it is null, Project returns curves unchanged and a wall
            // end keeps its profile line.
            _framePlane = framePlane?.FramePlane;
            _frameManager = frameManager;
            _framingUpdater = framingUpdater;
            _useLongNoggings = useLongNoggings;
            _ignoreStudsCreatedByOpenings = ignoreStudsCreatedByOpenings;
            _calculateTaper = calculateTaper;
            _isSpanFramingEnabled = isSpanFramingEnabled;
            _calculateTopCover = calculateTopCover;
            _calculateDetailsExtensions = calculateDetailsExtensions;
            _supportStudFilter = supportStudFilter;
            _additionalHorizontalElementFilter = additionalHorizontalElementFilter;
            _filterNoggingManagers = filterNoggingManagers;
            _transformAdditionalSplitCrossedStudsCurve = transformAdditionalSplitCrossedStudsCurve;
            // The boxes are filled once here, from the frame as it is now; this class never adds
            // to AllowedBoxes.
            BuildBoxes();
        }

        /// <summary>The openings' boxes: a nogging that crosses one is not laid.</summary>
        public List<OrientedXYZBox> ProtectionBoxesOpenings { get; } = new List<OrientedXYZBox>();

        /// <summary>The zones of the openings' cripples that noggings may not cross (when the nogging settings say so).</summary>
        public List<OrientedXYZBox> ProtectionBoxesCripples { get; } = new List<OrientedXYZBox>();

        /// <summary>When boxes stand here, a nogging must cross one of them to be laid.</summary>
        public List<OrientedXYZBox> AllowedBoxes { get; } = new List<OrientedXYZBox>();

        /// <summary>
        /// The frame's vertical axis; together with Normal it decides which way plate lines move.
        /// </summary>
        private XYZ BottomToTop => _frame.CommonWallFrameInfo.FrameV.BottomToTop;

        private XYZ Normal => _frame.CommonWallFrameInfo.FrameV.Normal;

        private void BuildBoxes()
        {
            try
            {
                // If GetOpeningBoxes throws, no opening box is kept, but the cripple zones below
                // are still built.
                ProtectionBoxesOpenings.AddRange(_frame.GetOpeningBoxes(_doc, false, true, false, true) ?? new List<OrientedXYZBox>());
            }
            catch
            {
                // a frame whose openings give no box keeps none
            }
            // These flags mean cripples of that kind must be kept out of; when noggings may cross
            // both kinds, no cripple box is made.
            bool vertical = !_noggingInfo.CrossVerticalCrippleStuds;
            bool diagonal = !_noggingInfo.CrossDiagonalCrippleStuds;
            if (!vertical && !diagonal)
            {
                return;
            }
            foreach (FrameOpening opening in _frame.GetSingleFrameOpenings())
            {
                foreach (CrippleStudManager cripples in new[] { opening.TopCrippleStudsManager, opening.BottomCrippleStudsManager })
                {
                    // A group is boxed only when its kind may not be crossed. E.g. with vertical
                    // cripples crossable and diagonal ones not, vertical is false and diagonal
                    // true, so a diagonal group gets a box and a vertical group is skipped.
                    if (cripples == null || (cripples.DiagonalPlacingCripple ? !diagonal : !vertical))
                    {
                        continue;
                    }
                    // The box carries the opening's UID so it can be matched to its opening.
                    OrientedXYZBox box = BoxAround(cripples.GetAllBeams(_doc), opening.OpeningInfo?.OpeningUID);
                    if (box != null)
                    {
                        ProtectionBoxesCripples.Add(box);
                    }
                }
            }
        }

        /// <summary>The box in the frame's axes around the beams' location lines, as deep as the layer.</summary>
        private OrientedXYZBox BoxAround(List<FamilyInstance> beams, string openingUid)
        {
            // Only beams with a location curve count; both ends of each curve give the extent.
            var points = beams.Select(x => (x?.Location as LocationCurve)?.Curve).Where(x => x != null)
                .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            if (points.Count == 0)
            {
                return null;
            }
            XYZ leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            // The extent is measured along the frame's left-to-right and bottom-to-top axes, so
            // the box follows the wall rather than the world axes.
            double minX = points.Min(x => x.DotProduct(leftToRight)), maxX = points.Max(x => x.DotProduct(leftToRight));
            double minY = points.Min(x => x.DotProduct(BottomToTop)), maxY = points.Max(x => x.DotProduct(BottomToTop));
            // The start is the first point moved to the smallest along-wall and height
            // coordinates, keeping its place across the wall. E.g. points at along-wall 2 and 5
            // and heights 1 and 4 start the box at (2, 1), 3 long and 3 high.
            XYZ start = points[0] + leftToRight * (minX - points[0].DotProduct(leftToRight)) + BottomToTop * (minY - points[0].DotProduct(BottomToTop));
            XYZ end = start + leftToRight * (maxX - minX);
            // The height is at least 1/256, so cripple ends all at one height still give a box
            // with some height.
            OrientedXYZBox box = OrientedXyzBoxUtils.GetBox(_doc, leftToRight, start, end, Math.Max(maxY - minY, 1.0 / 256), _frame.GetCurrentLayerWidth(), Normal);
            if (box != null)
            {
                box.OpeningUID = openingUid;
            }
            return box;
        }

        /// <summary>
        /// The frame's lines. With isSplitStuds the pieces of split studs stand by their own
        /// lines; with takeGrossProfile the plate lines are the profile's own lines instead of the
        /// plates' inner faces; with isSecondaryStudSystem the added verticals stand alone for the
        /// studs; a wall end for which useShortNoggingsInsideEnd holds stands by its inner stud.
        /// </summary>
        public CalculatedOutterProfile GetCalculated(bool isSplitStuds = false, bool takeGrossProfile = false,
            bool isSecondaryStudSystem = false, Predicate<EndFrameSegment> useShortNoggingsInsideEnd = null)
        {
            var result = new CalculatedOutterProfile();
            // A top segment without a curve is left out, and so is a bottom one below.
            foreach (TopProfileSegment top in _frame.GetTopPlateSegments())
            {
                Curve curve = PlateLine(top, takeGrossProfile, true);
                if (curve != null)
                {
                    result.Top.Add(new CurveAndTopProfileSegment(curve, top));
                }
            }
            // Only bottom segments of the BottomProfileSegment type are taken; others from
            // GetBottomPlateSegments are dropped.
            foreach (BottomProfileSegment bottom in _frame.GetBottomPlateSegments(false).OfType<BottomProfileSegment>())
            {
                Curve curve = PlateLine(bottom, takeGrossProfile, false);
                if (curve != null)
                {
                    result.Bottom.Add(new CurveAndBottomProfileSegment(curve, bottom));
                }
            }
            // Wall ends are added in every mode and before any stud, so they come first in
            // VerticalAndOpenings.
            AddEnds(result, useShortNoggingsInsideEnd);
            // For a secondary stud system the frame's studs and T joins are left out, so only
            // ends, added verticals and openings bound the noggings.
            if (!isSecondaryStudSystem)
            {
                foreach (VerticalFrameSegment stud in (_frame.VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>())
                             .Where(x => x?.Segments != null).SelectMany(x => x.Segments))
                {
                    AddVertical(result, stud, null, isSplitStuds);
                }
                foreach (TJoinInfo tJoin in _frame.TJoinsManger?.TJoins ?? new List<TJoinInfo>())
                {
                    if (tJoin?.CenterSegment != null)
                    {
                        // The T-join's centre segment is tagged in place, so the tag stays on the
                        // frame's own segment after this call.
                        AddVertical(result, Tagged(tJoin.CenterSegment, "TJOIN"), null, isSplitStuds);
                    }
                }
            }
            AddAdditionalVerticals(result, isSplitStuds);
            AddOpenings(result, isSplitStuds);
            return result;
        }

        private void AddEnds(CalculatedOutterProfile result, Predicate<EndFrameSegment> useShortNoggingsInsideEnd)
        {
            foreach (EndFrameSegment end in _frame.SideSegments ?? new List<EndFrameSegment>())
            {
                Curve line = end?.ProfileCurve?.GetCurve();
                if (line == null)
                {
                    continue;
                }
                // The inner beam is used when long noggings are off, or when the predicate asks
                // for it at this end; a null predicate counts as no.
                bool inside = !_useLongNoggings || (useShortNoggingsInsideEnd?.Invoke(end) ?? false);
                if (inside)
                {
                    // The innermost beam of the end is the one that noggings stop at.
                    XYZ inward = end.Side == Frame.FrameSide.Left
                        ? _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ()
                        : _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                    // The innermost beam is the one whose start point lies furthest along the
                    // inward direction, which points from the left end towards the end, or from
                    // the right end back towards the start.
                    Curve innermost = end.GetAllBeams(_doc).Select(x => (x.Location as LocationCurve)?.Curve).Where(x => x != null)
                        .OrderByDescending(x => x.GetEndPoint(0).DotProduct(inward)).FirstOrDefault();
                    // Without a frame plane, or without beams, the end keeps its profile line.
                    if (innermost != null && _framePlane != null)
                    {
                        line = Project(innermost);
                    }
                }
                // A new segment stands for the end, tagged SIDE, so the end segment itself is not
                // altered; it shares the end's profile curve and UIDs.
                var segment = new VerticalFrameSegment
                {
                    UID = end.UID,
                    Side = end.Side,
                    ProfileCurve = end.ProfileCurve,
                    TopUID = end.TopUID,
                    BottomUID = end.BottomUID,
                    TMP_TAG = "SIDE",
                };
                result.VerticalAndOpenings.Add(new CurveAndVerticalSegment(line, segment, null, null));
            }
        }

        private void AddAdditionalVerticals(CalculatedOutterProfile result, bool isSplitStuds)
        {
            AdditionalElementManager manager = _frame.AdditionalElementsManager;
            if (manager == null)
            {
                return;
            }
            foreach (AdditionalVerticalCreateData vertical in manager.Vertical ?? new List<AdditionalVerticalCreateData>())
            {
                if (vertical?.CreatedSegment != null)
                {
                    AddVertical(result, vertical.CreatedSegment, null, isSplitStuds);
                }
            }
            foreach (AdditionalVerticalAdditionalStudCreateData support in manager.VerticalSupportStuds ?? new List<AdditionalVerticalAdditionalStudCreateData>())
            {
                if (support?.CreatedSegment != null && (_supportStudFilter == null || _supportStudFilter(support)))
                {
                    AddVertical(result, support.CreatedSegment, null, isSplitStuds);
                }
            }
        }

        private void AddOpenings(CalculatedOutterProfile result, bool isSplitStuds)
        {
            foreach (FrameOpening opening in _frame.GetSingleFrameOpenings())
            {
                string uid = opening.OpeningInfo?.OpeningUID;
                // Trimmers, kings and top and bottom trimmers always count.
                var managers = new List<TrimmerStudManager>
                {
                    opening.TrimmerStudsManager, opening.KingStudsManager, opening.TopTrimmerStudsManager, opening.BottomTrimmerStudsManager,
                };
                // Cripples count unless studs made by openings are to be ignored.
                if (!_ignoreStudsCreatedByOpenings)
                {
                    managers.Add(opening.TopCrippleStudsManager);
                    managers.Add(opening.BottomCrippleStudsManager);
                }
                foreach (VerticalFrameSegment member in managers.Where(x => x != null).SelectMany(x => x.GetAllSegments()))
                {
                    // Each opening member carries the opening's UID.
                    AddVertical(result, member, uid, isSplitStuds);
                }
                // With no header or sill the segment is null and AddOutline adds nothing, so the
                // fallback slope of 0 is not used then.
                AddOutline(result, opening.OpeningHeader?.TopSegment, opening.OpeningHeader?.FrameHostSlope ?? 0, "HEADER", uid);
                AddOutline(result, opening.OpeningSill?.BottomSegment, opening.OpeningSill?.FrameHostSlope ?? 0, "SILL", uid);
            }
        }

        /// <summary>A header or sill stands among the verticals as its opening's outline; a sloped one carries the sloped tag.</summary>
        private static void AddOutline(CalculatedOutterProfile result, FrameOpeningSegment segment, double slope, string tag, string openingUid)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null)
            {
                return;
            }
            // The tag turns to SlopedHeaderSill when the sine of the slope is over 1e-6 in size.
            // E.g. a slope of 0 keeps HEADER or SILL, and a slope whose sine is 0.1 gets the
            // sloped tag.
            var outline = new VerticalFrameSegment
            {
                UID = segment.UID,
                Side = segment.Side,
                ProfileCurve = segment.ProfileCurve,
                TMP_TAG = Math.Abs(Math.Sin(slope)) > 1e-6 ? "SlopedHeaderSill" : tag,
            };
            // The outline keeps the header's or sill's own profile line, unprojected.
            result.VerticalAndOpenings.Add(new CurveAndVerticalSegment(curve, outline, null, openingUid));
        }

        private void AddVertical(CalculatedOutterProfile result, VerticalFrameSegment segment, string openingUid, bool isSplitStuds)
        {
            Curve line = segment?.ProfileCurve?.GetCurve();
            if (line == null)
            {
                return;
            }
            // With split studs asked for and a segment that has splits, the pieces stand in place
            // of the whole line; each is resolved from the document, projected onto the frame
            // plane and linked to its piece beam.
            if (isSplitStuds && segment.ProfileCurve.HasSplits())
            {
                foreach (FamilyInstance piece in segment.ProfileCurve.GetAllFramingBeams().Where(x => x.SplittedBeams?.Count > 0)
                             .SelectMany(x => x.SplittedBeams).Select(x => x.GetBeam(_doc) as FamilyInstance).Where(x => x != null))
                {
                    Curve pieceLine = (piece.Location as LocationCurve)?.Curve;
                    if (pieceLine != null)
                    {
                        result.VerticalAndOpenings.Add(new CurveAndVerticalSegment(Project(pieceLine), segment, piece, openingUid));
                    }
                }
                // The segment's own line is not added then, even if no piece resolves.
                return;
            }
            // Otherwise the segment's profile line is added as it is, with no beam linked.
            result.VerticalAndOpenings.Add(new CurveAndVerticalSegment(line, segment, null, openingUid));
        }

        private static VerticalFrameSegment Tagged(VerticalFrameSegment segment, string tag)
        {
            // An existing tag is kept; only an empty one is set.
            segment.TMP_TAG = string.IsNullOrEmpty(segment.TMP_TAG) ? tag : segment.TMP_TAG;
            return segment;
        }

        /// <summary>The plate's line: the profile's own for the gross profile, else moved inwards by the height of the segment's plates.</summary>
        private Curve PlateLine(ProfileSegment segment, bool takeGrossProfile, bool isTop)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null || takeGrossProfile)
            {
                return curve;
            }
            // The plate height comes from the segment's top or bottom plate setting; 0 means none
            // could be read.
            double height = PlateHeight(segment, isTop ? StudType.TopStud : StudType.BottomStud);
            // Zero height and curves other than lines are returned unmoved.
            if (height <= 0 || !(curve is Line line))
            {
                return curve;
            }
            // The cross product of the frame normal and the plate direction lies in the frame
            // plane, across the plate; it is zero only when the line runs along the normal.
            XYZ inward = Normal.CrossProduct(line.Direction);
            if (inward.IsZeroLength())
            {
                return curve;
            }
            inward = inward.Normalize();
            // The direction is flipped so that a top line moves down and a bottom line moves up:
            // for the top an upward direction is negated, for the bottom a downward one.
            bool pointsUp = inward.DotProduct(BottomToTop) > 0;
            if (pointsUp == isTop)
            {
                inward = inward.Negate();
            }
            // E.g. a top line at height 10 with plates 0.125 high becomes a line at height 9.875.
            return curve.CreateTransformed(Transform.CreateTranslation(inward * height));
        }

        private double PlateHeight(ProfileSegment segment, StudType plateType)
        {
            try
            {
                var block = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, plateType)?.Block;
                if (block == null)
                {
                    return 0;
                }
                // The block's dimension is measured with the layer width, across the X and Y basis
                // vectors.
                var analyzer = new CustomJoinDimensionAnalyzer(block, _frame.GetCurrentLayerWidth(), _doc);
                return analyzer.GetCustomDimension(XYZ.BasisX, XYZ.BasisY, false);
            }
            catch
            {
                // Any failure gives 0, so the plate line is left where the profile puts it.
                return 0;
            }
        }

        private Curve Project(Curve curve)
        {
            // Non-line curves and a missing plane leave the curve as it is.
            if (_framePlane == null || !(curve is Line))
            {
                return curve;
            }
            XYZ a = ProjectPoint(curve.GetEndPoint(0));
            XYZ b = ProjectPoint(curve.GetEndPoint(1));
            // If the projected ends lie closer than 1/256, the original curve is kept rather than
            // a line of almost no length.
            return a.DistanceTo(b) < 1.0 / 256 ? curve : Line.CreateBound(a, b);
        }

        private XYZ ProjectPoint(XYZ point)
        {
            XYZ normal = _framePlane.Normal;
            // The point minus the normal times its signed distance from the plane. E.g. a point
            // 0.5 in front of the plane moves 0.5 back along the normal.
            return point - normal * (point - _framePlane.Origin).DotProduct(normal);
        }
    }
}

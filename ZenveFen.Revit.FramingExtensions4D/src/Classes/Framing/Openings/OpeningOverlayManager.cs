/*
 * Checks and cleans up the studs, kings, headers and sills placed around a frame's wall openings
 * so that members belonging to different openings don't clash. The constructor caches the frame's
 * three directions, the bounding boxes of its openings and boxes around its top and bottom plates.
 * Placement code asks CanAddElement or CanAddSillHeader before inserting a member and then records
 * the new member through Add, AddSillHeader or AddKing. Each record goes into one of three lists
 * of oriented boxes that carry the member's stud type and opening UID. MarkOutIntersectingKings
 * then runs once over those lists to delete or mark the members that overlap across openings.
 * Almost every public entry point swallows exceptions and returns a fixed default.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.MaterialUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings
{
    /// <summary>
    /// Holds per-frame state, so one instance should serve all openings of a single TotalFrame and
    /// no other frame.
    /// </summary>
    public class OpeningOverlayManager
    {
        /// <summary>
        /// While this is true, MarkBeamAsIntersecting returns at once, so no clash material is
        /// assigned and no UID is recorded, and IsKingIntersected always reports false.
        /// </summary>
        private static readonly bool DisableClashMaterialMarking = true;
        /// <summary>
        /// Opening boxes built once in the constructor and matched by OpeningUID in
        /// IsAnyOpeningAbove.
        /// </summary>
        private readonly List<OrientedXYZBox> _openingBoxes;
        public readonly OpeningIntersector Intersector;

        /// <summary>
        /// Boxes for studs recorded through Add; CanAddElement tests new members against them, and
        /// the cripple and trimmer cleanup in MarkOutIntersectingKings reads them.
        /// </summary>
        private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _cantCrossBoxes =
            new List<OrientedBoundingBoxFromElementsWithOpeningInfo>();

        /// <summary>
        /// Boxes for sill and header members, oriented with the bottom-to-top and start-to-end
        /// directions swapped compared with the stud boxes.
        /// </summary>
        private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _headerSillBoxes =
            new List<OrientedBoundingBoxFromElementsWithOpeningInfo>();

        private readonly List<OrientedBoundingBoxFromElementsWithOpeningInfo> _kingBoxes =
            new List<OrientedBoundingBoxFromElementsWithOpeningInfo>();

        /// <summary>
        /// UniqueIds, not element references, so elements are looked up again in _doc when
        /// MarkOutAddtionalElements runs; ids that no longer resolve are skipped.
        /// </summary>
        private readonly List<string> _additionalElementsIdsToMarkOut = new List<string>();

        /// <summary>
        /// Boxes around every top and bottom plate beam, used by CanAddSillHeader to keep new
        /// headers and sills off the plates.
        /// </summary>
        private readonly List<OrientedBoundingBoxFromElement>
            _topBottomPlateBoxes = new List<OrientedBoundingBoxFromElement>();

        /// <summary>
        /// UniqueIds of members flagged by MarkBeamAsIntersecting; IsKingIntersected counts those
        /// that still exist in the document.
        /// </summary>
        private readonly List<string> _intersectedUids = new List<string>();

        private readonly Document _doc;
        private readonly XYZ _frameNormal;
        private readonly XYZ _frameStartToEnd;
        private readonly XYZ _frameBottomToTop;
        /// <summary>
        /// Set from outside after construction; while it is null, IsInsideFrame and IsLineInFrame
        /// treat every line as inside the frame.
        /// </summary>
        public FramePolygon FrameProfileWithOffsetsPolygon;
        private TotalFrame _frame;

        /// <summary>
        /// The frame directions are copied before any box is built, because every box created later
        /// in this class is oriented by them.
        /// </summary>
        public OpeningOverlayManager(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
            _frameNormal = frame.CommonWallFrameInfo.FrameV.Normal;
            _frameStartToEnd = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            _frameBottomToTop = frame.CommonWallFrameInfo.FrameV.BottomToTop;
            Intersector = new OpeningIntersector(frame, doc);
            // The boolean flags are passed straight to the utility and define which openings and
            // extents end up in _openingBoxes.
            _openingBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(frame, _doc, false, true, false, true, null);
            // Bottom and top plate boxes share one list, so a sill or header is rejected for
            // touching either kind of plate.
            frame.GetAllBottomPlateBeams(doc, true).ForEach(beam =>
                _topBottomPlateBoxes.Add(new OrientedBoundingBoxFromElement(beam, true)));
            frame.GetAllTopPlateBeams(doc, true).ForEach(beam =>
                _topBottomPlateBoxes.Add(new OrientedBoundingBoxFromElement(beam, true)));
        }

        public List<OrientedBoundingBoxFromElementsWithOpeningInfo> CantCrossBoxes => _cantCrossBoxes;

        /// <summary>
        /// Ignores a beam already held in any can't-cross box, so adding the same member twice
        /// leaves a single box.
        /// </summary>
        public void Add(Element beam, StudType studType, string openingUid, string tag = null)
        {
            if (!IsDuplicate(beam, _cantCrossBoxes))
            {
                Add(beam as FamilyInstance, studType, openingUid, tag);
            }
        }

        /// <summary>
        /// Compares element Ids across every beam of every box; if the check throws, the exception
        /// is swallowed and the beam counts as new.
        /// </summary>
        private bool IsDuplicate(Element beam, List<OrientedBoundingBoxFromElementsWithOpeningInfo> cantCrossBoxes)
        {
            try
            {
                return cantCrossBoxes.Any(b => b.Beams.Any(x => x.Id == beam.Id));
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Repeats the duplicate test so that this overload is also guarded when it is reached
        /// directly.
        /// </summary>
        private void Add(FamilyInstance beam, StudType studType, string openingUid, string tag = null)
        {
            if (!IsDuplicate(beam, _cantCrossBoxes))
            {
                Add(new List<FamilyInstance>() {beam}, studType, openingUid, tag);
            }
        }

        /// <summary>
        /// Each call makes its own box, so a list of beams becomes one box that shares a single
        /// stud type, opening UID and tag.
        /// </summary>
        private void Add(List<FamilyInstance> beams, StudType studType, string openingUid, string tag = null)
        {
            var orientedBox = new OrientedBoundingBoxFromElementsWithOpeningInfo(_frameNormal, _frameStartToEnd,
                _frameBottomToTop) {OpeningUid = openingUid};
            orientedBox.AddBeamsWithType(beams, studType, true);
            // A tag equal to the protection marker makes DeleteOutIntersectingElements skip this
            // box entirely.
            orientedBox.Tag = tag;
            _cantCrossBoxes.Add(orientedBox);
        }

        /// <summary>
        /// Top cripples and top trimmers that already hit another element at their top are refused
        /// outright unless the global setting allows them; every other case goes to the geometric
        /// check.
        /// </summary>
        public bool CanAddElement(Curve insertLine, FamilySymbol fs, PointAndElement topCustomIntersection,
            StudType studType, string openingUid, bool rotate180FacingLeftToRight)
        {
            if (studType == StudType.TopCrippleStud || studType == StudType.TopTrimmerStud)
            {
                if (topCustomIntersection != null && !GLOBAL_SETTINGS.ADD_TOP_OPENING_CRIPLES_IF_INTERSECTING_OTHER_OPENING)
                {
                    return false;
                }
            }

            return CanAddElement(insertLine, fs, studType, openingUid, rotate180FacingLeftToRight);
        }

        /// <summary>
        /// Returns false as soon as the insert line, or a copy shifted to either face of the
        /// member, hits a can't-cross box from another opening; boxes from the same opening are
        /// never tested. Any exception ends the check with true.
        /// </summary>
        private bool CanAddElement(Curve insertLine, FamilySymbol fs, StudType studType, string openingUid,
            bool rotate180FacingLeftToRight)
        {
            try
            {
                // Reads from the family symbol how far the member's back and front faces lie from
                // its location line; these distances set the two shifted test lines.
                BeamOpenClosedFaceUtils.GetFaseSideOffset(fs, out var backSideOffset, out var frontSideOffset);
                bool isCripple = studType.IsTopBottomCripplesAntTrimmers();
                foreach (var orientedBoundingBox in _cantCrossBoxes)
                {
                    if (orientedBoundingBox.OpeningUid != openingUid)
                    {
                        bool isKingTrimmer = orientedBoundingBox.StudType.IsKingTrimmer();
                        // The side that counts as the back depends on rotate180FacingLeftToRight,
                        // so the back offset moves along the box's negated width direction when it
                        // is true and along the width direction itself when it is false.
                        var normal = orientedBoundingBox.boxWidthDirection.Negate();
                        if (!rotate180FacingLeftToRight)
                        {
                            normal = orientedBoundingBox.boxWidthDirection;
                        }

                        // The back copy moves along normal and the front copy moves the opposite
                        // way, so the three test lines span the member's full thickness.
                        var backSideInsert = (insertLine as Line).MoveLine(normal * backSideOffset);
                        var frontSideInsert = (insertLine as Line).MoveLine(normal.Negate() * frontSideOffset);
                        var overlapFromKingNotCrippleNotCalculateOverlap =
                            isKingTrimmer && isCripple && insertLine.ApproximateLength > orientedBoundingBox.GetHeight();
                        if (!overlapFromKingNotCrippleNotCalculateOverlap)
                        {
                            var cropLocation = false;
                            var exactAllBeamAxisIntersection = false;
                            // Location lines are not cropped and an exact intersection with every
                            // beam axis is not required, which makes each of the three tests a
                            // plain box hit.
                            if (orientedBoundingBox.IsIntersecting(insertLine, cropLocation,
                                exactAllBeamAxisIntersection))
                            {
                                return false;
                            }

                            if (orientedBoundingBox.IsIntersecting(backSideInsert, cropLocation,
                                exactAllBeamAxisIntersection))
                            {
                                return false;
                            }

                            if (orientedBoundingBox.IsIntersecting(frontSideInsert, cropLocation,
                                exactAllBeamAxisIntersection))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Also reached when no box blocks the member, including when no boxes have been
            // recorded yet.
            return true;
        }

        /// <summary>
        /// Passes only when the line's midpoint lies inside the frame profile and, unless
        /// dontCheckIntersectionWithTopPlates is set, the member does not hit any top or bottom
        /// plate box. An exception returns true.
        /// </summary>
        public bool CanAddSillHeader(Line insertLine, FamilySymbol fs, XYZ desiredFacingOrientation,
            bool dontCheckIntersectionWithTopPlates = false)
        {
            try
            {
                // The plate test runs only for lines inside the frame, because a line outside
                // fails anyway.
                var insideFrame = IsInsideFrame(insertLine);
                var intersectingTopBottomPlate = false;
                if (insideFrame)
                {
                    intersectingTopBottomPlate =
                        _topBottomPlateBoxes.Any(x => x.IsIntersecting(insertLine, fs, desiredFacingOrientation, false));
                }

                var returnValue = false;
                // With the flag set the plate result is computed but ignored, so a sill or header
                // may overlap a plate.
                if (dontCheckIntersectionWithTopPlates)
                {
                    returnValue = insideFrame;
                }
                else
                {
                    returnValue = insideFrame && !intersectingTopBottomPlate;
                }

                return returnValue;
            }
            catch
            {
                // ignored
            }

            return true;
        }

        /// <summary>
        /// Tests only the midpoint of the curve, so a line that runs out of the profile but has its
        /// middle inside still passes.
        /// </summary>
        public bool IsInsideFrame(Curve insertLine)
        {
            var isInside = true;
            if (FrameProfileWithOffsetsPolygon != null)
            {
                var middlePointOfCurve = insertLine.GetMiddlePointOfCurve();
                isInside = FrameProfileWithOffsetsPolygon.IsPointInFrame(middlePointOfCurve, false, null, false);
            }

            return isInside;
        }

        /// <summary>
        /// Differs from IsInsideFrame only in passing true as the second argument of
        /// IsPointInFrame, and in catching exceptions, which it answers with true.
        /// </summary>
        public bool IsLineInFrame(Line insertLine)
        {
            try
            {
                var isInside = true;
                if (FrameProfileWithOffsetsPolygon != null)
                {
                    var middlePointOfCurve = insertLine.GetMiddlePointOfCurve();
                    isInside = FrameProfileWithOffsetsPolygon.IsPointInFrame(middlePointOfCurve, true, null, false);
                }

                return isInside;
            }
            catch
            {
                // ignored
            }

            return true;
        }

        public void AddSillHeader(Element beam, StudType studType, string openingUid)
        {
            AddSillHeader(beam as FamilyInstance, studType, openingUid);
        }

        public void AddSillHeader(FamilyInstance beam, StudType studType, string openingUid)
        {
            AddSillHeader(new List<FamilyInstance>() {beam}, studType, openingUid);
        }

        /// <summary>
        /// Null or empty lists are ignored; otherwise all the beams share one box, which goes into
        /// _headerSillBoxes, not _cantCrossBoxes.
        /// </summary>
        public void AddSillHeader(List<FamilyInstance> beams, StudType studType, string openingUid)
        {
            if (beams != null && beams.Count > 0)
            {
                var orientedBox = new OrientedBoundingBoxFromElementsWithOpeningInfo(_frameNormal, _frameBottomToTop,
                    _frameStartToEnd);
                orientedBox.OpeningUid = openingUid;
                orientedBox.AddBeamsWithType(beams, studType, true);
                _headerSillBoxes.Add(orientedBox);
            }
        }

        public void AddKing(Element beam, StudType studType, string openingUid)
        {
            AddKing(beam as FamilyInstance, studType, openingUid);
        }

        public void AddKing(FamilyInstance beam, StudType studType, string openingUid)
        {
            AddKing(new List<FamilyInstance>() {beam}, studType, openingUid);
        }

        /// <summary>
        /// King boxes are kept apart from can't-cross boxes, so CanAddElement never tests new studs
        /// against kings recorded here.
        /// </summary>
        private void AddKing(List<FamilyInstance> beams, StudType studType, string openingUid)
        {
            var orientedBox = new OrientedBoundingBoxFromElementsWithOpeningInfo(_frameNormal, _frameStartToEnd,
                _frameBottomToTop);
            orientedBox.OpeningUid = openingUid;
            orientedBox.AddBeamsWithType(beams, studType, true);
            _kingBoxes.Add(orientedBox);
        }

        /// <summary>
        /// Marks out intersecting elements i.e. deletes them and marks out where intersections were originally found
        /// </summary>
        internal void MarkOutIntersectingKings()
        {
            // The steps below run in a fixed order, and later steps read state left by earlier
            // ones. Kings are resolved first, headers and sills next, then cripples and trimmers
            // are checked against the surviving kings. Cripples are moved or deleted after that,
            // and the additional elements are marked last. One exception stops every remaining
            // step.
            try
            {
                // Kings are checked against each other with edge contacts ignored; a king hit at
                // its tip is deleted, otherwise the shorter king is marked.
                MarkOutIntersectingElements(_kingBoxes, false, true, false);
                // Headers and sills are never deleted here; both members of a clashing pair are
                // marked.
                MarkOutIntersectingElements(_headerSillBoxes, false, false, true);
                // Top and bottom cripples and trimmers are checked against kings from other
                // openings, with edge contacts counted and tip deletion allowed.
                MarkOutIntersectingElements(
                    _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripplesAntTrimmers()), _kingBoxes, false, true);
                // Top and bottom trimmers count as kings from here on, so cripples are resolved
                // against both.
                var allKings = _kingBoxes.Concat(_cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomTrimmers())).ToList();

                // In Move mode each cripple is shifted off the kings where possible; in any other
                // mode, cripples that hit a king of their own opening are deleted.
                if (_frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType ==
                    ElementIntersectsBoundingBoxResolveType.Move)
                {
                    var allCripples = _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples());
                    try
                    {
                        // Only the first beam of each cripple box is handled, and an exception
                        // inside the loop ends it for all remaining cripples.
                        foreach (OrientedBoundingBoxFromElementsWithOpeningInfo crippleBox in allCripples)
                        {
                            var cripple = crippleBox.Beams.FirstOrDefault();
                            var line = cripple.GetLocationCurveLine();
                            if (line != null)
                            {
                                // The call may rewrite line through the ref parameter. A non-null
                                // transform means a position without the clash was found; with no
                                // transform, a cripple that can't be fixed is deleted and one
                                // without a clash is left as it is.
                                var fixable = !OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(
                                    _frame.Get180(), ref line, allKings, cripple.Symbol,
                                    ElementIntersectsBoundingBoxResolveType.Move, out Transform transform, false, false);
                                if (transform != null)
                                {
                                    cripple.AssignLocationCurve(line, cripple.Symbol, null, false);
                                    // The box is rebuilt from the moved cripple so that the later
                                    // deletion pass tests its new position.
                                    crippleBox.Refresh(new List<FamilyInstance>() {cripple}, true);
                                }
                                else if (!fixable)
                                {
                                    cripple.DeleteElement();
                                }
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
                else
                {
                    var allCripple = _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples());
                    DeleteOutIntersectingElementsInSameOpening(allCripple, allKings, false);
                }

                // Final pass over all openings: any cripple still hitting a king or trimmer is
                // deleted, whichever opening it belongs to.
                DeleteOutIntersectingElements(
                    _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples()), allKings, false, false, false);

                MarkOutAddtionalElements();

                DeleteHeadersIntersectingWithTopSupport();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Wraps the given beam in a temporary box and deletes every top or bottom cripple that
        /// hits it; opening UIDs are not compared.
        /// </summary>
        public void DeleteIntersectingTopBottomCripples(FamilyInstance beam)
        {
            var allCripple = _cantCrossBoxes.FindAll(x => x.StudType.IsTopBottomCripples());
            if (allCripple.Any())
            {
                DeleteOutIntersectingElements(allCripple, GetBox(beam), false, false, false);
            }
        }

        /// <summary>
        /// Deletes the top support header members that intersect the given element.
        /// </summary>
        public void DeleteTopSupportHeadersIfIntersectsExternalAdditionalElement(FamilyInstance beam)
        {
            // The query is deferred, so each use re-runs it and leaves out elements that have
            // become invalid since.
            var elements = _headerSillBoxes.FindAll(x => x.StudType.IsTopSupportHeader())
                .SelectMany(x => x.Beams).Where(x => x.IsValidObject);

            if (elements.Any())
            {
                (beam?.Document).RegenerateDocument();
                // The document is regenerated first so the Revit intersection filter sees current
                // geometry.
                var filter = new ElementIntersectsElementFilter(beam);
                elements.Where(topSupportElement => filter.PassesFilter(topSupportElement)).ForEachExt(x =>
                {
                    beam.Document.DeleteElement(x);
                });
            }
        }

        /// <summary>
        /// Removes any header-like member that intersects a top support header; top support members
        /// themselves are kept.
        /// </summary>
        public void DeleteHeadersIntersectingWithTopSupport()
        {
            var elements = _headerSillBoxes.FindAll(x => x.StudType.IsTopSupportHeader())
                .SelectMany(x => x.Beams).Where(x => x.IsValidObject);

            if (elements.Any())
            {
                // A fresh filter is built for each header and tested against every valid top
                // support member, so the cost grows with the product of the two counts.
                foreach (var header in _headerSillBoxes.FindAll(x => x.StudType.IsHeaderLikeStud())
                    .SelectMany(x => x.Beams).Where(x => x.IsValidObject))
                {
                    var filter = new ElementIntersectsElementFilter(header);
                    if (elements.Any(topSupportElement => filter.PassesFilter(topSupportElement)))
                    {
                        header.DeleteElement();
                    }
                }
            }
        }

        /// <summary>
        /// The box gets StudType.INVALID and no opening UID, which is why callers must compare
        /// against it without an opening check.
        /// </summary>
        private List<OrientedBoundingBoxFromElementsWithOpeningInfo> GetBox(FamilyInstance beam)
        {
            var box = new OrientedBoundingBoxFromElementsWithOpeningInfo(_frameNormal, _frameStartToEnd,
                _frameBottomToTop);
            box.AddBeamsWithType(new List<FamilyInstance>() {beam}, StudType.INVALID, true);
            var kings = new List<OrientedBoundingBoxFromElementsWithOpeningInfo>() {box};
            return kings;
        }

        /// <summary>
        /// Each UID is resolved again through _doc; ids that no longer resolve are skipped, and one
        /// exception ends the loop.
        /// </summary>
        private void MarkOutAddtionalElements()
        {
            try
            {
                foreach (var elementUid in _additionalElementsIdsToMarkOut)
                {
                    var element = _doc.GetElement(elementUid);
                    if (element != null)
                    {
                        MarkBeamAsIntersecting(element as FamilyInstance);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Checks same group of elements agains each other
        /// </summary>
        private void MarkOutIntersectingElements(
            List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes, bool includeIntersectionsOnEdge = true,
            bool deleteElement = true, bool markBoth = false)
        {
            // Clears the structural material on every member first, so marks from an earlier run
            // don't survive unless they are set again.
            boxes.ForEach(box => { box.Beams.ForEach(ResetMaterial); });

            // Each unordered pair is checked once (j starts after i), and pairs from the same
            // opening or whose second member is no longer valid are skipped.
            for (var i = 0; i < boxes.Count - 1; i++)
            {
                var box = boxes[i];
                for (var j = i + 1; j < boxes.Count; j++)
                {
                    var checkIfOverlapsThisBox = boxes[j];
                    if (box.OpeningUid != checkIfOverlapsThisBox.OpeningUid && checkIfOverlapsThisBox.Beams[0].IsValidObject)
                    {
                        // Tests the first beam of the earlier box against the later box; bIsTip
                        // reports whether the contact is at the beam's tip.
                        if (checkIfOverlapsThisBox.IsIntersecting(box.Beams[0], out var bIsTip, includeIntersectionsOnEdge, false))
                        {
                            // Deleting the earlier beam ends its inner loop, because box.Beams[0]
                            // is no longer valid for further pairs.
                            if (bIsTip && deleteElement)
                            {
                                box.Beams[0].DeleteElement();
                                break;
                            }
                            else
                            {
                                var line1 = box.Beams[0].GetLocationCurveLineAsCopy();
                                var line2 = checkIfOverlapsThisBox.Beams[0].GetLocationCurveLineAsCopy();
                                // The shorter of the two location lines is marked; when the first
                                // is not shorter, the test is repeated in the other direction and
                                // may delete the second beam at its tip. For example, lengths 2.0
                                // and 3.5 mark the first beam, while 4.0 and 3.5 re-test the pair
                                // from the first box.
                                if (line1.Length < line2.Length)
                                {
                                    MarkBeamAsIntersecting(box.Beams[0]);
                                    if (markBoth)
                                    {
                                        MarkBeamAsIntersecting(checkIfOverlapsThisBox.Beams[0]);
                                    }
                                }
                                else
                                {
                                    box.IsIntersecting(checkIfOverlapsThisBox.Beams[0], out bIsTip, includeIntersectionsOnEdge, false);
                                    if (bIsTip && deleteElement)
                                    {
                                        checkIfOverlapsThisBox.Beams[0].DeleteElement();
                                    }
                                    else
                                    {
                                        MarkBeamAsIntersecting(checkIfOverlapsThisBox.Beams[0]);
                                        if (markBoth)
                                        {
                                            MarkBeamAsIntersecting(box.Beams[0]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares every box with every box in checkAgainstBoxes from another opening, after
        /// resetting materials on boxes only; one exception ends the whole pass.
        /// </summary>
        private void MarkOutIntersectingElements(List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
            List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes,
            bool includeIntersectionsOnEdge = true, bool deleteElement = true)
        {
            try
            {
                boxes.ForEach(box => { box.Beams.ForEach(ResetMaterial); });
                for (var i = 0; i < boxes.Count; i++)
                {
                    var box = boxes[i];
                    for (var j = 0; j < checkAgainstBoxes.Count; j++)
                    {
                        var checkIfOverlapsThisBox = checkAgainstBoxes[j];
                        if (box.OpeningUid != checkIfOverlapsThisBox.OpeningUid && checkIfOverlapsThisBox.Beams[0].IsValidObject)
                        {
                            if (checkIfOverlapsThisBox.IsIntersecting(box.Beams[0], out var bIsTip, includeIntersectionsOnEdge, false))
                            {
                                var line1 = box.Beams[0].GetLocationCurveLineAsCopy();
                                var line2 = checkIfOverlapsThisBox.Beams[0].GetLocationCurveLineAsCopy();
                                // The member being checked against is deleted only for a tip
                                // contact and when it is the shorter one; otherwise the shorter
                                // beam is marked, and at equal lengths the other member is marked.
                                if (bIsTip && deleteElement && line2.Length < line1.Length)
                                {
                                    checkIfOverlapsThisBox.Beams[0].DeleteElement();
                                }
                                else if (line1.Length < line2.Length)
                                {
                                    MarkBeamAsIntersecting(box.Beams[0]);
                                }
                                else
                                {
                                    MarkBeamAsIntersecting(checkIfOverlapsThisBox.Beams[0]);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Deletes a box's member when it hits any box in checkAgainstBoxes that has the same
        /// opening UID.
        /// </summary>
        public static void DeleteOutIntersectingElementsInSameOpening(
            List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
            List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes,
            bool includeIntersectionsOnEdge = true)
        {
            DeleteOutIntersectingElements(boxes, checkAgainstBoxes, true, includeIntersectionsOnEdge, false);
        }

        /// <summary>
        /// For each box, deletes its first beam at the first box in checkAgainstBoxes it intersects
        /// and moves on to the next box. onlyFromSameOpening limits the pairs to one opening, and
        /// inverseChecking adds the reverse test when the forward one misses.
        /// </summary>
        public static void DeleteOutIntersectingElements(
            List<OrientedBoundingBoxFromElementsWithOpeningInfo> boxes,
            List<OrientedBoundingBoxFromElementsWithOpeningInfo> checkAgainstBoxes, bool onlyFromSameOpening,
            bool includeIntersectionsOnEdge = true, bool inverseChecking = false)
        {
            try
            {
                for (var i = 0; i < boxes.Count; i++)
                {
                    var box = boxes[i];
                    // Boxes added with this exact tag are protected and never deleted by this
                    // method.
                    if (box.Tag != "DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes")
                    {
                        for (var j = 0; j < checkAgainstBoxes.Count; j++)
                        {
                            var checkIfOverlapsThisBox = checkAgainstBoxes[j];
                            if (!onlyFromSameOpening || box.OpeningUid == checkIfOverlapsThisBox.OpeningUid)
                            {
                                if (checkIfOverlapsThisBox.IsIntersecting(box.Beams[0], out _, includeIntersectionsOnEdge, false))
                                {
                                    box.Beams[0].DeleteElement();
                                    break;
                                }
                                else if (inverseChecking)
                                {
                                    // In the reverse test the checked box's extents are tested
                                    // against the other member, catching overlaps the forward test
                                    // reports as misses.
                                    if (box.IsIntersecting(checkIfOverlapsThisBox.Beams[0], out _, includeIntersectionsOnEdge, false))
                                    {
                                        box.Beams[0].DeleteElement();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// When enabled, records the member's UniqueId and gives it the Clash material; exceptions
        /// are swallowed.
        /// </summary>
        public void MarkBeamAsIntersecting(FamilyInstance memeber)
        {
            if (DisableClashMaterialMarking)
            {
                return;
            }

            try
            {
                // The UID is recorded before the material lookup, so a member still counts as
                // intersected when no material can be found or created.
                SetKingIsIntersected(memeber);
                var mat = GetClashMaterial(memeber.Document);
                if (mat != null)
                {
                    memeber.StructuralMaterialId = mat.Id;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reports true while at least one recorded member still exists in the given document;
        /// deleted members no longer count.
        /// </summary>
        public bool IsKingIntersected(Document doc)
        {
            if (DisableClashMaterialMarking)
            {
                return false;
            }

            return _intersectedUids.Any(x => doc.GetElement(x) != null);
        }

        /// <summary>
        /// Looks up the given opening's box by UID and reports whether any other opening box lies
        /// above it. A null opening, an unknown UID or an exception gives false.
        /// </summary>
        internal bool IsAnyOpeningAbove(FrameOpening fOpening)
        {
            try
            {
                if (fOpening != null)
                {
                    var currentBox = _openingBoxes.Find(x => x.OpeningUID == fOpening.OpeningInfo.OpeningUID);
                    if (currentBox != null &&
                        _openingBoxes.Any(box => currentBox.IsPassedBoxAbove(box) && box.OpeningUID != fOpening.OpeningInfo.OpeningUID))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Null beams are ignored; repeated adds store the UID more than once, and each copy is
        /// marked in turn.
        /// </summary>
        internal void AddElementToMarkOut(Element beam)
        {
            try
            {
                if (beam != null)
                {
                    _additionalElementsIdsToMarkOut.Add(beam.UniqueId);
                }
            }
            catch
            {
                // ignored
            }
        }

        private void SetKingIsIntersected(FamilyInstance memeber)
        {
            if (memeber != null)
            {
                _intersectedUids.Add(memeber.UniqueId);
            }
        }

        /// <summary>
        /// Writes the structural material only when one is set, leaving already cleared members
        /// untouched.
        /// </summary>
        private void ResetMaterial(FamilyInstance beam)
        {
            if (beam != null)
            {
                if (beam.StructuralMaterialId != ElementId.InvalidElementId)
                {
                    beam.StructuralMaterialId = ElementId.InvalidElementId;
                }
            }
        }

        /// <summary>
        /// Finds the material named Clash and creates it when missing; null is returned if either
        /// step throws.
        /// </summary>
        private Material GetClashMaterial(Document document)
        {
            Material material = null;
            try
            {
                material = document.GetElementByName<Material>("Clash");
                if (material == null)
                {
                    material = MaterialUtils.CreateMaterial(document, "Clash");
                }
            }
            catch
            {
                // ignored
            }

            return material;
        }
    }
}

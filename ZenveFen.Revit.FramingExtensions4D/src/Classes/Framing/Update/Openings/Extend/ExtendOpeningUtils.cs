/*
 * Extends the sill and header of wall-frame openings sideways to the nearest vertical framing
 * member, and keeps the extra studs tied to those extensions in step. ExtendHeaderSillIfNeeded
 * drives the work: it clears stale studs and decides, per opening and side, whether extension
 * applies. It then hands the valid openings to ExtendOpeningElements, which intersects each
 * opening's bottom or top line with the frame's vertical segments and lets Extend turn the nearest
 * outside anchors into king offsets and extension flags. Extra studs are found again later only
 * through text tags built from a prefix, the side and the opening UID, so creation, lookup and
 * cleanup all depend on that tag format. Most steps swallow exceptions instead of reporting them.
 */
using ZenveFen.Common;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend
{

    /// <summary>
    /// Works on one frame layer for one extension pass. The opening objects are changed in place,
    /// and _extendedElements is the only state an instance builds up itself; the other fields are
    /// references handed to the constructor.
    /// </summary>
    public class ExtendOpeningUtils
    {
        private TotalFrame _frame;
        private FrameDatumPlane _layerPlane;
        private List<FrameOpening> _frameOpenings;
        private FramingHost _frameHost;
        private Document _doc;
        private FramingUpdater _framingUpdater;
        /// <summary>
        /// Collects openings whose anchors were found while Extend had a sill beam to record them
        /// against. ExtendHeaderSillIfNeeded replaces it with an empty list before each extension
        /// run.
        /// </summary>
        private List<OpeningHorizontalExtendedTo> _extendedElements = new List<OpeningHorizontalExtendedTo>();

        public ExtendOpeningUtils(TotalFrame frame, FrameDatumPlane layerPlane, List<FrameOpening> frameOpenings,
            FramingHost frameHost, FramingUpdater framingUpdater)
        {
            _framingUpdater = framingUpdater;
            _frameHost = frameHost;
            _frameOpenings = frameOpenings;
            _layerPlane = layerPlane;
            _frame = frame;
            // The document is taken from the host, so the host must not be null. Every later
            // query, regeneration and stud update runs against this document.
            _doc = frameHost.Document;
        }

        /// <summary>
        /// Returns true when Extend found an anchor for at least one valid opening in this call.
        /// When alreadyExtendedCanAddSupportStuds is set, support studs are also inserted for
        /// extended openings. Any exception is swallowed, and the method returns whatever result it
        /// had reached by then.
        /// </summary>
        public bool ExtendHeaderSillIfNeeded(bool alreadyExtendedCanAddSupportStuds = false)
        {
            var result = false;
            try
            {
                // When the frame's configuration type forbids sill/header extensions, the whole
                // extension block is skipped. The cleanup of studs for vanished openings further
                // down still runs.
                var isExtendEnabled =
                    ConfigurationTypeUtils.IsOpeningSillHeaderExtensionsAllowed(
                        _frame.GetConfigurationType());
                if (isExtendEnabled)
                {
                    var validOpenings = new List<FrameOpening>();
                    // Runs before the validity loop, so studs on sides whose trimmer type no
                    // longer wants them are removed even when the opening is not extended at all
                    // in this pass.
                    DeleteAdditionalStuAndSupportStudsOfExtendedOpenings();
                    foreach (var fOpening in _frameOpenings)
                    {
                        // Each side is valid when either its sill check or its header check
                        // passes; both sides are evaluated for every opening.
                        var validForExtendLeft = IsValidOpeningForExtension(fOpening, FrameSide.Left);
                        var validForExtendRight = IsValidOpeningForExtension(fOpening, FrameSide.Right);
                        // A side that was extended earlier but no longer qualifies is rolled back:
                        // its extra king offset goes to zero and its flag is cleared. Extend then
                        // treats it as unextended again if it qualifies in a later call.
                        if (!validForExtendLeft && fOpening.OpeningInfo.ExtensionInfo.IsExtendedLeft)
                        {
                            fOpening.KingStudsManager.AdditionalLeftKingsOffset = 0;
                            fOpening.OpeningInfo.ExtensionInfo.IsExtendedLeft = false;
                        }

                        if (!validForExtendRight && fOpening.OpeningInfo.ExtensionInfo.IsExtendedRight)
                        {
                            fOpening.KingStudsManager.AdditionalRightKingsOffset = 0;
                            fOpening.OpeningInfo.ExtensionInfo.IsExtendedRight = false;
                        }

                        // An opening goes on if either side qualifies. Extend checks each side
                        // again before writing its offset, so only the qualifying side is changed.
                        var validForExtension = validForExtendLeft || validForExtendRight;
                        if (validForExtension)
                        {
                            validOpenings.Add(fOpening);
                        }
                    }

                    if (validOpenings.Count > 0)
                    {
                        // The additional elements manager must exist before the support stud
                        // insertion reads its settings and adds to its lists.
                        _frame.InitAdditionalManagerIfEmpty();
                        // A fresh list per run, so anchors recorded by an earlier call do not
                        // carry over.
                        _extendedElements = new List<OpeningHorizontalExtendedTo>();
                        result |= ExtendOpeningElements(validOpenings, false);
                        if (alreadyExtendedCanAddSupportStuds)
                        {
                            // Support studs are only added when the caller asks for them.
                            // InsertAdditionalStudsAndSupportStudsIfNeeded reads the stored
                            // extension flags rather than this run's result, so openings extended
                            // in earlier calls are covered too.
                            InsertAdditionalStudsAndSupportStudsIfNeeded(validOpenings, true);
                        }
                    }
                }

                // Runs whether or not extensions are enabled, so studs tagged for an opening UID
                // that is no longer in the frame are removed on every call.
                DeleteAdditionalStudsAndSupportStudsIfOpeningsDisapeared();
            }
            catch
            {
            }

            // False also covers the case where extensions are disabled or no opening qualified.
            return result;
        }

        /// <summary>
        /// Stops at the first opening with a side that passes either the sill or the header check.
        /// An empty opening list gives false.
        /// </summary>
        public bool AtLeastOneOpeningRequiresExtension()
        {
            foreach (var fOpening in _frameOpenings)
            {
                var result = IsValidOpeningForExtension(fOpening, FrameSide.Left) ||
                             IsValidOpeningForExtension(fOpening, FrameSide.Right);

                if (result)
                {
                    return result;
                }
            }

            return false;
        }


        /// <summary>
        /// A side qualifies for one stud type only when three things hold: the trimmer type asks
        /// for extension there, the custom king manager reports kings on that side, and the opening
        /// is not joined. The sill check then also needs the trimmer bottom to pass through; any
        /// other stud type needs the top to pass through for the standard header stud type.
        /// </summary>
        public bool IsValidOpeningForExtension(FrameOpening fOpening, FrameSide side, StudType studType)
        {
            var result = fOpening.TrimmerStudsManager.CustomTrimmerType.IsExtendSillAndHeaderRequired(side, studType) &&
                         fOpening.GetCustomKingManager(_doc, _frame).HasCount(side) &&
                         !fOpening.IsJoinedOpening();
            // Only SillStud takes the bottom path. HeaderStud and every other value are tested
            // against the top.
            if (studType == StudType.SillStud)
            {
                result = result && fOpening.TrimmerStudsManager.BottomCanPassThrough(_doc, side);
            }
            else
            {
                result = result && fOpening.TrimmerStudsManager.TopCanPassThrough(_doc,
                             GLOBAL_SETTINGS.StandartHeaderStudType, side);
            }

            return result;
        }

        /// <summary>
        /// True when the side qualifies for the sill or for the header. The header check is skipped
        /// once the sill check succeeds.
        /// </summary>
        public bool IsValidOpeningForExtension(FrameOpening fOpening, FrameSide side)
        {
            return IsValidOpeningForExtension(fOpening, side, StudType.SillStud) ||
                   IsValidOpeningForExtension(fOpening, side, StudType.HeaderStud);
        }

        /// <summary>
        /// Tags end in "OpeningUid-" followed by the UID, and neither prefix contains a dash. So
        /// the text after the first dash is the whole UID even when the UID has dashes itself: a
        /// tag ending in "OpeningUid-ab-12" yields "ab-12". When no frame opening has that UID, the
        /// stud's whole group is marked and sent for deletion.
        /// </summary>
        private void DeleteAdditionalStudsAndSupportStudsIfOpeningsDisapeared()
        {
            try
            {
                // With no frame, manager or list, the null-conditional chain falls back to an
                // empty list and nothing is deleted.
                var additionalVerticalCreateDatas = _frame?.AdditionalElementsManager?.Vertical
                    ?.FindAll(IsAdditionalStudFromOpeningHorizontalExtension) ?? new List<AdditionalVerticalCreateData>();
                foreach (var additionalStudExtendedOpening in additionalVerticalCreateDatas)
                {
                    // Each stud has its own try block, so a failure on one tag does not stop the
                    // cleanup of the rest.
                    try
                    {
                        var indexOfDash = additionalStudExtendedOpening.AdditionalElementTag.IndexOf("-");
                        // A tag without a dash cannot be matched to an opening and is left in
                        // place.
                        if (indexOfDash != -1)
                        {
                            var openingUid = additionalStudExtendedOpening.AdditionalElementTag.Substring(indexOfDash + 1);

                            // Compared against _frame.FrameOpenings rather than the list handed to
                            // the constructor, so an opening that is still in the frame keeps its
                            // studs even when it is not part of this pass.
                            var existingOpening = _frame.FrameOpenings.Any(x => x.OpeningInfo.OpeningUID == openingUid);
                            if (!existingOpening)
                            {
                                // The flag is set before the call so the updater sees this stud as
                                // one to delete. The group passed in holds every vertical create
                                // data that shares the stud's GroupUid.
                                additionalStudExtendedOpening.DeleteGroup = true;
                                new AdditionalStudUpdater(_frameHost.Document)
                                    .DeleteAdditionalVerticalGroupIfDeleteNeeded(_frame,
                                        new MyGrouping<string, AdditionalVerticalCreateData>(
                                            additionalStudExtendedOpening.GroupUid,
                                            _frame?.AdditionalElementsManager?.Vertical?
                                                .FindAll(x =>
                                                    x.GroupUid == additionalStudExtendedOpening.GroupUid)));
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Support studs use the same tag format, so they are matched to openings the same way.
                var supportStudCreateDatas = _frame?.AdditionalElementsManager?.VerticalSupportStuds
                    ?.FindAll(IsSupportStudFromOpeningHorizontalExtension) ?? new List<AdditionalVerticalAdditionalStudCreateData>();
                // Each support stud is again guarded on its own, so one bad tag does not end the
                // loop.
                foreach (var supportStudExtendedOpening in supportStudCreateDatas)
                {
                    try
                    {
                        var indexOfDash = supportStudExtendedOpening.AdditionalElementTag.IndexOf("-");
                        if (indexOfDash != -1)
                        {
                            var openingUid = supportStudExtendedOpening.AdditionalElementTag.Substring(indexOfDash + 1);
                            var existingOpening = _frame.FrameOpenings.Any(x => x.OpeningInfo.OpeningUID == openingUid);
                            if (!existingOpening)
                            {
                                // Same deletion path as for additional studs, but through the
                                // support stud group updater, which also takes the document.
                                supportStudExtendedOpening.DeleteGroup = true;
                                AdditionalVerticalSupportStudGroupUpdater
                                    .DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc,
                                        new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(
                                            supportStudExtendedOpening.GroupUid,
                                            _frame?.AdditionalElementsManager?.VerticalSupportStuds?
                                                .FindAll(x =>
                                                    x.GroupUid == supportStudExtendedOpening.GroupUid)));
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Regenerates the document first so the beam locations read afterwards are current. It
        /// then gathers the vertical anchor segments once and reuses them for every opening. Each
        /// opening is tried with its bottom line as the sill line and its top line as the fallback.
        /// Returns true if Extend found an anchor for any opening.
        /// </summary>
        private bool ExtendOpeningElements(List<FrameOpening> openingsToExtend, bool onlyCalculateDataDoNotExtendPhysically)
        {
            var result = false;
            _doc.RegenerateDocument();
            // Includes opening members as candidates; Extend itself skips the beams that belong to
            // the opening being extended.
            var allVerticalRealBeamLines = GetVerticalSegmentToExtendOpeningsTo(_frame, _doc);
            var startToEndDirection = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            var endToStartDirection = startToEndDirection.Negate();
            var dissallowJoinsForOpeningExtending = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            foreach (var frameOpening in openingsToExtend)
            {
                var uid = frameOpening.OpeningInfo.OpeningUID;
                // CalculateOffsetMode is static and shared by all instances. While it is false
                // this loop does nothing and the method returns false.
                if (CalculateOffsetMode)
                {
                    // No sill beam is passed, so Extend can only change the opening's flags and
                    // king offsets; the branch that records into _extendedElements needs a
                    // non-null beam.
                    if (Extend(allVerticalRealBeamLines, null, frameOpening, StudType.SillStud,
                        frameOpening.OpeningInfo.GetBottomLine(_frame.CommonWallFrameInfo.FrameV),
                        frameOpening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV)))
                    {
                        result = true;
                    }
                }

            }


            return result;
        }

        /// <summary>
        /// Returns the frame's vertical lines and beams that an extension may stop at. The filter
        /// rejects support studs tagged by this extension, and vertical noggings are admitted as
        /// anchors. Passing includeOpenings as false swaps in settings that fetch no opening
        /// members.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetVerticalSegmentToExtendOpeningsTo(TotalFrame frame, Document doc, bool includeOpenings = true)
        {
            var settings = FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();
            settings.Filter = (o) => FilterOutAdditionalSupportsExtrendedStuds(o);
            settings.VerticalNoggings = true;/*noggings are eligable anchors in this case*/
            if (!includeOpenings)
            {
                // The None settings leave opening members out of the fetched list.
                settings.OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetNoneSettings();
            }
            var allVerticalRealBeamLines = frame.GetVerticalLinesAndBeams(doc, null, settings, true);
            return allVerticalRealBeamLines;
        }

        /// <summary>
        /// For each opening and side, asks the trimmer type whether an additional stud, and
        /// separately a support stud, belongs to an extended side. Where it does not, the stud
        /// found by that side's tag is marked and its whole group is deleted. Sides whose type
        /// still wants the stud are left untouched here.
        /// </summary>
        private void DeleteAdditionalStuAndSupportStudsOfExtendedOpenings()
        {
            try
            {
                foreach (var frameOpening in _frameOpenings)
                {
                    if (!frameOpening.TrimmerStudsManager.CustomTrimmerType.IsInsertAdditionalStudIfExtended(FrameSide.Left))
                    {
                        // Both sides are looked up on each call, but only the side matching this
                        // branch is used.
                        GetOpeningAdditionalStuds(_frame, frameOpening, out var existingLeft, out var existingRight);
                        if (existingLeft != null)
                        {
                            existingLeft.DeleteGroup = true;
                            new AdditionalStudUpdater(_frameHost.Document)
                                .DeleteAdditionalVerticalGroupIfDeleteNeeded(_frame,
                                    new MyGrouping<string, AdditionalVerticalCreateData>(existingLeft.GroupUid,
                                        _frame.AdditionalElementsManager?.Vertical?.FindAll(x =>
                                            x.GroupUid == existingLeft.GroupUid)));
                        }
                    }

                    if (!frameOpening.TrimmerStudsManager.CustomTrimmerType.IsInsertAdditionalStudIfExtended(FrameSide.Right))
                    {
                        GetOpeningAdditionalStuds(_frame, frameOpening, out var existingLeft, out var existingRight);
                        if (existingRight != null)
                        {
                            existingRight.DeleteGroup = true;
                            new AdditionalStudUpdater(_frameHost.Document)
                                .DeleteAdditionalVerticalGroupIfDeleteNeeded(_frame,
                                    new MyGrouping<string, AdditionalVerticalCreateData>(existingRight.GroupUid,
                                        _frame.AdditionalElementsManager.Vertical.FindAll(x =>
                                            x.GroupUid == existingRight.GroupUid)));
                        }
                    }


                    // Support studs are decided separately from additional studs, so an opening
                    // can lose one kind and keep the other.
                    if (!frameOpening.TrimmerStudsManager.CustomTrimmerType.IsInsertSupportStudIfExtended(FrameSide.Left))
                    {
                        GetOpeningSupportStuds(_frame, frameOpening, out var existingLeft, out var existingRight);
                        if (existingLeft != null)
                        {
                            existingLeft.DeleteGroup = true;
                            AdditionalVerticalSupportStudGroupUpdater
                                .DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc,
                                    new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(existingLeft.GroupUid,
                                        _frame.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(x =>
                                            x.GroupUid == existingLeft.GroupUid)));
                        }
                    }

                    if (!frameOpening.TrimmerStudsManager.CustomTrimmerType.IsInsertSupportStudIfExtended(FrameSide.Right))
                    {
                        GetOpeningSupportStuds(_frame, frameOpening, out var existingLeft, out var existingRight);
                        if (existingRight != null)
                        {
                            existingRight.DeleteGroup = true;
                            AdditionalVerticalSupportStudGroupUpdater
                                .DeleteAdditionalVerticalSupportStudGroupIfDeleteNeeded(_frame, _doc,
                                    new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(existingRight.GroupUid,
                                        _frame.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(x =>
                                            x.GroupUid == existingRight.GroupUid)));
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds the create data whose tag matches the opening's left or right tag exactly; only
        /// the first match per tag is returned. Either out value is null when the manager or the
        /// list is missing or no stud carries that tag.
        /// </summary>
        public static void GetOpeningAdditionalStuds(TotalFrame frame, FrameOpening frameOpening,
            out AdditionalVerticalCreateData existingLeft, out AdditionalVerticalCreateData existingRight)
        {
            var tagLeft = GetAdditionalStudTag(FrameSide.Left, frameOpening.OpeningInfo.OpeningUID);
            var tagRight = GetAdditionalStudTag(FrameSide.Right, frameOpening.OpeningInfo.OpeningUID);

            existingLeft =
                frame.AdditionalElementsManager?.Vertical?.FirstOrDefault(x => x.AdditionalElementTag == tagLeft);
            existingRight =
                frame.AdditionalElementsManager?.Vertical?.FirstOrDefault(x => x.AdditionalElementTag == tagRight);
        }

        /// <summary>
        /// Same lookup as GetOpeningAdditionalStuds, but over the support stud list and with the
        /// support stud tag prefix.
        /// </summary>
        public static void GetOpeningSupportStuds(TotalFrame frame, FrameOpening frameOpening,
            out AdditionalVerticalAdditionalStudCreateData existingLeft,
            out AdditionalVerticalAdditionalStudCreateData existingRight)
        {
            var tagLeft = GetSupportStudTag(FrameSide.Left, frameOpening.OpeningInfo.OpeningUID);
            var tagRight = GetSupportStudTag(FrameSide.Right, frameOpening.OpeningInfo.OpeningUID);
            existingLeft = frame.AdditionalElementsManager?.VerticalSupportStuds?.FirstOrDefault(x =>
                x.AdditionalElementTag == tagLeft);
            existingRight = frame.AdditionalElementsManager?.VerticalSupportStuds?.FirstOrDefault(x =>
                x.AdditionalElementTag == tagRight);
        }




        /// <summary>
        /// Finds the nearest vertical anchors outside an opening along its sill line, falling back
        /// to the header line, and stores them as king offsets and extension flags. Returns true
        /// when an anchor was found on either side, even if no flag changed because both sides were
        /// already extended.
        /// </summary>
        private bool Extend(List<LineBeamAndSegmentUID> allVerticalRealBeamLines, FamilyInstance sillBeam, FrameOpening fOpening, StudType studType, Line sillLc, Line headerLc)
        {
            bool result = false;
            try
            {
                // A locked sill beam makes the method return false before any search.
                if (BeamCreator.IsBeamLocked(sillBeam))
                {
                    return false;
                }
                // The sill line is made unbound so that vertical members beyond its ends are
                // intersected too. If nothing crosses it, the header line is used instead, and all
                // later distances are measured from that line's ends.
                var sillLcUnbound = SillLcUnbound(allVerticalRealBeamLines, sillLc, out var unboundLine);
                if (sillLcUnbound.Count == 0)
                {
                    sillLc = headerLc;
                    sillLcUnbound = SillLcUnbound(allVerticalRealBeamLines, sillLc, out unboundLine);
                }

                // At least two crossings are needed. With zero or one, the method returns false
                // without touching the opening.
                if (sillLcUnbound.Count > 1)
                {
                    // real and end1 start as the line's two end points. They are replaced by
                    // projected anchor points once anchors are found.
                    var real = CurveUtils.GetEndPoint(sillLc, 0);
                    var end1 = CurveUtils.GetEndPoint(sillLc, 1);
                    PointAndElementAndSegment nearestRealStart = null;
                    PointAndElementAndSegment nearestRealEnd = null;
                    // The opening's own beams, so that an extension does not stop at a member of
                    // the opening itself.
                    var allOpeningBeams = fOpening.GetAllBeams(_doc, false, false);
                    try
                    {
                        // The signed distance is measured leftward (LeftToRight negated) from the
                        // start point. Crossings to the right of it are dropped; a crossing at the
                        // point itself is kept through the tolerance compare. The rest are sorted
                        // nearest first.
                        var verticalRealSelectClosestToStartFiltered = sillLcUnbound
                            .Select(verctical => new
                            {
                                verctical,
                                distance =
                                    PointUtils.GetDistanceWithSign(real, verctical.PointAndElement.Point,
                                        _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate())
                            })
                            .Where(a => a.distance > 0 || DoubleUtilities.IsDoublesEqual(a.distance, 0))
                            .OrderBy(a => a.distance)
                            .Select(a => new
                            {
                                verctical = a.verctical,
                                distance = a.distance
                            });
                        if (verticalRealSelectClosestToStartFiltered.Count() > 0)
                        {
                            // Takes the nearest crossing that is not one of the opening's beams.
                            // At distance zero an opening beam is skipped explicitly, and further
                            // out the second check skips it, so both paths pick the first
                            // non-opening member. If every crossing is an opening beam,
                            // nearestRealStart stays null.
                            foreach (var byDist in verticalRealSelectClosestToStartFiltered)
                            {
                                var containingToOtherOpeningBeam =
                                    allOpeningBeams.Any(x => x.Id.IntegerValue == byDist.verctical.PointAndElement.Element.Id
                                        .IntegerValue);

                                if (DoubleUtilities.IsDoublesEqual(byDist.distance, 0))
                                {
                                    if (containingToOtherOpeningBeam)
                                    {
                                        continue;
                                    }

                                    nearestRealStart = byDist.verctical;
                                    break;
                                }

                                if (!containingToOtherOpeningBeam)
                                {
                                    nearestRealStart = byDist.verctical;
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }


                    try
                    {
                        // Mirrors the start search toward the right from the end point, measured
                        // along LeftToRight and keeping crossings whose distance is zero or more.
                        var verticalRealSelectClosestToEndFiltered = sillLcUnbound
                            .Select(verctical => new
                            {
                                verctical,
                                distance =
                                    PointUtils.GetDistanceWithSign(end1, verctical.PointAndElement.Point,
                                        _frame.CommonWallFrameInfo.FrameV.LeftToRight)
                            })
                            .Where(a => a.distance >= 0)
                            .OrderBy(a => a.distance)
                            .Select(a => new
                            {
                                verctical = a.verctical,
                                distance = a.distance
                            });
                        if (verticalRealSelectClosestToEndFiltered != null &&
                            verticalRealSelectClosestToEndFiltered.Count() > 0)
                        {
                            // Same selection rule as on the start side: the first crossing that
                            // does not belong to the opening.
                            foreach (var byDist in verticalRealSelectClosestToEndFiltered)
                            {
                                var containingToOtherOpeningBeam =
                                    allOpeningBeams.Any(x => x.Id.IntegerValue == byDist.verctical.PointAndElement.Element.Id
                                        .IntegerValue);
                                if (DoubleUtilities.IsDoublesEqual(byDist.distance, 0))
                                {
                                    if (containingToOtherOpeningBeam)
                                    {
                                        continue;
                                    }

                                    nearestRealEnd = byDist.verctical;
                                    break;
                                }

                                if (!containingToOtherOpeningBeam)
                                {
                                    nearestRealEnd = byDist.verctical;
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    // One anchor is enough for a true result. A side without an anchor keeps its
                    // original end point and gets a zero offset below.
                    if (nearestRealStart != null || nearestRealEnd != null)
                    {
                        result = true;
                        if (nearestRealStart != null)
                        {
                            // Projecting onto the unbound line puts the anchor point on the
                            // opening's line. A null projection keeps the original end point.
                            real =
                                ProjectionUtils.GetPointProjected(unboundLine, nearestRealStart.PointAndElement.Point) ??
                                real;
                        }

                        if (nearestRealEnd != null)
                        {
                            end1 = ProjectionUtils.GetPointProjected(unboundLine, nearestRealEnd.PointAndElement.Point) ??
                                   end1;
                        }

                        // Only sides that are not yet extended and still valid are written, so a
                        // repeated call leaves existing offsets alone.
                        var wasExtendedOpening = false;
                        if (!fOpening.OpeningInfo.ExtensionInfo.IsExtendedLeft &&
                            IsValidOpeningForExtension(fOpening, FrameSide.Left))
                        {
                            double kingOffsetForExtendAndReload = 0;
                            if (nearestRealStart != null)
                            {
                                // The offset is the gap along LeftToRight from the anchor to the
                                // top line's start, minus half the anchor width, the trimmer
                                // offset and the width of the kings after the first. Example: gap
                                // 2.5, anchor B 0.125, trimmer offset 0.125 and remaining king
                                // width 0 give 2.5 - 0.0625 - 0.125 - 0 = 2.3125.
                                kingOffsetForExtendAndReload =
                                    PointUtils.GetDistance(real,
                                        fOpening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV).GetEndPoint(0),
                                        _frame.CommonWallFrameInfo.FrameV.LeftToRight) -
                                    FramingBeamUtils.GetB(nearestRealStart.PointAndElement.Element) / 2 -
                                    fOpening.TrimmerStudsManager.GetOffsetWidth(FrameSide.Left) -
                                    fOpening.GetCustomKingManager(_doc, _frame).GetWidthWithoutFirstElement(FrameSide.Left);
                            }

                            // With no left anchor the offset is zero, but the side is still
                            // flagged as extended.
                            fOpening.KingStudsManager.AdditionalLeftKingsOffset = kingOffsetForExtendAndReload;
                            fOpening.OpeningInfo.ExtensionInfo.IsExtendedLeft = true;
                            wasExtendedOpening = true;

                        }

                        if (!fOpening.OpeningInfo.ExtensionInfo.IsExtendedRight &&
                            IsValidOpeningForExtension(fOpening, FrameSide.Right))
                        {
                            double kingOffsetForExtendAndReload = 0;
                            if (nearestRealEnd != null)
                            {
                                // Same formula on the right, measured from the top line's end to
                                // the end-side anchor.
                                kingOffsetForExtendAndReload =
                                    PointUtils.GetDistance(end1,
                                        fOpening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV).GetEndPoint(1),
                                        _frame.CommonWallFrameInfo.FrameV.LeftToRight) -
                                    FramingBeamUtils.GetB(nearestRealEnd.PointAndElement.Element) / 2 -
                                    fOpening.TrimmerStudsManager.GetOffsetWidth(FrameSide.Right) -
                                    fOpening.GetCustomKingManager(_doc, _frame).GetWidthWithoutFirstElement(FrameSide.Right);
                            }

                            fOpening.KingStudsManager.AdditionalRightKingsOffset =
                                kingOffsetForExtendAndReload;
                            fOpening.OpeningInfo.ExtensionInfo.IsExtendedRight = true;
                            wasExtendedOpening = true;
                        }

                        // If a side was newly flagged, the method returns here and nothing is
                        // recorded in _extendedElements.
                        if (wasExtendedOpening)
                        {
                            return true;
                        }


                        // Reached only when no side changed. A sill beam is required to record the
                        // anchors, with a null start or end for a side that had none. The segment
                        // carries the "-1" id and the stud type given to Extend.
                        if (sillBeam != null)
                        {
                            PointAndElement start = null;
                            PointAndElement end = null;
                            if (nearestRealStart != null)
                            {
                                start = nearestRealStart.PointAndElement;
                            }

                            if (nearestRealEnd != null)
                            {
                                end = nearestRealEnd.PointAndElement;
                            }


                            _extendedElements.Add(new OpeningHorizontalExtendedTo(fOpening, start, end,
                                new LineBeamAndSegmentUID(sillLc, "-1", sillBeam,
                                    studType)));
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Pairs an intersection point and its member with the vertical segment it came from.
        /// </summary>
        private class PointAndElementAndSegment
        {
            public PointAndElement PointAndElement;
            public LineBeamAndSegmentUID Segment;
            public PointAndElementAndSegment(PointAndElement pointAndElement, LineBeamAndSegmentUID segment)
            {
                PointAndElement = pointAndElement;
                Segment = segment;
            }
        }

        /// <summary>
        /// Intersects the unbound sill line with each vertical segment on the layer plane and keeps
        /// only the segments that give a point. The unbound line is returned through the out
        /// parameter for later projection. An empty result means no vertical member crosses the
        /// line.
        /// </summary>
        private List<PointAndElementAndSegment> SillLcUnbound(List<LineBeamAndSegmentUID> allVerticalRealBeamLines,
            Line sillLc, out Line sillLcUnbound)
        {
            sillLcUnbound = LineUtils.MakeLineUnbound(sillLc);
            var realBeamLines =
                new List<PointAndElementAndSegment>();
            foreach (var allVerticalRealBeamLine in allVerticalRealBeamLines)
            {
                var point = _layerPlane.GetLinesIntersectionPointOnPlane(sillLcUnbound, allVerticalRealBeamLine.SegmentLine);
                if (point != null)
                {
                    realBeamLines.Add(new PointAndElementAndSegment(
                        new PointAndElement(
                            point, allVerticalRealBeamLine.SegmentBeam,
                            allVerticalRealBeamLine.TypeOfStud), allVerticalRealBeamLine));
                }
            }

            return realBeamLines;
        }


        /// <summary>
        /// Checks, by unique id, whether the element is already among the framing beams of
        /// createData's created segment. Any null input or exception gives false.
        /// </summary>
        private bool IsLockFromElementEqualToThisAdditionalStud(PointAndElement newStart,
            AdditionalVerticalCreateData createData)
        {
            try
            {
                if (newStart != null && newStart.Element != null && createData != null &&
                    createData.CreatedSegment != null)
                {
                    return createData.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(newStart
                        .Element.UniqueId);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Creates or updates the support stud on one side of an opening, between its sill and
        /// header. Its offset is half the nearby king width plus half the custom joint dimension;
        /// with insertOnEnd it is measured back from the end of the shorter of the sill and header
        /// lines. Example: length 3.0, king B 0.125 and custom dimension 0.25 give 0.0625 + 0.125 =
        /// 0.1875 at the start, or 3.0 - 0.1875 = 2.8125 at the end. Returns true on update or
        /// successful creation.
        /// </summary>
        private bool InsertSupportStud(FamilyInstance sill, FamilyInstance header, FamilyInstance leftKing,
            FamilyInstance rightKing, FrameSide side, string openingUid, bool insertOnEnd = false)
        {
            var result = false;
            try
            {
                // The king on the stud's side sets the offset; any side other than Right uses the
                // left king.
                var nearbyKing = leftKing;
                if (side == FrameSide.Right)
                {
                    nearbyKing = rightKing;
                }

                var tag = GetSupportStudTag(side, openingUid);

                var sillLinForMakeCreateData = sill.GetLocationCurveLine();
                var headerLinForMakeCreateData = header.GetLocationCurveLine();
                var sillLc = sillLinForMakeCreateData;
                // insertOnEnd measures back from this shorter length.
                if (headerLinForMakeCreateData.ApproximateLength < sillLinForMakeCreateData.ApproximateLength)
                {
                    sillLc = headerLinForMakeCreateData;
                }

                var createData =
                    new AdditionalVerticalCreateData(_frame.AdditionalElementsManager
                        ?.AdditionalVerElementSettings);
                // An existing support stud with this side's tag is reused, so repeated calls
                // update it rather than adding a second one.
                var existingDataSupportStud = _frame.AdditionalElementsManager?.VerticalSupportStuds
                    .FirstOrDefault(x => (x.AdditionalElementTag == tag));
                if (existingDataSupportStud != null)
                {
                    createData = existingDataSupportStud;
                }



                // Supplies the joint dimension across the layer width that is halved into the
                // offset below.
                var customDimensionAnalyzer =
                    new CustomJoinDimensionAnalyzer(createData.Settings.Block, _frame.GetCurrentLayerWidth(), _doc);
                var customJoinDimensionAnalyzerCustomDimensionOffset = customDimensionAnalyzer
                    .GetCustomDimension(_frame.CommonWallFrameInfo.FrameV.BottomToTop,
                        _frame.CommonWallFrameInfo.FrameV.Normal, false);
                // Set on existing data too, so an updated stud picks up the current offset.
                createData.Settings.LockToElementSettings.Offset = FramingBeamUtils.GetB(nearbyKing) / 2 +
                                                                   customJoinDimensionAnalyzerCustomDimensionOffset / 2;
                if (insertOnEnd)
                {
                    createData.Settings.LockToElementSettings.Offset =
                        sillLc.ApproximateLength - FramingBeamUtils.GetB(nearbyKing) / 2 -
                        customJoinDimensionAnalyzerCustomDimensionOffset / 2;
                }

                createData.Settings.LockToElementSettings.DistanceFromLock =
                    createData.Settings.LockToElementSettings.Offset;

                // Opening boxes from the frame manager and from the placed elements; both update
                // paths below need them.
                var boxes = FrameBoxes.GetOpeningBoxesNoHeightWidth(_framingUpdater._frameManager);
                var boundingBoxes = _framingUpdater.GetOpeningBoxesFromElements(false);
                if (existingDataSupportStud != null)
                {
                    var updater = new AdditionalVerticalSupportStudGroupUpdater(_framingUpdater);
                    updater.UpdateAdditionalVerticalSupportStudGroup(boxes,
                        new MyGrouping<string, AdditionalVerticalAdditionalStudCreateData>(createData.GroupUid,
                            new List<AdditionalVerticalAdditionalStudCreateData>() {existingDataSupportStud}),
                        new List<AdditionalVerticalAdditionalStudCreateData>(), boundingBoxes);
                    // The update path counts as success without reading any result from the
                    // updater.
                    result = true;
                }
                else
                {
                    // The new stud starts from the sill's first end point, and the header's first
                    // end point is passed to the create data call as well.
                    var pt = CurveUtils.GetEndPoint(sillLinForMakeCreateData, 0);
                    var dir = CurveUtils.GetEndPoint(header.GetLocationCurveLine(), 0);
                    createData.StartSegment =
                        new LineBeamAndSegmentUID(
                            sillLinForMakeCreateData,
                            "-1", sill, StudType.INVALID)
                        {
                            PickedSegmentPoint = pt
                        };
                    // pt and createData are passed by ref, so the offset, distance and direction
                    // are set again afterwards on whatever data comes back.
                    AditionalElementCreator.GetCreateDataSupportStud(sill, ref pt, ref createData, header,
                        dir, _frame, _doc);
                    createData.Settings.LockToElementSettings.Offset = FramingBeamUtils.GetB(nearbyKing) / 2 +
                                                                       customJoinDimensionAnalyzerCustomDimensionOffset /
                                                                       2;
                    if (insertOnEnd)
                    {
                        createData.Settings.LockToElementSettings.Offset =
                            sillLc.ApproximateLength - FramingBeamUtils.GetB(nearbyKing) / 2 -
                            customJoinDimensionAnalyzerCustomDimensionOffset / 2;
                    }

                    createData.Settings.LockToElementSettings.DistanceFromLock =
                        createData.Settings.LockToElementSettings.Offset;
                    // The insert direction follows the side, so a left stud is placed leftward
                    // from the lock and a right stud rightward.
                    if (side == FrameSide.Left)
                    {
                        createData.Settings.LockToElementSettings.DirectionFromSelected =
                            InsertDirection.Left;
                    }
                    else
                    {
                        createData.Settings.LockToElementSettings.DirectionFromSelected =
                            InsertDirection.Right;
                    }

                    // A single stud that is first in its group.
                    createData.Number = 1;
                    createData.NumberInGroup = 1;
                    createData.Settings.LockToElementSettings.DistanceFromLock =
                        createData.Settings.LockToElementSettings.Offset;
                    var guid = Guid.NewGuid().ToString();
                    var createDataCreated = AditionalElementCreator
                        .FormCreateByNumber(createData, sill, pt, guid, 0);
                    // GetOpeningSupportStuds and the cleanup methods later match on this tag, so
                    // it is set before the data is stored.
                    createDataCreated.AdditionalElementTag = tag;

                    // Performs the actual creation using the frame manager and both box sets.
                    var supportStudUpdater = new VerticalSupportUpdater(_framingUpdater._frameManager, boxes,
                        boundingBoxes);

                    var itemCreated = supportStudUpdater.CreateUpdateSupportStud(
                        createDataCreated as AdditionalVerticalAdditionalStudCreateData,
                        createData as AdditionalVerticalAdditionalStudCreateData);
                    // The create data joins the frame's support stud list only when the updater
                    // reports that it was created.
                    if (itemCreated)
                    {
                        _frame.AdditionalElementsManager?.VerticalSupportStuds.Add(
                            createDataCreated as AdditionalVerticalAdditionalStudCreateData);
                        result = true;
                    }

                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Adds support studs to openings flagged as extended on either side: the left one at the
        /// start of the line, the right one at its end. Each side requires the trimmer type to ask
        /// for a support stud, insertSupportStuds to be true, and both a top sill beam and a first
        /// header beam. Additional studs are not inserted here.
        /// </summary>
        private bool InsertAdditionalStudsAndSupportStudsIfNeeded(List<FrameOpening> openingsToExtend, bool insertSupportStuds)
        {
            var result = false;
            try
            {
                foreach (var fOpening in openingsToExtend)
                {
                    // Uses the stored flags, so openings extended in an earlier call are handled
                    // too.
                    if (fOpening.OpeningInfo.ExtensionInfo.IsExtendedLeft || fOpening.OpeningInfo.ExtensionInfo.IsExtendedRight)
                    {
                        if (fOpening.TrimmerStudsManager.CustomTrimmerType.IsInsertSupportStudIfExtended(FrameSide.Left) & insertSupportStuds)
                        {
                            // Both sides take the same top sill beam and first header beam; only
                            // the side and insertOnEnd differ.
                            var leftSillBeam = fOpening.OpeningSill.GetMostTopSillBeam(_doc);
                            var leftHeaderBeam = fOpening.OpeningHeader.GetFirstHeaderBeam(_doc);
                            if (leftSillBeam != null && leftHeaderBeam != null)
                            {
                                if (InsertSupportStud(leftSillBeam, leftHeaderBeam,
                                    fOpening.KingStudsManager.GetLeftBeams(_doc)
                                        .FirstOrDefault(),
                                    fOpening.KingStudsManager.GetRightBeams(_doc)
                                        .FirstOrDefault(), FrameSide.Left, fOpening.OpeningInfo.OpeningUID))
                                {
                                    result = true;
                                }
                            }
                            // The transaction is committed after every side attempt, whether or
                            // not a stud was inserted, so each side's change is saved on its own.
                            GlobalTransaction.CommitTransactionWallPlus();
                        }

                        if (fOpening.TrimmerStudsManager.CustomTrimmerType.IsInsertSupportStudIfExtended(FrameSide.Right) & insertSupportStuds)
                        {
                            var rightSillBeam = fOpening.OpeningSill.GetMostTopSillBeam(_doc);
                            var rightHeaderBeam = fOpening.OpeningHeader.GetFirstHeaderBeam(_doc);
                            if (rightSillBeam != null && rightHeaderBeam != null)
                            {
                                // Both kings are passed; InsertSupportStud picks the right king
                                // for this side and measures from the end.
                                if (InsertSupportStud(rightSillBeam, rightHeaderBeam,
                                    fOpening.KingStudsManager.GetLeftBeams(_doc).FirstOrDefault(),
                                    fOpening.KingStudsManager.GetRightBeams(_doc).FirstOrDefault(), FrameSide.Right,
                                    fOpening.OpeningInfo.OpeningUID, true))
                                {
                                    result = true;
                                }
                            }

                            GlobalTransaction.CommitTransactionWallPlus();
                        }
                    }
                }
            }
            catch
            {
            }


            return result;
        }
        /// <summary>
        /// Recognises support studs made by this extension from their tag prefix; null data or a
        /// blank tag gives false. The additional stud prefix does not start with this text, so the
        /// two kinds never match each other.
        /// </summary>
        public static bool IsSupportStudFromOpeningHorizontalExtension(AdditionalVerticalAdditionalStudCreateData currentSegment)
        {
            if (currentSegment != null && !string.IsNullOrWhiteSpace(currentSegment.AdditionalElementTag))
            {
                if (currentSegment.AdditionalElementTag.StartsWith("SupportStudFromOpeningHorizontalExtension"))
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Same prefix test for additional studs made by this extension, used to find their groups
        /// during cleanup.
        /// </summary>
        internal static bool IsAdditionalStudFromOpeningHorizontalExtension(AdditionalVerticalCreateData currentSegment)
        {
            if (currentSegment != null && !string.IsNullOrWhiteSpace(currentSegment.AdditionalElementTag))
            {
                if (currentSegment.AdditionalElementTag.StartsWith("AdditionalStudFromOpeningHorizontalExtension"))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Filter for the anchor search. It returns false, which removes the object, only for
        /// support stud create data carrying the extension prefix; any other object, null, or an
        /// exception keeps it.
        /// </summary>
        public static bool FilterOutAdditionalSupportsExtrendedStuds(object o)
        {
            try
            {
                var support = o as AdditionalVerticalAdditionalStudCreateData;
                if (support != null && !string.IsNullOrWhiteSpace(support.AdditionalElementTag))
                {
                    if (support.AdditionalElementTag.StartsWith("SupportStudFromOpeningHorizontalExtension"))
                    {
                        return false;
                    }
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Static and public, so one setting is shared by every instance; ExtendOpeningElements
        /// extends openings only while it is true.
        /// </summary>
        public static bool CalculateOffsetMode = true;

        /// <summary>
        /// Builds prefix, side and "OpeningUid-" plus the UID; any side other than Left gets
        /// ".Right". For UID ab-12 on the left this gives
        /// AdditionalStudFromOpeningHorizontalExtension.Left.OpeningUid-ab-12.
        /// </summary>
        private static string GetAdditionalStudTag(FrameSide side, string openingUid)
        {
            var tag = "AdditionalStudFromOpeningHorizontalExtension";
            if (side == FrameSide.Left)
            {
                tag += ".Left";
            }
            else
            {
                tag += ".Right";
            }

            tag += ".OpeningUid-" + openingUid;
            return tag;
        }

        /// <summary>
        /// Same layout with the support stud prefix, for example
        /// SupportStudFromOpeningHorizontalExtension.Right.OpeningUid-ab-12. The lookups and the
        /// UID cut after the first dash rely on this exact text.
        /// </summary>
        private static string GetSupportStudTag(FrameSide side, string openingUid)
        {
            var tag = "SupportStudFromOpeningHorizontalExtension";
            if (side == FrameSide.Left)
            {
                tag += ".Left";
            }
            else
            {
                tag += ".Right";
            }

            tag += ".OpeningUid-" + openingUid;
            return tag;
        }
    }
}

/*
 * Adjusts framing for wall openings whose left or right side the opening info reports as invalid
 * (side cut-outs), and edits frame profiles to match. Per opening,
 * ApplyConstraintsIfSideCutOutOpening strips king studs, trimmer studs, bottom trimmers and
 * offsets from each invalid side and writes the top and bottom validity flags. AddCrippleSides
 * then builds top and bottom cripple beams beside each invalid side and pushes start/end data
 * through StartEndDataSetter. The new beams meet the shared
 * OpeningUpdater.OverlayManagerSingelton, whose CantCrossBoxes decide which overlapping elements
 * get deleted. Static helpers test profile tags by substring, reset frame end segments, remove
 * cut-out curves from a frame profile and merge the collinear pieces left behind, and attach
 * stable edge references; most of them swallow every exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// One instance serves one opening in one frame; it holds only references, so every method
    /// reads the live opening, frame and document state at call time.
    /// </summary>
    public class SideCutOutOpeningManager
    {
        /// <summary>
        /// The tag checks below use string.Contains, so a single profile tag holding several of
        /// these names matches several checks at once.
        /// </summary>
        public const string LeftSideCutOutOpeningTag = "LeftSideCutOutOpening";
        public const string RightSideCutOutOpeningTag = "RightSideCutOutOpening";
        /// <summary>
        /// A profile whose tag contains this name can be excluded from the left and right checks
        /// when their includeTopBottomPlatesSidesCutOpenings argument is false.
        /// </summary>
        public const string TopBottomSideCutOutOpeningTag = "TopBottomSideCutOutOpening";
        /// <summary>
        /// Static and therefore shared by every caller; NulifySidesIfHasSideCutOutOpening passes it
        /// as the include flag to the side-validity checks, and it starts as false.
        /// </summary>
        public static bool IncludeTopBottomSideCutOpenings;
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Used for both the top and the bottom cripples: half of its GetB value offsets the start
        /// point, and it is handed to both cripple updaters.
        /// </summary>
        private readonly FamilySymbol _topCrippleSymbol;

        /// <summary>
        /// Only stores its arguments; no framing work happens until one of the public methods is
        /// called.
        /// </summary>
        public SideCutOutOpeningManager(FrameOpening fOpening,
            TotalFrame frame,
            FramingHost frameHost,
            Document doc,
            IProfileIntersectionProvider intersectManager,
            FamilySymbol topCrippleSymbol)
        {
            _topCrippleSymbol = topCrippleSymbol;
            _frameHost = frameHost;
            _intersectManager = intersectManager;
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
        }

        /// <summary>
        /// Each invalid side is emptied on its own, so the king and trimmer symmetry flags are
        /// switched off; the settings then stop treating the two sides as equal while one of them
        /// has no studs.
        /// </summary>
        public void ApplyConstraintsIfSideCutOutOpening()
        {
            if (IsLeftSideCutOut())
            {
                _fOpening.ClearKingStudsOnSide(FrameSide.Left);
                _fOpening.OpeningSettings.CustomKingType.IsSymetrical = false;
                _fOpening.TrimmerStudsManager.ClearStudCount(FrameSide.Left);
                _fOpening.OpeningSettings.CustomTrimmerType.IsSymetrical = false;
                _fOpening.OpeningSettings.CustomBottomTrimmerType.NullifyBeamCount(FrameSide.Left);
                _fOpening.OpeningInfo.OffsetInfo.ClearLeftOffset();
            }

            if (IsRightSideCutOut())
            {
                _fOpening.ClearKingStudsOnSide(FrameSide.Right);
                _fOpening.OpeningSettings.CustomKingType.IsSymetrical = false;
                _fOpening.TrimmerStudsManager.ClearStudCount(FrameSide.Right);
                _fOpening.OpeningSettings.CustomTrimmerType.IsSymetrical = false;
                _fOpening.OpeningSettings.CustomBottomTrimmerType.NullifyBeamCount(FrameSide.Right);
                _fOpening.OpeningInfo.OffsetInfo.ClearRightOffset();
            }

            // These flags are only ever lowered here, never raised back to true, so a flag lowered
            // by an earlier call stays false until other code resets it.
            if (!_fOpening.OpeningInfo.IsOpeningTopSideValid())
            {
                _fOpening.OpeningInfo.IsTopValid = false;
            }

            if (!_fOpening.OpeningInfo.IsOpeningBottomSideValid())
            {
                _fOpening.OpeningInfo.IsBottomValid = false;
            }
        }

        /// <summary>
        /// A right side cut-out means nothing more than that OpeningInfo reports the right side as
        /// invalid.
        /// </summary>
        private bool IsRightSideCutOut()
        {
            return !_fOpening.OpeningInfo.IsOpeningRightSideValid();
        }

        private bool IsLeftSideCutOut()
        {
            return !_fOpening.OpeningInfo.IsOpeningLeftSideValid();
        }

        /// <summary>
        /// The two checks are independent, so an opening that is invalid on both sides gets
        /// cripples on both, left first.
        /// </summary>
        public void AddCrippleSides()
        {
            if (IsLeftSideCutOut())
            {
                AddCrippleOnSide(FrameSide.Left);
            }

            if (IsRightSideCutOut())
            {
                AddCrippleOnSide(FrameSide.Right);
            }
        }

        /// <summary>
        /// The top cripple needs a valid top and at least one header beam, and the bottom cripple
        /// needs a valid bottom and sill beams. StartEndDataSetter runs whether or not either
        /// cripple was built, after both attempts, so it sees whatever cripple beams now exist.
        /// </summary>
        private void AddCrippleOnSide(FrameSide side)
        {
            if (_fOpening.OpeningInfo.IsOpeningTopSideValid() && _fOpening.OpeningHeader.HasAnyBeams(_doc))
            {
                AddSideTopCripple(side);
            }

            if (_fOpening.OpeningInfo.IsOpeningBottomSideValid() && _fOpening.OpeningSill.HasSillBeams(_doc))
            {
                AddSideBottomCripple(side);
            }

            new StartEndDataSetter(_frame)
                .SetStartEndData(_fOpening, _doc);
        }


        /// <summary>
        /// Reserves the last framing beam of the top cripple segment, works out an insert line from
        /// the opening's top line, creates or updates the cripple beam along it, and then deletes
        /// overlapping elements of the same opening; any exception ends the method silently.
        /// </summary>
        private void AddSideTopCripple(FrameSide side)
        {
            try
            {
                #region Create If IsNotValid

                // The stored IsTopValid flag is checked as well as the validity test made by the
                // caller; when it is false, the existing top cripple framing is deleted and
                // nothing is built.
                if (!_fOpening.OpeningInfo.IsTopValid)
                {
                    Classes.Framing.FramingServices.FrameDeleter.Delete(_fOpening.TopCrippleStudsManager, _doc);
                    return;
                }

                #endregion Create If IsNotValid

                var totalCounter = 0;
                FramingBeam fb;
                // Returns the segment and, through the out parameters, its last framing beam and
                // that beam's index.
                var segmentToAttachTo = GetTopCrippleSegmentToAttachTo(out fb, out totalCounter);

                //xyzs
                var pointS = XYZ.Zero;
                var pointE = XYZ.Zero;
                var endPointToGetOffsetPoint = 0;
                // Half of the symbol's GetB value along LeftToRight; for example, a GetB of 0.3
                // moves the point 0.15 to the right of end 0 on the left side, or 0.15 to the left
                // of end 1 on the right side.
                var plusMinusDisWallW = _frame.CommonWallFrameInfo.FrameV.LeftToRight *
                    _topCrippleSymbol.GetB() / 2;

                if (side == FrameSide.Right)
                {
                    plusMinusDisWallW = -plusMinusDisWallW;
                    endPointToGetOffsetPoint = 1;
                }

                // pointS and pointE start as the same point; only pointE is passed by ref to the
                // insert line provider below, which may move it.
                pointS = _fOpening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV)
                    .GetEndPoint(endPointToGetOffsetPoint) + plusMinusDisWallW;
                pointE = _fOpening.OpeningInfo.GetTopLine(_frame.CommonWallFrameInfo.FrameV)
                    .GetEndPoint(endPointToGetOffsetPoint) + plusMinusDisWallW;

                //Update
                var crippleSegment =
                    new SharedSegmentAndHeader(_fOpening, _doc, _frame)
                    {
                    };

                var level = _frameHost.DirectFrameHost.GetLevel();

                //beams

                var topCrippleUpdater = TopCrippleUpdater.GetTopCrippleUpdater(_frameHost,
                    _frame,
                    _fOpening,
                    _intersectManager,
                    level,
                    _topCrippleSymbol,
                    crippleSegment,
                    _fOpening.TopCrippleStudsManager);

                // The opening's top offset is passed to the line provider together with the
                // opening UID.
                var offset = _fOpening.GetTopOffset();

                var topCrippleInsertLineProvider =
                    topCrippleUpdater.GetLineProvider(_fOpening.OpeningInfo.OpeningUID, offset);


                // Besides the line, the result carries the flange sizes, an optional top UID and
                // the element the cripple's end joins to.
                var insertLineData = topCrippleInsertLineProvider.GetTopCrippleInsertLineData(ref pointE);

                // The segment's TopUID is overwritten only when the provider returns one, so a
                // null leaves the earlier value in place.
                if (insertLineData.TopUID != null)
                {
                    segmentToAttachTo.TopUID = insertLineData.TopUID;
                }

                var insertLine = insertLineData.InsertLine;
                fb.JoinstoOnEnd = insertLineData.TopIntersectCustom;

                // A null insert line means no cripple is created and the overlay cleanup below is
                // skipped.
                if (insertLine != null)
                {
                    //Create -

                    Action<FamilyInstance, FramingBeam> afterCreateBeamAction = (createdBeam, framingBeam) =>
                    {
                        // The rotation runs for each beam created through this callback; in steel
                        // tool mode a right side cripple is rotated with the reversed LeftToRight
                        // vector, so it faces the other way from a left side one.
                        var lr = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
                        if (GLOBAL_STATE.IsSteelTool())
                        {
                            if (side == FrameSide.Right)
                            {
                                lr = lr.Negate();
                            }
                        }

                        CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), createdBeam, lr, false, framingBeam);
                    };

                    var beam = topCrippleUpdater.CreateUpdateTopCrippleBeam(segmentToAttachTo, totalCounter, ref insertLine,
                        _fOpening.OpeningInfo.OpeningUID, afterCreateBeamAction);

                    if (beam != null)
                    {
                        // Registers the new beam under the top cripple stud type and this
                        // opening's UID, so the overlay manager can match it later.
                        OpeningUpdater.OverlayManagerSingelton.Add(beam, StudType.TopCrippleStud,
                            _fOpening.OpeningInfo.OpeningUID);


                        // The usable length excludes half of each flange; for example, a 2.0 line
                        // with a 0.2 top flange and a 0.1 bottom flange gives 2.0 - 0.1 - 0.05 =
                        // 1.85.
                        var beamLength = insertLine.GetLength() - (insertLineData.TopFlange / 2) - (insertLineData.BottomFlange / 2);

                        // A cripple shorter than the minimal cut length from the tool settings is
                        // still kept, but it is added to the mark-out list.
                        if (beamLength < _frame.CommonWallFrameInfo.ToolsSettings.MinimalCripleCutLength)
                        {
                            OpeningUpdater.OverlayManagerSingelton.AddElementToMarkOut(beam);
                        }

                        // FindAll returns a new list, so the RemoveAll below trims only this local
                        // selection of top cripple boxes for this opening, not CantCrossBoxes
                        // itself.
                        var first = OpeningUpdater.OverlayManagerSingelton.CantCrossBoxes
                            .FindAll(x =>
                                x.StudType == StudType.TopCrippleStud && x.OpeningUid == _fOpening.OpeningInfo.OpeningUID);

                        // The cutting box is the one whose still-valid beams include the new
                        // cripple; elements from the other boxes of this opening that intersect it
                        // are then deleted.
                        var cuttingBox = first
                            .Find(x => x.Beams.Where(y => y.IsValidObject).Any(y => y.Id == beam.Id));

                        first.RemoveAll(x => x.Beams.Any(y => y.Id == beam.Id));

                        OpeningOverlayManager
                            .DeleteOutIntersectingElementsInSameOpening(first,
                                new List<OrientedBoundingBoxFromElementsWithOpeningInfo> { cuttingBox });
                    }
                }
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Follows the same steps as the top cripple, but it does not check IsBottomValid, does not
        /// register the beam with the overlay manager and never marks it out for being short.
        /// </summary>
        private void AddSideBottomCripple(FrameSide side)
        {
            try
            {
                var totalCounter = 0;
                FramingBeam fb;
                var segmentToAttachTo = GetBottomCrippleSegmentToAttachTo(out fb, out totalCounter);

                //xyzs
                var pointS = XYZ.Zero;
                var pointE = XYZ.Zero;
                var endPointToGetOffsetPoint = 0;
                // The same half GetB offset as for the top cripple, applied to the opening's
                // bottom line: end 0 for the left side and end 1 for the right side.
                var plusMinusDisWallW = _frame.CommonWallFrameInfo.FrameV.LeftToRight *
                    _topCrippleSymbol.GetB() / 2;

                if (side == FrameSide.Right)
                {
                    plusMinusDisWallW = -plusMinusDisWallW;
                    endPointToGetOffsetPoint = 1;
                }

                pointS = _fOpening.OpeningInfo.GetBottomLine(_frame.CommonWallFrameInfo.FrameV)
                             .GetEndPoint(endPointToGetOffsetPoint) + plusMinusDisWallW;
                pointE = _fOpening.OpeningInfo.GetBottomLine(_frame.CommonWallFrameInfo.FrameV)
                             .GetEndPoint(endPointToGetOffsetPoint) + plusMinusDisWallW;

                //Update
                var crippleSegment =
                    new SharedSegmentAndHeader(_fOpening, _doc, _frame);

                var level = _frameHost.DirectFrameHost.GetLevel();

                //beams

                var topCrippleUpdater = BottomCrippleUpdater.GetBottomCrippleUpdater(_frameHost,
                    _frame,
                    _fOpening,
                    _intersectManager,
                    level,
                    _topCrippleSymbol);

                // Both values are written by GetBottomCrippleInsertLine through ref and then
                // handed unchanged to CreateUpdateBottomCrippleBeam.
                double extensionOnEnd = 0;
                double angle = 0;

                Line insertLine;
                PointAndElement pointAndElement;

                var offset = _fOpening.GetTopOffset();
                // The line is worked out from the segment, a sill segment built for the current
                // layer width, the BottomToTop direction, the bottom offset and the reserved beam
                // index, starting from pointS.
                insertLine = topCrippleUpdater.GetBottomCrippleInsertLine(segmentToAttachTo,
                    new SharedSegmentAndSill(_fOpening, _doc, _frame.CommonWallFrameInfo.FrameV,
                        _frame.GetCurrentLayerWidth()),
                    _fOpening.OpeningInfo.OpeningUID,
                    _frame.CommonWallFrameInfo.FrameV.BottomToTop,
                    _fOpening.GetBottomOffset()
                    ,
                    totalCounter, pointS, ref angle, ref pointE, ref extensionOnEnd, out pointAndElement);

                if (insertLine != null)
                {
                    //Create -

                    Action<FamilyInstance, FramingBeam> afterCreateBeamAction = (createdBeam, framingBeam) =>
                    {
                        var lr = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
                        if (GLOBAL_STATE.IsSteelTool())
                        {
                            if (side == FrameSide.Right)
                            {
                                lr = lr.Negate();
                            }
                        }

                        CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), createdBeam, lr, false, framingBeam);
                    };


                    // Creates or updates the beam through the bottom cripple studs manager, using
                    // a fresh sill segment with the same inputs as the one used for the line.
                    var beam = topCrippleUpdater.CreateUpdateBottomCrippleBeam(_fOpening.BottomCrippleStudsManager, segmentToAttachTo,
                        new SharedSegmentAndSill(_fOpening, _doc, _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth()),
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                        _fOpening.OpeningInfo.OpeningUID, totalCounter, insertLine, angle, extensionOnEnd, afterCreateBeamAction);

                    if (beam != null)
                    {
                        // The same overlay cleanup as for the top cripple, filtered by the bottom
                        // cripple stud type; here invalid beams are skipped both when finding the
                        // cutting box and when removing boxes.
                        var first = OpeningUpdater.OverlayManagerSingelton.CantCrossBoxes
                            .FindAll(x =>
                                x.StudType == StudType.BottomCripleStud && x.OpeningUid == _fOpening.OpeningInfo.OpeningUID);

                        var cuttingBox = first
                            .Find(x => x.Beams.Where(y => y.IsValidObject).Any(y => y.Id == beam.Id));

                        first.RemoveAll(x => x.Beams.Where(y => y.IsValidObject).Any(y => y.Id == beam.Id));

                        OpeningOverlayManager
                            .DeleteOutIntersectingElementsInSameOpening(first,
                                new List<OrientedBoundingBoxFromElementsWithOpeningInfo> { cuttingBox });
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Chooses the right segment when the top cripples use the new custom cripple type,
        /// otherwise the left segment, and reserves its last framing beam for the side cut-out
        /// cripple.
        /// </summary>
        private VerticalFrameSegment GetTopCrippleSegmentToAttachTo(out FramingBeam fb, out int totalCounter)
        {
            VerticalFrameSegment segmentToAttachTo;
            if (BottomCrippleUpdaterFactory.IsNewCustomCripples(_fOpening?.TopCrippleStudsManager))
            {
                segmentToAttachTo = _fOpening.TopCrippleStudsManager.GetRightSegment();
            }
            else
            {
                segmentToAttachTo = _fOpening.TopCrippleStudsManager.GetLeftSegment();
            }

            // Index of the last beam; for example, 3 beams give totalCounter 2. An empty list
            // gives -1, and the index lookup below then fails inside the caller's try block, so no
            // cripple is made.
            totalCounter = segmentToAttachTo.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1;

            UtilsWallPlus.RemoveAddSegmentFramingBeams(segmentToAttachTo, totalCounter + 1, _doc);

            fb = segmentToAttachTo.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];

            // The setting marks the reserved beam so a later call can recognise it as a side
            // cut-out cripple.
            fb.SetSetting("SideCutOutCripple", true);

            // Deletes the Revit elements, split pieces included, of earlier beams that carry the
            // marker; with 3 beams, beams 0 and 1 are checked and beam 2 is kept, so only the last
            // beam holds a side cut-out cripple.
            for (var i = 0; i < totalCounter; i++)
            {
                if (segmentToAttachTo.ProfileCurve.FramingBeamsMngr.FramingBeams[i].HasSetting("SideCutOutCripple"))
                {
                    segmentToAttachTo.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBeamAndSplittedBeams(_doc).DeleteElements(_doc);
                }
            }

            return segmentToAttachTo;
        }

        /// <summary>
        /// Same selection and marking as for the top segment, but the segment's framing beams are
        /// not passed through RemoveAddSegmentFramingBeams first.
        /// </summary>
        private VerticalFrameSegment GetBottomCrippleSegmentToAttachTo(out FramingBeam fb, out int totalCounter)
        {
            VerticalFrameSegment segmentToAttachTo;
            if (BottomCrippleUpdaterFactory.IsNewCustomCripples(_fOpening?.BottomCrippleStudsManager))
            {
                segmentToAttachTo = _fOpening.BottomCrippleStudsManager.GetRightSegment();
            }
            else
            {
                segmentToAttachTo = _fOpening.BottomCrippleStudsManager.GetLeftSegment();
            }

            totalCounter = segmentToAttachTo.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1;
            fb = segmentToAttachTo.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter];
            fb.SetSetting("SideCutOutCripple", true);

            for (var i = 0; i < totalCounter; i++)
            {
                if (segmentToAttachTo.ProfileCurve.FramingBeamsMngr.FramingBeams[i].HasSetting("SideCutOutCripple"))
                {
                    segmentToAttachTo.ProfileCurve.FramingBeamsMngr.FramingBeams[i].GetBeamAndSplittedBeams(_doc).DeleteElements(_doc);
                }
            }

            return segmentToAttachTo;
        }

        /// <summary>
        /// Runs only for openings that have a profile and count as side cut-outs. The header or
        /// sill beams are trimmed or extended to meet the unbounded line of the last top cripple,
        /// then of the last bottom cripple. The returned flag and end index are replaced by the
        /// bottom check whenever a bottom cripple exists.
        /// </summary>
        private void FixHeaderSillAndSideCrippleIntersectionAndData(FrameOpening fOpening,
            List<FamilyInstance> headerSillBeams, StudType studType, bool setStartData, bool setEndData,
            ref FamilyInstance joinsToOnStart, ref FamilyInstance joinsToOnEnd)
        {
            if (fOpening.OpeningInfo.HasProfileAndIsSideCutOutOpening())
            {
                var assignDataBasedOnIntersection = false;
                var fixedEndPoint = -1;

                //check top
                var topCrippleBeam = fOpening.GetTopCrippleBeams(_doc).LastOrDefault();
                if (topCrippleBeam != null)
                {
                    var topCrippleBeamLocationLine = topCrippleBeam.GetLocationCurveCurve();
                    // Making the curve unbound lets it reach header or sill beams lying beyond the
                    // cripple's real end.
                    var unboundClone = CurveUtils.MakeUnbound(topCrippleBeamLocationLine);
                    assignDataBasedOnIntersection =
                        FixEndPointsToIntersection(unboundClone, headerSillBeams, out fixedEndPoint);
                }

                //check bottom
                var bottomCrippleBeam = fOpening.GetBottomCrippleBeams(_doc).LastOrDefault();

                if (bottomCrippleBeam != null)
                {
                    var bottomCrippleBeamLocationCurve = bottomCrippleBeam.GetLocationCurveCurve();


                    var unboundClone = CurveUtils.MakeUnbound(bottomCrippleBeamLocationCurve);

                    assignDataBasedOnIntersection =
                        FixEndPointsToIntersection(unboundClone, headerSillBeams, out fixedEndPoint);
                }


                // The end index selects which join reference receives the top cripple beam: 0 sets
                // the start join and 1 sets the end join; -1 leaves both as they were.
                if (assignDataBasedOnIntersection)
                {
                    if (fixedEndPoint == 0)
                    {
                        joinsToOnStart = topCrippleBeam;
                    }
                    else if (fixedEndPoint == 1)
                    {
                        joinsToOnEnd = topCrippleBeam;
                    }
                }
            }
        }

        /// <summary>
        /// Moves one endpoint of each beam onto its intersection with testCurve and reports the
        /// moved end through fixedEndPoint; beams with no intersection are left alone.
        /// </summary>
        private bool FixEndPointsToIntersection(Curve testCurve, List<FamilyInstance> beams, out int fixedEndPoint)
        {
            fixedEndPoint = -1;

            bool wasFixed = false;

            try
            {
                // The loop visits every beam, so fixedEndPoint ends up describing the last beam
                // that intersected, and wasFixed is true if any beam was moved.
                foreach (var item in beams)
                {
                    var beamLocationLine = item.GetLocationCurveLine();
                    var intersectionPoint =
                        IntersectionUtils.GetCurvesIntersectionPoint(testCurve, beamLocationLine, null);

                    if (intersectionPoint != null)
                    {
                        Line newLine;
                        // The endpoint nearer the intersection is replaced; for example, with a
                        // beam from (0,0) to (10,0) meeting the curve at (2,0), end 0 is 2 away
                        // and end 1 is 8 away, giving the new line (2,0)-(10,0) and index 0.
                        if (beamLocationLine.GetEndPoint(0).DistanceTo(intersectionPoint) <
                            beamLocationLine.GetEndPoint(1).DistanceTo(intersectionPoint))
                        //extend from point 0
                        {
                            newLine = LineUtils.NewLineBound(intersectionPoint, beamLocationLine.GetEndPoint(1));
                            fixedEndPoint = 0;
                        }
                        else //extend from point 1
                        {
                            newLine = LineUtils.NewLineBound(beamLocationLine.GetEndPoint(0), intersectionPoint);
                            fixedEndPoint = 1;
                        }

                        if (newLine != null)
                        {
                            wasFixed = true;

                            // The DissallowJoins tool setting is passed on so the new location
                            // follows the configured join behaviour.
                            item.AssignLocationCurve(newLine, null, null,
                                _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return wasFixed;
        }

        //sideHasSideCutOutOpening
        #region analyze

        public static void NulifySidesIfHasSideCutOutOpening(WallFramingManager frameManager)
        {
            // A null manager is ignored; otherwise its openings and frame go to the overload
            // below.
            if (frameManager != null)
            {
                NulifySidesIfHasSideCutOutOpening(frameManager.FrameHostOpenings, frameManager.Frame);
            }
        }

        /// <summary>
        /// When any opening has an invalid left side, the left end frame segment gets the _0Y0X end
        /// type and an emptied custom connection; the right side works the same way. Null input
        /// returns at once, and exceptions are swallowed.
        /// </summary>
        public static void NulifySidesIfHasSideCutOutOpening(List<FrameOpening> frameHostOpenings,
            TotalFrame frame)
        {
            try
            {
                if (frameHostOpenings == null || frame == null)
                {
                    return;
                }

                // IncludeTopBottomSideCutOpenings is passed to the validity check, so the static
                // setting decides whether top/bottom cut-out openings can reset the ends.
                if (frameHostOpenings.Any(x => !x.OpeningInfo.IsOpeningLeftSideValid(IncludeTopBottomSideCutOpenings)))
                {
                    frame.GetLeftEndFrameSegment().EndType = FrameEndType._0Y0X;
                    frame.GetLeftEndFrameSegment().ConnectionConfig.CustomConnection.NullifyBeamCount();
                }

                if (frameHostOpenings.Any(
                    x => !x.OpeningInfo.IsOpeningRightSideValid(IncludeTopBottomSideCutOpenings)))
                {
                    frame.GetRightEndFrameSegment().EndType = FrameEndType._0Y0X;
                    frame.GetRightEndFrameSegment().ConnectionConfig.CustomConnection.NullifyBeamCount();
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Collects an outline for each closed loop of the analysed face whose profile model is
        /// tagged as a left or right side cut-out. After an exception the list holds the outlines
        /// built before it.
        /// </summary>
        public static List<ExtendedOutline> AnalyzeSideProfileCutOpenings(FaceClosedLoopsAnalyzer openingProfileAnalyzer)
        {
            var outlines = new List<ExtendedOutline>();

            try
            {
                var uniqueOpenings =
                    openingProfileAnalyzer.ClosedLoopsOfFace.FindAll(x =>
                        IsLeftSideCutOutOpening(x.Item1) || IsRightSideCutOutOpening(x.Item1));
                foreach (var profile in uniqueOpenings)
                {
                    var outline = OpeningProfilesUtilities.GetOutlineho(profile.Item1.Profile);
                    // The outline keeps the tagged profile model so later steps, such as
                    // SideProfileCutOpeningAddedAsFrameProfileOpening, can test its tag again.
                    outline.Profile = profile.Item1;
                    outlines.Add(outline);
                }
            }
            catch
            {
                // ignored
            }


            return outlines;
        }

        /// <summary>
        /// Merges the frame profile curves that lie on the line of sideCurveOriginal into one line,
        /// changing frameProfileCurves in place; a null side curve or only one match leaves the
        /// list as it is.
        /// </summary>
        private static void ReplaceShortLinesEqualToSideLineWithOneLine(Curve sideCurveOriginal,
            List<Curve> frameProfileCurves, FrameVectorBase fv)
        {
            try
            {
                if (sideCurveOriginal != null)
                {
                    // The clone is made unbound so that every profile piece on the side's infinite
                    // line counts as a subset of it, not just pieces inside the original segment.
                    var sideCurve = sideCurveOriginal.Clone();
                    sideCurve.MakeUnbound();

                    // find lines on same line as opening edge
                    var allOnWallLine =
                        frameProfileCurves.FindAll(x => IntersectionUtils.IsCurvesSubsetOrEqual(x, sideCurve));

                    //repair profile
                    if (allOnWallLine.Count > 1)
                    {
                        //join
                        var indexOfAddInsert =
                            frameProfileCurves.FindIndex(x => IntersectionUtils.IsCurvesSubsetOrEqual(x, sideCurve));

                        // The pieces are folded left to right with LineUtils.JoinLines around
                        // fv.Normal; the result goes back in at the index of the first matching
                        // piece, after all the matching pieces are removed.
                        Line lineToAdd = allOnWallLine[0] as Line;
                        for (var i = 1; i < allOnWallLine.Count; i++)
                        {
                            lineToAdd = LineUtils.JoinLines(lineToAdd, allOnWallLine[i] as Line, fv.Normal);
                        }


                        //removeOldOnLines
                        frameProfileCurves.RemoveAll(x => IntersectionUtils.IsCurvesSubsetOrEqual(x, sideCurve));

                        //inserAtPosition
                        frameProfileCurves.Insert(indexOfAddInsert, lineToAdd);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// For an outline tagged as a left or right side cut-out, the opening's curves are removed
        /// from the layer's frame profile, and then stable references are set from those same
        /// opening curves.
        /// </summary>
        public static void SideProfileCutOpeningAddedAsFrameProfileOpening(HostObjectProfileInLayer frameProfileInLayer,
            ExtendedOutline openingOutline, TotalFrame frame)
        {
            try
            {
                var openingProfile = openingOutline.Profile;
                if (openingProfile != null)
                {
                    if (IsLeftSideCutOutOpening(openingProfile) || IsRightSideCutOutOpening(openingProfile))
                    {
                        //updateFrameProfile
                        frameProfileInLayer.Profile = RemoveSideCutOpeningsFromProfileReplaceThemWithCleanSide(
                            frameProfileInLayer.Profile,
                            frameProfileInLayer.FrameVectors, openingProfile.Profile);

                        // setSterReference
                        SetDataForOpeningUidGenerationFromEdgeReferences(openingOutline, openingProfile.Profile,
                            frameProfileInLayer, frame);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        #endregion analyze

        //modify profile
        #region remove Side Profile Cut Opening From Profile

        public static CurveArray RemoveSideCutOpeningsFromProfileReplaceThemWithCleanSide(CurveArray profile,
            FrameVectorBase fv,
            List<Curve> sideCutOutOpeningProfile)
        {
            // Removes the cut-out's curves from the profile and merges the collinear pieces left
            // on the sides. When the cut-out profile is null or anything throws, the original
            // profile comes back unchanged.
            try
            {
                if (sideCutOutOpeningProfile != null)
                {
                    // Works on a list copy; a profile curve is dropped when it equals any cut-out
                    // curve in either direction.
                    var crvs = profile.ToList();
                    //profile 1
                    crvs.RemoveAll(x =>
                        sideCutOutOpeningProfile.Any(cutOutOpProfileCurve =>
                            CurveUtils.IsCurvesEqualAnyDirection(x, cutOutOpProfileCurve)));

                    //try find shorts sides, replace them with one longer line
                    var profileModel = BaseProfileManager.GetProfileCurveModel(profile, fv.LeftToRight, fv.BottomToTop);
                    // The side curves come from a model of the original profile, not of the edited
                    // list, so they describe the frame's outer sides before the cut-out was
                    // removed.
                    var rightSide = profileModel.RightSideCurves.FirstOrDefault();
                    var leftSide = profileModel.LeftSideCurves.FirstOrDefault();

                    ReplaceShortLinesEqualToSideLineWithOneLine(leftSide, crvs, fv);
                    ReplaceShortLinesEqualToSideLineWithOneLine(rightSide, crvs, fv);

                    // Picks the edited curves that run parallel to BottomToTop in either direction
                    // as candidates for further merging.
                    var shortLinesInProfile =
                        crvs.FindAll(x =>
                            VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(x), fv.BottomToTop));

                    var profileModelTopBottom =
                        BaseProfileManager.GetProfileCurveModel(profile, fv.LeftToRight, fv.BottomToTop);

                    foreach (var shortLine in shortLinesInProfile)
                    {
                        var clonedCurve = shortLine.Clone();
                        clonedCurve.MakeUnbound();
                        var onSameLineList = crvs.FindAll(x => IntersectionUtils.IsCurvesSubsetOrEqual(x, clonedCurve));
                        // A collinear group is merged only when all of its curves are bottom
                        // curves, or all are top curves, of the original profile model; mixed
                        // groups stay as they are.
                        if (onSameLineList.Count > 1)
                        {
                            if (
                                onSameLineList.All(vert =>
                                    profileModelTopBottom.BottomCurves.Any(c =>
                                        CurveUtils.IsCurvesEqualAnyDirection(c, vert)))
                                ||
                                onSameLineList.All(vert =>
                                    profileModelTopBottom.TopCurves.Any(c =>
                                        CurveUtils.IsCurvesEqualAnyDirection(c, vert)))
                            )
                            {
                                ReplaceShortLinesEqualToSideLineWithOneLine(shortLine, crvs, fv);
                            }
                        }
                    }

                    // Builds a new CurveArray from the edited list; the input array is not
                    // modified.
                    return CurveArrayUtils.ConvertToArray(crvs);
                }
            }
            catch
            {
                // ignored
            }

            return profile;
        }

        /// <summary>
        /// Tag tests by substring; a null, empty or whitespace tag is never a cut-out.
        /// </summary>
        private static bool IsRightSideCutOutOpening(SimpleProfileModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag)
                   && (sideCutOutOpeningProfile.Tag.Contains(RightSideCutOutOpeningTag));
        }

        private static bool IsLeftSideCutOutOpening(SimpleProfileModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) &&
                   sideCutOutOpeningProfile.Tag.Contains(LeftSideCutOutOpeningTag);
        }

        /// <summary>
        /// With the include flag false, a tag that also contains the top/bottom name is rejected;
        /// for example, a tag holding both RightSideCutOutOpening and TopBottomSideCutOutOpening
        /// counts only when the flag is true.
        /// </summary>
        public static bool IsRightSideCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile,
            bool includeTopBottomPlatesSidesCutOpenings = true)
        {
            if (!string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag))
            {
                var r = sideCutOutOpeningProfile.Tag.Contains(RightSideCutOutOpeningTag);

                if (r && !includeTopBottomPlatesSidesCutOpenings)
                {
                    if (IsTopBottomSideCutOutOpening(sideCutOutOpeningProfile))
                    {
                        r = false;
                    }
                }

                return r;
            }

            return false;
        }

        public static bool IsLeftSideCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile,
            bool includeTopBottomPlatesSidesCutOpenings = true)
        {
            if (!string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag))
            {
                var r = sideCutOutOpeningProfile.Tag.Contains(LeftSideCutOutOpeningTag);
                if (r && !includeTopBottomPlatesSidesCutOpenings)
                {
                    if (IsTopBottomSideCutOutOpening(sideCutOutOpeningProfile))
                    {
                        r = false;
                    }
                }

                return r;
            }

            return false;
        }

        public static bool IsTopBottomSideCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) &&
                   sideCutOutOpeningProfile.Tag.Contains(TopBottomSideCutOutOpeningTag);
        }

        /// <summary>
        /// Matches any tag containing the text CornerTop, with no other condition.
        /// </summary>
        public static bool IsTopCornerCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) &&
                   sideCutOutOpeningProfile.Tag.Contains("CornerTop");
        }

        public static bool IsBottomCornerCutOutOpening(ProfileCurveModel sideCutOutOpeningProfile)
        {
            return !string.IsNullOrWhiteSpace(sideCutOutOpeningProfile.Tag) &&
                   sideCutOutOpeningProfile.Tag.Contains("CornerBottom");
        }

        #endregion remove Side Profile Cut Opening From Profile

        /// <summary>
        /// Gets the host face used for opening analysis, then walks its longest edge loop and its
        /// inner loops. Each straight edge that equals one of frameProfileCurves in either
        /// direction is passed with the outline to SetStableReference, so several edges can be
        /// assigned one after another. Curved edges are skipped, and exceptions are swallowed.
        /// </summary>
        public static void SetDataForOpeningUidGenerationFromEdgeReferences(
            ExtendedOutline openingOutline, List<Curve> frameProfileCurves, HostObjectProfileInLayer frameProfileInLayer,
            TotalFrame frame)
        {
            try
            {
                // The face depends on the FrameLayersByCurrentLayerProfile setting and on the
                // layer's frame plane, so different layers can give different edges.
                var faceForOpeningAnalysis =
                    frameProfileInLayer.Host.GetFaceForOpeningAnalysis(
                        frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile,
                        frameProfileInLayer.ProfilePlane.FramePlane);

                var longestEdgeLoop = faceForOpeningAnalysis.EdgeLoops.GetLongestEdgeLoop();
                foreach (Edge edge in longestEdgeLoop)
                {
                    var curve = edge.AsCurve();
                    if (curve is Line line)
                    {
                        if (frameProfileCurves.Any(x =>
                            CurveUtils.IsCurvesEqualAnyDirection(x, line)))
                        {
                            OpeningProfilesUtilities.SetStableReference(frameProfileInLayer.Host.DirectFrameHost,
                                openingOutline, edge);
                        }
                    }
                }

                // Inner loops are checked after the outer one with the same matching rule, so
                // edges of other openings in the face can also receive references.
                var innerEdgeLoops = faceForOpeningAnalysis.EdgeLoops.GetInnerEdgeLoops();
                foreach (var curveLoop in innerEdgeLoops)
                {
                    foreach (Edge edge in curveLoop)
                    {
                        var curve = edge.AsCurve();

                        if (curve is Line line)
                        {
                            if (frameProfileCurves.Any(x =>
                                CurveUtils.IsCurvesEqualAnyDirection(x, line)))
                            {
                                OpeningProfilesUtilities.SetStableReference(frameProfileInLayer.Host.DirectFrameHost,
                                    openingOutline, edge);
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
    }
}

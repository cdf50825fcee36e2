/*
 * Builds and refreshes the ridge studs that stand at top and bottom profile nodes of a framed
 * wall, using the frame's vertical stud symbol. AutoCreateRidgeStuds first works out each node's
 * ridge line (CreateTopRidges, then CreateBottomRidges) by dropping a vertical line through a
 * chosen segment end and cutting it with the host profile, then flags the extreme ridges.
 * CreateUpdateTopRidgeStuds and CreateUpdateBottomRidgeStuds turn a ridge into Revit beams: they
 * pick the node's two neighbouring segments, classify the ridge as corner, cripple or plain, and
 * either hand the work to a more specific ridge updater or place one stud themselves. Frame,
 * document and host state come through the base class, and created beams are stored in the ridge's
 * FramingBeams list by a running index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using ZenveFen.Utilities.GenericUtils;
using ZenveFen.Utilities.NumericalUtils;
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.ProfileCurveModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges {
    public class RidgeStudUpdater : RidgeUpdaterBase {
        /// <summary>
        /// Symbol for every stud this class creates or re-types; its GetB() width is the step used
        /// when several ridge studs are pushed sideways in GetTopRidgeInsertLine.
        /// </summary>
        private readonly FamilySymbol _ridgeSymbol;
        /// <summary>
        /// Opening boxes that insert lines are tested against; a hit switches a ridge from the
        /// plain or stepped path to the cripple path.
        /// </summary>
        private readonly List<OrientedXYZBox> _openingBoxes;
        /// <summary>
        /// Readonly and set to true, so CreateUpdateRidge creates a beam whenever no existing one
        /// is found at the running index.
        /// </summary>
        private readonly bool createNewIfMissing = true;
        public static int NumberOfRidges = 2;
        /// <summary>
        /// Takes the stud symbol from the manager's framing symbols, so the symbol must be loaded
        /// before this updater is built.
        /// </summary>
        public RidgeStudUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes) : base(frameManager, openingBoxes) {
            _ridgeSymbol = _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
            _openingBoxes = openingBoxes;
        }

       
        #region create/update
        #region up
        /// <summary>
        /// Places or refreshes the stud(s) under one top profile node. A left node reads its left
        /// segment first and a right node its right one; each falls back to the other side when the
        /// preferred one is missing or vertical. Corner ridges that don't meet openings go to
        /// RidgeBlockUpdater, plain ridges clear of openings go to NonSteepedRidgeUpdater plus a
        /// plate gap, and only ridges whose insert line meets an opening reach the loop below. Any
        /// exception is swallowed, so a failure leaves the node unchanged.
        /// </summary>
        public void CreateUpdateTopRidgeStuds(Ridge ridge, TopProfileNode profileNode)
        {
            try
            {
                // Pre-incremented before each FramingBeams lookup, so the first stud reads index 0
                // and the same value is passed on as the slot for a newly created beam.
                int totalCounter = -1;

                if (ridge != null) {

                    // A deleted node skips all placement and only has its beams removed in the
                    // else branch at the end.
                    if (ridge.ProfileCurve != null && !profileNode.Deleted) {
                        ProfileSegment topSegment1 = null;
                        XYZ dir = XYZ.BasisX;
                        // The direction handed to GetInsertCurve follows the node side:
                        // start-to-end for a left node, end-to-start for a right one.
                        if (profileNode is TopLeftProfileNode) {
                            dir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                            topSegment1 = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                            if ((topSegment1 == null || DoubleUtilities.Is90Or270Angle(topSegment1.Pitch))) // if not on left then right
                            {
                                var newSeg = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                                if (newSeg != null) {
                                    topSegment1 = newSeg;
                                }
                            }
                        }
                        else {
                            dir = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                            topSegment1 = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                            if ((topSegment1 == null || DoubleUtilities.Is90Or270Angle(topSegment1.Pitch))) // if not on right then left
                            {
                                var newSeg = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                                if (newSeg != null) {
                                    topSegment1 = newSeg;
                                }
                            }
                        }


                        // A null topSegment1 makes this call throw; the outer catch absorbs it and
                        // nothing is placed for this node.
                        var segmentForParameterValues = GetSegmentForParameterValues(profileNode, topSegment1, false);
                        if (segmentForParameterValues != null) {
                            topSegment1 = segmentForParameterValues;
                        }


                        bool otherIsOnLeft;
                        // topSegment2 is the neighbour across the node; otherIsOnLeft reports
                        // which side it sits on and drives the left/right swap further down.
                        ProfileSegment topSegment2 = GetOtherTopSegment(_frame, profileNode, topSegment1, out otherIsOnLeft);



                        int numberOfPieces;
                        // numberOfPieces comes back from GetInsertCurve and, once swapped, is
                        // passed to IsRidgeOnCutByOpeningProfileEnds and to the second
                        // GetInsertCurve call.
                        Line insertCurve = GetInsertCurve(ridge, profileNode, topSegment1, dir, out numberOfPieces);


                        int numberOfRidges = 2;
                        bool isCornerCripple = false;
                        // A node is treated as a corner when it asks for a vertical stud or when
                        // either neighbouring segment is vertical; a null topSegment2 throws here
                        // and ends the method through the outer catch.
                        var isCornerRidge = profileNode.NeedsVerticalStud || (topSegment1.Pitch.Is90Or270Angle() || topSegment2.Pitch.Is90Or270Angle());

                        // The insert line is tested against the opening boxes; a miss keeps the
                        // full plain or stepped ridge, a hit picks cripple counts from the ridge
                        // settings instead.
                        bool generate3dSolid = !OrientedXyzBoxUtils.IsLineIntersectingBoxes(insertCurve, _openingBoxes, true);
                        if (!generate3dSolid) {
                            // Cripple counts are only read when the line meets an opening; a
                            // corner that also meets an opening becomes a corner cripple with its
                            // own count.
                            numberOfRidges = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCrippleRidgeCount;
                            isCornerCripple = isCornerRidge;

                            if (isCornerCripple) {
                                numberOfRidges = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCornerCrippleRidgeCount;
                            }
                        }
                        else if (isCornerRidge) {
                            numberOfRidges = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopCornerRidgeCount;
                        }

                        // More than one stud means studs are split across the two neighbouring
                        // segments, so the left/right roles below matter.
                        var placeOnTwoSegments = numberOfRidges > 1;

                        var segmentOnLeft = topSegment1;
                        var segmentOnRight = topSegment2;

                        // swapt places
                        if (otherIsOnLeft && placeOnTwoSegments) {
                            SwapUtills.Swap(ref segmentOnLeft, ref segmentOnRight);

                            // pirmas ridge visada ant segmentOnTopOfhWhichRidgeIsPLaced. dabar jie pasikeite vietom.
                            numberOfPieces = (numberOfPieces + 1) % 2;
                        }



                        // Corner ridges always stay on one segment, whatever count the settings
                        // gave.
                        if (isCornerRidge) {
                            placeOnTwoSegments = false;
                        }

                        var isOnOpening = IsRidgeOnCutByOpeningProfileEnds(numberOfPieces, segmentOnLeft, segmentOnRight);



                        //set segments for values
                        segmentForParameterValues = FixSegmentForParameterValuesWhenCornerRidge(isCornerRidge, topSegment1, topSegment2, segmentForParameterValues) as TopProfileSegment;

                        var predefinedPushDirection = (XYZ)null;
                        // Stepped corner ridge clear of openings: the block updater gets the
                        // stepped top-plate ridge settings and the left/right pair oriented with
                        // BottomToTop, then this method returns.
                        if (isCornerRidge && !isCornerCripple) {
                            new RidgeBlockUpdater(_frameManager, _openingBoxes).
                                CreateUpdate(ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge, Get(segmentOnLeft, segmentOnRight, profileNode, _fv.BottomToTop, _fv));
                            return;
                        }
                        else if (!isCornerRidge && generate3dSolid) {

                            new NonSteepedRidgeUpdater(_frameManager, FrameBoxes.GetBoxes(_frameManager),
                              _frame.DefaultFrameInfo.RidgeSettings.SimpleTopPlateRidge).
                                CreateUpdate(ridge, profileNode);

                            if (!isCornerRidge) {
                                new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(new RidgeGapInfo() { CountOfRidgeBeams = numberOfRidges, SegmentOnRight = segmentOnRight, SegmentOnLeft = segmentOnLeft, Ridge = ridge, RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.SimpleTopPlateRidge });
                            }

                            return;
                        }



                        // Only cripple cases get here (a plain cripple or a corner cripple), and
                        // the count is forced to one, so the loop makes a single pass with i = 0.
                        numberOfRidges = 1;



                        for (int i = 0; i < numberOfRidges; i++) {
                            // For an even count even indices go left; for an odd count index 0 and
                            // odd indices go left. With one stud and i = 0 this is true, so
                            // shouldRotate180 is false.
                            bool moveToLeft = numberOfRidges % 2 == 0 && i % 2 == 0 || numberOfRidges % 2 == 1 && (i % 2 == 1 || i == 0);

                            var shouldRotate180 = !moveToLeft;


                            Line insertCurve2 = insertCurve;
                            // On two segments, a stud meant for the right side would get its own
                            // insert curve built from segmentOnRight with the direction reversed
                            // and the piece index flipped, and its parameter segment from the same
                            // side.
                            if (placeOnTwoSegments) {

                                if (shouldRotate180) {
                                    int numberOfPieces3;
                                    // replace
                                    insertCurve2 = GetInsertCurve(ridge, profileNode, segmentOnRight, dir.Negate(), out numberOfPieces3, ((numberOfPieces + 1) % 2));

                                    segmentForParameterValues = GetSegmentForParameterValues(profileNode, segmentOnRight, isCornerRidge);
                                }
                                else {
                                    segmentForParameterValues = GetSegmentForParameterValues(profileNode, segmentOnLeft, isCornerRidge);
                                }
                            }


                            // Shifts the line sideways by multiples of the stud width for
                            // multi-stud layouts; with one stud the line comes back unchanged.
                            Line lineToUse = GetTopRidgeInsertLine(insertCurve2, numberOfRidges, i, predefinedPushDirection);
                            // Pushed studs are trimmed back to the segment they sit under; this
                            // only applies with more than one stud.
                            if (numberOfRidges > 1) {
                                if (shouldRotate180) {
                                    lineToUse = FixTopRidgeCurveWhenPushedToSide(lineToUse, GetTopSegmentCurve(segmentOnRight), profileNode.Ridge);

                                }
                                else {
                                    lineToUse = FixTopRidgeCurveWhenPushedToSide(lineToUse, GetTopSegmentCurve(segmentOnLeft), profileNode.Ridge);
                                }
                            }
                            FamilyInstance beam = null;
                            try {
                                // A missing index or a deleted element leaves beam null, which
                                // later lets CreateUpdateRidge create a fresh one.
                                var framingBeam = ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[++totalCounter];
                                beam = framingBeam.GetBeam(_doc) as FamilyInstance;
                            }
                            catch { }

                            // A locked beam is left as it is; a ridge cut at an opening's profile
                            // end loses all its beams instead.
                            if (!isOnOpening && !BeamCreator.IsBeamLocked(beam)) {


                                // Rotation flag from settings, possibly adjusted per side for the
                                // steel tool when studs span two segments.
                                var rotate180 = GetRotate180(placeOnTwoSegments, numberOfRidges, i, moveToLeft);

                                // The shifted line is tested again: a clear line gets a normal
                                // stud, attached at both ends, with the side written from
                                // GetRidgeSide.
                                var doesLineIntersectoBox = OrientedXyzBoxUtils.IsLineIntersectingBoxes(lineToUse, _openingBoxes, true);
                                if (!doesLineIntersectoBox) {
                                    CreateUpdateRidge(ridge, profileNode, beam, lineToUse, segmentForParameterValues, null, true, true, totalCounter, rotate180, GetRidgeSide(moveToLeft, numberOfRidges, i));

                                }
                                else if (_frame.DefaultFrameInfo.RidgeSettings.IsTopCrippleOrCornerCripple()) {
                                    // Casts from the stud's top end straight down through the
                                    // overlay intersector to find the header below it; with no
                                    // intersector the result is null and nothing is done.
                                    var topHeader = OpeningUpdater.OverlayManagerSingelton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(lineToUse.GetEndPoint(1), _frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate(), "", StudType.RidgeStud, _frame.CommonWallFrameInfo.FrameV.Normal);
                                    if (topHeader != null) {
                                        if (isCornerCripple) {
                                            new CornerCrippleRidgeUpdaterCustom(_frameManager, _openingBoxes, topHeader).
                                                CreateUpdate(ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge, Get(segmentOnLeft, segmentOnRight, profileNode, _fv.BottomToTop, _fv));
                                        }
                                        else {
                                            // A plain cripple rebuilds the ridge on top of the
                                            // found header with the cripple top-plate ridge
                                            // settings.
                                            new TopCrippleRidgeUpdater(_frameManager, FrameBoxes.GetBoxes(_frameManager), topHeader, _frame.DefaultFrameInfo.RidgeSettings.CrippleTopPlateRidge).CreateUpdate(ridge, profileNode);
                                        }
                                    }
                                }
                                else { ridge.ProfileCurve.RemoveAllBeams(_doc); }
                            }
                            else if (isOnOpening) {
                                ridge.RemoveAllBeams(_doc);
                            }
                        }

                        // The cripple top-plate ridge block sizes the plate gap for non-corner
                        // cripples; corner cripples leave the gap alone.
                        if (!isCornerCripple && !isCornerRidge) {
                            new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(new RidgeGapInfo() { CountOfRidgeBeams = numberOfRidges, SegmentOnRight = segmentOnRight, SegmentOnLeft = segmentOnLeft, Ridge = ridge, RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.CrippleTopPlateRidge });
                        }

                    }
                    else if (ridge.ProfileCurve != null && profileNode.Deleted) {
                        ridge.RemoveAllBeams(_doc);
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Finds the segment across the node from topSegment1. If topSegment1 is the node's left
        /// segment, the other is the right one (otherIsOnLeft false); if it is the right one, the
        /// other is the left (true). When the UID lookup fails, the neighbour in the top plate list
        /// is used; an out-of-range index is swallowed and leaves null. A segment matching neither
        /// UID gives null with otherIsOnLeft true.
        /// </summary>
        static ProfileSegment GetOtherTopSegment(TotalFrame frame, TopProfileNode profileNode, ProfileSegment topSegment1, out bool otherIsOnLeft) {
            ProfileSegment topSegment2 = null;
            otherIsOnLeft = true;

            if (topSegment1.UID == profileNode.LeftSegmentUID) {
                otherIsOnLeft = false;
                topSegment2 = frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                if (topSegment2 == null) {
                    var topSegment = frame.GetTopPlateSegments();
                    // FindIndex returns -1 when the UID is absent, so index + 1 then reads the
                    // first list entry.
                    var index = topSegment.FindIndex(x => x.UID == topSegment1.UID);

                    try { topSegment2 = topSegment[index + 1]; } catch { }
                }
            }
            else if (topSegment1.UID == profileNode.RightSegmentUID) {
                topSegment2 = frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                if (topSegment2 == null) {
                    var topSegment = frame.GetTopPlateSegments();
                    var index = topSegment.FindIndex(x => x.UID == topSegment1.UID);

                    try { topSegment2 = topSegment[index - 1]; } catch { }
                }
            }

            return topSegment2;
        }

        /// <summary>
        /// Picks the segment that supplies slope and parameter values. For a corner, a vertical
        /// topSegment1 hands over to topSegment2 and a vertical topSegment2 hands back to
        /// topSegment1, and the later test wins. For any pair, a flat (0 or 360) segment gives way
        /// to the other unless that other is vertical; if both are flat, topSegment1 wins because
        /// it is tested last. With no rule matching, the incoming choice is returned.
        /// </summary>
        static ProfileSegment FixSegmentForParameterValuesWhenCornerRidge(bool isCornerRidge, ProfileSegment topSegment1, ProfileSegment topSegment2, ProfileSegment segmentForParameterValues) {
            if (isCornerRidge) {
                if (topSegment1.Pitch.Is90Or270Angle() && topSegment2 != null) {
                    segmentForParameterValues = topSegment2;
                }

                if (topSegment2 != null && topSegment2.Pitch.Is90Or270Angle()) {
                    segmentForParameterValues = topSegment1;
                }
            }

            if (topSegment1 != null && topSegment2 != null) {
                if (topSegment1.Pitch.Is0Or360Angle() && !topSegment2.Pitch.Is90Or270Angle()) {
                    segmentForParameterValues = topSegment2;
                }

                if (topSegment2.Pitch.Is0Or360Angle() && !topSegment1.Pitch.Is90Or270Angle()) {
                    segmentForParameterValues = topSegment1;
                }
            }

            return segmentForParameterValues;
        }

        /// <summary>
        /// Side written to the beam: the first stud of an odd count (i = 0) is Center, every other
        /// stud goes Left or Right by moveToLeft. Example: 3 studs give Center, Left, Right for i =
        /// 0, 1, 2.
        /// </summary>
        FrameSide GetRidgeSide(bool moveToLeft, int numberOfRidges, int i) {
            bool isFirst = numberOfRidges.IsOdd() && i == 0;
            if (!isFirst) {
                return moveToLeft ? FrameSide.Left : FrameSide.Right;
            }
            else {
                return FrameSide.Center;
            }
        }

        /// <summary>
        /// Starts from the Rotate180 setting. Only for the steel tool on two segments is a per-stud
        /// pair number worked out: i = 0 gives 1, even i gives i/2 + 1 for even counts or i/2 for
        /// odd counts, odd i gives (i + 1)/2. Even pair numbers switch to Rotate180Second. The
        /// result is then negated once for left studs and once for all, so left studs keep the
        /// chosen value and right studs get its inverse. Example: i = 0, moveToLeft true gives pair
        /// 1 and Rotate180 unchanged.
        /// </summary>
        bool GetRotate180(bool placeOnTwoSegments, int numberOfRidges, int i, bool moveToLeft) {
            bool result;
            result = _frame.GetDefaultFrameInfo().RidgeSettings.RidgeSettings.Rotate180;

            if (placeOnTwoSegments && GLOBAL_STATE.IsSteelTool()) {
                var leftOrRightNumber = 0;
                if (i == 0) {
                    leftOrRightNumber = 1;
                }
                else if (i.IsEven()) {
                    if (numberOfRidges.IsEven()) {
                        leftOrRightNumber = i / 2 + 1;
                        }
                    else {
                        leftOrRightNumber = i / 2;
                    }
                }
                else {
                    leftOrRightNumber = (i + 1) / 2;
                }
                if (leftOrRightNumber.IsEven()) {
                    result = _frame.GetDefaultFrameInfo().RidgeSettings.RidgeSettings.Rotate180Second;
                }

                if (moveToLeft) {
                    result = !result;
                }
                result = !result;
            }

            return result;
        }

        /// <summary>
        /// Returns currentSegment unless it has no beams and the ridge is a corner. In that case it
        /// tries the node's left segment, then its right one, keeping the first with a beam. If a
        /// lookup returns null, the GetAllBeams call on it throws and is caught, so the result can
        /// be null; a null currentSegment throws to the caller.
        /// </summary>
        ProfileSegment GetSegmentForParameterValues(TopProfileNode profileNode, ProfileSegment currentSegment, bool isCornerRidge) {
            var associatedWall = currentSegment;
            FamilyInstance firstBeam = currentSegment.GetAllBeams(_doc).FirstOrDefault();
            if (firstBeam == null && isCornerRidge) {
                try {

                    associatedWall = _frame.SearchTopProfileSegment(profileNode.LeftSegmentUID);
                    firstBeam = associatedWall.GetAllBeams(_doc).FirstOrDefault();
                }
                catch { }

                if (firstBeam == null) {
                    try {
                        associatedWall = _frame.SearchTopProfileSegment(profileNode.RightSegmentUID);
                        firstBeam = associatedWall.GetAllBeams(_doc).FirstOrDefault();
                    }
                    catch { }
                }
            }

            return associatedWall;
        }


        /// <summary>
        /// Offsets a ridge line across the wall by the stud width B. Even counts: even i goes left
        /// by (i + 1)·B/2, odd i goes right by i·B/2, so two studs sit at −B/2 and +B/2. Odd
        /// counts: i = 0 stays centred, odd i goes left and even i right by ((i + 1)/2)·B, with
        /// integer division first, so three studs sit at 0, −B, +B. A given push direction instead
        /// moves stud i by i·B along it.
        /// </summary>
        Line GetTopRidgeInsertLine(Line insertCurve, int numberOfRidges, int i, XYZ predefinedPushDirection) {
            if (numberOfRidges > 1) {
                if (predefinedPushDirection == null) {
                    if (numberOfRidges % 2 == 0) {

                        if (i % 2 == 0) {
                            return insertCurve.CreateTransformed(Transform.CreateTranslation(_frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * ((i + 1) * _ridgeSymbol.GetB() / 2))) as Line;
                        }
                        else {
                            return insertCurve.CreateTransformed(Transform.CreateTranslation(_frame.CommonWallFrameInfo.FrameV.LeftToRight * (i * _ridgeSymbol.GetB() / 2))) as Line;
                        }
                    }
                    else {
                        if (i == 0) {
                            return insertCurve;
                        }

                        if (i % 2 == 1) {
                            return insertCurve.CreateTransformed(Transform.CreateTranslation(_frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * ((i + 1) / 2 * _ridgeSymbol.GetB()))) as Line;
                        }
                        else {
                            return insertCurve.CreateTransformed(Transform.CreateTranslation(_frame.CommonWallFrameInfo.FrameV.LeftToRight * ((i + 1) / 2 * _ridgeSymbol.GetB()))) as Line;
                        }
                    }
                }
                else {
                    return insertCurve.CreateTransformed(Transform.CreateTranslation(predefinedPushDirection  * (i * _ridgeSymbol.GetB()))) as Line;
                }
            }
            else {
                return insertCurve;
            }
        }

        /// <summary>
        /// Moves an existing beam onto insertCurve or creates one and stores it at totalCounter in
        /// the ridge's FramingBeams, then sets common parameters, rotation and roof slope. Top
        /// nodes pass the segment as the top parameter source and bottom nodes as the bottom one.
        /// Returns the beam, or null if none existed and creation gave none.
        /// </summary>
        private FamilyInstance CreateUpdateRidge(Ridge ridge, ProfileNode profileNode, FamilyInstance beam, Line insertCurve, ProfileSegment segmentForParameterValues, 
            ProfileSegment segmentForParameterValuesBottom,
            bool attacesToBottom, bool attacesToTop, int totalCounter, bool rotate180, FrameSide side) {
            bool disableJoins;
            // The tool setting decides whether joins are allowed on both the moved and the new
            // beam.
            disableJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

            if (beam != null) {
                UtilsWallPlus.AssignLocationCurve(beam, insertCurve, _ridgeSymbol, ridge.ProfileCurve.FramingBeamsMngr, disableJoins);
            }
            else if (createNewIfMissing) {
                beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, _ridgeSymbol, 
                    _frameLevel, insertCurve, disableJoins);
                // Writing by index requires FramingBeams to already hold slot totalCounter.
                ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] =
                    new FramingBeam(beam, "");
            }

            if (beam != null) {
                BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData());
                var LeveledCorrectly = false;
                // For the steel tool RotateRidge tries to level the stud against the node first;
                // only if that fails does the generic rotation with rotate180 run.
                if (GLOBAL_STATE.IsSteelTool()) {
                    LeveledCorrectly = RotateRidge(profileNode, beam);
                    if(!LeveledCorrectly)
                        CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _frame.CommonWallFrameInfo.FrameV.LeftToRight, rotate180, null);
                }
                else
                    CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _frame.CommonWallFrameInfo.FrameV.LeftToRight, rotate180, null);


                // The attach flags are forwarded by node type: top nodes always attach at the top
                // and use attacesToBottom, bottom nodes always attach at the bottom and use
                // attacesToTop.
                if(profileNode is TopProfileNode) {
                    beam.SetRoofSlope(ridge, _frame, ExtendEndsData.GetDefault(), attacesToBottom, true, segmentForParameterValues, null, false, isCripple: false, forceAndRemoveRoofSlope: true);
                }
                else {
                    beam.SetRoofSlope(ridge, _frame, ExtendEndsData.GetDefault(), true, attacesToTop, null, segmentForParameterValuesBottom, false, isCripple: false, forceAndRemoveRoofSlope: true);

                }

                // The side parameter is only written when the tool setting is exactly true; a null
                // value skips it.
                if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType == true) {
                    VerticalFrameSegment.SetSideParameterToBeam(beam, side);
                }
            }

            return beam;
        }
        #endregion
        #region down
        /// <summary>
        /// Bottom counterpart of CreateUpdateTopRidgeStuds with the same decision chain, using
        /// bottom segments, the bottom ridge counts and settings, and BottomToTop negated for the
        /// stepped and corner-cripple updaters. Corner-cripple and cripple studs look for a header
        /// above the stud, and a stud whose header search fails loses its beams. Exceptions are
        /// swallowed as on the top side.
        /// </summary>
        public void CreateUpdateBottomRidgeStuds(Ridge ridge, BottomProfileNode profileNode) {
            try {
                int totalCounter = -1;
                if (ridge != null) {
                    if (ridge.ProfileCurve != null && !profileNode.Deleted) {
                        ProfileSegment segmentOnTopOfhWhichRidgeIsPLaced = null;
                        ProfileSegment segmentOnTopOfhWhichOtherRidgeIsPLaced = null;
                        var tangentBlockDirection = XYZ.BasisX;
                        if (profileNode is BottomLeftProfileNode) {
                            tangentBlockDirection = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                            segmentOnTopOfhWhichRidgeIsPLaced = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                            if (segmentOnTopOfhWhichRidgeIsPLaced == null || DoubleUtilities.Is90Or270Angle(segmentOnTopOfhWhichRidgeIsPLaced.Pitch)) // if not on left then right
                            {
                                var newSeg = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                                if (newSeg != null) {
                                    segmentOnTopOfhWhichRidgeIsPLaced = newSeg;
                                }
                            }
                        }
                        else {
                            tangentBlockDirection = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                            segmentOnTopOfhWhichRidgeIsPLaced = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                            if (segmentOnTopOfhWhichRidgeIsPLaced == null || DoubleUtilities.Is90Or270Angle(segmentOnTopOfhWhichRidgeIsPLaced.Pitch)) // if not on right then left
                            {
                                var newSeg = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                                if (newSeg != null) {
                                    segmentOnTopOfhWhichRidgeIsPLaced = newSeg;
                                }
                            }
                        }


                        var segmentForParameterValues = GetSegmentForParameterValues(profileNode, segmentOnTopOfhWhichRidgeIsPLaced, false);
                        if (segmentForParameterValues != null) {
                            segmentOnTopOfhWhichRidgeIsPLaced = segmentForParameterValues;
                        }


                        bool halfIsOnLeft = true;
                        // halfIsOnLeft starts true and stays so when the placed segment matches
                        // the node's right UID; FindOtherSegmentBottom clears it when the placed
                        // segment is the left one.
                        segmentOnTopOfhWhichOtherRidgeIsPLaced = RidgeStudUpdater.FindOtherSegmentBottom(_frame, profileNode, segmentOnTopOfhWhichRidgeIsPLaced, ref halfIsOnLeft);


                        int numberOfPieces4;


                        // numberOfPieces4 is this side's piece index; it is flipped on swap
                        // exactly like the top version.
                        Line insertCurve = GetInsertCurve(ridge, profileNode, segmentOnTopOfhWhichRidgeIsPLaced, tangentBlockDirection, out numberOfPieces4);

                        bool isCornerCripple = false;
                        int numberOfRidges = 2;

                        bool generate3dSolidd = !OrientedXyzBoxUtils.IsLineIntersectingBoxes(insertCurve, _openingBoxes, true);

                        // As on top, a vertical neighbour or a node that needs a vertical stud
                        // makes this a corner; a null other segment throws and ends the method
                        // through the outer catch.
                        var isCornerRidge = profileNode.NeedsVerticalStud || (segmentOnTopOfhWhichRidgeIsPLaced.Pitch.Is90Or270Angle() || segmentOnTopOfhWhichOtherRidgeIsPLaced.Pitch.Is90Or270Angle());


                        if (!generate3dSolidd) {
                            numberOfRidges = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCrippleRidgeCount;
                            isCornerCripple = isCornerRidge;

                            if (isCornerCripple) {
                                numberOfRidges = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCornerCrippleRidgeCount;
                            }
                        }
                        else if (isCornerRidge) {
                            numberOfRidges = _frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.BottomCornerRidgeCount;
                        }

                        var placeOnTwoSegments = numberOfRidges > 1;

                        var segmentOnLeft = segmentOnTopOfhWhichRidgeIsPLaced;
                        var segmentOnRight = segmentOnTopOfhWhichOtherRidgeIsPLaced;

                        // swapt places
                        if (halfIsOnLeft && placeOnTwoSegments) {
                            SwapUtills.Swap(ref segmentOnLeft, ref segmentOnRight);

                            // pirmas ridge visada ant segmentOnTopOfhWhichRidgeIsPLaced. dabar jie pasikeite vietom.
                            numberOfPieces4 = (numberOfPieces4 + 1) % 2;
                        }



                        if (isCornerRidge) {
                            placeOnTwoSegments = false;
                        }

                        //set segments for values
                        segmentForParameterValues = FixSegmentForParameterValuesWhenCornerRidge(isCornerRidge, segmentOnTopOfhWhichRidgeIsPLaced, segmentOnTopOfhWhichOtherRidgeIsPLaced, segmentForParameterValues) as BottomProfileSegment;




                        var isOnOpening = IsRidgeOnCutByOpeningProfileEnds(numberOfPieces4, segmentOnLeft, segmentOnRight);


                        var predefinedPushDirection = (XYZ)null;
                        // Stepped bottom corner: the neighbouring pair is oriented with
                        // BottomToTop negated, mirroring the top call.
                        if (isCornerRidge && !isCornerCripple) {
                            new RidgeBlockUpdater(_frameManager, _openingBoxes).
                            CreateUpdate(ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge, Get(segmentOnLeft, segmentOnRight, profileNode, _fv.BottomToTop.Negate(), _fv));
                            return;
                        }
                        else if (!isCornerRidge && generate3dSolidd) {

                            new NonSteepedRidgeUpdater(_frameManager, FrameBoxes.GetBoxes(_frameManager),
                                _frame.DefaultFrameInfo.RidgeSettings.SimpleBottomPlateRidge).
                                CreateUpdate(ridge, profileNode);

                            if (!isCornerRidge) {
                                new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(new RidgeGapInfo() { CountOfRidgeBeams = numberOfRidges, SegmentOnRight = segmentOnRight, SegmentOnLeft = segmentOnLeft, Ridge = ridge, RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.SimpleBottomPlateRidge });
                            }

                            return;
                        }



                        // As on top, only cripple cases reach the loop, and they place a single
                        // stud.
                        numberOfRidges = 1;


                        for (int i = 0; i < numberOfRidges; i++) {
                            bool moveToLeft = numberOfRidges % 2 == 0 && i % 2 == 0 || numberOfRidges % 2 == 1 && (i % 2 == 1 || i == 0);

                            var shouldRotate180 = !moveToLeft;


                            Line insertCurve2 = insertCurve;
                            if (placeOnTwoSegments) {

                                if (shouldRotate180) {
                                    // replace
                                    insertCurve2 = GetInsertCurve(ridge, profileNode, segmentOnRight, tangentBlockDirection.Negate(), out int numberOfPieces3,((numberOfPieces4 + 1) % 2));



                                    segmentForParameterValues = GetSegmentForParameterValues(profileNode, segmentOnRight, isCornerRidge);
                                }
                                else {
                                    segmentForParameterValues = GetSegmentForParameterValues(profileNode, segmentOnLeft, isCornerRidge);
                                }
                            }


                            var predefinedPushDirection2 = predefinedPushDirection;
                            // Shares the sideways offset logic with the top side; with one stud
                            // the line is unchanged.
                            Line lineToUse = GetTopRidgeInsertLine(insertCurve2, numberOfRidges, i, predefinedPushDirection2);
                            if (numberOfRidges > 1) {
                                if (shouldRotate180) {
                                    // Trimming to the bottom segment curve only applies with more
                                    // than one stud.
                                    lineToUse = FixBottomRidgeCurveWhenPushedToSide(lineToUse, GetBottomSegmentCurve(segmentOnRight), profileNode.Ridge);

                                }
                                else {
                                    lineToUse = FixBottomRidgeCurveWhenPushedToSide(lineToUse, GetBottomSegmentCurve(segmentOnLeft), profileNode.Ridge);
                                }
                            }
                            FamilyInstance beam = null;
                            try {
                                var framingBeam = ridge.ProfileCurve.FramingBeamsMngr.FramingBeams[++totalCounter];
                                beam = framingBeam.GetBeam(_doc) as FamilyInstance;
                            }
                            catch { }

                            if (!isOnOpening && !BeamCreator.IsBeamLocked(beam)) {

                                var rotate180 = GetRotate180(placeOnTwoSegments, numberOfRidges, i, moveToLeft);

                                var doesLineIntersectoBox = OrientedXyzBoxUtils.IsLineIntersectingBoxes(lineToUse, _openingBoxes, true);
                                if (!doesLineIntersectoBox) {
                                    // The parameter segment goes into the bottom slot, with null
                                    // for the top one.
                                    CreateUpdateRidge(ridge, profileNode, beam, lineToUse, null, segmentForParameterValues, true, true, totalCounter, rotate180, GetRidgeSide(moveToLeft, numberOfRidges, i));
                                }
                                else if (_frame.DefaultFrameInfo.RidgeSettings.IsBottomCrippleOrCornerCripple()) {
                                    var removeRidgeIfNotSet = true;
                                    // Casts upward from the stud's start point to find a header
                                    // above it, using the host's normal rather than the frame
                                    // normal used on the top side.
                                    var bottomHeader = OpeningUpdater.OverlayManagerSingelton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(lineToUse.GetEndPoint(0), _frame.CommonWallFrameInfo.FrameV.BottomToTop, "", StudType.RidgeStud, _frameHost.Fv.Normal);
                                    if (bottomHeader != null) {
                                        removeRidgeIfNotSet = false;
                                        if (isCornerCripple) {
                                            new CornerCrippleRidgeUpdaterCustom(_frameManager, _openingBoxes, bottomHeader).CreateUpdate(ridge, profileNode, _frame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge, Get(segmentOnLeft, segmentOnRight, profileNode, _fv.BottomToTop.Negate(), _fv));
                                        }
                                        else {
                                            new BottomCrippleRidgeUpdater(_frameManager, FrameBoxes.GetBoxes(_frameManager), bottomHeader, _frame.DefaultFrameInfo.RidgeSettings.CrippledBottomPlateRidge).CreateUpdate(ridge, profileNode);
                                        }
                                    }
                                    // Unlike the top side, a failed header search removes the
                                    // ridge's beams from its profile curve.
                                    if (removeRidgeIfNotSet) {
                                        ridge.ProfileCurve.RemoveAllBeams(_doc);
                                    }
                                }
                            }
                            else if (isOnOpening) {
                                ridge.RemoveAllBeams(_doc);
                            }
                        }
                        // Plate gap sized with the crippled bottom-plate ridge block, skipped for
                        // corners and corner cripples.
                        if (!isCornerRidge && !isCornerCripple) {
                            new PlatesGapWhenRidgesBetweenCustomManager(_frameManager).CreateUpdateRidgeGap(new RidgeGapInfo() { CountOfRidgeBeams = numberOfRidges, SegmentOnRight = segmentOnRight, SegmentOnLeft = segmentOnLeft, Ridge = ridge, RidgeBlock = _frame.DefaultFrameInfo.RidgeSettings.CrippledBottomPlateRidge  });
                        }
                    }
                    else if (ridge.ProfileCurve != null && profileNode.Deleted) {
                        ridge.RemoveAllBeams(_doc);
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Bottom version of GetOtherTopSegment, using the bottom plate list with its boolean
        /// argument true for the index fallback. The whole search sits in a try, so a null segment
        /// gives null instead of throwing, and otherIsOnLeft is only written when the segment is
        /// the node's left one.
        /// </summary>
        static ProfileSegment FindOtherSegmentBottom(TotalFrame frame, BottomProfileNode profileNode, ProfileSegment topSegment1, ref bool otherIsOnLeft) {
            ProfileSegment topSegment2 = null;
            try {
                if (topSegment1.UID == profileNode.LeftSegmentUID) {
                    otherIsOnLeft = false;
                    topSegment2 = frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                    if (topSegment2 == null) {
                        var topSegment = frame.GetBottomPlateSegments(true);
                        var index = topSegment.FindIndex(x => x.UID == topSegment1.UID);

                        try { topSegment2 = topSegment[index + 1]; } catch { }
                    }
                }
                else if (topSegment1.UID == profileNode.RightSegmentUID) {
                    topSegment2 = frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                    if (topSegment2 == null) {
                        var topSegment = frame.GetBottomPlateSegments(true);
                        var index = topSegment.FindIndex(x => x.UID == topSegment1.UID);

                        try { topSegment2 = topSegment[index - 1]; } catch { }
                    }
                }
            }
            catch {
            }

            return topSegment2;
        }


        /// <summary>
        /// Same rule as the top overload but searches bottom segments: the current segment stays
        /// unless it has no beams and the ridge is a corner, then left and right are tried in that
        /// order, and a null lookup can leave the result null.
        /// </summary>
        ProfileSegment GetSegmentForParameterValues(BottomProfileNode profileNode, ProfileSegment currentSegment, bool isCornerRidge) {
            var associatedWall = currentSegment;
            FamilyInstance firstBeam = currentSegment.GetAllBeams(_doc).FirstOrDefault();
            if (firstBeam == null && isCornerRidge) {
                try {

                    associatedWall = _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
                    firstBeam = associatedWall.GetAllBeams(_doc).FirstOrDefault();

                }
                catch { }

                if (firstBeam == null) {
                    try {
                        associatedWall = _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);
                        firstBeam = associatedWall.GetAllBeams(_doc).FirstOrDefault();
                    }
                    catch { }
                }
            }


            return associatedWall;
        }
        #endregion
        #endregion

        /// <summary>
        /// Top ridges are built before the bottom ones, and SetHighestRidges runs last because it
        /// reads the ridge curves both passes produced.
        /// </summary>
        public void AutoCreateRidgeStuds(CurveArray profile) {
            CreateTopRidges();
            List<OrientedXYZBox> otherBoxes = new List<OrientedXYZBox>();
            otherBoxes.AddRange(_openingBoxes);


            // Ridge boxes come from the top profile nodes after CreateTopRidges has set their
            // ridges.
            var ridgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(_doc, _frame.TopProfileNodes,
                _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frame.CommonWallFrameInfo.FrameV.Normal, _frameHost);


            otherBoxes.AddRange(ridgeBoxes);

            CreateBottomRidges();

            SetHighestRidges(_frame);
        }
        /// <summary>
        /// Groups ridges by the signed height of their end point along BottomToTop, merging heights
        /// within the comparer's tolerance. On the top the highest group is flagged, on the bottom
        /// the lowest, so two top ridges ending at 3.0 both get the flag while one at 2.5 doesn't.
        /// Flags are only ever set to true here, so nodes outside the group keep their value. A
        /// missing frame or node list skips that side; other exceptions are swallowed.
        /// </summary>
        public static void SetHighestRidges(TotalFrame frame) {
            try {
                //top
                frame?.TopProfileNodes?.Where(n => n.Ridge?.ProfileCurve != null).Select(n => new NodeAndPoint<TopProfileNode, XYZ>(n, n.Ridge.ProfileCurve.GetEndPoint())).
                          GroupBy(n => PointUtils.GetDistanceInVerctorWithSign(XYZ.Zero, n.Point, frame.CommonWallFrameInfo.FrameV.BottomToTop),
                          new ZenveFen.Utilities.Comparers.DoubleEqualityComparerWithTolerance()).OrderBy(n => n.Key).LastOrDefault()?.ForEachExt(r => { r.Node.IsHighestRidge = true; });
                //bottom
                frame?.BottomProfileNodes?.Where(n => n.Ridge?.ProfileCurve != null).Select(n => new NodeAndPoint<BottomProfileNode, XYZ>(n, n.Ridge.ProfileCurve.GetEndPoint())).
                          GroupBy(n => PointUtils.GetDistanceInVerctorWithSign(XYZ.Zero, n.Point, frame.CommonWallFrameInfo.FrameV.BottomToTop),
                          new ZenveFen.Utilities.Comparers.DoubleEqualityComparerWithTolerance()).OrderBy(n => n.Key).FirstOrDefault()?.ForEachExt(r => { r.Node.IsHighestRidge = true; });
            }
            catch {
            }
        }



        /// <summary>
        /// Computes or updates each live top node's ridge line and the UIDs of the segments it
        /// joins. With fewer than two nodes nothing happens. The last right node is skipped while a
        /// live last left node exists. A user abort of the progress bar returns at once, leaving
        /// later nodes untouched, and exceptions end the pass silently.
        /// </summary>
        void CreateTopRidges() {
            try {
                TopProfileNode leftProfile = null;
                TopProfileNode rightProfile = null;
                try {
                    leftProfile = _frame.TopProfileNodes.FindLast(x => x is TopLeftProfileNode);
                    rightProfile = _frame.TopProfileNodes.FindLast(x => x is TopRightProfileNode);
                } catch { }
                if(_frame.TopProfileNodes.Count < 2) {
                     return;
                }

                foreach (TopProfileNode item in _frame.TopProfileNodes) {
                    if(item != null && !item.Deleted) {
                        // The node is processed unless it is the last right node and a live last
                        // left node exists.
                        if(leftProfile == null || rightProfile == null || (rightProfile.UID != item.UID) || leftProfile.Deleted) {
                            XYZ dir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                            TopProfileSegment topSegment1 = null;

                            if (item is TopLeftProfileNode) {
                                topSegment1 = _frame.SearchTopProfileSegment(item.LeftSegmentUID);
                                // A left node falls back to its right segment when the left is
                                // missing or its pitch equals Math.PI / 2 or the second constant;
                                // a right node only falls back when its right segment is missing.
                                if (topSegment1 == null || (topSegment1 != null && (DoubleUtilities.IsDoublesEqual(Math.PI / 2, topSegment1.Pitch) || DoubleUtilities.IsDoublesEqual(4.71238898038469, topSegment1.Pitch)))) // if not on left then right
                                {
                                    topSegment1 = _frame.SearchTopProfileSegment(item.RightSegmentUID);
                                }
                            }
                            else {
                                topSegment1 = _frame.SearchTopProfileSegment(item.RightSegmentUID);
                                if (topSegment1 == null) {
                                    topSegment1 = _frame.SearchTopProfileSegment(item.LeftSegmentUID);
                                }
                            }




                            if (topSegment1 != null) {
                                var neededEndPointInt = 0;
                                Curve curve = topSegment1.ProfileCurve.GetLine();


                                var centerTop = false;
                                try {
                                    // When a beam-centre insert line exists it replaces the raw
                                    // profile line, and centerTop records that its end point
                                    // should later become the ridge's top.
                                    var lowerLine = new TopProfileInsertLineCalculator(_frameManager, 0d).GetTopInsertCurve(topSegment1, PlateInsertLineType.LastConnectableBeamCenter);
                                    if (lowerLine != null) {
                                        centerTop = true;
                                        curve = lowerLine;
                                    }
                                }
                                catch {
                                }

                                var start = CurveUtils.GetEndPoint(curve, 0);
                                var end = CurveUtils.GetEndPoint(curve, 1);

                                var trimedLine = LineUtils.NewLineUnbound(XYZ.Zero, dir);
                                var projectedStart = trimedLine.GetPointProjected(start);
                                var projectedEnd = trimedLine.GetPointProjected(end);
                                // The end index stays 0 unless both end points project onto the
                                // direction line; then GetNeededEndPontForProfileNode picks 0 or
                                // 1.
                                if (projectedStart != null && projectedEnd != null) {
                                    neededEndPointInt = GetNeededEndPontForProfileNode(item, curve);
                                }

                                var neededEndPoint = CurveUtils.GetEndPoint(curve, neededEndPointInt);

                                // Reference plane with the frame normal through the start of the
                                // host profile's first curve; the ridge foot point is projected
                                // onto it.
                                var plane = PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.FrameV.Normal, CurveUtils.GetEndPoint(_frameManager.FrameHostProfile.Profile[0], 0));


                                // May move the point onto a flat segment's insert line; when it
                                // does, centerTop is cleared so the top end comes from the profile
                                // hits instead of the curve end.
                                neededEndPoint = FixTopRidgePointBetweenSlopedNonSloped(_frameManager, item, topSegment1, neededEndPointInt, neededEndPoint, ref centerTop);



                                neededEndPoint = ProjectionUtils.PointProjectionOnPlane(plane, neededEndPoint);


                                var upDir = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                                var line = LineUtils.NewLineUnbound(neededEndPoint, upDir);

                                List<XYZ> points = new List<XYZ>();
                                if (line != null) {



                                    ProfileCurveModelIntersectManager profileIntersectManager = new ProfileCurveModelIntersectManager(_frameManager.FrameHostProfileCurveModel, _frameManager.DatumPlane);

                                    // Vertical line through the point cut with the host profile;
                                    // hits are sorted along BottomToTop so First is the lowest and
                                    // Last the highest before being pushed onto the datum plane.
                                    List<XYZ> profileIntersections = profileIntersectManager.Intersect(line);


                                    if (profileIntersections != null && profileIntersections.Count > 0) {
                                        XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(upDir);


                                        profileIntersections.Sort(comparer);



                                        points = _frameManager.DatumPlane.PushPointsOnPlane(profileIntersections);
                                    }
                                }



                                if (Progress.IsShown && Progress.WasTerminatedByUser) {
                                    return;
                                }

                                // A missing ridge is created, an existing one only has its curve
                                // replaced, so beams already tied to the ridge stay with it.
                                if (item.Ridge == null) {
                                    // Fewer than two hits give no ridge, and the UID lines below
                                    // are then skipped for this node, as they are with no hit.
                                    if (points.Count >= 2) {
                                        var lastPoint = points.Last();
                                        if (centerTop) {
                                            // With centerTop still set the top end is the insert
                                            // curve's own end point, taken before the plane
                                            // projection.
                                            lastPoint = CurveUtils.GetEndPoint(curve, neededEndPointInt);
                                        }
                                        item.Ridge = new Ridge(LineUtils.NewLineBound(points.First(), lastPoint), 0);
                                    }

                                }
                                else {
                                    if (points.Count >= 2) {
                                        var lastPoint = points.Last();
                                        if (centerTop) {
                                            lastPoint = CurveUtils.GetEndPoint(curve, neededEndPointInt);
                                        }
                                        item.Ridge.ProfileCurve.SetCurve(LineUtils.NewLineBound(points.First(), lastPoint));
                                    }
                                }

                                if (item.Ridge != null && points.Count > 0) {
                                // Bottom UID comes from the bottom segment connected at the lowest
                                // hit, top UID from the segment the ridge was built from.
                                item.Ridge.BottomUID = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame).GetConnectedBottomSegmentUid(points.First());
                                item.Ridge.TopUID = topSegment1.UID;
                                }


                            }
                        }
                    }

                } 


            }

            catch { }
        }


        /// <summary>
        /// Only acts when the top plates are not symmetrical and the node needs no vertical stud.
        /// If exactly one of the two segments at the node is parallel to LeftToRight, it takes this
        /// segment's left half-plane for end 0 or right half-plane for end 1, and cuts the
        /// beam-centre insert curve of whichever segment is the parallel one with it. A hit
        /// replaces the point and clears topSegmentFound; otherwise the point comes back unchanged.
        /// </summary>
        public static  XYZ FixTopRidgePointBetweenSlopedNonSloped(WallFramingManager frameManager, TopProfileNode profileNode, ProfileSegment topSegment, int neededEnd, XYZ point, ref bool topSegmentFound) {
            XYZ neededEndPoint = point;
            if (!PlatesDifferentBlocksHelper.IsPlatesSymmetrical(frameManager.Frame, StudType.TopStud) && !profileNode.NeedsVerticalStud) {
                var left = true;
                ProfileSegment secondCurve = RidgeStudUpdater.GetOtherTopSegment(frameManager.Frame, profileNode, topSegment, out left);
                if (secondCurve != null) {
                    var parallel1 = secondCurve.IsParallel(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    var parallel2 = topSegment.IsParallel(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    // Two flat or two sloped segments need no correction, so the point is kept.
                    if (parallel1 != parallel2) {
                        var tp = topSegment.LeftHalfPlane?.Plane;
                        if (neededEnd == 1) tp = topSegment.RightHalfPlane?.Plane;
                        if (tp!= null) {
                            if (parallel1) {
                                var curve = new TopProfileInsertLineCalculator(frameManager, 0d).GetTopInsertCurve(secondCurve, PlateInsertLineType.LastConnectableBeamCenter);
                                var point2 = curve.CurvePlaneIntersection(tp, true);
                                if (point2 != null) {
                                    neededEndPoint = point2;
                                    topSegmentFound = false;
                                }

                            }
                            else {
                                var curve = new TopProfileInsertLineCalculator(frameManager, 0d).GetTopInsertCurve(topSegment, PlateInsertLineType.LastConnectableBeamCenter);
                                var point2 = curve.CurvePlaneIntersection(tp, true);
                                if (point2 != null) {
                                    neededEndPoint = point2;
                                    topSegmentFound = false;
                                }
                            }
                        }
                    }
                }
            }
            return neededEndPoint;
        }
        /// <summary>
        /// Bottom mirror of FixTopRidgePointBetweenSlopedNonSloped, using bottom insert curves and
        /// FindOtherSegmentBottom; the symmetry test still passes StudType.TopStud. A hit moves the
        /// point and clears the flag, which CreateBottomRidges reads as centerTop.
        /// </summary>
        public static XYZ FixBottomRidgePointBetweenSlopedNonSloped(WallFramingManager frameManager, BottomProfileNode profileNode, ProfileSegment segment, int neededEnd, XYZ point, ref bool topSegmentFound) {
            XYZ neededEndPoint = point;
            if (!PlatesDifferentBlocksHelper.IsPlatesSymmetrical(frameManager.Frame, StudType.TopStud) && !profileNode.NeedsVerticalStud) {
                var left = true;
                var secondCurve = RidgeStudUpdater.FindOtherSegmentBottom(frameManager.Frame, profileNode, segment, ref left);
                if (secondCurve != null) {
                    var parallel = secondCurve.IsParallel(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    var parallel2 = segment.IsParallel(frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    if (parallel != parallel2) {
                        var tp = segment.LeftHalfPlane?.Plane;
                        if (neededEnd == 1) tp = segment.RightHalfPlane?.Plane;
                        if (tp != null) {
                            if (parallel) {
                                var curve = new BottomProfileInsertLineCalculator(frameManager, 0d).GetBottomSegmentInsertCurve2(secondCurve, PlateInsertLineType.LastConnectableBeamCenter);
                                var point2 = curve.CurvePlaneIntersection(tp, true);
                                if (point2 != null) {
                                    neededEndPoint = point2;
                                    topSegmentFound = false;
                                }

                            }
                            else {
                                var curve = new BottomProfileInsertLineCalculator(frameManager, 0d).GetBottomSegmentInsertCurve2(segment, PlateInsertLineType.LastConnectableBeamCenter);
                                var point2 = curve.CurvePlaneIntersection(tp, true);
                                if (point2 != null) {
                                    neededEndPoint = point2;
                                    topSegmentFound = false;
                                }

                            }
                        }
                    }
                }
            }
            return neededEndPoint;
        }

        /// <summary>
        /// Bottom counterpart of CreateTopRidges. The ridge runs from Last down to First (or to the
        /// bottom insert line's point), the reverse of the top order, and the top UID comes from the
        /// last (highest) point.
        /// </summary>
        void CreateBottomRidges() {
            // Same node selection as the top pass: fewer than two nodes returns early, and the
            // last right node is skipped while a live last left node exists.
            try {
                BottomProfileNode leftProfile = null;
                BottomProfileNode rightProfile = null;
                try {
                    leftProfile = _frame.BottomProfileNodes.FindLast(x => x is BottomLeftProfileNode);
                    rightProfile = _frame.BottomProfileNodes.FindLast(x => x is BottomRightProfileNode);
                }
                catch { }
                if (_frame.BottomProfileNodes.Count < 2) {
                    return;
                }



                foreach (BottomProfileNode item in _frame.BottomProfileNodes) {
                    if (item != null && !item.Deleted) {
                        if (leftProfile == null || rightProfile == null || (rightProfile.UID != item.UID) || leftProfile.Deleted) {
                            XYZ dir = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                            ProfileSegment bottomSegment = null;
                            if (item is BottomLeftProfileNode) {
                                bottomSegment = _frame.SearchBottomProfileSegment(item.LeftSegmentUID);
                                // The left node's pitch fallback uses the same two constants as
                                // the top pass.
                                if (bottomSegment == null || (bottomSegment != null && (DoubleUtilities.IsDoublesEqual(Math.PI / 2, bottomSegment.Pitch) || DoubleUtilities.IsDoublesEqual(4.71238898038469, bottomSegment.Pitch)))) // if not on left then right
                                {
                                    bottomSegment = _frame.SearchBottomProfileSegment(item.RightSegmentUID);
                                }
                            }
                            else {
                                bottomSegment = _frame.SearchBottomProfileSegment(item.RightSegmentUID);
                                if (bottomSegment == null) {
                                    bottomSegment = _frame.SearchBottomProfileSegment(item.LeftSegmentUID);
                                }
                            }


                            if (bottomSegment != null) {
                                var neededEndPointInt = 0;
                                Curve curve = bottomSegment.ProfileCurve.GetLine();

                                var centerTop = false;
                                try {
                                    // The bottom beam-centre insert line, when found, replaces the
                                    // raw profile line and sets centerTop.
                                    var lowerLine = new BottomProfileInsertLineCalculator(_frameManager, 0d).GetBottomSegmentInsertCurve2(bottomSegment, PlateInsertLineType.LastConnectableBeamCenter);
                                    if (lowerLine != null) {
                                        centerTop = true;
                                        curve = lowerLine;
                                    }
                                }
                                catch { }

                                var start = CurveUtils.GetEndPoint(curve, 0);
                                var end = CurveUtils.GetEndPoint(curve, 1);

                                var trimedLine = LineUtils.NewLineUnbound(XYZ.Zero, dir);
                                var projectedStart = trimedLine.GetPointProjected(start);
                                var projectedEnd = trimedLine.GetPointProjected(end);
                                if(projectedStart != null && projectedEnd != null) {
                                    neededEndPointInt = GetNeededEndPontForProfileNode(item, curve);
                                }

                                var neededEndPoint = CurveUtils.GetEndPoint(curve, neededEndPointInt);
                                

                                var plane = PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.FrameV.Normal, CurveUtils.GetEndPoint(_frameManager.FrameHostProfile.Profile[0], 0));

                                // Runs before the plane projection, so a moved point is projected
                                // like any other.
                                neededEndPoint = FixBottomRidgePointBetweenSlopedNonSloped(_frameManager, item, bottomSegment, neededEndPointInt, neededEndPoint, ref centerTop);

                                neededEndPoint = ProjectionUtils.PointProjectionOnPlane(plane, neededEndPoint);


                                var upDir = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                                var line = LineUtils.NewLineUnbound(neededEndPoint, upDir);
                                List<XYZ> points = new List<XYZ>();
                                if (line != null) {


                                    ProfileCurveModelIntersectManager profileIntersectManager = new ProfileCurveModelIntersectManager(_frameManager.FrameHostProfileCurveModel, _frameManager.DatumPlane);

                                    // Hits are sorted bottom to top, which makes points.First()
                                    // the lowest profile hit.
                                    List<XYZ> profileIntersections = profileIntersectManager.Intersect(line);


                                    if (profileIntersections != null && profileIntersections.Count > 0) {
                                        XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(upDir);


                                        profileIntersections.Sort(comparer);

                                        points = _frameManager.DatumPlane.PushPointsOnPlane(profileIntersections);
                                    }


                                }
                                // A user abort returns straight away, leaving later nodes without
                                // updated ridges.
                                if (Progress.IsShown && Progress.WasTerminatedByUser) {
                                    return;
                                }


                                // Fewer than two hits leave the ridge as it was, or absent, and
                                // the UID lines below need at least one hit.
                                if (item.Ridge == null) {
                                    if (points.Count >= 2) {
                                        var lastPoint = points.First();

                                        if (centerTop) {
                                            lastPoint = CurveUtils.GetEndPoint(curve, neededEndPointInt);
                                        }


                                        item.Ridge = new Ridge(LineUtils.NewLineBound(points.Last(), lastPoint),0);
                                    }

                                }
                                else {
                                    if (points.Count >= 2) {
                                        var lastPoint = points.First();

                                        if (centerTop) {
                                            lastPoint = CurveUtils.GetEndPoint(curve, neededEndPointInt);
                                        }


                                        item.Ridge.ProfileCurve.SetCurve(LineUtils.NewLineBound(points.Last(), lastPoint));
                                    }
                                }

                                if (item.Ridge != null && points.Count > 0) {
                                // The bottom UID is always the segment the ridge was built from.
                                item.Ridge.BottomUID = bottomSegment.UID;

                                item.Ridge.TopUID = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame).GetConnectedTopSegmentUid(points.Last());
                                }
                            }


                        }
                    }

                }

            }


            catch {
            }
        }

    }
}

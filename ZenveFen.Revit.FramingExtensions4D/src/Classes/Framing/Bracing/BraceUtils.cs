/*
 * Adds a diagonal brace to a wall frame from two picked studs or plates. AddBrace asks the user
 * for the second member and puts the two ends in order. It then builds the brace line from the
 * picked points and the corner members around them, and checks that line against openings and the
 * allowed angle range. If the checks pass, it creates the beam instance and registers it with the
 * frame's bracing manager. The other helpers set the brace's slope parameter, clear or set its
 * insert-left/right flags and pick its family symbol; every return except the final commit returns
 * Cancelled, and any exception is swallowed.
 */
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing {
/// <summary>
/// Static helpers with no fields of their own; all state lives in the frame, the brace settings,
/// the global settings and the Revit document passed in.
/// </summary>
public static class BraceUtils {
    /// <summary>
    /// Starts from a member already picked together with its pick point and asks the user for the
    /// second member. On success it commits the global transaction and returns Succeeded. endStud
    /// and endStudPickedPoint return the second pick, but after an end swap they hold the first
    /// pick instead. bracePossition is only stored on the new segment, while braceSettings drives
    /// the member filter, the symbol, the offsets and the angle limits.
    /// </summary>
    public static Autodesk.Revit.UI.Result AddBrace(Autodesk.Revit.UI.UIDocument _uidoc, ZenveFen.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames frameAndHost, Autodesk.Revit.DB.FamilyInstance startStudPicked, Autodesk.Revit.DB.XYZ startStudPickedPointPicked, out Autodesk.Revit.DB.FamilyInstance endStud, out Autodesk.Revit.DB.XYZ endStudPickedPoint, ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton bracePossition, BracingInfo braceSettings) {
        // Both out values are cleared first so that every return path, including the swallowed
        // exception, leaves them assigned.
        endStudPickedPoint = null;
        endStud = null;
        try {
            Autodesk.Revit.DB.Document doc = _uidoc.Document;
            Autodesk.Revit.DB.FamilyInstance startStud = startStudPicked;
            Autodesk.Revit.DB.XYZ startStudPickedPoint = startStudPickedPointPicked;
            // Without a frame and host nothing is asked of the user and the method falls through
            // to Cancelled.
            if (frameAndHost != null) {
                // Only the first frame of the selection is braced.
                ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame = frameAndHost.Frames[0];
                ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost FrameHost = frameAndHost.FrameHost;
                ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType stude = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.INVALID;
                // Whether the start member is found among the frame's horizontal members decides
                // which symbol, curve and end-info rules are used for it later.
                bool IsStartHorizontal = frame.SearchAnyHorizontalStud(startStud.UniqueId, out stude) != null;
                if (frame != null) {
                    // Makes sure frame.BracingManager exists before the new brace is added to its
                    // Braces list further down.
                    frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());
                }
                bool isNotCornerBrace = true;
                // If reading IsCornerBrace throws, the variable keeps its default of true and the
                // first branch is skipped.
                try {
                    isNotCornerBrace = braceSettings.IsCornerBrace;
                }
                catch {
                }
                // The variable holds IsCornerBrace itself, so this branch serves non-corner
                // braces: the user may pick any stud or plate of the same frame except existing
                // brace beams.
                if (!isNotCornerBrace) {
                    ZenveFen.Revit.FramingExtensions4D.Classes.Selection.StudInNeededFrameSelectionFilter studFilt = new ZenveFen.Revit.FramingExtensions4D.Classes.Selection.StudInNeededFrameSelectionFilter(frame, new ZenveFen.Revit.FramingExtensions4D.Classes.Selection.StudSelectionFilter());
                    studFilt.DontAcceptBraceBeams = true;
                    endStud = ZenveFen.Revit.FramingExtensions4D.Classes.Selection.StudSelectionManager.GetSingleStud(_uidoc, frame, out endStudPickedPoint, ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("messageSelectStudOrPlate", ""), studFilt);
                }
                else if (IsStartHorizontal && !braceSettings.IsCornerBrace) {
                    endStud = ZenveFen.Revit.FramingExtensions4D.Classes.Selection.StudSelectionManager.GetSingleStud(_uidoc, frame, out endStudPickedPoint, ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("messageSelectStudOrPlate", ""), new ZenveFen.Revit.FramingExtensions4D.Classes.Selection.OnlyHorizontalStudSelectionFilter(frame));
                }
                else if (braceSettings.IsCornerBrace) {
                    string mess = ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("messageSelectStudOrPlate", "");
                    if (braceSettings.IsCornerBrace) {
                        mess = ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("messageSelectStud", "");
                    }
                    endStud = ZenveFen.Revit.FramingExtensions4D.Classes.Selection.StudSelectionManager.GetSingleStud(_uidoc, frame, out endStudPickedPoint, mess, new ZenveFen.Revit.FramingExtensions4D.Classes.Selection.OnlyVerticalStudSelectionFilter(doc, frame));
                }
                // Clears the selection left by the pick prompt whether or not a member was chosen.
                ZenveFen.ElementUtils.SelectionUtils.ClearSelection(_uidoc);
                // A null endStud means the pick produced no member, and the method then ends with
                // Cancelled.
                if (endStud != null) {
                    Autodesk.Revit.DB.XYZ BottomToTop = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                    Autodesk.Revit.DB.XYZ vect = ZenveFen.Geometry.VectorUtils.GetVector(startStudPickedPoint, endStudPickedPoint);
                    bool isReversedStructuralLine = false;
                    // When the vector from the first to the second pick point is not on the
                    // BottomToTop side, a normal brace swaps its studs and points so that
                    // start-to-end follows BottomToTop; a corner brace keeps its ends. In both
                    // cases isReversedStructuralLine records this and is later stored as
                    // BraceDrawDirectionIsFromTopToBottom and passed to ApplyBraceOffsets.
                    if (!ZenveFen.Geometry.VectorUtils.IsVectorPointingToSide(vect, BottomToTop)) {
                        if (!braceSettings.IsCornerBrace) {
                            ZenveFen.Utilities.GenericUtils.SwapUtills.Swap(ref endStudPickedPoint, ref startStudPickedPoint);
                            ZenveFen.Utilities.GenericUtils.SwapUtills.Swap(ref startStud, ref endStud);
                            // The start member changed with the swap, so its horizontal flag is
                            // computed again.
                            IsStartHorizontal = frame.SearchAnyHorizontalStud(startStud.UniqueId, out stude) != null;
                        }
                        isReversedStructuralLine = true;
                    }
                    if (frame != null) {
                        frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());
                        // This check runs only after both ends are chosen, and nothing has been
                        // created when it cancels.
                        if (!braceSettings.InsertBraces) {
                            ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageBracingIsNotAllowed"), System.Windows.Forms.MessageBoxIcon.Warning);
                            return global::Autodesk.Revit.UI.Result.Cancelled;
                        }
                        Autodesk.Revit.DB.FamilySymbol smb = GetBraceSymbol(braceSettings, frame, startStud, IsStartHorizontal);
                        // A running progress bar that the user stopped cancels the brace before
                        // any element is made.
                        if (Ac.ProgressBar.Progress.IsShown) {
                            if (Ac.ProgressBar.Progress.WasTerminatedByUser) {
                                return global::Autodesk.Revit.UI.Result.Cancelled;
                            }
                        }
                        ZenveFen.Revit.FramingExtensions4D.Classes.Profile.FrameVectors frameVectors = frame.CommonWallFrameInfo.FrameV;
                        Autodesk.Revit.DB.XYZ LeftToRight = frameVectors.LeftToRight;
                        bool IsEndHorizontal = frame.SearchAnyHorizontalStud(endStud.UniqueId, out stude) != null;
                        // endCurve belongs to the start member and endCurve2 to the end member;
                        // every later start/end pair keeps this pairing.
                        Autodesk.Revit.DB.Curve endCurve = ZenveFen.Geometry.LocationUtils.GetLocationCurveCurve(startStud);
                        Autodesk.Revit.DB.Curve endCurve2 = ZenveFen.Geometry.LocationUtils.GetLocationCurveCurve(endStud);
                        // For corner braces, a horizontal member is represented by the curve from
                        // GetHorizontalCurve instead of its location curve.
                        if (braceSettings.IsCornerBrace && IsStartHorizontal) {
                            endCurve = ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller.IntersectingVerticalElementsProvider.GetHorizontalCurve(startStud);
                        }
                        if (braceSettings.IsCornerBrace && IsEndHorizontal) {
                            endCurve2 = ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller.IntersectingVerticalElementsProvider.GetHorizontalCurve(endStud);
                        }
                        Autodesk.Revit.DB.XYZ start = ZenveFen.Geometry.CurveUtils.GetEndPoint(endCurve, 0);
                        Autodesk.Revit.DB.XYZ end = ZenveFen.Geometry.CurveUtils.GetEndPoint(endCurve2, 1);
                        Autodesk.Revit.DB.XYZ normal = FrameHost.Fv.Normal;
                        // The working plane passes through the start curve's first end point and
                        // uses the host's normal, so both brace ends are measured in the frame's
                        // plane.
                        Autodesk.Revit.DB.Plane pl = ZenveFen.Geometry.PlaneUtils.NewPlane(normal, start);
                        // Pick points are projected onto their member curves, so the brace
                        // direction is taken between points on the two curves rather than between
                        // the raw clicks.
                        startStudPickedPoint = ZenveFen.Geometry.ProjectionUtils.GetPointProjected(endCurve, startStudPickedPoint);
                        endStudPickedPoint = ZenveFen.Geometry.ProjectionUtils.GetPointProjected(endCurve2, endStudPickedPoint);
                        Autodesk.Revit.DB.XYZ resultVectorDirOnPlane = ZenveFen.Geometry.VectorUtils.GetVectorOnPlane(startStudPickedPoint, endStudPickedPoint, pl);
                        // The left-to-right vector is picked from the frame's LeftToRight and the
                        // brace direction. The start end receives it negated and the end end
                        // receives it as is, so the two ends get opposite directions.
                        Autodesk.Revit.DB.XYZ recalculatedLeftRightVector = ZenveFen.Geometry.VectorUtils.PickVector(frame.CommonWallFrameInfo.FrameV.LeftToRight, resultVectorDirOnPlane);
                        // If no segment is found for a member and null comes back, the UID access
                        // below throws and the outer catch ends the method with Cancelled.
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalFrameSegment startVerticalFrame = frame.FindAnySegmentByBeamUid(startStud.UniqueId, out stude);
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalFrameSegment endVerticalFrame = frame.FindAnySegmentByBeamUid(endStud.UniqueId, out stude);
                        // The as-casts give a null line when a member curve is not a straight
                        // Line.
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.LineBeamAndSegmentUID startBeam = new ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.LineBeamAndSegmentUID(endCurve as Autodesk.Revit.DB.Line, startVerticalFrame.UID, startStud, ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.INVALID);
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.LineBeamAndSegmentUID endBeam = new ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.LineBeamAndSegmentUID(endCurve2 as Autodesk.Revit.DB.Line, endVerticalFrame.UID, endStud, ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.INVALID);
                        // Each end info supplies the point where the brace meets its member
                        // (IntersectionPoint), how that member was picked (PickedSegmentType) and,
                        // through GetCornerBeams, the corner members around it.
                        BracingPickedPointInfo startPInfo = BracingPickedPointInfoUtils.GetBraceEndInfo(doc, startStudPickedPoint, frame, endCurve, IsStartHorizontal, pl, recalculatedLeftRightVector.Negate(), startBeam, braceSettings);
                        BracingPickedPointInfo endPInfo = BracingPickedPointInfoUtils.GetBraceEndInfo(doc, endStudPickedPoint, frame, endCurve2, IsEndHorizontal, pl, recalculatedLeftRightVector, endBeam, braceSettings);
                        Autodesk.Revit.DB.XYZ startPickedPointBeamIntersection = startPInfo.IntersectionPoint;
                        Autodesk.Revit.DB.XYZ endPickedPointBeamIntersection = endPInfo.IntersectionPoint;
                        Autodesk.Revit.DB.FamilyInstance stud_topRight = null;
                        Autodesk.Revit.DB.FamilyInstance stud_topLeft = null;
                        // The start end supplies the bottom corner members. The top ones are read
                        // from the end only when both bottom ones exist; otherwise they stay null
                        // and are passed on as null to the offset, start/end and slope steps.
                        startPInfo.GetCornerBeams(doc, out var stud_bottomLeft, out var stud_bottomRight);
                        if (stud_bottomRight != null && stud_bottomLeft != null) {
                            endPInfo.GetCornerBeams(doc, out stud_topLeft, out stud_topRight);
                        }
                        bool reversePointsIfNeeded = isReversedStructuralLine;
                        // Moves both intersection points in place according to the brace settings
                        // and the corner members; the brace line is built from the moved points.
                        BracingManager.ApplyBraceOffsets(frame, resultVectorDirOnPlane, recalculatedLeftRightVector, startPInfo, endPInfo, ref startPickedPointBeamIntersection, ref endPickedPointBeamIntersection, stud_bottomLeft, stud_bottomRight, stud_topLeft, stud_topRight, braceSettings, reversePointsIfNeeded);
                        Autodesk.Revit.DB.Line bracingLine = ZenveFen.Geometry.LineUtils.NewLineBound(startPickedPointBeamIntersection, endPickedPointBeamIntersection);
                        // When the tool settings forbid braces through openings, the line is
                        // tested against the frame's opening boxes and the operation cancels on
                        // the first hit.
                        if (bracingLine != null && !frame.CommonWallFrameInfo.ToolsSettings.AllowBraceAnOpeningIntersection) {
                            System.Collections.Generic.List<ZenveFen.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> openingBoxes = ZenveFen.Revit.FramingExtensions4D.Classes.Bounding.OrientedXyzBoxUtils.GetOpeningBoxes(frame, FrameHost.Document, false, false, false, true, null);
                            if (openingBoxes != null && openingBoxes.Count > 0 && openingBoxes.Any(delegate (ZenveFen.Revit.Extentions.Calculate.Intersections.OrientedXYZBox x) {
                                return x.IsIntersecting(bracingLine);
                            })) {
                                ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageBracingIntersectOpening"), System.Windows.Forms.MessageBoxIcon.Warning);
                                return global::Autodesk.Revit.UI.Result.Cancelled;
                            }
                        }
                        // The smallest angle between the brace and LeftToRight, in Revit's
                        // internal angle unit (radians), is checked against both limits before any
                        // element exists. For example, a brace rising 1 ft over 1 ft across gives
                        // about 0.785 (45 degrees), which passes with MinimumAngle 0.524 and
                        // MaximumAngle 1.047.
                        double result = ZenveFen.Geometry.AngleUtils.GetMinAngle(ZenveFen.Geometry.VectorUtils.GetVector(startPickedPointBeamIntersection, endPickedPointBeamIntersection), LeftToRight);
                        if (result < braceSettings.MinimumAngle) {
                            // The message shows the measured angle and the limit, both converted
                            // to the document's display angle unit without rounding.
                            ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageBracingAngleLessThanMin", new object[2] {
                                ZenveFen.Revit.UnitUtilities.MyUnit.ConvertFromApiWithRounding(result, doc.GetUnits().GetFormatOptions(Autodesk.Revit.DB.UnitType.UT_Angle).DisplayUnits, Autodesk.Revit.DB.UnitType.UT_Angle, doc, roundingOnOff: false).ToString(),
                                ZenveFen.Revit.UnitUtilities.MyUnit.ConvertFromApiWithRounding(braceSettings.MinimumAngle, doc.GetUnits().GetFormatOptions(Autodesk.Revit.DB.UnitType.UT_Angle).DisplayUnits, Autodesk.Revit.DB.UnitType.UT_Angle, doc, roundingOnOff: false).ToString()
                            }), System.Windows.Forms.MessageBoxIcon.Warning);
                            return global::Autodesk.Revit.UI.Result.Cancelled;
                        }
                        if (result > braceSettings.MaximumAngle) {
                            ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageBracingAngleMoreThanMax", new object[2] {
                                ZenveFen.Revit.UnitUtilities.MyUnit.ConvertFromApiWithRounding(result, doc.GetUnits().GetFormatOptions(Autodesk.Revit.DB.UnitType.UT_Angle).DisplayUnits, Autodesk.Revit.DB.UnitType.UT_Angle, doc, roundingOnOff: false).ToString(),
                                ZenveFen.Revit.UnitUtilities.MyUnit.ConvertFromApiWithRounding(braceSettings.MaximumAngle, doc.GetUnits().GetFormatOptions(Autodesk.Revit.DB.UnitType.UT_Angle).DisplayUnits, Autodesk.Revit.DB.UnitType.UT_Angle, doc, roundingOnOff: false).ToString()
                            }), System.Windows.Forms.MessageBoxIcon.Warning);
                            return global::Autodesk.Revit.UI.Result.Cancelled;
                        }
                        // The brace is placed as a structural beam along the checked line. It uses
                        // the settings symbol and the level of the start member, which after a
                        // swap is the second pick.
                        Autodesk.Revit.DB.FamilyInstance fam = ZenveFen.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(doc, bracingLine, smb, ZenveFen.ElementUtils.LevelUtils.GetLevel(startStud), Autodesk.Revit.DB.Structure.StructuralType.Beam);
                        // DissallowJoins is read through .Value, so the tool settings must hold a
                        // value here; a missing one throws and ends the method through the outer
                        // catch.
                        if (frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value) {
                            ZenveFen.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.DisallowJoins(fam);
                        }
                        // Writes the host's UniqueId onto the new instance.
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.StudInfo.PersistOn(fam, FrameHost.UniqueId, "");
                        // Regenerations between steps let each later parameter write work on the
                        // geometry and values set by the previous one.
                        ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(fam.Document);
                        ZenveFen.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.SetReferenceLevel(fam, ZenveFen.ElementUtils.LevelUtils.GetLevel(startStud));
                        ZenveFen.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.SetCenterAndOtherCommonParameters(fam, frame.GetCreateBeamData());
                        ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(fam.Document);
                        // Clears any insert-left/right flags the new instance carries before the
                        // brace updater sets its side offsets.
                        ResetBraceInsertLeftRightParameter(fam);
                        // The segment records the brace line, the position, the build-in-place
                        // flag, both end infos and the draw direction. The new instance is
                        // attached to its profile curve, and the segment is appended to
                        // frame.BracingManager.Braces.
                        ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DiagonalFrameSegment bracing = new ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DiagonalFrameSegment(bracingLine, 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left, bracePossition, braceSettings.BuildInPlace, braceSettings) {
                            StartInfo = startPInfo,
                            EndInfo = endPInfo,
                            BraceDrawDirectionIsFromTopToBottom = reversePointsIfNeeded
                        };
                        bracing.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FramingBeam(fam, ""));
                        frame.BracingManager.Braces.Add(bracing);
                        // The updater is taken before the try so that its MainLayer is available
                        // to the finally block.
                        ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.FramingUpdater updaterForFrame = ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.FramingUpdater.GetUpdaterForFrame(FrameHost, frame);
                        // Places, marks, copes and updates the brace. The finally block persists
                        // the frame, now holding the new brace, on the host even if a step throws;
                        // the exception then still reaches the outer catch and the method returns
                        // Cancelled.
                        try {
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater.SetBraceStartEndData(bracing, fam, stud_bottomRight, stud_bottomLeft, stud_topRight, stud_topLeft, frame);
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater.SetLeftRightAndSideOffsetAndRotate(fam, bracing, frame, startStud.Symbol, braceSettings);
                            ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(doc);
                            ZenveFen.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.SetExtended(fam, false);
                            if (frame.BracingManager != null) {
                                ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(doc);
                                // Marks are assigned across the whole bracing manager using the
                                // BracingStud type.
                                updaterForFrame.GetFrameMarker().SetFramingMark(frame.BracingManager, ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.BracingStud);
                            }
                            ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(fam.Document);
                            double copeDistance = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
                            System.Collections.Generic.List<Autodesk.Revit.DB.FamilyInstance> cuts = frame.GetCutOpeningNoggingBeams(doc);
                            System.Collections.Generic.List<Autodesk.Revit.DB.FamilyInstance> braces = frame.GetBracingBeams(doc);
                            // Copes the new brace against the frame's cut opening nogging beams
                            // and its bracing beams, within the coping distance and the end search
                            // distance.
                            ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameCutUtils.CopeBracingWithSearch(doc, fam, copeDistance, frame.GetCutOnEndsSearchDistance(false), braceSettings, frame, cuts, braces);
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater.FindLeftRightPlatesForBrace(frame, bracing, doc);
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater.UpdateBraceParameters(fam, bracing, frame, frame.CommonWallFrameInfo.FrameV);
                        }
                        finally {
                            frame.PersistOn(FrameHost, updaterForFrame.MainLayer);
                        }
                        // A horizontally picked start uses the bottom-left corner member for the
                        // bottom slope, otherwise the bottom-right one; the top end mirrors this
                        // with top-left and top-right. These members may be null when the corner
                        // lookups found none.
                        if (startPInfo.PickedSegmentType == BracePickedType.Horizontal) {
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater.SetBracingBottomSlope(fam, stud_bottomLeft, frame);
                        }
                        else {
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater.SetBracingBottomSlope(fam, stud_bottomRight, frame);
                        }
                        if (endPInfo.PickedSegmentType == BracePickedType.Horizontal) {
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater.SetBracingTopSlope(fam, stud_topLeft, frame);
                        }
                        else {
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater.SetBracingTopSlope(fam, stud_topRight, frame);
                        }
                        // Parameters are copied first from the vertical stud symbol and then from
                        // the start's joined corner member, chosen as for the bottom slope, so the
                        // joined member's values are written last.
                        ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.CopyParameters(updaterForFrame._frameManager.FramingSymbols.VerticalStudSymbol.Symbol, null, fam);
                        if (startPInfo.PickedSegmentType == BracePickedType.Horizontal) {
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.CopyParameterFromJoinedElement(fam, stud_bottomLeft);
                        }
                        else {
                            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.CopyParameterFromJoinedElement(fam, stud_bottomRight);
                        }
                        // result is the angle already checked against the limits; SetBraceAngle
                        // gives it a sign from the line's direction.
                        SetBraceAngle(result, bracingLine, frameVectors, fam);
                        ZenveFen.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.SetBuildInPlace(fam, braceSettings.BuildInPlace);
                        ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(doc);
                        // Formula-driven parameters are computed for this one instance at both
                        // ends, along the frame's start-to-end direction.
                        BeamAutoParameterFiller.AutoCalculateFormulas(doc, frame, new System.Collections.Generic.List<Autodesk.Revit.DB.FamilyInstance> {
                        fam
                    }, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both);
                        // A full frame update runs only for non-corner braces, and only when
                        // neither global short-update setting is on.
                        if ((!GLOBAL_SETTINGS.UseShortUpdateWerePossible && !braceSettings.IsCornerBrace) && !GLOBAL_SETTINGS.BraceOperationsAlwaysForceShortUpdate) {
                            updaterForFrame.UpdateFrame(frame);
                        }
                        // The global transaction is committed only on this success path.
                        ZenveFen.Revit.Extentions.InsertElements.GlobalTransaction.CommitTransactionWallPlus();
                        return global::Autodesk.Revit.UI.Result.Succeeded;
                    }
                }
            }
        }
        catch {
        }
        // Reached when there is no frame or host, when no second member was picked, or when any
        // step threw.
        return global::Autodesk.Revit.UI.Result.Cancelled;
    }

    /// <summary>
    /// Writes the brace angle to ROOF_SLOPE, with a sign taken from whether the line runs along or
    /// against LeftToRight. Angles equal to PI or PI/2, within the IsDoublesEqual tolerance, are
    /// written as 0. For example, an angle of 0.6 on a line whose direction has a negative dot
    /// product with LeftToRight writes -0.6.
    /// </summary>
    public static void SetBraceAngle(double angle, Autodesk.Revit.DB.Line bracingLine, ZenveFen.Revit.FramingExtensions4D.Classes.Profile.FrameVectors frameVectors, Autodesk.Revit.DB.FamilyInstance bracing) {
        try {
            if (ZenveFen.Utilities.DoubleUtilities.IsDoublesEqual(angle, System.Math.PI) || ZenveFen.Utilities.DoubleUtilities.IsDoublesEqual(angle, System.Math.PI / 2.0)) {
                angle = 0.0;
            }
            // If the direction cannot be computed, the angle is written without a sign change.
            try {
                Autodesk.Revit.DB.XYZ bracing2DDir = ZenveFen.Geometry.VectorUtils.GetVectorOfCurve(bracingLine);
                Autodesk.Revit.DB.XYZ leftToRight = frameVectors.LeftToRight;
                if (leftToRight.DotProduct(bracing2DDir) < 0) {
                    angle = -angle;
                }
            }
            catch {
            }
            // Any failure during the write is swallowed, so the caller gets no signal.
            ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.ROOF_SLOPE, angle);
        }
        catch {
        }
    }

    /// <summary>
    /// Sets BRACE_INSERT_LEFT and BRACE_INSERT_RIGHT to false where they read true, and regenerates
    /// only when at least one of them was changed.
    /// </summary>
    public static void ResetBraceInsertLeftRightParameter(Autodesk.Revit.DB.FamilyInstance bracing) {
        bool InsertLeft = ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.GetParameterValueAsBooleanNotNullable(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT);
        bool InsertRight = ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.GetParameterValueAsBooleanNotNullable(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT);
        if (InsertLeft) {
            ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
        }
        if (InsertRight) {
            ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
        }
        if (InsertLeft || InsertRight) {
            ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(bracing.Document);
        }
    }

    /// <summary>
    /// Sets at most one insert flag together with the matching side mark: right with external, or
    /// left with internal. With the rotate switch on, ToExternalSide gives right and ToInternalSide
    /// gives left. With it off, that pairing holds when brace2DDirection points to the
    /// startDirection side and swaps when it does not. Any other position sets nothing.
    /// </summary>
    public static void SetBraceInsertLeftRight(Autodesk.Revit.DB.FamilyInstance bracing, ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton bracePossition, Autodesk.Revit.DB.XYZ brace2DDirection, Autodesk.Revit.DB.XYZ startDirection) {
        bool isRotateBracesInFloorRoofSimmilarLogicAsWall = RotateBracesInFloorRoofSimmilarLogicAsWall();
        if (!isRotateBracesInFloorRoofSimmilarLogicAsWall) {
            if (bracePossition == ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton.ToExternalSide) {
                if (ZenveFen.Geometry.VectorUtils.IsVectorPointingToSide(brace2DDirection, startDirection)) {
                    ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                    ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsExternal(bracing, true);
                }
                else {
                    ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                    ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsInternal(bracing, true);
                }
            }
            else if (bracePossition == ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton.ToInternalSide) {
                if (ZenveFen.Geometry.VectorUtils.IsVectorPointingToSide(brace2DDirection, startDirection)) {
                    ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                    ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsInternal(bracing, true);
                }
                else {
                    ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                    ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsExternal(bracing, true);
                }
            }
        }
        else if (bracePossition == ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton.ToExternalSide) {
            ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsExternal(bracing, true);
        }
        else if (bracePossition == ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceAddPossiton.ToInternalSide) {
            ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(bracing, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
            ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsInternal(bracing, true);
        }
    }

    /// <summary>
    /// Returns true on every call; SetBraceInsertLeftRight reads it to choose between its two side
    /// mappings.
    /// </summary>
    public static bool RotateBracesInFloorRoofSimmilarLogicAsWall() {
        return true;
    }

    /// <summary>
    /// Returns the framing symbol from the brace settings for the frame's current layer width,
    /// treating it as a non-floor, not-yet-built frame; the start stud only supplies the document.
    /// </summary>
    public static Autodesk.Revit.DB.FamilySymbol GetBraceSymbol(BracingInfo braceSettings, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame, Autodesk.Revit.DB.FamilyInstance startStud, bool isStartHorizontal) {
        Autodesk.Revit.DB.Document doc = startStud.Document;
        Autodesk.Revit.DB.FamilySymbol smb = startStud.Symbol;
        smb = braceSettings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth(), isFloor: false, isFrameWasBuilt: false, null);
        return smb;
    }
}
}

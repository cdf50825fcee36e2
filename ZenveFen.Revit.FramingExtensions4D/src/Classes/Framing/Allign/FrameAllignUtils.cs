/*
 * Aligns the stud layout of a framing layer, either to the wood frame in the same host or to one
 * or two picked stud profile curves. It does this by recomputing the first and last stud distances
 * (DGL1/DGR1), the stud spacing type and the top profile center point on the frame's
 * CommonWallFrameInfo, then handing the result to FramingUpdater.UpdateFrame.
 * AllignFrameByMainFrame is the interactive entry point and AllignWithMainFrame is the hook used
 * by a framing manager. UpdateStudAllignement does the core work and calls GetDLRs once per stud
 * curve to turn projected distances into side spacings. All of these write in place to Frames[0]
 * of the WallAndFrames they receive and to the manager's ProfileTopCenterPoint.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using ZenveFen.Geometry.Comparers;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    public static class FrameAllignUtils
    {
        /// <summary>
        /// Asks the user for one stud and aligns the first frame of its host to the host's wood
        /// frame. It shows a warning and returns Cancelled when that first frame is itself wood,
        /// and shows a warning when the host has no wood frame. Any exception is swallowed and the
        /// Cancelled default is returned.
        /// </summary>
        public static Autodesk.Revit.UI.Result AllignFrameByMainFrame(UIDocument uiDoc)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Cancelled;
            try
            {
                FamilyInstance selectedStud = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames frameHostWithStud, FramingLocalizationUtils.GetString("messageSelectStudAllign", "Please select the stud, to perform the allignment"));
                if (selectedStud != null && frameHostWithStud != null)
                {
                    if (frameHostWithStud.Frames != null && frameHostWithStud.Frames.Count > 0)
                    {
                        // Only Frames[0] of the selection is aligned; other frames returned for
                        // the same host are ignored here.
                        TotalFrame allignFrame = frameHostWithStud.Frames[0];

                        if (allignFrame.GetConfigurationType() == ConfigurationType.Wood)
                        {
                            MessageBoxUtilities.ShowMessage(Localization.GetString("globalMessageSelectedFrameIsMainAllign"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                            return Result.Cancelled;
                        }
                        else
                        {
                            // The wood frame is looked up among all total frames of the host; Find
                            // returns the first wood match, or null when there is none.
                            List<TotalFrame> totalFrames = TotalFrameUtils.GetTotalFramesFromElement(frameHostWithStud.FrameHost);
                            TotalFrame totalWoodFrame = totalFrames.Find(x => x.GetConfigurationType() == ConfigurationType.Wood);
                            if (totalWoodFrame != null)
                            {
                                // The updater's _frameManager is replaced with a manager built on
                                // the align frame's main layer before the alignment runs, so the
                                // update works against that layer.
                                FramingUpdater updater = new FramingUpdater(frameHostWithStud.FrameHost, allignFrame);
                                WallFramingManager wallFramingMngr = new WallFramingManager(frameHostWithStud.FrameHost, allignFrame.LayerInfo.MainLayer, null, null);
                                updater._frameManager = wallFramingMngr;
                                bool wasAligned = updater.UpdateStudAllignement(uiDoc.Document, allignFrame, totalWoodFrame, frameHostWithStud.FrameHost);
                                // Succeeded is returned only when UpdateStudAllignement reports
                                // false; a true result falls through to the Cancelled value set at
                                // the start.
                                if (!wasAligned)
                                    return Autodesk.Revit.UI.Result.Succeeded;
                            }
                            else
                                MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageSelectedFrameHostHasNoMainFrame", ""), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Returns false and warns only when the frame's AutoAllignCripplesWithStuds setting is on
        /// and the caller asks to turn alignment off (allign is false). In every other case it
        /// returns true, including when reading the settings throws.
        /// </summary>
        public static bool IsAllignByCripplesAllowed(bool allign, TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value && !allign)
                {
                    MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("globalMessageCantDissalignCripples"), FramingLocalizationUtils.GetString("globalCaptionAutoAllignCripplesWithStuds", "")), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                    return false;
                }
            }
            catch { }
            return true;
        }

        /// <summary>
        /// True only for a frame whose configuration type is not a main-frame type and whose tool
        /// settings ask for alignment with the main frame.
        /// </summary>
        public static bool IsAllignWithMainFrameNeeded(this TotalFrame frame)
        {
            return !ConfigurationTypeUtils.IsMainFrame(frame.GetConfigurationType()) &&
           frame.CommonWallFrameInfo.ToolsSettings.AllignWithMainFrame;
        }

        /// <summary>
        /// Aligns the manager's frame to the host's main frame when IsAllignWithMainFrameNeeded
        /// allows it. On success it stores and locks the new top profile center point on the
        /// manager. If the main frame's vertical studs follow the grid, it then also aligns the
        /// studs by the project base point. Exceptions are swallowed and the manager is left as far
        /// as it got.
        /// </summary>
        public static void AllignWithMainFrame(WallFramingManager frameManager, FramingUpdater frameUpdater)
        {
            try
            {
                if (IsAllignWithMainFrameNeeded(frameManager.Frame))
                {
                    bool isAllignedWithMainFrame;
                    XYZ newProfileTopCenterPointIfAllignedWithMF;
                    TotalFrame mainFrame = TotalFrameUtils.GetMainFrame(frameManager.FrameHost);
                    frameUpdater.AlignByMainFrame(frameManager.FrameHost.Document, frameManager.Frame, mainFrame, frameManager.FrameHost, false, out isAllignedWithMainFrame, out newProfileTopCenterPointIfAllignedWithMF);
                    if (isAllignedWithMainFrame)
                    {
                        // The point is locked after it is set, which marks the aligned center as
                        // fixed on the manager.
                        frameManager.ProfileTopCenterPoint = newProfileTopCenterPointIfAllignedWithMF;
                        frameManager.ProfileTopCenterPointIsLocked = true;
                    }

                    if (mainFrame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid)
                    {
                        FrameAllignByProjectBasePointUtils.UpdateStudAllignemenByProjectBasePoint(frameManager);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Recomputes the stud spacing of allignFrame.Frames[0] so that a stud falls on
        /// studProfileCurve, and on studProfileCurve2 too when that is given. When allignWithFrame
        /// is given, it can also match that frame's spacing. It returns UpdateFrame's result, or
        /// false when a side segment is missing or runUpdateOperation is false. In both of those
        /// cases any spacing values already written stay on the frame.
        /// </summary>
        public static bool UpdateStudAllignement(FramingUpdater updater, Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, string studUID, WallFramingManager wallFramingMngr, FrameDatumPlane commonPlane, Curve studProfileCurve,
                                                 Curve studProfileCurve2 = null, DataClasses.DefaultConfig.Config.SpacingType explicitSpacingType = DataClasses.DefaultConfig.Config.SpacingType.Both, bool externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe = false,
                                                 bool runUpdateOperation = true)
        {
            bool originalWallFrameAllignmentOption = false;
            try
            {
                // The frame's grid-alignment flag is saved and switched off for the rest of this
                // method. The saved value is handed to UpdateFrame at the end.
                originalWallFrameAllignmentOption = wallFramingMngr.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid;
                wallFramingMngr.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid = false;
                if (studProfileCurve != null && studProfileCurve2 != null)
                {
                    // With two curves, they are sorted by CurveByDirectionComparer against the
                    // frame's start-to-end direction. After this, studProfileCurve holds the first
                    // curve in that order and studProfileCurve2 the second.
                    CurveByDirectionComparer strCmp = new CurveByDirectionComparer(allignFrame.Frames[0].CommonWallFrameInfo.StartToEndDirection.GetXYZ(), false);
                    var curveList = new List<Curve> { studProfileCurve, studProfileCurve2 };
                    curveList.Sort(strCmp);
                    studProfileCurve = curveList[0];
                    studProfileCurve2 = curveList[1];
                }
            }
            catch { }

            bool wasUpdateNeeded = false;
            var startSide = FrameSide.Left;
            var endSide = FrameSide.Right;
            var startSeg = allignFrame.Frames[0].SideSegments.Find(x => x.Side == startSide);
            var endSeg = allignFrame.Frames[0].SideSegments.Find(x => x.Side == endSide);
            // Both the Left and Right side segments are needed as reference lines; if either is
            // missing, nothing is changed past this point and false is returned.
            if (endSeg != null && startSeg != null)
            {
                // The spacing type is set first, because the branches below choose which distance
                // to store from the resulting StudSpacingType.
                SetStudSpacingType(studProfileCurve2, explicitSpacingType, allignFrame.Frames[0]);
                var startCurve = startSeg.ProfileCurve.GetLine();
                var endCurve = endSeg.ProfileCurve.GetLine();

                var doubleB = wallFramingMngr.FramingSymbols.VerticalStudSymbol.B;
                double halfBStart = doubleB / 2;
                double halfBEnd = doubleB / 2;
                double frameWidth = 0;
                try { frameWidth = TotalFrameUtils.GetFrameWidth(doc, allignFrame.Frames[0].SideSegments, null, allignFrame.Frames[0], out halfBStart, out halfBEnd); } catch { }
                if (frameWidth == 0)
                {
                    frameWidth = IntersectUtil.GetDistanceBetweenParallelLines(doc, startCurve, endCurve) + doubleB;
                    halfBStart = doubleB / 2;
                    halfBEnd = doubleB / 2;
                }

                // Each reference point is the start point of its curve, projected onto the common
                // plane with Z set to 0, so all the distances below are measured in plan.
                var studToAllignStartPOnPlane = commonPlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(studProfileCurve, 0)).GetXYZWithZ(0);
                var startCurveStartPOnPlane = commonPlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(startCurve, 0)).GetXYZWithZ(0);
                var endCurveStartPOnPlane = commonPlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(endCurve, 0)).GetXYZWithZ(0);

                double startOffset = allignFrame.Frames[0].GetSideOffset(startSide);
                double endOffset = allignFrame.Frames[0].GetSideOffset(endSide);
                bool isCloserToStart;
                double newStartDLR; double newEndDLR;
                GetDLRs(allignFrame, halfBStart, halfBEnd, frameWidth, studToAllignStartPOnPlane, startCurveStartPOnPlane, endCurveStartPOnPlane, startOffset, endOffset, out isCloserToStart, out newStartDLR, out newEndDLR);

                double newEndDLR_2 = 0;
                XYZ studToAllignEndPOnPlane = null;
                if (studProfileCurve2 != null)
                {
                    studToAllignEndPOnPlane = commonPlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(studProfileCurve2, 0)).GetXYZWithZ(0);
                    bool isCloserToStart_2;
                    double newStartDLR_2;
                    GetDLRs(allignFrame, halfBStart, halfBEnd, frameWidth, studToAllignEndPOnPlane, startCurveStartPOnPlane, endCurveStartPOnPlane, startOffset, endOffset, out isCloserToStart_2, out newStartDLR_2, out newEndDLR_2);
                }

                // For Start the start-side distance becomes the spacing and for End the end-side
                // distance does. For Both or FreeBoth the larger of the two is used; for example,
                // start 350 and end 420 give 420.
                if (allignFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Start)
                    allignFrame.Frames[0].CommonWallFrameInfo.Spacing = newStartDLR;
                else if (allignFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.End)
                    allignFrame.Frames[0].CommonWallFrameInfo.Spacing = newEndDLR;
                else if (allignFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Both || allignFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth)
                    allignFrame.Frames[0].CommonWallFrameInfo.Spacing = new List<double> { newStartDLR, newEndDLR }.Max();

                if (allignWithFrame != null)
                {
                    // Matching with the other frame happens only when at least one of the two
                    // frames uses Both or FreeBoth spacing and their SPLM values are equal.
                    // Otherwise only the start side is set from the picked stud.
                    if (((allignWithFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Both || allignWithFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth) || (allignFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Both || allignFrame.Frames[0].CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth))
                        && DoubleUtilities.IsDoublesEqual(allignWithFrame.Frames[0].CommonWallFrameInfo.SPLM, allignFrame.Frames[0].CommonWallFrameInfo.SPLM))
                    {
                        // The other frame's full width is the distance between its first two side
                        // segment lines plus the family symbol offsets on its left and right
                        // sides.
                        var center2Plane = IntersectUtil.GetDistanceBetweenParallelLines(doc, allignWithFrame.Frames[0].SideSegments[0].ProfileCurve.GetLine(), allignWithFrame.Frames[0].SideSegments[1].ProfileCurve.GetLine())
                            + FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Left, allignWithFrame.Frames[0], null, doc, 0d) + FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Right, allignWithFrame.Frames[0], null, doc, 0d);
                        // Taking away both side offsets and both first and last spacings leaves
                        // the span that its regular studs cover.
                        double sideSpacesOnly = center2Plane - allignWithFrame.Frames[0].GetSideOffset(FrameSide.Left) - allignWithFrame.Frames[0].GetSideOffset(FrameSide.Right) - allignWithFrame.Frames[0].CommonWallFrameInfo.DGL1 - allignWithFrame.Frames[0].CommonWallFrameInfo.DGR1;
                        var alignWith_DLR1or2 = CommonFrameInfo.RecalculateDglrFromSpacing(sideSpacesOnly, allignWithFrame.Frames[0].CommonWallFrameInfo.SPLM, true, allignFrame.Frames[0].CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing);
                        // FreeBoth keeps both side spacings. The side nearer the picked stud takes
                        // its newly computed value, and the opposite side gets the rest of this
                        // frame's width after the offsets, the kept value and the other frame's
                        // recalculated span are taken away.
                        allignFrame.Frames[0].CommonWallFrameInfo.StudSpacingType = DataClasses.DefaultConfig.Config.SpacingType.FreeBoth;
                        if (isCloserToStart)
                        {
                            allignFrame.Frames[0].CommonWallFrameInfo.DGL1 = newStartDLR;
                            allignFrame.Frames[0].CommonWallFrameInfo.DGR1 = CommonFrameInfo.RecalculateDglrFromSpacing(frameWidth - allignFrame.Frames[0].GetSideOffset(FrameSide.Left) - allignFrame.Frames[0].GetSideOffset(FrameSide.Right) - allignFrame.Frames[0].CommonWallFrameInfo.DGL1 - alignWith_DLR1or2,
                                allignFrame.Frames[0].CommonWallFrameInfo.SPLM, true, allignFrame.Frames[0].CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing);
                        }
                        else
                        {
                            allignFrame.Frames[0].CommonWallFrameInfo.DGR1 = newEndDLR;
                            allignFrame.Frames[0].CommonWallFrameInfo.DGL1 = CommonFrameInfo.RecalculateDglrFromSpacing(frameWidth - allignFrame.Frames[0].GetSideOffset(FrameSide.Left) - allignFrame.Frames[0].GetSideOffset(FrameSide.Right) - allignFrame.Frames[0].CommonWallFrameInfo.DGR1 - alignWith_DLR1or2,
                                allignFrame.Frames[0].CommonWallFrameInfo.SPLM, true, allignFrame.Frames[0].CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing);
                        }
                    }
                    else
                        allignFrame.Frames[0].CommonWallFrameInfo.SetDGLR(startSide, newStartDLR);
                }
                else
                {
                    // Without a frame to match, a second curve switches the frame to FreeBoth and
                    // sets the right side from that curve's end distance. The start side is then
                    // set from the first curve and DGR1 is recalculated from the frame width.
                    if (studProfileCurve2 != null)
                    {
                        allignFrame.Frames[0].CommonWallFrameInfo.StudSpacingType = DataClasses.DefaultConfig.Config.SpacingType.FreeBoth;
                        allignFrame.Frames[0].CommonWallFrameInfo.SetDGLR(FrameSide.Right, newEndDLR_2);
                    }
                    allignFrame.Frames[0].CommonWallFrameInfo.SetDGLR(startSide, newStartDLR);
                    allignFrame.Frames[0].RecalculateDGR1(frameWidth, null);

                    if (studProfileCurve2 == null)
                    {
                        // With a single picked stud, if that stud's UID is found as a wall end
                        // stud, the spacing on that end's side is reset to SPLM.
                        var endStudSeg = allignFrame.Frames[0].SearchWallEndStudByBeamUid(studUID);
                        if (endStudSeg != null)
                            allignFrame.Frames[0].CommonWallFrameInfo.SetDGLR(endStudSeg.Side, allignFrame.Frames[0].CommonWallFrameInfo.SPLM);
                    }
                }

                if (studProfileCurve2 != null)
                {
                    // The new center is the midpoint of the two projected stud points, and its
                    // stored distance is measured from the start line along LeftToRight minus half
                    // a stud. When the external studs come from other frames of the same host and
                    // the global setting forbids moving the center, a non-wood frame instead takes
                    // the wood frame's center, projected onto the common plane.
                    if (!externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe || GLOBAL_SETTINGS.ALLOW_ALLIGN_TO_SET_NEW_CENTER)
                    {
                        wallFramingMngr.ProfileTopCenterPoint = PointUtils.GetMiddlePoint(studToAllignStartPOnPlane, studToAllignEndPOnPlane);
                        allignFrame.Frames[0].CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart = PointUtils.GetDistance(startCurveStartPOnPlane, wallFramingMngr.ProfileTopCenterPoint, wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.LeftToRight) - halfBStart;
                    }
                    else if (allignFrame.Frames[0].GetConfigurationType() != ConfigurationType.Wood)
                    {
                        var totalWoodFrame = TotalFrameUtils.GetTotalFramesFromElement(wallFramingMngr.FrameHost).Find(x => x.GetConfigurationType() == ConfigurationType.Wood);
                        if (totalWoodFrame != null)
                        {
                            WallFramingManager wallFramingMngrMain = new WallFramingManager(wallFramingMngr.FrameHost, totalWoodFrame.LayerInfo.MainLayer, null, null);
                            wallFramingMngr.ProfileTopCenterPoint = commonPlane.PointProjectionOnPlane(wallFramingMngrMain.ProfileTopCenterPoint);
                            allignFrame.Frames[0].CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart = PointUtils.GetDistance(startCurveStartPOnPlane, wallFramingMngr.ProfileTopCenterPoint, wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.LeftToRight) - halfBStart;
                        }
                    }
                }

                // UpdateFrame is told whether two curves were given, and it receives the possibly
                // new center point and the grid flag saved at the start.
                if (runUpdateOperation)
                    wasUpdateNeeded = updater.UpdateFrame(allignFrame.Frames[0], true, null, studProfileCurve2 != null, wallFramingMngr.ProfileTopCenterPoint, originalWallFrameAllignmentOption);
            }

            return wasUpdateNeeded;
        }

        /// <summary>
        /// Turns the projected start point of one stud into the first spacing from the start side
        /// (newStartDLR) and the last spacing at the end side (newEndDLR). It also reports whether
        /// the stud is nearer the start side line. Each side distance is the point-to-point
        /// distance scaled by the absolute dot product of the GetVector result with the frame's
        /// start-to-end direction, and it is then corrected by that side's offset according to the
        /// sign of the same dot product.
        /// </summary>
        public static void GetDLRs(WallAndFrames allignFrame, double halfBStart, double halfBEnd, double frameWidth, XYZ studStartPOnPlane, XYZ sideCurveStartPOnPlane, XYZ sideCurveEndPOnPlane, double startOffset, double endOffset, out bool isCloserToStart, out double newStartDLR, out double newEndDLR)
        {
            isCloserToStart = true;
            var initialVector = studStartPOnPlane.GetVector(sideCurveStartPOnPlane);
            var frameToAllign = allignFrame.Frames[0];
            double dotProdStart = Math.Abs(initialVector.DotProduct(frameToAllign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()));
            var initialVector2 = studStartPOnPlane.GetVector(sideCurveEndPOnPlane);
            double dotProdEnd = Math.Abs(initialVector2.DotProduct(frameToAllign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()));

            var distanceStart = studStartPOnPlane.DistanceTo(sideCurveStartPOnPlane) * dotProdStart;
            // The end offset is taken off here and again below when the dot product is positive,
            // so it is removed twice in that case. When the dot product is not positive, the
            // addition below cancels this subtraction.
            var distanceEnd = studStartPOnPlane.DistanceTo(sideCurveEndPOnPlane) * dotProdEnd - endOffset;
            if (initialVector.DotProduct(frameToAllign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()) > 0d)
                distanceStart += startOffset;
            else
                distanceStart -= startOffset;
            if (initialVector2.DotProduct(frameToAllign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()) > 0d)
                distanceEnd -= endOffset;
            else
                distanceEnd += endOffset;
            // The closer side is decided before the half-stud correction, so it compares
            // offset-corrected distances only.
            if (distanceStart > distanceEnd)
                isCloserToStart = false;
            // Half a stud width is removed or added, depending on the same sign, so the distance
            // runs to the stud's edge. For example, with a dot product of 1, a distance of 1200, a
            // start offset of 50 and a half B of 22.5, the result is 1200 + 50 - 22.5 = 1227.5.
            if (initialVector.DotProduct(frameToAllign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()) > 0.0)
                distanceStart -= halfBStart;
            else
                distanceStart += halfBStart;
            bool biggerFirstLastSpacing = frameToAllign.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing;
            newStartDLR = CommonFrameInfo.RecalculateDglrFromSpacing(distanceStart, frameToAllign.CommonWallFrameInfo.SPLM, true, biggerFirstLastSpacing);
            if (initialVector.DotProduct(frameToAllign.CommonWallFrameInfo.StartToEndDirection.GetXYZ()) > 0.0)
            {
                // On the positive side the value is folded into one spacing interval. For example,
                // SPLM 600 and 250 give 600 - 250 = 350, while an exact multiple gives 600 - 0 =
                // 600. The end spacing is what remains of the frame width after both side offsets
                // and the new start spacing, recalculated against SPLM.
                newStartDLR = frameToAllign.CommonWallFrameInfo.SPLM - newStartDLR % frameToAllign.CommonWallFrameInfo.SPLM;
                newEndDLR = CommonFrameInfo.RecalculateDglrFromSpacing(frameWidth - frameToAllign.GetSideOffset(FrameSide.Left) - frameToAllign.GetSideOffset(FrameSide.Right) - newStartDLR
                    , frameToAllign.CommonWallFrameInfo.SPLM, true, biggerFirstLastSpacing);
            }
            else
                newEndDLR = CommonFrameInfo.RecalculateDglrFromSpacing(frameWidth - frameToAllign.GetSideOffset(FrameSide.Left) - frameToAllign.GetSideOffset(FrameSide.Right) - newStartDLR
                    , frameToAllign.CommonWallFrameInfo.SPLM, true, biggerFirstLastSpacing);
        }

        /// <summary>
        /// An explicit type other than Both always overrides the frame's current type. With Both
        /// passed, a frame set to FreeBoth that has only one stud curve falls back to Start. In
        /// every other case the type is left unchanged.
        /// </summary>
        private static void SetStudSpacingType(Curve studProfileCurve2, DataClasses.DefaultConfig.Config.SpacingType explicitSpacingType, TotalFrame frameToAllign)
        {
            if (explicitSpacingType != DataClasses.DefaultConfig.Config.SpacingType.Both)
                frameToAllign.CommonWallFrameInfo.StudSpacingType = explicitSpacingType;
            else if (studProfileCurve2 == null && frameToAllign.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth)
                frameToAllign.CommonWallFrameInfo.StudSpacingType = DataClasses.DefaultConfig.Config.SpacingType.Start;
        }
    }
}

/*
 * Lets a user pick a stud and then a top or bottom plate, and splits that plate at the stud; it
 * also removes such splits again. Split finds the profile or pad/cover segment that owns the plate
 * and builds one SegmentSplitInfo at a plane through the stud.
 * AutoPlateSplitter.CalculateAdditionalDataAndMirroredSplits turns that record into a list, which
 * is appended to the frame's split list. Split then runs the short update that matches the plate
 * kind, followed by a full frame update. PromtToDeleteSplits drops the TopBottomPlateSplit
 * entries, resets both lengthen parameters to 0 on every top and bottom plate beam, and updates
 * each affected frame.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class TopBottomPlateSplitManager
    {
        public TopBottomPlateSplitManager()
        {
        }

        /// <summary>
        /// Splits the top or bottom plate at the location of the given stud
        /// </summary>
        public void Split(FramingHost frameHost, TotalFrame frame, FamilyInstance stud, FamilyInstance plate)
        {
            // Any exception anywhere in the split is caught and discarded, so the caller receives
            // no error.
            try
            {
                // frameHost is not checked here; the split runs only when the frame, plate and
                // stud are all present.
                if (frame != null && plate != null && stud != null)
                {
                    int plateCountOffset = 0; // required to determine correct plate number if splitting is performed on pad/cover
                    StudType studType; // required if splitting is performed on pad/cover to set correct split action of pad/cover
                    // A null segment means the plate belongs to none of the frame's top, bottom,
                    // top pad or bottom pad segments, and nothing happens.
                    var profileSegment = GetSegment(frame, plate, out plateCountOffset, out studType);

                    if (profileSegment != null)
                    {
                        var studLocationLine = stud.GetLocationCurveLineAsCopy();
                        var splitInfo = new SegmentSplitInfo();
                        splitInfo.SplitPlateType = SplitPlateTypes.OneWithNumber;
                        splitInfo.SplitReason = SplitReasons.TopBottomPlateSplit;
                        // The plane is built from the wall's start-to-end direction and the start
                        // point (index 0) of a copy of the stud's location line.
                        splitInfo.SplitPlane = new FrameDatumPlane(frameHost, PlaneUtils.NewPlane(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), ZenveFen.Geometry.CurveUtils.GetEndPoint(studLocationLine, 0)));

                        // Anything that is not a BottomProfileSegment is flagged as a top split.
                        if (profileSegment is BottomProfileSegment)
                        {
                            splitInfo.Settings.Add(SettingsConstants.SplitBottom, true);
                        }
                        else
                        {
                            splitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                        }

                        // Add data for symmetrical splits
                        splitInfo.Settings.Add(SettingsConstants.SplitingStudUID, stud.UniqueId);
                        // The plate number is the index of the framing beam whose beam or split
                        // pieces include the picked plate, plus the pad/cover offset. For example,
                        // index 1 with an offset of 2 gives 3. If no beam matches, FindIndex
                        // returns -1, so a plain plate gets -1.
                        var plateNumber = profileSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.FindIndex(x => x.GetBeamAndSplittedBeams(frameHost.Document, true).Any(y => y.Id == plate.Id)) + plateCountOffset;
                        // Stored as a boxed int, which is the type GetSettingInt unboxes.
                        splitInfo.Settings.Add(SettingsConstants.PlateNumber, plateNumber);

                        // The second argument is true when the owning segment is a top cover or
                        // bottom pad. SplitFromEndPoint is set to 0 before the settings are passed
                        // on.
                        var autoSplitSettings = new AutoSplitSettings(frame.CommonWallFrameInfo.ToolsSettings, studType.IsTopCoverOrBottomPad());
                        autoSplitSettings.SplitFromEndPoint = 0;
                        splitInfo.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);

                        // Every record returned by the calculation is appended, so one pick can
                        // add several splits to the frame.
                        var splits = AutoPlateSplitter.CalculateAdditionalDataAndMirroredSplits(autoSplitSettings, new List<SegmentSplitInfo>() { splitInfo });

                        frame.SplitsOfFrame.Splits.AddRange(splits);
                                               
                        var updater = new FramingUpdater(frameHost, frame);

                        // Four cases choose the short update: bottom pad, bottom plate, top cover
                        // or top plate. The choice comes from the segment type together with the
                        // stud type that GetSegment reported.
                        if (profileSegment is BottomProfileSegment)
                        {
                            if (studType == StudType.BottomPad)
                            {
                                updater.ShortBottomPadUpdate(frame, true);
                            }
                            else
                            {
                                updater.ShortBottomPlatesUpdate(frame, true);
                            }
                        }
                        else
                        {
                            if (studType == StudType.TopCover)
                            {
                                updater.ShortTopCoverPlatesUpdate(frame, true);
                            }
                            else
                            {
                                updater.ShortTopPlatesUpdate(frame, true);
                            }
                        }

                        // The full update runs after the short update and is told not to start its
                        // own progress.
                        updater.UpdateFrame(frame, startProgress:false);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Searches all four segment kinds for the plate's UniqueId and keeps the first hit, in the
        /// order top profile, bottom profile, top pad, bottom pad. When nothing matches, the
        /// segment is null and studType is left as TopStud. For a pad or cover, plateCountOffset is
        /// the plate count of its associated top/bottom plate segment, so pad/cover plate numbers
        /// are shifted by that count; otherwise it stays 0.
        /// </summary>
        private static ProfileSegment GetSegment(TotalFrame frame, FamilyInstance plate, out int plateCountOffset, out StudType studType)
        {
            studType = StudType.INVALID;
            ProfileSegment profileSegment = null;
            plateCountOffset = 0;

            var topProfileSegment = frame.SearchTopProfileSegmentForRealBeam(plate.UniqueId);
            
            var bottomProfileSegment = frame.SearchBottomProfileSegmentForRealBeam(plate.UniqueId);
            var topPadSegment = frame.SearchTopPadSegmentForRealBeam(plate.UniqueId);
            var bottomPadSegment = frame.SearchBottomPadSegmentForRealBeam(plate.UniqueId);

            profileSegment = topProfileSegment;
            studType = StudType.TopStud;

            if (profileSegment == null && bottomProfileSegment != null)
            {
                profileSegment = bottomProfileSegment;
                studType = StudType.BottomStud;
            }
            if (profileSegment == null && topPadSegment != null)
            {
                profileSegment = topPadSegment;
                plateCountOffset = frame.GetPlateCount(ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, topPadSegment, StudType.TopCover), StudType.TopCover.GetTopBottomPlateFromPadCover());
                studType = StudType.TopCover;
            }
            if (profileSegment == null && bottomPadSegment != null)
            {
                profileSegment = bottomPadSegment;
                plateCountOffset = frame.GetPlateCount(ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, bottomPadSegment, StudType.BottomPad), StudType.BottomPad.GetTopBottomPlateFromPadCover());
                studType = StudType.BottomPad;
            }
            return profileSegment;
        }

        /// <summary>
        /// Works on the hosts and frames found from the current stud or host selection, and skips
        /// arc hosts. Returns Cancelled as soon as a frame update reports cancellation, leaving the
        /// remaining frames untouched. Otherwise it returns Succeeded, including when nothing was
        /// found.
        /// </summary>
        public static Result PromtToDeleteSplits(UIDocument uiDoc, bool deleteNoggingSplits = true)
        {
            #region Initialize any required variables for deleting splits

            var wallAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "");

            #endregion

            if (wallAndFrames.Any())
            {
                foreach (var wallAndFrame in wallAndFrames)
                {
                    if (!wallAndFrame.IsArc())
                    {
                        foreach (var totalFrame in wallAndFrame.Frames)
                        {
                            // Nogging splits are deleted here only when deleteNoggingSplits is
                            // set.
                            var frameShouldUpdate = deleteNoggingSplits && NoggingSplitManager.DeleteNoggingSplits(totalFrame);
                            
                            // Whenever the split list exists, the frame is updated and all plate
                            // lengthen values are reset, even if it held no TopBottomPlateSplit
                            // entries.
                            if (totalFrame.SplitsOfFrame?.Splits != null)
                            {
                                frameShouldUpdate = true;
                                // Only splits with this reason are removed; splits with any other
                                // reason stay in the list.
                                totalFrame.SplitsOfFrame.Splits.RemoveAll(split =>
                                    split.SplitReason == SplitReasons.TopBottomPlateSplit);

                                // lengthen the beam again (set data back to default = 0)
                                var bottomBeamsAndSplittedBeams = totalFrame.GetAllBottomPlateBeams(uiDoc.Document, true);
                                // The reset covers every top and bottom plate beam and its split
                                // pieces, not only those created by the removed splits.
                                bottomBeamsAndSplittedBeams.ForEach(x => ParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, 0));
                                bottomBeamsAndSplittedBeams.ForEach(x => ParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, 0));

                                var topBeamsAndSplitedBeams = totalFrame.GetAllTopPlateBeams(uiDoc.Document, true);
                                topBeamsAndSplitedBeams.ForEach(x => ParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, 0));
                                topBeamsAndSplitedBeams.ForEach(x => ParameterUtils.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, 0));

                                // Regenerates the document so the reset parameter values are
                                // applied in the model before the frame update runs.
                                DocumentRefreshUtils.RegenerateDocument(uiDoc.Document);
                            }

                            if (frameShouldUpdate)
                            {
                                var updater = FramingUpdater.GetUpdaterForFrame(wallAndFrame.FrameHost, totalFrame);
                                FramingUpdater.StartProgress(true);
                                var cancel = updater.UpdateFrame(totalFrame, startProgress:false);
                                // A cancelled update ends the whole command at once, and later
                                // frames are not processed.
                                if (cancel)
                                {
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Uses two picks. The first is a stud, filtered to vertical joist or stud lines, which
        /// also identifies the frame. The second is a top or bottom plate of that result's first
        /// frame, and only Frames[0] is used. A frame without a main layer triggers
        /// FrameHostStructureChanged and returns Cancelled; every other path returns Succeeded,
        /// including a pick that yields nothing.
        /// </summary>
        public static Result PromptToSplitTopBottomPlate(UIDocument uiDoc)
        {
            //Promt to pick Frame stud
            ISelectionFilter studSelectionFilter = new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document);

            var result = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out var studInstance,
                                                                        FramingLocalizationUtils.GetString(
                                                                            "messagePickStudForPlateSplit", ""),
                                                                        studSelectionFilter);

            // Clears the selection left by the stud pick before the plate pick starts.
            SelectionUtils.ClearSelection(uiDoc);

            if (result != null 
                && !result.IsArc()
                )
            {
                if (result.Frames[0].LayerInfo.MainLayer == null)
                {
                    result.FrameHost.FrameHostStructureChanged();
                    return Result.Cancelled;
                }

                // Limits the second pick to top and bottom plates of the frame chosen through the
                // stud.
                var plateSelectionFilter = new OnlyTopBottomPlateSelectionFilter(result.Frames[0]);
                var plate = StudSelectionManager.GetSingleStud(uiDoc, result.Frames[0], out var _studPickPoint, FramingLocalizationUtils.GetString("messageSelectTopBottomPlateForSplit", ""), plateSelectionFilter);

                // If no plate was picked, nothing is split.
                if (plate != null)
                {
                    var spm = new TopBottomPlateSplitManager();
                    spm.Split(result.FrameHost, result.Frames[0], studInstance, plate);
                }
            }
            return Result.Succeeded;
        }
    }
}

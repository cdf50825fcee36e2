/*
 * Records nogging splits at a chosen stud and regenerates the frame, and also clears such splits.
 * PromptToSplitNogging asks for a first nogging, which fixes the frame. It then collects more
 * noggings from that frame until the user stops, then asks for a stud and hands everything to
 * Split. Split adds one SegmentSplitInfo per nogging it can locate and runs one frame update at
 * the end. PromtToDeleteSplits clears nogging splits on every frame of the selected hosts and
 * regenerates only the frames that had splits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class NoggingSplitManager
    {
        public NoggingSplitManager()
        {
        }

        /// <summary>
        /// Each plate is looked up by UniqueId in the frame's noggings managers, and plates without
        /// a manager are skipped. The update runs once, after the loop, and only if at least one
        /// split was added. Any exception ends the method silently.
        /// </summary>
        public void Split(FramingHost frameHost, TotalFrame totalWallFrame, FamilyInstance stud, List<FamilyInstance> plates)
        {   
            try
            {
                if (totalWallFrame != null && plates != null && stud != null)
                {
                    bool doSplit = false;
                    foreach (FamilyInstance plate in plates)
                    {
                        NoggingsManager nm;
                        HorizontalFrameSegment t = totalWallFrame.SearchNoggingsByBeamUid(plate.UniqueId, out nm);
                        if (nm != null)
                        {

                            // Only the start point of this line is used, as the origin of the
                            // split plane, with the frame's start-to-end direction.
                            Line splitPlane = stud.GetLocationCurveLineAsCopy();
                            
                            SegmentSplitInfo sp = new SegmentSplitInfo();
                            sp.SplitPlateType = SplitPlateTypes.OneWithNumber;
                            sp.SplitReason = SplitReasons.NoggingSplit;
                            sp.SplitPlane = new FrameDatumPlane(
                                frameHost, PlaneUtils.NewPlane(
                                totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), splitPlane.GetEndPoint(0)));
                            sp.Settings.Add(SettingsConstants.SplitingStudUID, stud.UniqueId);
                            sp.Settings.Add(SettingsConstants.PlateNumber, -99);
                            sp.Settings.Add(SettingsConstants.NoggingNumber, t.Number);
                            // Records 2 when the plate's beam belongs to the manager's Noggings2
                            // list, otherwise 1.
                            if (nm.Noggings2?.Find(x=>x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(plate.UniqueId)) != null)
                            {
                                sp.Settings.Add(SettingsConstants.IndexOfNoggingsInNoggingManager, 2);
                            }
                            else
                            {
                                sp.Settings.Add(SettingsConstants.IndexOfNoggingsInNoggingManager, 1);
                            }

                            // Several selected noggings in one manager each add their own split
                            // entry to it.
                            nm.Splits.Splits.Add(sp);
                            doSplit = true;
                        }
                    }
                    if (doSplit)
                    {
                        FramingUpdater cb = new FramingUpdater(frameHost, totalWallFrame);
                        cb.UpdateFrame(totalWallFrame, true);
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Returns Succeeded without changes when nothing is picked, the frame is an arc, or no
        /// stud is chosen at the end.
        /// </summary>
        public static Result PromptToSplitNogging(UIDocument uiDoc, System.Action<FramingHost> hostObjectStructureChanged)
        {


            XYZ spoint;
            var ss = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance studSelected, out spoint,
                true, FramingLocalizationUtils.GetString("messageSelectNoggingForSplit", ""), new OnlyNoggingsSelectionFilter(), false);
            uiDoc.ClearSelection();

            if (ss == null || ss.IsArc(false) == true) return Result.Succeeded;

            //empty frame - no nogging to split
            if (ss.Frames[0].LayerInfo.MainLayer == null)
            {
                hostObjectStructureChanged(ss.FrameHost);
                return Result.Cancelled;
            }

            // The first pick seeds the list, so it is always split together with any later picks.
            List<FamilyInstance> noggings = new List<FamilyInstance>() { studSelected };

            FamilyInstance nogging;
            // Keeps prompting, with a filter limited to noggings of the first frame, until a
            // prompt returns null or a non-FamilyInstance.
            do
            {
                nogging = uiDoc.PromptUserToSelectInModel(ObjectType.Element,
                   new OnlyNoggingsSelectionFilter(ss.Frames[0]), FramingLocalizationUtils.GetString("messageSelectMultipleNoggingForSplit", ""), true) as FamilyInstance;

                if (nogging != null)
                {
                    noggings.Add(nogging);
                }

            } while (nogging != null);

            FamilyInstance studSelectedForDelete =
                WallStudSelectionManager.GetSingleStud(uiDoc, out spoint, FramingLocalizationUtils.GetString("messagePickStudForNoggingSplit", ""), 
                new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document), true);
            
            if (studSelectedForDelete != null)
            {
                NoggingSplitManager nsm = new NoggingSplitManager();
                nsm.Split(ss.FrameHost, ss.Frames[0], studSelectedForDelete, noggings);

            }

            return Result.Succeeded;
        }

        
        /// <summary>
        /// Stops at the first UpdateFrame call that returns true and returns Cancelled, skipping
        /// the remaining frames and hosts; otherwise it returns Succeeded.
        /// </summary>
        public static Result PromtToDeleteSplits(UIDocument uiDoc)
        {
            List<WallAndFrames> selectionData =  FramedHostObjectSelectionManager
                    .GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false,false);

            if (selectionData != null && selectionData.Any() == true)

            {
                foreach (var ss in selectionData)
                {
                    foreach (var nfr in ss.Frames)
                    {
                        // Frames without existing splits are left alone and not regenerated.
                        bool doRegenerate = DeleteNoggingSplits(nfr);

                        if (doRegenerate == true)
                        {
                            //must be set to true (do update) 
                            var result = FramingUpdater.GetUpdaterForFrame(ss.FrameHost, nfr).
                                UpdateFrame(nfr, true);
                            if (result == true)
                            {
                                return Result.Cancelled;
                            }
                        }
                    }

                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Clears every non-empty split list across the frame's noggings managers. Returns true if
        /// at least one list was cleared, and false for a null frame.
        /// </summary>
        public static bool DeleteNoggingSplits(TotalFrame frame)
        {
            bool existingSplitsCleared = false;
            if (frame != null)
            {
                
                var ms = frame.GetNoggingManagers(true, true, true, false);
                if (ms != null)
                {
                    ms.ForEachExt(nm =>
                    {
                        if (nm?.Splits?.Splits?.Any() == true)
                        {
                            nm.Splits.Splits.Clear();
                            existingSplitsCleared = true;
                        }
                    });
                }
            }
            return existingSplitsCleared;
        }
    }
}

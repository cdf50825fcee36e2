/*
 * Resets wall frames, and single openings in them, to the default framing settings stored in the
 * configuration repository. For each frame, the host object's layer info maps the frame's main
 * layer to a configuration entry. The repository turns that entry into a DefaultFrameInfo, whose
 * types are checked before its settings are copied onto the frame or opening. FramingUpdater then
 * rebuilds the frame inside a global transaction, which is committed in a finally block. Both
 * public entry points drive a cancellable progress bar, turn any exception into Result.Failed and
 * hide the progress bar on every exit path.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry.DataClasses;
using Ac.Mui;
using Ac.ProgressBar;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
    public static class FrameDefaultUtilities
    {        
        /// <summary>
        /// Returns Succeeded when the list is empty, Cancelled when the user stops the progress
        /// bar, and Failed when anything throws. Walls whose layer info cannot be resolved are
        /// skipped, and walls with a frame lacking a main layer are handed to the callback instead.
        /// </summary>
        public static Result ChangeWallFramingToDefault(List<WallAndFrames> selectedWalls, UIDocument uiDoc, Action<FramingHost> frameHostStructureChanged)
        
        {
            Result result = Result.Succeeded;

            try
            {
                if (selectedWalls.Count > 0)
                {
                    // Walls are processed in level-then-id order, so frames on the same level are
                    // updated together.
                    selectedWalls = selectedWalls.SortByLevelAndId();

                    uiDoc.ClearSelection();

                    var configurationsRepository = WallPlusConfigRepository.GetConfigurationsRepository();

                    // The cancel button is what makes the WasTerminatedByUser checks below able to
                    // end the loop early.
                    Progress.Show(FramingLocalizationUtils.GetString("messageChangingWallFrameConfiguration", ""), true);
                    Progress.ShowCancelButton();

                    int numInc = 0;
                    // The total counts frames across all walls, with null wall entries counting
                    // zero. For example, walls with 3 and 2 frames give a total of 5, and the
                    // status runs from 1 of 5 to 5 of 5. Frames of skipped walls never increment
                    // the counter, so it can finish below the total.
                    int numIncMax = selectedWalls.Sum(x => x?.Frames.Count ?? 0);

                    foreach (var selectedWall in selectedWalls)
                    {
                        // A null result means the wall's host type has no usable layer info, and
                        // the whole wall is left unchanged.
                        var hostInLinkInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(selectedWall.FrameHost.ParentHost.GetHostObjectType());

                        if (hostInLinkInfo != null)
                        {
                            var frames = selectedWall.Frames;
                            if (frames != null && frames.Count > 0)
                            {
                                // A single frame without a main layer skips the entire wall. The
                                // progress bar is hidden while the callback runs and shown again
                                // afterwards, and processing moves on to the next wall.
                                if (frames.Any(x => x.LayerInfo.MainLayer == null))
                                {
                                    Progress.Hide(false);
                                    frameHostStructureChanged(selectedWall.FrameHost);
                                    Progress.Show(false);
                                    continue;
                                }

                                foreach (var totalFrame in frames)
                                {
                                    // The placeholders receive the running counter, the overall
                                    // total, the host element id and the host's mark.
                                    Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleFrames", ""), ++numInc, numIncMax, selectedWall.FrameHost.ParentHost.Id.IntegerValue, selectedWall.FrameHost.DirectFrameHost.GetMark()));
                                    
                                    if (totalFrame != null && totalFrame.CommonWallFrameInfo != null)
                                    {                                        
                                        // When no configuration item matches the main layer, the
                                        // frame keeps its current settings but is still counted in
                                        // the progress.
                                        var layerItem = hostInLinkInfo.FindInConfig(uiDoc.Document, totalFrame.LayerInfo.MainLayer);

                                        if (layerItem != null)
                                        {                                            
                                            var frameInfo = configurationsRepository.GetConfiguration(layerItem);

                                            if (frameInfo != null)
                                            {
                                                frameInfo.IsAllTypesValid(uiDoc.Document, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalDetailsStatic);

                                                // Defaults are written to the in-memory frame model
                                                // first; no transaction is open yet, and
                                                // FramingUpdater applies the changes to the document
                                                // afterwards.
                                                SetDefaultSettingsToFrame(uiDoc.Document, totalFrame, frameInfo);

                                                // Each frame gets its own transaction. The commit
                                                // sits in finally, so it runs even if UpdateFrame
                                                // throws, and the exception then reaches the outer
                                                // catch as Failed.
                                                GlobalTransaction.StartTransaction();

                                                try
                                                {
                                                    FramingUpdater framingUpdater = new FramingUpdater(selectedWall.FrameHost, totalFrame);

                                                    framingUpdater.UpdateFrame(totalFrame, false);
                                                }
                                                finally
                                                {
                                                    GlobalTransaction.CommitTransactionWallPlus();
                                                }
                                            }
                                        }
                                    }

                                    // Cancellation is checked between frames, so frames already
                                    // updated stay committed when the method returns Cancelled.
                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                    {
                                        return Result.Cancelled;
                                    }
                                }

                                // The view is refreshed once per wall, after all of its frames are
                                // done.
                                uiDoc.RefreshActiveView();
                            }
                        }

                        // This check also catches a cancel made while a wall was skipped, for
                        // example during the callback above.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }
            catch
            {
                // The first exception stops processing of all remaining walls.
                result = Result.Failed;
            }
            finally
            {
                // This runs for the Cancelled returns inside the loop as well, so the progress bar
                // never stays open.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return result;
        }

        /// <summary>
        /// Applies defaults to the opening identified by openingUid in every frame of one wall. A
        /// blank uid or a wall without frames returns Succeeded without changing anything.
        /// </summary>
        public static Result ChangeOpeningToDefault(WallAndFrames selectedFrame, string openingUid, UIDocument uiDoc, Action<FramingHost> wallStructureChanged)
        {
            Result result = Result.Succeeded;

            try
            {
                if (!string.IsNullOrWhiteSpace(openingUid) && selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0)
                {
                    uiDoc.ClearSelection();

                    Progress.Show(FramingLocalizationUtils.GetString("messageChangingOpeningConfiguration", ""), true);
                    Progress.ShowCancelButton();

                    int numInc = 0;

                    var configurationsRepository = WallPlusConfigRepository.GetConfigurationsRepository();

                    var hostInLinkInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(selectedFrame.FrameHost.ParentHost.GetHostObjectType());

                    if (hostInLinkInfo != null)
                    {
                        if (selectedFrame.Frames != null && selectedFrame.Frames.Count > 0)
                        {
                            // Unlike the multi-wall method, a frame without a main layer aborts
                            // the whole call with Cancelled after the callback has run.
                            if (selectedFrame.Frames.Any(x => x.LayerInfo.MainLayer == null))
                            {
                                Progress.Hide(false);
                                wallStructureChanged(selectedFrame.FrameHost);
                                Progress.Show(false);
                                return Result.Cancelled;
                            }
                        }                        

                        // Frames whose layer has no configuration item or no configuration are
                        // passed over silently and do not advance the counter.
                        foreach (var totalFrame in selectedFrame.Frames)
                        {
                            var layerItem = hostInLinkInfo.FindInConfig(uiDoc.Document, totalFrame.LayerInfo.MainLayer);

                            if (layerItem != null)
                            {
                                var frameInfo = configurationsRepository.GetConfiguration(layerItem);

                                if (frameInfo != null)
                                {
                                    frameInfo.IsAllTypesValid(uiDoc.Document, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalDetailsStatic);

                                    // The total is the wall's full frame count, so the counter
                                    // stays below it when some frames are passed over.
                                    Progress.SetStatus(string.Format(Localization.GetString("messageUpdatingMultipleOpeningFrames"), ++numInc, selectedFrame.Frames.Count));

                                    if (totalFrame != null && totalFrame.CommonWallFrameInfo != null)
                                    {
                                        GlobalTransaction.StartTransaction();

                                        try
                                        {
                                            // The profile of the frame's main layer supplies the
                                            // plane used to recalculate joined openings.
                                            var profileInfo = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(selectedFrame.FrameHost,
                                                totalFrame.LayerInfo.MainLayer, totalFrame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile, null);

                                            // Joined openings are recalculated and every opening's
                                            // info is refreshed before the target opening is
                                            // searched for and its width is read for the defaults.
                                            totalFrame.FrameOpenings.RecalculateJoinedOpenings(totalFrame, selectedFrame.FrameHost, profileInfo.ProfilePlane);

                                            foreach (var opening in totalFrame.FrameOpenings)
                                            {
                                                opening.UpdateInfo(selectedFrame.FrameHost.Document, totalFrame, profileInfo);
                                            }

                                            // If no opening matches the uid,
                                            // ApplySettingsToOpening does nothing and the frame is
                                            // still rebuilt with its refreshed opening data.
                                            var fOpening = totalFrame.SearchOpening(openingUid, selectedFrame.FrameHost);

                                            ApplySettingsToOpening(fOpening, selectedFrame.FrameHost, totalFrame, frameInfo, true);

                                            FramingUpdater framingUpdater = new FramingUpdater(selectedFrame.FrameHost, totalFrame);

                                            framingUpdater.UpdateFrame(totalFrame, false);
                                        }
                                        finally
                                        {
                                            GlobalTransaction.CommitTransactionWallPlus();
                                        }

                                        // Cancellation is only checked after a frame has actually
                                        // been updated.
                                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                                        {
                                            return Result.Cancelled;
                                        }
                                    }

                                    uiDoc.RefreshActiveView();
                                }
                            }
                        }
                    }
                }
            }
            catch { result = Result.Failed; }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return result;
        }

        /// <summary>
        /// Copies defaults onto a frame in stages: frame settings, openings, T-joins, side
        /// segments, noggings, then bracing. The T-join and segment stages each have their own
        /// catch, so a failure there still lets noggings and bracing run. The outer catch hides any
        /// other failure from the caller. No transaction is opened here.
        /// </summary>
        public static void SetDefaultSettingsToFrame(Document doc, TotalFrame totalWallFrame, DefaultFrameInfo defaultSettings)
        {
            try
            {
                totalWallFrame.SetDefault(defaultSettings, false, true);

                if (totalWallFrame.HasFrameOpenings())
                {
                    foreach (var opening in totalWallFrame.FrameOpenings)
                    {
                        if (opening != null)
                        {
                            // The frame host is resolved from the document and passed with
                            // byWallLink set, so joined openings are marked for update by wall
                            // link.
                            ApplySettingsToOpening(opening, totalWallFrame.CommonWallFrameInfo.GetFrameHost(doc), totalWallFrame, defaultSettings, true);
                        }
                    }
                }

                try
                {
                    if (totalWallFrame.TJoinsManger != null && totalWallFrame.TJoinsManger.TJoins != null)
                    {
                        foreach (var tJoin in totalWallFrame.TJoinsManger.TJoins)
                        {
                            // Every T-join receives the same join type and connection config from
                            // the default wall frame.
                            tJoin.JoinType = defaultSettings.DefaultWallFrame.TJoinType;
                            tJoin.ConnectionConfig = defaultSettings.DefaultWallFrame.TConnectionConfig;
                        }        
                    }
                }
                catch
                { }
                
                try
                {
                    if (totalWallFrame.SideSegments != null)
                    {
                        foreach (var frameSegment in totalWallFrame.SideSegments)
                        {
                            // The end type depends on each segment's own join type, so segments
                            // with different joins can get different end types.
                            frameSegment.EndType = defaultSettings.DefaultWallFrame.GetFrameEndType(frameSegment.JoinType);                            
                            frameSegment.InitConnectionConfig(defaultSettings.DefaultWallFrame);
                        }

                       // Runs once, after all segments have their new end types and connection
                       // configs.
                       FrameEndsCalculator.FlipFsplitedJoinsIfNeeded(totalWallFrame, doc);
                    }
                }
                catch
                { }

                //Nogging                
                NoggingsManagerUtils.InitAllNoggingsManagers(null, totalWallFrame, defaultSettings, doc, true);

                //Bracing
                totalWallFrame.InitBracingManagerIfEmpty(defaultSettings);
                totalWallFrame.InitBracingGroupManagerIfEmpty(defaultSettings);
            }
            catch
            { }
        }

        /// <summary>
        /// A null opening is ignored. Configuration data is always requested for the Window opening
        /// type, whatever the opening is. The default opening settings are derived from the frame,
        /// that data, the opening and the opening's current width, and are then applied.
        /// </summary>
        public static void ApplySettingsToOpening(FrameOpening fOpening, FramingHost frameHost, TotalFrame frame, DefaultFrameInfo defaultLayerSettings, bool byWallLink = false)
        {
            if (fOpening != null)
            {
                var configData = frame.GetFrameConfigurationData(frameHost, WallOpeningType.Window);

                FrameOpeningSettingsApplier.ApplyDefault(fOpening, defaultLayerSettings.GetDefaultOpeningFramingSettings(frame, configData, fOpening, frameHost.Document, fOpening.OpeningInfo.Width), frameHost.Document, frame);

                // The non-short-circuit & means IsJoinedOpening is evaluated even when byWallLink
                // is false; the flag is only set when both are true.
                if (fOpening.IsJoinedOpening() & byWallLink)
                {
                    fOpening.JoinedOpening.UpdateOpeningByWallLink = true;
                }
            }
        }
    }
}

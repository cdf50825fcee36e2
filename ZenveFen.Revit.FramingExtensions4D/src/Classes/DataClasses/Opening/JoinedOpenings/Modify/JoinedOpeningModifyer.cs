/*
 * Lets the user pick a trimmer belonging to a joined opening, edit the configuration of the
 * in-between join that owns it, and rebuild the frame. PromptToModifyJoinedOpening refreshes the
 * global beam cache and resolves the selection to a frame, an opening and a trimmer. If the frame
 * has no main layer, it reports a structure change and cancels. PromptToChangeOpeningParameters
 * opens ModifyJoinedOpeningChooseConfigurationController, writes XML clones of the accepted
 * configuration into either that one join or every join that shared the old GUID, and runs
 * FramingUpdater over the frame. UpdateSingleOpening is a static helper that persists the frame
 * and updates a single opening through SingleOpeningShortUpdater.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
    ;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.ElementUtils;
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using Ac.Mui;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.Validation;
using Ac.ProgressBar;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify
{
    public class JoinedOpeningModifyer
    {
        UIDocument _uiDoc;
        Document _doc;
        /// <summary>
        /// When true, an accepted edit is copied to every in-between join of this joined opening
        /// that had the same configuration GUID. When false, only the selected join is changed.
        /// </summary>
        readonly bool _modifyAllJoinsOfSameConfiguration;

        public JoinedOpeningModifyer(UIDocument uiDoc, bool modifyAllJoinsOfSameConfiguration)
        {
            _modifyAllJoinsOfSameConfiguration = modifyAllJoinsOfSameConfiguration;
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        public Result PromptToModifyJoinedOpening()
        {
            Result r = Result.Succeeded;
            try
            {

                // The cache is rebuilt before the selection, and the same instance is passed on to
                // the configuration dialog.
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                WallAndFrames s;
                FrameOpening fOpening;
                // The selected trimmer is returned directly, and the opening and the frame come
                // back through the out parameters. The trimmer is used later to find the
                // in-between join it belongs to.
                Element selectedTrimmer = FramedHostObjectSelectionManager.GetSingleJoinedOpeningFromTrimmerAndFrame(_uiDoc, out fOpening, out s);
                SelectionUtils.ClearSelection(_uiDoc);


                if (s != null && s.FrameHost != null)
                {
                    // A frame whose first entry has no main layer is not edited. The host is
                    // instead reported as changed structurally, and the command ends as Cancelled.
                    if (s.Frames[0].LayerInfo.MainLayer == null)
                    {
                        ZenveFen.Revit.FramingExtensions4D.Classes.Actions.FrameActionUtils.FrameHostStructureChanged(s.FrameHost);
                        return Result.Cancelled;
                    }

                    return PromptToChangeOpeningParameters(s, fOpening, selectedTrimmer, GLOBAL_SETTINGS.GlobalBeamsCache);

                }






            }
            catch { ;
            }
            // This is reached when no frame host was resolved or when an exception was swallowed,
            // and in both cases Succeeded is returned.
            return r;
        }

        private Result PromptToChangeOpeningParameters(WallAndFrames selectedFrame, FrameOpening joinedOpening, Element selectedTrimmer, BeamTypesCahce beamCache)
        {
            try
            {
                if (selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0 && selectedFrame.Frames[0].CommonWallFrameInfo != null)
                {
                    TotalFrame frame = selectedFrame.Frames[0];
                    var host = selectedFrame.FrameHost;
                    JoinedFrameOpening jfo = joinedOpening.JoinedOpening;
                    // No in-between join for the trimmer leaves oldConfig null, and the method
                    // then ends with Cancelled.
                    InBetweenVerticalOpeningJoin inBetween = jfo.GetInbetweenByTrimmer(selectedTrimmer);
                    JoinedOpeningConfig oldConfig = null;
                    if (inBetween != null)
                    {
                        oldConfig = inBetween.Config;
                    }

                    if (oldConfig != null)
                    {
                        // The GUID is captured before the dialog. The dialog temporarily appends
                        // "Instance" to the config's GUID and may replace oldConfig through ref
                        // with another stored configuration, so only this copy still identifies
                        // the joins that used the original.
                        string oldConfigGuid = oldConfig.GUID;
                        var modifyJoinedOpeningChooseConfigurationController = new ModifyJoinedOpeningChooseConfigurationController(frame, host, _doc, beamCache);
                        if (modifyJoinedOpeningChooseConfigurationController.ShowModifyOpeningForm(ref oldConfig))
                        {
                          

                            if (_modifyAllJoinsOfSameConfiguration)
                            {
                                foreach (InBetweenVerticalOpeningJoin ib in jfo.InBetweens.InBetweens)
                                {
                                    if (ib.Config != null && ib.Config.GUID == oldConfigGuid)
                                    {
                                        // Each join receives its own XML clone, so no two joins
                                        // share one configuration object.
                                        ib.Config = ObjectCopier.CloneXML(oldConfig);
                                    }
                                }
                            }
                            else
                            {
                                inBetween.Config = ObjectCopier.CloneXML(oldConfig);
                            }


                            // The whole frame is rebuilt from the updated join configurations.
                            var fu = new FramingUpdater(host, frame);
                            if (!fu.UpdateFrame(frame))
                            {
                                return Result.Succeeded;

                            }
                        }


                    }
                    return Result.Cancelled;
                }
            }
            catch {; }
            finally
            {
                // This runs on every exit path, including the early returns, so a progress bar
                // opened by the update is always closed.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
            return Result.Succeeded;
        }



        /// <summary>
        /// The frame is persisted before the updater is initialised from it and again after the
        /// opening update. A cancelled update skips the second persist, and an exception returns
        /// Failed.
        /// </summary>
        public static Result UpdateSingleOpening(FrameOpening fOpening, TotalFrame frame, Classes.Framing.FramingServices.FramingHost frameHost, FramingUpdater framingUpdater, bool startProgress = true)
        {
            try
            {
                frame.PersistOn(frameHost, framingUpdater.MainLayer);

                framingUpdater.Init(frame);


                // Pass false when the caller already shows progress, so the update reuses that
                // display.
                if (startProgress)
                {
                    FramingUpdater.StartProgress(true);
                }

                Progress.SetComment(Localization.GetString("messageUpdatingFrameOpenings"));
                var shortUpdater = new SingleOpeningShortUpdater(framingUpdater);
                Result r1 = shortUpdater.UpdateSingleOpening(fOpening);





                if (r1 != Result.Cancelled)
                {
                    // Frames with horizontal splitters get a full frame update after the
                    // single-opening update, and only then is the result persisted.
                    if (ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame))
                    {
                        framingUpdater.UpdateFrame(frame);
                    }
                    frame.PersistOn(frameHost, framingUpdater.MainLayer);
                }


                return r1;

            }
            catch { ;
                return Result.Failed;
            }
        }
    }
}

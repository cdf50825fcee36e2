/*
 * Lets the user pick several openings across one or more frames, shows the opening edit form once
 * for the first picked opening, and on confirmation copies that opening's settings onto every
 * picked opening before rebuilding each one. The selection gives tuples that pair a list of
 * opening elements with the frame data they sit in. Openings are processed frame by frame, with
 * one FramingUpdater per frame and a shared progress counter across all frames. Any exception
 * turns the result into Failed, a Cancelled update stops the run at once, and the progress window
 * is hidden on every exit path.
 */
using System;
using System.Linq;
using Ac.Mui;
using Ac.ProgressBar;
using ZenveFen.ElementUtils;
using static ZenveFen.ElementUtils.ReflectionUtils.ReflectionUtils;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
    public class MultipleOpeningModifyer
    {
        private UIDocument _uiDoc;

        public MultipleOpeningModifyer(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Returns Succeeded when nothing is picked or the form is not confirmed; after a full run
        /// the result is the one returned by the last opening update.
        /// </summary>
        public Result PromptToChangeOpeningParameters(BeamTypesCahce beamCache)
        {
            var res = Result.Succeeded;
            try
            {
                
                var selectedElements = FramedHostObjectSelectionManager.GetMultipleOpeningsMultiPickAndMainFrames(_uiDoc);
                ZenveFen.ElementUtils.SelectionUtils.ClearSelection(_uiDoc);

                if (selectedElements.Any())
                {
                    // The first opening of the first pick is the template: it is the opening shown
                    // in the form and the source whose settings are copied to all the others.
                    var pickTupple = selectedElements.First();
                    var frame = pickTupple.Item2.Frames.First();
                    var frameHost = pickTupple.Item2.FrameHost;
                    var opening = SegmentsInFameExtensions.SearchOpening(frame, pickTupple.Item1.First().UniqueId, frameHost, false);

                    // Total across all frames drives the status text; for example two frames with
                    // 3 and 2 openings give 5, shown as 1/5 up to 5/5.
                    var allOpeningCount = selectedElements.Sum(x => x.Item1.Count);
                    var formResult = OpeningModifyer.ShowModifyOpeningForm(opening, frame, _uiDoc.Document, beamCache);

                    // DialogResult is a nullable bool, so both null and false count as declined
                    // and leave the model untouched.
                    if (formResult.DialogResult != null && formResult.DialogResult.Value)
                    {
                        var counter = 1;
                        FramingUpdater.StartProgress(true, Localization.GetString("messageUpdatingFrameOpenings"), true);
                        foreach (var elemTupple in selectedElements)
                        {
                            var currentFrame = elemTupple.Item2.Frames.First();
                            var currentFrameHost = elemTupple.Item2.FrameHost;
                            // One updater is built per frame and reused for every opening on that
                            // frame.
                            FramingUpdater framingUpdater = new FramingUpdater(currentFrameHost, currentFrame);

                            foreach (var elem in elemTupple.Item1)
                            {
                                // The counter advances before the lookup, so an opening that
                                // cannot be found still moves the status on.
                                Progress.SetStatus(string.Format("{0}/{1}", counter++, allOpeningCount));
                                var currentOpening = SegmentsInFameExtensions.SearchOpening(currentFrame, elem.UniqueId, currentFrameHost, false);
                                if (currentOpening != null)
                                {
                                    GlobalTransaction.CommitTransactionWallPlus();
                                    // Copies the values declared on DefaultOpeningFrameInfoBase
                                    // from the template's settings into the current opening's
                                    // settings; the header fields below are set separately.
                                    opening.OpeningSettings.CopyBaseClassValuesToDerivedClass<DefaultOpeningFrameInfoBase, DefaultOpeningFrameInfoBase>(currentOpening.OpeningSettings);
                                    // Any exception here is swallowed, so if one assignment fails
                                    // the ones after it in this block are skipped while the
                                    // opening is still updated with the rest.
                                    try
                                    {
                                        currentOpening.OpeningSettings.HeaderType = opening.OpeningHeader.HeaderType;
                                        currentOpening.OpeningSettings.HeaderIsSkylightLike = opening.OpeningHeader.IsSkylightLike;
                                        currentOpening.OpeningSettings.HeaderRotateBySlope = opening.OpeningHeader.RotateBySlope;
                                        currentOpening.OpeningSettings.TopSupportHeaderType = opening.TopSupportHeader.HeaderType;
                                    }
                                    catch 
                                    {}
                                    // Defaults are applied to the settings just copied, and only
                                    // then is the opening rebuilt.
                                    FrameOpeningSettingsApplier.ApplyDefault(currentOpening, currentOpening.OpeningSettings, _uiDoc.Document, currentFrame);
                                    res = OpeningModifyer.UpdateSingleOpening(currentOpening, currentFrame, currentFrameHost, framingUpdater, false);
                                    // Returning here leaves the remaining openings unchanged; the
                                    // finally block still hides the progress window.
                                    if (res == Result.Cancelled)
                                        return res;
                                }
                            }
                        }
                    }
                    
                }
            }
            catch 
            {
                // Failures from picking, the form or any update all end up here as Failed.
                res = Result.Failed;
            }
            finally
            {
                // Progress is only started after the form is confirmed, so this check covers the
                // paths where it never appeared.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return res;
        }
    }
}

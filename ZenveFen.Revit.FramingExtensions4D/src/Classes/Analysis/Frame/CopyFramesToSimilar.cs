/*
 * Copies the frame of a user-picked stud to every other host that has the same profile.
 * PromptToCopyToSimilar checks the selection against the unique-frame filters. CopyToSimilar finds
 * the matching hosts, selects them and leaves out the source host. CopyToIdentical calls the
 * controller's BeforeCopyOperation, then FrameCopier.CopyFrame for each host with a cancellable
 * progress window, then AfterCopyOperation. An exception in any of these ends in Result.Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ac.ProgressBar;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingDimensioning;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame {
    public class CopyFramesToSimilar {
        public CopyFramesToSimilar(UIDocument uiDoc) {

        }

        public static Result PromptToCopyToSimilar(UIDocument uiDoc, string progressCaption, CopyFrameOptions copyOptions) {
            Result retVal = Result.Failed;

            try {
                WallAndFrames sourceWallAndFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false);
                // Both unique-frame checks must pass. Otherwise nothing is copied and the result
                // stays Failed.
                if (UniqueFrameFilter.IsCommandAllowedToProceed(sourceWallAndFrame) && 
                    UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(sourceWallAndFrame))
                    retVal = CopyToSimilar(sourceWallAndFrame, uiDoc, progressCaption, copyOptions);
            } catch { }

            return retVal;
        }

        public static Result CopyToSimilar(WallAndFrames sourceHostAndFrame, UIDocument uiDoc, string progressCaption, CopyFrameOptions copyOptions) {
            Result retVal = Result.Failed;

            try {
                if (sourceHostAndFrame != null) {
                    List<ProfileComparerData> identicalHosts = FrameHostSameProfileFinder
                        .GetIdenticalHosts(uiDoc, sourceHostAndFrame.FrameHost, FrameHostComaringOptions.GetFindIdenticalOptions());
                    // Entries whose parent host is the source's own host are removed, so the frame
                    // is never copied onto itself.
                    identicalHosts.RemoveAll(x => x.Host.ParentHost.Id == sourceHostAndFrame.FrameHost.ParentHost.Id);

                    // The matching hosts are selected in the UI before the copy starts, and this
                    // happens even when the list is empty.
                    SelectionUtils.SelectElements(uiDoc, identicalHosts.Select(x => x.Host.ParentHost).Cast<Autodesk.Revit.DB.Element>().ToList(), true);
                    if (identicalHosts.Any()) {
                        retVal = CopyToIdentical(uiDoc, progressCaption, sourceHostAndFrame, identicalHosts, copyOptions);
                    } else {
                        MessageBoxUtilities.ShowMessage(FramingLocalizationUtils.GetString("globalMessageNoSimilarHostsFound"), MessageBoxIcon.Warning);
                    }
                }
            } catch { }

            return retVal;
        }

        /// <summary>
        /// This has no catch block. An exception propagates to the caller, and from CopyToSimilar
        /// it becomes Result.Failed.
        /// </summary>
        public static Result CopyToIdentical(UIDocument uiDoc, string progressCaption, WallAndFrames sourceHostAndFrame, List<ProfileComparerData> simmilar, 
                                                CopyFrameOptions copyOptions, bool showProgress = true) {
            Result retVal = Result.Failed;

            // The progress window opens before the try block, so the finally block can close it on
            // every exit path, early returns included.
            if (showProgress) { Progress.Show(progressCaption, true); Progress.ShowCancelButton(); }

            try {
                int i = 1;
                ProfileComparerData source = new ProfileComparerData(sourceHostAndFrame.FrameHost);
                retVal = copyOptions.CopyController.BeforeCopyOperation(source, simmilar);
                // Returning here skips every copy and AfterCopyOperation.
                if (retVal == Result.Failed) return Result.Failed;

                foreach (ProfileComparerData item in simmilar) {
                    // i starts at 1 and counts up to the total. With 3 hosts, the second status
                    // line gets i=2 and Count=3.
                    if (showProgress) Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalMessageCopyingTo"), i++, simmilar.Count));
                    // Messages are turned off so that hosts which are skipped return true and the
                    // loop goes on. The first host that returns false aborts the rest, and
                    // AfterCopyOperation is not reached.
                    if (!FrameCopier.CopyFrame(uiDoc, sourceHostAndFrame, copyOptions, source, item, false)) return Result.Failed;
                    // Cancellation is checked only after a host has finished copying, so the
                    // current copy always completes.
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Failed;
                    DocumentRefreshUtils.RefreshActiveView(uiDoc);
                }

                retVal = copyOptions.CopyController.AfterCopyOperation();
                if (retVal == Result.Failed) return Result.Failed;

                retVal = Result.Succeeded;
            } finally {
                if (showProgress && Progress.IsShown) Progress.Hide(true);
            }

            return retVal;
        }
    }
}

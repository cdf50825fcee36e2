/*
 * Recalculates and stores the mass of every framing member in a set of framed hosts that the user
 * picks. FramedHostObjectSelectionManager returns the hosts, which are sorted by level and id. For
 * each host, FrameAssemblyUtilities lists the member elements, and each element then goes through
 * GravityPointManager to set its mass and through FrameMarker to set its sort mark, cut and
 * volume. A cancellable progress window reports progress by host and by element. The method
 * returns Succeeded when it finishes, or Cancelled if the user cancels or an exception is thrown.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.GravityPoint;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Ac.ProgressBar;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using Autodesk.Revit.DB;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Calculation
{

    public static class FrameElementMassCalculatorService
    {

        public static Result PromptToCalculalateMassForFrameElements(UIDocument uiDoc, string progressTitle)
        {
            try
            {
                List<WallAndFrames> framedHosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false);
                // Sorting fixes the order in which hosts are processed, so the host numbers shown
                // in the progress status follow level and then id.
                framedHosts = SortUtilities.SortByLevelAndId(framedHosts);
                SelectionUtils.ClearSelection(uiDoc);
                if (framedHosts.Any())
                {
                    // The progress window opens only when there is at least one host, which is why
                    // the finally block checks IsShown before hiding it.
                    Progress.Show(progressTitle, true);
                    Progress.ShowCancelButton();
                    int framedHostCount = framedHosts.Count;
                    int framedHostCounter = 0;

                    foreach (WallAndFrames wf in framedHosts)
                    {
                        // The counter is incremented before formatting, so the first host is
                        // reported as 1 and the last as framedHostCount.
                        Progress.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalCaptionProcessingOneOfFrameHosts"), ++framedHostCounter, framedHostCount));

                        var frameElements = FrameAssemblyUtilities.GetAllFrameElementsAsInFramingAssembly(wf.FrameHost,false,false);
                        int frameElementCount = frameElements.Count;
                        int frameElementCounter = 0;

                        foreach (Autodesk.Revit.DB.Element e in frameElements)
                        {
                            GravityPointManager.CalculateAndSetElementMass(e, uiDoc.Application, "Framing Member Mass");
                            FrameMarker.SetSortMarkCutAndVolumeForFrameElement(e);
                            // Cancel is checked only after both writes for an element are done, so
                            // the current element is always finished. Elements that were already
                            // updated are not reverted when Cancelled is returned.
                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                            {
                                return Result.Cancelled;
                            }
                            Progress.SetComment(string.Format(Ac.Mui.Localization.GetString("globalCaptionOneOfElements"), ++frameElementCounter, frameElementCount));
                        }
                    }
                }

                // An empty selection also lands here and returns Succeeded without showing any
                // progress.
                return Result.Succeeded;
            }
            catch
            {
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
            // This line is reached only through the empty catch, after finally has hidden the
            // progress window.
            return Result.Cancelled;
        }
        
    }
}

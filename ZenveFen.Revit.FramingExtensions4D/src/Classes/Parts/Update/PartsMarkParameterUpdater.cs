/*
 * Walks every framing host in the project, including hosts that are not framed yet, and rewrites
 * the part mark parameters of each through SheathingManager while showing a cancellable progress
 * bar. The host list is collected first, because its count sets the progress range before any host
 * is processed. Each host then updates the status text and advances the bar by one step before its
 * parts are written.
 */
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Update
{
    public static class PartsMarkParameterUpdater
    {
        /// <summary>
        /// Any exception ends the update and the method reports Failed, as does a user cancel.
        /// </summary>
        public static Autodesk.Revit.UI.Result Update(Document doc, string title)
        {
            try
            {
                Progress.Show(title, false);
                Progress.ShowCancelButton();
                Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameHosts"));

                var frameHosts = AllProjectFrames.GetAllFrameHostsInProjectEvenNotFramed(doc);

                // Cancel is only honoured while the progress window is shown; a cancel pressed
                // during collection ends here before any host is touched.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return Autodesk.Revit.UI.Result.Failed;

                Progress.ProgressInit(frameHosts.Count);

                // The counter is 1-based and is incremented after it is formatted, so with five
                // hosts the first status shows 1 and the last shows 5.
                int i = 1;
                
                // A new SheathingManager is created for each host, and only the mark parameters
                // are written.
                foreach (FramingHost frameHost in frameHosts)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return Autodesk.Revit.UI.Result.Failed;
                    
                    Progress.SetStatus(string.Format(
                        FramingLocalizationUtils.GetString("globalCaptionUpdatingPartParameterToFrameHostsOneOf"), i++,
                        frameHosts.Count));
                    Progress.ProgressNext();
                    
                    SheathingManager sheathingManager = new SheathingManager(doc);
                    sheathingManager.SetPartMarkParametersOnly(frameHost);
                }
            }
            catch
            {
                return Autodesk.Revit.UI.Result.Failed;
            }
            
            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}

/*
 * Builds the frames to export from the elements listed in the active schedule view. The schedule's
 * elements are narrowed by category according to the global frame host type. Trusses and beam
 * systems are wrapped directly. Other host objects are wrapped through their main frame or,
 * failing that and when frame info exists, a wood-log frame. Progress is reported per element, and
 * a localized message is shown when nothing qualifies or the view is not a schedule. An exception
 * anywhere ends the work and returns what was collected so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.BimCore.Services.ElementProviders;
using ZenveFen.ElementUtils;
using BuiltInCategory = Autodesk.Revit.DB.BuiltInCategory;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Element = Autodesk.Revit.DB.Element;
using MessageBoxUtilities = ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class FramesFromScheduleDataProvider: ICncFrameDataProvider<WallAndFrames>
    {
        public List<WallAndFrames> Provide(DocumentContainer docH)
        {
            var frames = new List<Element>();
            var res = new List<WallAndFrames>();
            try
            {
                // Precondition: the function only works from a schedule view; any other view type
                // gets a message and an empty list.
                if (docH.Doc.ActiveView.ViewType == Autodesk.Revit.DB.ViewType.Schedule)
                {
                    ProgressUtilities.Show(Core.CommandName, true);
                    ProgressUtilities.SetStatus(ProgressMessagesService.GetMessage("AllFramesExtraction"));

                    // The null-conditional ToList yields null when the provider returns null; the
                    // check below treats that like an empty schedule, so then no message is shown
                    // and the selection is left alone.
                    var allHostElements = new ScheduleElementsProvider(docH).Provide(docH.Doc.ActiveView as ViewSchedule)?.ToList();
                    if (!CollectionUtils.IsNullOrEmptyIList(allHostElements))
                    {
                        // For any other FRAME_HOST_TYPE, including RafterFrame, no case matches,
                        // frames stays empty, and the empty-result message below is reached.
                        switch (GLOBAL_STATE.FRAME_HOST_TYPE)
                        {
                            case FrameHostType.WallFrame:
                                // The ?. comparison makes rows with a null element compare unequal
                                // to the category id, so they are dropped before Select.
                                frames = allHostElements
                                    .FindAll(x => x.E?.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)?
                                    .Select(x => x.E).ToList();
                                break;
                            case FrameHostType.FloorFrame:
                                frames = allHostElements
                                    .FindAll(x => x.E?.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Floors)?
                                    .Select(x => x.E).ToList();
                                break;
                            case FrameHostType.RoofFrame:
                                frames = allHostElements
                                    .FindAll(x => x.E?.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Roofs)?
                                    .Select(x => x.E).ToList();
                                break;
                        }

                        ProgressUtilities.SetStatus("");

                        if (!CollectionUtils.IsNullOrEmptyIList(frames))
                        {
                            var cnt = 0;
                            foreach (var f in frames)
                            {
                                // The counter is pre-incremented, so the template receives a
                                // 1-based position, the total and the element id; with 12 frames
                                // the first call passes 1, 12 and that element's id.
                                ProgressUtilities.SetStatus(string.Format(
                                    ProgressMessagesService.GetMessage("MainFrameExtraction"),
                                    ++cnt, frames.Count, f.Id.IntegerValue));
                                // The per-element try means one failing element is skipped and the
                                // loop goes on with the rest.
                                try
                                {
                                    // Trusses and beam systems are wrapped as a whole, with no
                                    // main-frame lookup.
                                    if (f is Autodesk.Revit.DB.Structure.Truss || f is Autodesk.Revit.DB.BeamSystem)
                                    {
                                        res.Add(new WallAndFrames(new FramingHost(f)));
                                    }
                                    else if (f is HostObject)
                                    {
                                        var fh = new FramingHost(f);
                                        var element = WallAndFrames.GetMainFrame(fh);
                                        // The wood-log frame is only tried when no main frame was
                                        // found and the host carries frame info, so a host with a
                                        // main frame never reaches it.
                                        if (element == null && TotalFrameUtils.HasFrameInfo(fh))
                                        {
                                            element = WallAndFrames.GetWoodLogFrame(fh);
                                        }

                                        if (element != null)
                                        {
                                            res.Add(element);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }

                            // The progress window is hidden after the loop, once per run.
                            ProgressUtilities.Hide();
                        }

                        if (CollectionUtils.IsNullOrEmptyIList(res))
                        {
                            // The rafter message is chosen by frame host type, not by what the
                            // schedule held.
                            if(GLOBAL_STATE.FRAME_HOST_TYPE==FrameHostType.RafterFrame)
                                MessageBoxUtilities.ShowMessage(
                                    Ac.Mui.Localization.GetString("messageNoRafterSystemsForExport"), System.Windows.Forms.MessageBoxIcon.Asterisk, true, false);
                            else
                                MessageBoxUtilities.ShowMessage(
                                    Ac.Mui.Localization.GetString("messageNoFramesForExport"), System.Windows.Forms.MessageBoxIcon.Asterisk, true, false);
                        }
                        // The selection is cleared only on the path where the schedule returned
                        // elements.
                        SelectionUtils.ClearSelection(docH.ActiveUiDocument);

                    }
                }
                else
                {
                    MessageBoxUtilities.ShowMessage(
                            Ac.Mui.Localization.GetString("messageNotAScheduleViewForFunction"), System.Windows.Forms.MessageBoxIcon.Asterisk, true, false);
                }
            }
            catch (Exception)
            {
            }

            return res;
        }
        
    }
}

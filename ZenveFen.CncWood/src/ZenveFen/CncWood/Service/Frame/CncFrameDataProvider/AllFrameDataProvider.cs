/*
 * Collects every host of the kind set in GLOBAL_STATE.FRAME_HOST_TYPE from the document and turns
 * each one into a WallAndFrames entry for CNC export. Walls, floors or roofs are gathered by
 * category. Trusses and beam systems are then wrapped directly, and other host objects go through
 * their main frame or, failing that, their wood log frame. Progress is shown while this runs, a
 * localized notice appears when nothing qualifies, and the selection is cleared before the list is
 * returned.
 */
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Utilities;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class AllFrameDataProvider : ICncFrameDataProvider<WallAndFrames>
    {
        public List<WallAndFrames> Provide(DocumentContainer docH)
        {
            List<Element> mainAndWoodLogFrames = null;

            List<WallAndFrames> result = new List<WallAndFrames>();
            ProgressUtilities.Show(Core.CommandName, true);
            ProgressUtilities.SetStatus(ProgressMessagesService.GetMessage("AllFramesExtraction"));

            // Only three host types map to a category; RafterFrame and any other value leave the
            // list null, so no loop runs and the result stays empty.
            switch (GLOBAL_STATE.FRAME_HOST_TYPE)
            {
                case FrameHostType.WallFrame: mainAndWoodLogFrames = CollectorUtils.GetElementsOfCategory(docH.Doc, BuiltInCategory.OST_Walls); break;
                case FrameHostType.FloorFrame: mainAndWoodLogFrames = CollectorUtils.GetElementsOfCategory(docH.Doc, BuiltInCategory.OST_Floors); break;
                case FrameHostType.RoofFrame: mainAndWoodLogFrames = CollectorUtils.GetElementsOfCategory(docH.Doc, BuiltInCategory.OST_Roofs); break;
                default: break;
            }

            ProgressUtilities.SetStatus("");

            if (!mainAndWoodLogFrames.IsNullOrEmptyIList())
            {
                int i = 0;
                foreach (Element frame in mainAndWoodLogFrames)
                {
                    // The status shows a 1-based counter, the total and the element id, e.g. 3 of
                    // 12 for the third element.
                    ProgressUtilities.SetStatus(string.Format(ProgressMessagesService.GetMessage("MainFrameExtraction"), ++i, mainAndWoodLogFrames.Count, frame.Id.IntegerValue));
                    // Any exception for one element is swallowed, so that element is skipped and
                    // the loop goes on with the next.
                    try
                    {
                        // Trusses and beam systems are wrapped as a FramingHost without looking up
                        // a main frame.
                        if (frame is Truss || frame is BeamSystem)
                        {
                            result.Add(new WallAndFrames(new FramingHost(frame)));
                        }
                        else if (frame != null && frame is HostObject)
                        {
                            FramingHost framingHost = new FramingHost(frame);
                            var mainFrame = WallAndFrames.GetMainFrame(framingHost);
                            // The wood log frame is tried only when no main frame exists and the
                            // host carries frame info.
                            if (mainFrame == null && TotalFrameUtils.HasFrameInfo(framingHost))
                                mainFrame = WallAndFrames.GetWoodLogFrame(framingHost);

                            if (mainFrame != null)
                                result.Add(mainFrame);
                        }
                    }
                    catch { }
                }

                ProgressUtilities.Hide();
            }

            if (result.IsNullOrEmptyIList())
            {
                // The rafter message is chosen for RafterFrame, a value the category switch never
                // fills.
                if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RafterFrame)
                {
                    ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageNoRafterSystemsForExport"), MessageBoxIcon.Information, true, false);
                }
                else
                {
                    ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageNoFramesForExport"), MessageBoxIcon.Information, true, false);
                }
            }

            SelectionUtils.ClearSelection(docH.ActiveUiDocument);
            return result;
        }
    }
}

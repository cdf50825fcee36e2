/*
 * Frames one user-chosen host and then copies its resulting main frame to similar hosts. The
 * static prompt asks for host objects, narrows several to a single pick and passes it to Frame,
 * which calls the framing service's two-layer method for that one host. Copying happens only when
 * framing succeeds, the unique-frame check passes and a main frame is found afterwards; the copy
 * result then replaces the framing result. Exceptions are swallowed and yield the last result
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class SimilarHostFramer
    {
        /// <summary>
        /// Bound in the constructor to the framing service's method that takes hosts and two layer
        /// types.
        /// </summary>
        private readonly Func<List<FramingHost>, FrameLayerType, FrameLayerType, Result> _frameHostObjectsTwoLayers;
        private readonly UIDocument _uidoc;

        public SimilarHostFramer(UIDocument uiDoc)
        {
            _uidoc = uiDoc;
            var framer = new MultiHostFramingService(uiDoc);
            _frameHostObjectsTwoLayers = framer.FrameHostObjectsTwoLayers;
        }

        public static Result PromptToFrameIdentical(UIDocument uiDoc, string progresCaption)
        {
            Result result = Result.Cancelled;
            try
            {
                var hostList = FramedHostObjectSelectionManager.PrompToSelectHostObjects(uiDoc, null);
                // The selection is cleared once the hosts have been read from it.
                SelectionUtils.ClearSelection(uiDoc);

                if (hostList.Any())
                {
                    //ask the user to pick a single host object to be framed
                    if (hostList.Count > 1)
                    {
                        // With several hosts the user picks one; if that pick returns null the
                        // list keeps several hosts and the command ends as Cancelled below.
                        var hostToBeFramed = FramedHostObjectSelectionManager.PrompToSelectHostObject(uiDoc);
                        if (hostToBeFramed != null)
                        {
                            hostList.Clear();
                            hostList.Add(hostToBeFramed);
                        }
                    }

                    //send to framing service
                    if (hostList.Count == 1)
                    {
                        var framer = new SimilarHostFramer(uiDoc);
                        result = framer.Frame(
                            new FramingHost(hostList.FirstOrDefault()),
                            progresCaption);
                    }
                    else
                    {
                        result = Result.Cancelled;
                    }
                }
                else
                {
                    result = Result.Cancelled;
                }
            }
            catch
            {
            }

            return result;
        }

        public Result Frame(FramingHost selectedHost, string copyToSimilarProgressCaption)
        {
            Result result = Result.Cancelled;
            try
            {
                // Checked before framing, so a host whose assembly is not a main assembly is
                // refused with a warning and nothing is framed.
                if (UniqueFrameFilter.IsCommandAllowedToProceedMainSecondaryAssemblySituation(selectedHost))
                {
                    // The selected host is framed alone, with Frame as the first layer and INVALID
                    // passed as the second.
                    result = _frameHostObjectsTwoLayers(
                        new List<FramingHost> {selectedHost},
                        FrameLayerType.Frame,
                        FrameLayerType.INVALID);
                    if (result == Result.Succeeded && UniqueFrameFilter.IsCommandAllowedToProceed(selectedHost))
                    {
                        // The main frame is read after framing, so it is the one just produced; if
                        // none is found the framing result is returned.
                        var mainFrame = TotalFrameUtils.GetMainFrame(selectedHost);
                        if (mainFrame != null)
                        {
                            // The wrapper holds only the main frame, so only that frame is copied
                            // to the similar hosts.
                            var hostAndFrame = new WallAndFrames(selectedHost);
                            hostAndFrame.AddFrame(mainFrame);
                            return CopyFramesToSimilar.CopyToSimilar(hostAndFrame, _uidoc,
                                copyToSimilarProgressCaption,
                                CopyFrameOptions.GetDefaultOptions(_uidoc));
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }
    }
}

/*
 * Gathers several framed hosts for export. It first tries the current selection through
 * GetHostsAndFramesFromStudOrHost. If that yields nothing, it prompts repeatedly, one host per
 * prompt, until the prompt returns null or throws. After each pick, the host, its frame beams and
 * its parts are added to an exclusion list that is passed to the next prompt. The selection is
 * cleared before returning.
 */
using ZenveFen.Utilities;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;

using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class WallAndFrameMultiPanelSelect : ICncFrameDataProvider<WallAndFrames>
    {
        public Dictionary<string, string> ProgressMessages { get; set; }
        public List<WallAndFrames> Provide(DocumentContainer docH)
        {
            List<WallAndFrames> frames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(docH.Doc, docH.ActiveUiDocument, "", false, false, false, false, true);
            if (CollectionUtils.IsNullOrEmptyIList(frames))
            {
                List<ElementId> excludeElementIds = new List<ElementId>();
                frames = new List<WallAndFrames>();
                string promtForSelectKey = ProgressMessagesService.GetMessage("SelectMultiFrame");

                // The loop has no other exit: a null pick or any exception from the prompt ends
                // it, and the frames picked so far are kept.
                while (true)
                {
                    WallAndFrames currentFrame = null;
                    try
                    {
                        currentFrame = FramedHostObjectSelectionManager.PromptToSelectFramedHost(docH.ActiveUiDocument, promtForSelectKey, excludeElementIds);
                        if (currentFrame == null) break;
                    }
                    catch { break; }

                    excludeElementIds.AddRange(CollectWallAndFrameElementsIds(currentFrame));
                    frames.Add(currentFrame);
                }
            }

            SelectionUtils.ClearSelection(docH.ActiveUiDocument);
            return frames;
        }

        /// <summary>
        /// Builds the id list in the order host, beams, parts; if any step throws, the ids gathered
        /// up to that point are returned, e.g. only the host id when the beam lookup fails.
        /// </summary>
        public List<ElementId> CollectWallAndFrameElementsIds(WallAndFrames frame)
        {
            List<ElementId> result = new List<ElementId>();
            try
            {
                result.Add(frame.FrameHost.ParentHost.Id);

                List<FamilyInstance> frameBeams = frame.GetAllFrameBeams(frame.FrameHost.Document);
                if (!CollectionUtils.IsNullOrEmptyIList(frameBeams))
                {
                    result.AddRange(frameBeams.Select(x => x.Id).ToList());
                }

                // Parts are looked up on the parent host itself, not on the frame beams.
                List<Part> allPartsOnWall = AssemblyPartsByConfigUtilities.GetAllParts(frame.FrameHost.ParentHost);
                if (!CollectionUtils.IsNullOrEmptyIList(allPartsOnWall))
                {
                    result.AddRange(allPartsOnWall.Select(x => x.Id).ToList());
                }
            }
            catch { }

            return result;
        }

    }
}

/*
 * Runs an interactive command that attaches copied frame elements to the frames their source studs
 * belong to. The user picks elements through WallStudSelectionManager, filtered by
 * CopiedFrameElementFilter and CopiedElementBelongsToFrame, and the picks come back grouped per
 * frame host and frame. AddCopiedElement registers each element on its frame, and the frame is
 * then persisted on its host. Depending on GLOBAL_SETTINGS.UseShortUpdateWerePossible, each frame
 * is then either updated at once or left for a single message reporting the count.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using AC = Ac.Mui.Localization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class AddCopiedElementService
    {
        public static Result PromtToAddCopiedElement(UIDocument uiDoc)
        {
            var frameHostsAllAndStudsWithFramePairs = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc,
                new CopiedFrameElementFilter(),
                AC.GetString("globalMessageSelectCopiedElement"),
                CopiedElementBelongsToFrame,
                false,
                true);
            

            // When no pairs are returned, for example because nothing was selected, the command
            // ends with Failed.
            if (frameHostsAllAndStudsWithFramePairs.Any())
            {
                int addedElemsCount = 0;
                foreach (var frameHostFramePair in frameHostsAllAndStudsWithFramePairs)
                {
                    foreach (var studsInFramePair in frameHostFramePair.StudsInFrames)
                    {
                        var frame = studsInFramePair.Item2;
                        if (frame != null)
                        {
                            foreach (var copiedElement in studsInFramePair.Item1)
                            {
                                AddCopiedElement(frame, copiedElement);
                                // Counts every element passed on, whether or not AddCopiedElement
                                // registers it.
                                addedElemsCount++;
                            }
                            
                            // The frame is persisted after all of its elements are added and
                            // before any update runs.
                            frame.PersistOn(frameHostFramePair.FrameHost, frame.LayerInfo.MainLayer);


                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                            {
                                var frameUpdater = FramingUpdater.GetUpdaterForFrame(frameHostFramePair.FrameHost, frame);
                             
                                // A true result from UpdateFrame ends the whole command with
                                // Failed, leaving the remaining frames unprocessed.
                                if (frameUpdater.UpdateFrame(frame, true, null, false, null, false))
                                {
                                    return Result.Failed;
                                }
                            }
                        }

                    }

                }

                if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                {
                    MessageBoxUtilities.ShowMessage(string.Format(FramingLocalizationUtils.GetString("messageCopiedElementsAddedToFrame"), addedElemsCount));
                }
                
                return Result.Succeeded;
            }
            
            return Result.Failed;
        }
        
        
        
        /// <summary>
        /// Registers the element only if the uid stored in its StudInfo matches a beam in one of
        /// the frame's segments, using that segment's stud type. The stored uid is then overwritten
        /// with the element's own UniqueId and written back to the element; elements with no match
        /// are left unchanged.
        /// </summary>
        private static void AddCopiedElement(TotalFrame frame, FamilyInstance copiedFrameElement)
        {
            var copiedElemInfo = StudInfo.GetStudInfoFromElement(copiedFrameElement);
            if (frame.FindAnySegmentByBeamUid(copiedElemInfo.StudUid, out StudType studType) != null)
            {
                frame.ExternalAdditionalFrameElements.CopiedFrameElements.Add(copiedFrameElement, studType);
                
                copiedElemInfo.StudUid = copiedFrameElement.UniqueId;
                copiedElemInfo.PersistOn(copiedFrameElement);
                
            }
        }
        
        /// <summary>
        /// Selection predicate that returns true when the element's stored stud uid matches a
        /// segment of the frame; any exception gives false.
        /// </summary>
        public static bool CopiedElementBelongsToFrame(TotalFrame frame, Element element)
        {
            try
            {
                var copedElemInfo = StudInfo.GetStudInfoFromElement(element);
                var segment = frame.FindAnySegmentByBeamUid(copedElemInfo.StudUid, out StudType studType);
                
                return segment != null;
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}

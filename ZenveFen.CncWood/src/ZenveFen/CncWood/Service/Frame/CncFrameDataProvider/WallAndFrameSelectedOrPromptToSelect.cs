/*
 * Takes the framed hosts from the current selection or a prompt through
 * FramedHostObjectSelectionManager, sorts them by level and id, clears the selection and returns
 * the sorted list.
 */
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;

using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class WallAndFrameSelectedOrPromptToSelect : ICncFrameDataProvider<WallAndFrames>
    {
        public List<WallAndFrames> Provide(DocumentContainer docH)
        {
            // This is the same call the multi-panel provider makes, except that its last flag is
            // false.
            var wallAndFrames = SortUtilities.SortByLevelAndId(FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(docH.Doc, docH.ActiveUiDocument, "", false, false, false, false, false));
            SelectionUtils.ClearSelection(docH.ActiveUiDocument);
            return wallAndFrames;
        }
    }
}

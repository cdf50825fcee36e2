/*
 * Removes external elements that are attached to frames as horizontal additionals. Elements come
 * from GetSelectedElementsOrPrompt, limited by the same filter that later finds each element's
 * frame and its additional entry. The updater deletes that entry's group by its uid, and the frame
 * is then saved back onto its host's main layer. The flag fixed at construction is passed to the
 * updater as its delete-external argument.
 */
using Ac.Mui;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    public class RemoveExternalHorizontalAdditionalService
    {
        #region . Fields .

        private readonly UIDocument _uiDoc;
        private readonly bool _deleteExternal;

        #endregion

        #region . Constructors .

        /// <summary>
        /// Sets the delete-external flag to false.
        /// </summary>
        public RemoveExternalHorizontalAdditionalService(UIDocument uiDoc) : this(uiDoc, false)
        {
        }

        public RemoveExternalHorizontalAdditionalService(UIDocument uiDoc, bool deleteExternal)
        {
            _deleteExternal = deleteExternal;
            _uiDoc = uiDoc;
        }

        #endregion

        #region . Methods .

        public Result PromptToRemove()
        {
            ExternalAdditionalElementInFrameSelectionFilter additionalExternalFilter = new ExternalAdditionalElementInFrameSelectionFilter();

            List<Element> selectedElements = _uiDoc.GetSelectedElementsOrPrompt(additionalExternalFilter, Localization.GetString("messageSelectExternalElement"));

            if (selectedElements.Any() == true)
            {
                foreach (Element selectedElement in selectedElements)
                {
                    TotalFrame frame = additionalExternalFilter.GetFrame(selectedElement);

                    if (frame != null)
                    {
                        var additional = ExternalAdditionalElementInFrameSelectionFilter.GetAdditionalExternal(frame, selectedElement);

                        if (additional != null)
                        {
                            AdditionalHorizontalGroupUpdater.DeleteAdditionalHorizontalGroup(frame, additional.GroupUid, _uiDoc.Document, _deleteExternal);
                            // The frame is saved after each deletion, so its stored data on the
                            // host no longer lists the removed group; an element is skipped when
                            // either lookup returns null.
                            frame.PersistOn(frame.CommonWallFrameInfo.GetFrameHost(_uiDoc.Document), frame.LayerInfo.MainLayer);
                        }
                    }
                }
            }

            // Succeeded is returned even when nothing was selected or nothing matched.
            return Result.Succeeded;
        }

        #endregion
    }
}

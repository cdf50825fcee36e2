/*
 * Runs the removal of an external horizontal additional with the delete-external flag set to true,
 * so RemoveExternalHorizontalAdditionalService passes true on to AdditionalHorizontalGroupUpdater;
 * PromtToDelete returns that service's result unchanged.
 */
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    public class DeleteExternalHorizontalAdditionalService
    {
        #region . Fields .

        private readonly UIDocument _uiDoc;

        #endregion

        #region . Constructors .

        public DeleteExternalHorizontalAdditionalService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        #endregion

        #region . Methods .

        public Result PromtToDelete()
        {
            return new RemoveExternalHorizontalAdditionalService(_uiDoc, true).PromptToRemove();
        }

        #endregion
    }
}

using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    public class AddExternalElemetsAsHorAdditionalService
    {
        #region . Fields .

        private readonly UIDocument _uiDoc;

        #endregion

        #region . Constructors .

        public AddExternalElemetsAsHorAdditionalService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        #endregion

        #region . Methods .

        /// <summary>
        /// Builds the list of external beams first, then asks for the frame, and returns Cancelled
        /// when either step yields nothing. Beams already selected win; the pick loop only runs
        /// when none pass the filter.
        /// </summary>
        public Result PromtToAddExternalAsAdditional(bool vertically)
        {
            List<Element> selectedElements = new List<Element>();

            var externalSplintersFilter = new NonFrameLineBasedBeamSelectionFilter();

            // To select fraiming by user External splinters
            selectedElements = _uiDoc.GetElementsFromSelection(externalSplintersFilter);

            // if there's no pre-selected elements, then ask for selection.
            if (!selectedElements.Any() == true)
            {
                Element e = null;
                // Picks repeat until the user ends the prompt with a null result. A beam picked
                // twice is kept once, since it is compared by Id.
                do
                {
                    e = _uiDoc.PromptUserToSelectInModel(ObjectType.Element, externalSplintersFilter, Localization.GetString("globalMessageSelectExternalSplitingElements"), true);

                    if (e == null)
                        break;

                    if (selectedElements.All(x => x.Id != e.Id))
                    {
                        selectedElements.Add(e);
                    }
                }
                while (e != null);
            }

            // if there are some elements
            if (selectedElements.Any())
            {
                // Get the host and splinters of selected stud
                var hostAndSplinters = _uiDoc.GetSingleFrameFromStud(false);

                // if there's a host and its splinters
                if (hostAndSplinters != null)
                {   // add the external spliter to frame as additional.
                    // The vertically flag is passed to the adder unchanged, and the adder's result
                    // becomes the command result.
                    return new AddExternalElemetsAsHorAdditional(hostAndSplinters, vertically).Add(selectedElements);
                }
            }

            return Result.Cancelled;
        }

        #endregion
    }
}

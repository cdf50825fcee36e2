/*
 * Asks the user to pick a brace and supplies it with its frame as a FrameAndSelectedElements.
 * GetSingleFrameFromStud prompts with the brace filter and puts the picked instance in its out
 * parameter. Provide then wraps that one instance in a single-item list.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    public class SelectedBracesInFrameProvider : IProvider<FrameAndSelectedElements>
    {
        #region . Fields .

        private readonly UIDocument _uiDoc;

        #endregion

        #region . Constructors .

        public SelectedBracesInFrameProvider(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        #endregion

        public FrameAndSelectedElements Provide()
        {
            var hostAndFrames = _uiDoc.GetSingleFrameFromStud(out FamilyInstance studFromFrame, FramingLocalizationUtils.GetString("messageSelectBrace"), new BraceSelectionFilter(), true, false);

            // The picked brace decides the result: with no brace picked Provide returns null, and
            // hostAndFrames itself is not checked for null.
            if (studFromFrame != null)
            {
                return new FrameAndSelectedElements(hostAndFrames, new List<Element>() { studFromFrame });
            }

            return null;
        }
    }
}

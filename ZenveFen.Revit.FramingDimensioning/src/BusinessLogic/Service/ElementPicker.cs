/*
 * Gets elements from the user through the Revit selection API, either from the current selection
 * or by prompting a pick that uses the configured filter. Each interactive pick turns a user
 * cancel (OperationCanceledException) into a null result, so callers must check for null as well
 * as for an empty collection. GetSelectedOrSelect joins the two paths: it prompts a rectangle pick
 * only when nothing is preselected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using ZenveFen.Common.ValueProviders.Interfaces;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Service.Interfaces;
using ZenveFen.Revit.FramingDimensioning.Common.Pickers.Filters;

using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Service
{
    public class ElementPicker : IElementPicker, IProvider<IEnumerable<Element>>
    {
        private UIDocument _uiDoc;
        /// <summary>
        /// Filter passed to every pick prompt; the single-argument constructor supplies a
        /// DefaultSelectionFilter.
        /// </summary>
        private ISelectionFilter _filter;

        public ElementPicker(UIDocument uiDoc) : this(uiDoc, new DefaultSelectionFilter())
        { }

        public ElementPicker(UIDocument uiDoc, ISelectionFilter filter)
        {
            _uiDoc = uiDoc;
            _filter = filter;
        }

        public Element PickElement()
        {
            Reference reference = null;
            try
            {
                reference = _uiDoc.Selection.PickObject(ObjectType.Element, _filter);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            // Reached only when the pick succeeded, so reference is set here.
            return _uiDoc.Document.GetElement(reference.ElementId);
        }

        public IEnumerable<Element> PickElements()
        {
            IEnumerable<Element> elements = null;
            try
            {
                elements = _uiDoc.Selection.PickElementsByRectangle(_filter);
            }
            catch (OperationCanceledException)
            {
                return null;
            }

            return elements;
        }

        /// <summary>
        /// Lets the user click elements one at a time until the pick is finished, then resolves
        /// each returned reference to its element in pick order.
        /// </summary>
        public IEnumerable<Element> SelectByOne()
        {
            IEnumerable<Reference> selectedReferences;
            try
            {
                selectedReferences = _uiDoc.Selection.PickObjects(ObjectType.Element, _filter);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            List<Element> elements = new List<Element>();
            foreach (var r in selectedReferences)
            {
                elements.Add(_uiDoc.Document.GetElement(r));
            }

            return elements;
        }

        public IEnumerable<Element> GetSelectedOrSelect()
        {
            var elements = GetSelected();

            if (elements.Count != 0)
            {
                return elements;
            }

            // Nothing is preselected, so a rectangle pick is prompted; it returns null if the user
            // cancels.
            return PickElements();
        }

        public ICollection<Element> GetSelected()
        {
            ICollection<ElementId> selection = _uiDoc.Selection.GetElementIds();

            // Materialized into a list because GetSelectedOrSelect needs Count, and the lazy
            // GetElements iterator would otherwise query the document again on each enumeration.
            return GetElements(selection).ToList();
        }

        public IEnumerable<Element> Provide()
        {
            return GetSelected();
        }

        private IEnumerable<Element> GetElements(IEnumerable<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds)
            {
                yield return _uiDoc.Document.GetElement(id);
            }
        }
    }
}

// Stand-in for Autodesk.Revit.DB.FilteredElementCollector (Revit API): filters what a document
// holds; with a view, the elements shown in it (model elements and those the view owns).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements;

        public FilteredElementCollector(Document document)
        {
            _elements = document.Elements.ToList();
        }

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            _elements = document.Elements
                                .Where(e => !(e is ElementType) && !(e is View))
                                .Where(e => e.OwnerViewId == null || e.OwnerViewId.IntegerValue == -1 || e.OwnerViewId.IntegerValue == viewId.IntegerValue)
                                .ToList();
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);

        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category != null && e.Category.Id.IntegerValue == (int)category);

        public FilteredElementCollector OfCategoryId(ElementId categoryId) => Where(e => e.Category != null && e.Category.Id.IntegerValue == categoryId.IntegerValue);

        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);

        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));

        public IList<Element> ToElements() => _elements.ToList();

        public ICollection<ElementId> ToElementIds() => _elements.Select(e => e.Id).ToList();

        public Element FirstElement() => _elements.FirstOrDefault();

        public int GetElementCount() => _elements.Count();

        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            _elements = _elements.Where(predicate).ToList();
            return this;
        }
    }
}

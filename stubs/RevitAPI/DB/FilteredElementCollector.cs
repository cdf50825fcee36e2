// Stand-in for Autodesk.Revit.DB.FilteredElementCollector (Revit API): filters the elements a Document holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            _document = document;
        }

        /// <summary>The elements shown in the view: model elements and those the view owns.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            View view = document.GetElement(viewId) as View;
            _filters.Add(e => !(e is ElementType) && !(e is View)
                              && (e.OwnerViewId == ElementId.InvalidElementId || e.OwnerViewId == viewId)
                              && (view == null || view.Shows(e)));
            _constructorFilters = 1;
        }

        /// <summary>Searches only the elements of the ids; Revit refuses an empty set.</summary>
        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) : this(document)
        {
            if (elementIds == null || elementIds.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The set of element ids is empty.");
            var ids = new HashSet<ElementId>(elementIds);
            _filters.Add(e => ids.Contains(e.Id));
            _constructorFilters = 1;
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category) => OfCategoryId(new ElementId(category));

        public FilteredElementCollector OfCategoryId(ElementId categoryId)
        {
            _filters.Add(e => e.Category != null && e.Category.Id == categoryId);
            return this;
        }

        public FilteredElementCollector WhereElementIsElementType()
        {
            _filters.Add(e => e is ElementType);
            return this;
        }

        /// <summary>Keeps the elements placed along a curve (a location curve).</summary>
        public FilteredElementCollector WhereElementIsCurveDriven()
        {
            _filters.Add(e => e.Location is LocationCurve);
            return this;
        }

        public FilteredElementCollector WhereElementIsNotElementType()
        {
            _filters.Add(e => !(e is ElementType));
            return this;
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            _filters.Add(filter.PassesFilter);
            return this;
        }

        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude)
        {
            HashSet<ElementId> excluded = new HashSet<ElementId>(idsToExclude);
            _filters.Add(e => !excluded.Contains(e.Id));
            return this;
        }

        /// <summary>Keeps elements of the given class or a class derived from it.</summary>
        public FilteredElementCollector OfClass(Type type)
        {
            _filters.Add(type.IsInstanceOfType);
            return this;
        }

        /// <summary>The filters that the constructor set; Revit gives no elements till a filter is applied besides them.</summary>
        private readonly int _constructorFilters;

        private IEnumerable<Element> Passing()
        {
            if (_filters.Count == _constructorFilters) throw new InvalidOperationException("The collector does not have a filter applied.");
            return _document.Elements.Where(e => _filters.All(f => f(e))).ToList();
        }

        public IList<Element> ToElements() => Passing().ToList();

        public ICollection<ElementId> ToElementIds() => Passing().Select(e => e.Id).ToList();

        public IEnumerator<Element> GetEnumerator() => Passing().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

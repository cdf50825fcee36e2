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

        /// <summary>Keeps elements of the given class or a class derived from it.</summary>
        public FilteredElementCollector OfClass(Type type)
        {
            _filters.Add(type.IsInstanceOfType);
            return this;
        }

        private IEnumerable<Element> Passing() => _document.Elements.Where(e => _filters.All(f => f(e))).ToList();

        public IList<Element> ToElements() => Passing().ToList();

        public ICollection<ElementId> ToElementIds() => Passing().Select(e => e.Id).ToList();

        public Element FirstElement() => Passing().FirstOrDefault();

        public int GetElementCount() => Passing().Count();

        public IEnumerator<Element> GetEnumerator() => Passing().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

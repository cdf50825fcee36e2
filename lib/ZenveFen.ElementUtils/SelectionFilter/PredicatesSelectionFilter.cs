using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows the elements that meet every one of the conditions, tried in turn; a condition that
    /// fails with an error counts as not met. References are not allowed.
    /// </summary>
    public class PredicatesSelectionFilter : ISelectionFilter
    {
        private readonly List<Predicate<Element>> _predicates;

        public PredicatesSelectionFilter(IEnumerable<Predicate<Element>> predicates)
        {
            _predicates = (predicates ?? Enumerable.Empty<Predicate<Element>>()).Where(p => p != null).ToList();
        }

        public bool AllowElement(Element elem)
        {
            if (elem == null)
            {
                return false;
            }
            foreach (var predicate in _predicates)
            {
                try
                {
                    if (!predicate(elem))
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}

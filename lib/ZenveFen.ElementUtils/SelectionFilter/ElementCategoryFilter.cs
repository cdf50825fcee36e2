/*
 * Passes an element in a Revit pick only when it has a category, that category's id is one of the
 * given built-in categories, and the optional condition holds; the condition is asked last.
 * Categories are stored as integer values, so the check is a set lookup on the element's category
 * id value. A reference gets the fixed flag no matter its category or the condition, and the
 * params constructor sets that flag to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows the elements of the categories, that meet the extra condition when there is one;
    /// references only when asked to.
    /// </summary>
    public class ElementCategoryFilter : ISelectionFilter
    {
        private readonly HashSet<int> _categories;
        private readonly bool _allowReferences;
        private readonly Predicate<Element> _condition;

        public ElementCategoryFilter(params BuiltInCategory[] categories) : this(categories, false, null)
        {
        }

        public ElementCategoryFilter(BuiltInCategory[] categories, bool allowReferences, Predicate<Element> condition)
        {
            // A null array gives an empty set, and an empty set refuses every element.
            _categories = new HashSet<int>((categories ?? new BuiltInCategory[0]).Select(c => (int)c));
            _allowReferences = allowReferences;
            _condition = condition;
        }

        public bool AllowElement(Element elem)
        {
            return elem?.Category != null
                && _categories.Contains(elem.Category.Id.IntegerValue)
                && (_condition == null || _condition(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _allowReferences;
        }
    }
}

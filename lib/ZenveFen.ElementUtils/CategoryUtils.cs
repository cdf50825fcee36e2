using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Categories of elements.
    /// </summary>
    public static class CategoryUtils
    {
        /// <summary>
        /// True when the element's category is one of the given ones.
        /// </summary>
        public static bool IsElementOfCategory(this Element element, params BuiltInCategory[] categories)
        {
            var categoryId = element?.Category?.Id.IntegerValue;
            return categoryId != null && categories.Any(c => (int)c == categoryId);
        }

        /// <summary>
        /// True when the element's category is one of the given ones.
        /// </summary>
        public static bool IsElementOfCategory(this Element element, IEnumerable<BuiltInCategory> categories)
        {
            return element.IsElementOfCategory(categories.ToArray());
        }

        /// <summary>
        /// True when the category id is that of one of the given categories.
        /// </summary>
        public static bool IsCategoryOneOf(int categoryId, IEnumerable<BuiltInCategory> categories)
        {
            return categories.Any(c => (int)c == categoryId);
        }

        /// <summary>
        /// The built-in category of the category; INVALID when there is none.
        /// </summary>
        public static BuiltInCategory GetBuiltInCategory(this Category category)
        {
            return category == null ? BuiltInCategory.INVALID : category.Id.GetBuiltInCategory();
        }

        /// <summary>
        /// The built-in category that the category id names; INVALID when there is none.
        /// </summary>
        public static BuiltInCategory GetBuiltInCategory(this ElementId categoryId)
        {
            return categoryId == null ? BuiltInCategory.INVALID : (BuiltInCategory)categoryId.IntegerValue;
        }

        public static Category GetCategory(Document doc, BuiltInCategory category)
        {
            return Category.GetCategory(doc, category);
        }

        /// <summary>
        /// True for an element that still stands in its document and has a category.
        /// </summary>
        public static bool IsValidElement(Element element)
        {
            return element != null && element.IsValidObject && element.Category != null;
        }
    }
}

// Stand-in for Autodesk.Revit.DB.CategorySet (Revit API): a set of categories.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CategorySet : IEnumerable
    {
        private readonly List<Category> _categories = new List<Category>();

        public int Size => _categories.Count;

        public bool IsEmpty => _categories.Count == 0;

        /// <summary>False when a category of that id is in the set already.</summary>
        public bool Insert(Category category)
        {
            if (Contains(category)) return false;
            _categories.Add(category);
            return true;
        }

        public bool Contains(Category category) => _categories.Exists(c => c.Id.IntegerValue == category.Id.IntegerValue);

        public IEnumerator GetEnumerator() => _categories.GetEnumerator();
    }
}

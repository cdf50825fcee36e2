// Stand-in for Autodesk.Revit.DB.Categories (Revit API): the categories of a document, found by their built-in category.
using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class Categories : IEnumerable
    {
        private readonly Document _document;

        internal Categories(Document document)
        {
            _document = document;
        }

        // named apart from get_Item, which the callers also call by name
        [IndexerName("Category")]
        public Category this[BuiltInCategory builtInCategory] => get_Item(builtInCategory);

        /// <summary>The category of the document; null for a number that names none.</summary>
        public Category get_Item(BuiltInCategory builtInCategory)
        {
            return Category.GetCategory(_document, builtInCategory);
        }

        public IEnumerator GetEnumerator()
        {
            return Enum.GetValues(typeof(BuiltInCategory)).Cast<BuiltInCategory>()
                .Where(c => c != BuiltInCategory.INVALID).Distinct().Select(get_Item).GetEnumerator();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.Extentions.UValue
{
    /// <summary>
    /// Collects the element types of a category for the modify form: the category is the one the
    /// caller predefines, so the user is not asked for it.
    /// </summary>
    public class SelectCategoryInh
    {
        private readonly List<Document> _documents;

        /// <summary>
        /// Without documents, the types are read from the active document.
        /// </summary>
        public SelectCategoryInh(UIApplication uiApp, List<Document> documents = null)
        {
            _documents = documents ?? new List<Document> { uiApp.ActiveUIDocument.Document };
        }

        public BuiltInCategory PredefinedCategory { get; set; }

        /// <summary>
        /// The types that GetAllCategories found, ordered by name.
        /// </summary>
        public List<Element> Elements { get; private set; } = new List<Element>();

        /// <summary>
        /// Reads the element types of the predefined category from the documents into Elements.
        /// </summary>
        public void GetAllCategories()
        {
            Elements = _documents
                .SelectMany(doc => new FilteredElementCollector(doc).OfCategory(PredefinedCategory).WhereElementIsElementType())
                .OrderBy(e => e.Name)
                .ToList();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Views and view types of a document.
    /// </summary>
    public static class ViewUtils
    {
        /// <summary>
        /// The view types of the detail and section families of the document (only those of the
        /// detail family when detailOnly is set).
        /// </summary>
        public static List<ViewFamilyType> GetAllViewTypesDetailAndSection(Document doc, bool detailOnly)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .Where(x => x.ViewFamily == ViewFamily.Detail || (!detailOnly && x.ViewFamily == ViewFamily.Section))
                .ToList();
        }
    }
}

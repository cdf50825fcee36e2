using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject
{
    /// <summary>
    /// Copies elements from one project into another (from the template project into the model).
    /// </summary>
    public static class TransfferBetweenProjects
    {
        /// <summary>
        /// Copies the elements of one document into the other, where they stand; each element
        /// with its copy. With startTransaction the copy is made in a transaction of its own, else
        /// in the one the caller has open.
        /// </summary>
        public static Dictionary<ElementId, ElementId> DuplicateElementsAcrossDocuments(Document fromDocument, List<ElementId> elementIds,
            Document toDocument, bool startTransaction)
        {
            return Copy(toDocument, startTransaction, () =>
                ElementTransformUtils.CopyElements(fromDocument, elementIds, toDocument, null, new CopyPasteOptions()), elementIds);
        }

        /// <summary>
        /// Copies the view's own elements into the other view (of the other document); each element
        /// with its copy. With startTransaction as above.
        /// </summary>
        public static Dictionary<ElementId, ElementId> DuplicateElementsAcrossViews(View fromView, List<ElementId> elementIds,
            View toView, bool startTransaction)
        {
            return Copy(toView.Document, startTransaction, () =>
                ElementTransformUtils.CopyElements(fromView, elementIds, toView, null, new CopyPasteOptions()), elementIds);
        }

        private static Dictionary<ElementId, ElementId> Copy(Document toDocument, bool startTransaction,
            System.Func<ICollection<ElementId>> copy, List<ElementId> elementIds)
        {
            var transaction = startTransaction ? new Transaction(toDocument, "Copy elements") : null;
            transaction?.Start();
            var copies = copy().ToList();
            transaction?.Commit();
            var map = new Dictionary<ElementId, ElementId>();
            for (int i = 0; i < elementIds.Count && i < copies.Count; i++)
            {
                map[elementIds[i]] = copies[i];
            }
            return map;
        }
    }
}

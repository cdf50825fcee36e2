using System.Collections.Generic;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Making family instances in a document.
    /// </summary>
    public static class FamilyDocumentUtils
    {
        /// <summary>
        /// Makes the instances of the batch in one call and returns them.
        /// </summary>
        public static ElementSet NewInstances(Document doc, List<FamilyInstanceCreationData> dataList)
        {
            var created = new ElementSet();
            foreach (ElementId id in doc.Create.NewFamilyInstances2(dataList))
            {
                created.Insert(doc.GetElement(id));
            }
            return created;
        }
    }
}

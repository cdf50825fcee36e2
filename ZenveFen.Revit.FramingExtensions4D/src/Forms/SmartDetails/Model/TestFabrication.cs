using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// The fabrication hangers that smart details can place.
    /// </summary>
    public static class TestFabrication
    {
        /// <summary>
        /// The hanger types (category Fabrication Hangers) of the documents.
        /// </summary>
        public static List<ElementType> GetFabricationHangerTypes(IEnumerable<Document> documents)
        {
            return documents.SelectMany(doc => CollectorUtils.GetElementTypesOfCategory(doc, BuiltInCategory.OST_FabricationHangers))
                .OfType<ElementType>().ToList();
        }
    }
}

/*
 * Collects the distinct categories of the given elements, comparing them by category Id; an empty
 * input returns a new empty list.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

using ZenveFen.CollectionExtensions;
using ZenveFen.BimCore.Models.BimElement;

namespace ZenveFen.BimCore.Utils
{
    public class CategoryUtils
    {

        public static IEnumerable<Category> GetCategories(IEnumerable<ElementAndDocInstance> elements)
        {
            // A null collection throws ArgumentNullException at this Any call.
            if (elements.Any())
            {
                return elements
                    .Select(x=> x.E.Category)
                    .DistinctByExt(c => c.Id);
            }
            return new List<Category>();
        }
    }
}

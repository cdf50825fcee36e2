using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories
{
    public partial class SmartDimensionsAvailableParametersProvider
    {
        /// <summary>
        /// The ids of the categories the binding binds to; none for a binding to no elements.
        /// </summary>
        private static IEnumerable<int> GetCategoriesOfParameterBinding(Binding binding)
        {
            return (binding as ElementBinding)?.Categories.Cast<Category>().Select(c => c.Id.IntegerValue) ?? Enumerable.Empty<int>();
        }
    }
}

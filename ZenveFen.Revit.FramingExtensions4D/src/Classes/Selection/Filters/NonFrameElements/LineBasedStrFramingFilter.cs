/*
 * Sets up a nested selection filter whose predicates admit line-based elements of the structural
 * framing category.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
	public class LineBasedStrFramingFilter: NestedSelectionFilter
	{
		public LineBasedStrFramingFilter()
		{
			// A method group and a lambda both fit Predicate<Element>, and
			// PredicatesSelectionFilter receives them as one list.
			var predicates = new List<System.Predicate<Element>>
			{
			 LocationUtils.IsElementLineBased,
			 e => e.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming)
			};
			Filter = new ElementUtils.SelectionFilter.PredicatesSelectionFilter(predicates);
		}
	}
}

/*
 * Sets up a nested selection filter for parts whose host element satisfies the global
 * valid-frame-host predicate.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.ElementUtils.SelectionFilter;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{

	public class FrameHostPartSelectionFilter: NestedSelectionFilter
	{
		public FrameHostPartSelectionFilter()
		{
			// The category test comes first. The second predicate casts to Part, which yields null
			// for any element that is not a part.
			var predicates = new List<System.Predicate<Element>>
			{
				e => e.IsElementOfCategory(BuiltInCategory.OST_Parts),
				e => GLOBAL_STATE.IsValidFrameHostPredicate()((e as Part).GetPartsHost())
			};
			Filter = new ElementUtils.SelectionFilter.PredicatesSelectionFilter(predicates);
		}
	}
	
}

/*
 * Accepts a part whose parent element passes ValidFrameHostFramedOrUnframedFilter, and hands
 * reference checks to that same filter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
	public class PartInHostObjectFilter: ISelectionFilter
	{
		private readonly ISelectionFilter _filter;
		public PartInHostObjectFilter()
		{
			_filter = new ValidFrameHostFramedOrUnframedFilter();
		}

		public bool AllowElement(Element element)
		{
			// The category test runs first, so the cast to Part is only relied on for elements in
			// the parts category.
			return element.IsElementOfCategory(BuiltInCategory.OST_Parts) &&
			    _filter.AllowElement((element as Part).GetPartParent());
		}

		public bool AllowReference(Reference refer, XYZ point)
		{
			return _filter.AllowReference(refer, point);
		}
	}
}

/*
 * Accepts family instances of an allowed category whose stud info names an opening. That opening
 * id must either resolve to an element of a valid opening category or contain the LINEAR layout
 * name. References are always rejected.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
	public class StudInOpeningSelectionFilter: ISelectionFilter
	{
		public bool AllowElement(Element element){
			if (element == null)
				return false;
			if (element.Category == null)
				return false;
			if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntegerValue))
				return false;
			
			if (element is FamilyInstance fi)
			{
				try
				{
					// Both try blocks swallow exceptions, so any failure while reading stud info
					// or resolving the opening rejects the element.
					if (fi.HasStudInfo())
					{
						try
						{
							var openingId = StudInfo.GetStudInfoFromElement(fi).OpeningUID;
							if (!string.IsNullOrWhiteSpace(openingId))
							{
								var openingWall = CollectorUtils.GetElement(element.Document, openingId);
								if (GlobalOpeningSettings.IsValidOpeningCategory(openingWall))
									return true;
								// Checked only when the id does not resolve to a valid opening
								// element, and it matches on the text of the id alone.
								if (openingId.Contains(FrameLayoutType.LINEAR.ToString()))
									return true;
							}
						}
						catch{}
					}
				}
				catch{}
				return false;
			}
			return false;
		}

		public bool AllowReference(Reference refer, XYZ point)
		{
			return false;
		}		
	}
}

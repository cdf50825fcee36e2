/*
 * Lets a Revit pick accept only assembly instances whose frame assembly info reports the
 * FramedPart type, and it never accepts references.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly
{
	public class FramedPartAssemblySelectionFilter : ISelectionFilter
	{
		public bool AllowElement(Element elem)
		{
			// Any exception while reading the assembly info is swallowed, so that element is
			// rejected instead of aborting the pick.
			try
			{
				if (elem.IsElementOfCategory(BuiltInCategory.OST_Assemblies))
				{
					var frameAssemblyInfo = elem.Get();
					if (frameAssemblyInfo.FrameAssemblyType == FrameAssemblyType.FramedPart)
					{
						return true;
					}
				}
			}catch{}
			return false;	
		}

		public bool AllowReference(Reference reference, XYZ position)
		{
			return false;
		}		
	}
}

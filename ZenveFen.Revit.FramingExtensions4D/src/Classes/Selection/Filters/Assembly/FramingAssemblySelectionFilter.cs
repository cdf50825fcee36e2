/*
 * Accepts assembly instances that carry extended data. When the constructor flag is set, it also
 * accepts elements whose owning assembly carries extended data. Every reference is accepted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly
{
	public class FramingAssemblySelectionFilter : ISelectionFilter
	{
		public FramingAssemblySelectionFilter(bool allowAssemblyNestedElements = false)
		{
			_allowAssemblyNestedElements = allowAssemblyNestedElements;
		}

		/// <summary>
		/// Set once in the constructor. When false, every element outside the assemblies category
		/// is rejected.
		/// </summary>
		private readonly bool _allowAssemblyNestedElements;

		public bool AllowElement(Element elem)
		{
			try
			{
				// A null element or an element with no category is rejected without any further
				// check.
				if (elem?.Category != null)
				{
					if (elem.IsElementOfCategory(BuiltInCategory.OST_Assemblies))
					{
						if (elem.HasExtendedData())
						{
							return true;
						}
					}
					else if (_allowAssemblyNestedElements)
					{
						if (elem.AssemblyInstanceId != ElementId.InvalidElementId)
						{
                            // The member's assembly id is resolved to the assembly instance, so
                            // the extended-data check runs on the owning assembly and not on the
                            // member itself.
                            var ass = CollectorUtils.GetElement(elem.Document, elem.AssemblyInstanceId) as Autodesk.Revit.DB.AssemblyInstance;
							if (ass != null && ass.HasExtendedData())
							{
								return true;
							}
						}
					}
				}
			}
			catch
			{
			}

			return false;
		}

		public bool AllowReference(Reference reference, XYZ position)
		{
			return true;
		}
	}
}

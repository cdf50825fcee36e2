/*
 * Base stud filter that accepts a non-null family instance whose category id is in the global
 * allowed list and which reports stud info. It rejects anything else, including elements without a
 * category, elements that are not family instances, and any exception along the way. References
 * are never accepted.
 */
using Autodesk.Revit.UI.Selection;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public class StudSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Virtual so that derived filters can change the stud test; the join and frame filters
        /// accept any ISelectionFilter as their stud filter.
        /// </summary>
        public virtual bool AllowElement(Element element)
        {
            try
            {
                if (element != null)
                {
                    if (element.Category == null)
                    {
                        return false;
                    }
                    if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntegerValue))
                    {
                        return false;
                    }
                    if (element is FamilyInstance)
                    {
                        FamilyInstance fi = element as FamilyInstance;
                        try
                        {
                            if (fi.HasStudInfo())
                            {
                                return true;
                            }
                        }
                        catch { }
                       
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch { }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }


}

/*
 * Limits interactive picks so that only family instances can be chosen, and only when their
 * category id is in GLOBAL_PARAMETERS.allowedCategoriesInt and StudInfo.HasStudInfo returns true
 * for them. Picks of sub-element references are always refused.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public class CurretToolStudSelectionFilter: ISelectionFilter
    {
        public virtual bool AllowElement(Element element)
        {
            try
            {
                if (element != null)
                {
                    // Elements without a category are rejected here, before Category.Id is read
                    // for the lookup.
                    if (element.Category == null) return false;
                    if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntegerValue))
                    {
                        return false;
                    }
                    else if (element is FamilyInstance)
                    {
                        var fi = element as FamilyInstance;
                        try
                        {
                            // An exception from the stud-info check is treated as a rejection
                            // instead of propagating out of AllowElement.
                            if (StudInfo.HasStudInfo(fi)) return true;
                        }
                        catch
                        {
                        }
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                
            }

            return false;
        }

        /// <summary>
        /// Returning false refuses every reference pick, so only whole elements can pass.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}

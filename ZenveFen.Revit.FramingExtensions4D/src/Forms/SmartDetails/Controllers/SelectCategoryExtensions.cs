/*
 * Converts between Revit built-in categories and SelectCategory values in both directions, using
 * the detail category map of the supported categories. It also tells whether a SelectCategory
 * value is a fitting or mechanical equipment.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public static class SelectCategoryExtensions
    {
        /// <summary>
        /// The first map entry whose value matches wins and gives a one-item list. allcategories is
        /// checked only after that scan and gives every key in the map. Any other unmatched value
        /// gives a single INVALID entry, so the result is never empty.
        /// </summary>
        public static List<BuiltInCategory> ToBuiltinCategories(this SelectCategory enu)
        {
            foreach (var pair in SmartDetailSupportedCategories.DetailCategoryToNameMap)
            {
                if (pair.Value == enu)
                {
                    return new List<BuiltInCategory> { pair.Key };
                }
            }

            if (enu == SelectCategory.allcategories)
            {
                return SmartDetailSupportedCategories.DetailCategoryToNameMap.Keys.ToList();
            }

            return new List<BuiltInCategory> { BuiltInCategory.INVALID };
        }

        public static bool IsFitting(this SelectCategory enu)
        {
            return enu == SelectCategory.CableTrayFitting ||
                   enu == SelectCategory.DuctFitting ||
                   enu == SelectCategory.PipeFitting ||
                   enu == SelectCategory.ConduitFitting;
        }

        public static bool IsMechanicalEquipment(this SelectCategory enu)
        {
            return enu == SelectCategory.MechanicalEquipment;
        }

        /// <summary>
        /// A category that is not in the map becomes allcategories. ToBuiltinCategories on that
        /// result then returns every mapped category, not the one passed in.
        /// </summary>
        public static SelectCategory ToSelectCategory(this BuiltInCategory bic)
        {
            if (SmartDetailSupportedCategories.DetailCategoryToNameMap.ContainsKey(bic))
            {
                return SmartDetailSupportedCategories.DetailCategoryToNameMap[bic];
            }

            return SelectCategory.allcategories;
        }
    }
}

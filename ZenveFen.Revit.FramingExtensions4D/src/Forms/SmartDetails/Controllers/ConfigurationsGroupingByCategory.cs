/*
 * Bindable state that sorts category display names into named category groups and tracks the group
 * and category the user has picked. The constructor fills the group map according to the tool type
 * and chooses a starting group. Setting CurrentCategoryGroup raises a change notice for
 * CurrentCategoriesInGroup and resets CurrentCategory to the first category in that group. The
 * constructor then sets CurrentCategory to the category it was given, even when that category lies
 * outside the chosen group. Every category name comes from the supported-categories name map,
 * keyed by Revit built-in category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.WPFStyles.Base;
using Autodesk.Revit.DB.Plumbing;
using Ac.Mui;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ConfigurationsGroupingByCategory : BindableBase
    {
        private string _currentCategoryGroup;

        public string CurrentCategoryGroup
        {
            get => _currentCategoryGroup;
            // The field is set before the notice and the reset, so both read the new group. A
            // value missing from the map makes CurrentCategoriesInGroup throw
            // KeyNotFoundException.
            set
            {
                SetProperty(ref _currentCategoryGroup, value);
                OnPropertyChanged(nameof(CurrentCategoriesInGroup));
                CurrentCategory = CurrentCategoriesInGroup.FirstOrDefault();
            }
        }

        private readonly Dictionary<string, List<string>> _categoryGroupToCategories = new Dictionary<string, List<string>>();

        /// <summary>
        /// The dictionary indexer throws when no group is set or the group is not in the map.
        /// </summary>
        public List<string> CurrentCategoriesInGroup => _categoryGroupToCategories[CurrentCategoryGroup];
        /// <summary>
        /// Keeps the order of GetAvailableCategoryGroups and drops names missing from the map. With
        /// only the smart details tool type, the result is ["Structural"].
        /// </summary>
        public List<string> CategoryGroups => GetAvailableCategoryGroups().Where(_categoryGroupToCategories.ContainsKey).ToList();

        private string _currentCategory;

        //NOTE: THE PURPOSE OF THIS CLASS IS TO ADDRESS THE CATEGORY PROBLEMS WHEN CREATING NEW CONFIGS UNDER DIFFERENT PROFILES (NOT THE CURRENT PROFILE)
        public ConfigurationsGroupingByCategory(string currentCategory)
        {
            // For MEP hangers, the starting group is the first one whose list contains the given
            // category. First throws when no list contains it, and the catch then falls back to
            // "Systems".
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                _categoryGroupToCategories.Add("Systems", GetMepSystemsCategories());
                _categoryGroupToCategories.Add("Structural", GetStructuralCategories());

                try
                {
                    CurrentCategoryGroup = _categoryGroupToCategories.ToList().First(x => x.Value.Contains(currentCategory)).Key;
                }
                catch
                {
                    CurrentCategoryGroup = "Systems";
                }
            }

            // When neither tool type matches, the map stays empty and no group is set.
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
            {
                _categoryGroupToCategories.Add("Structural", GetStructuralCategories());

                CurrentCategoryGroup = "Structural";
            }

            // Overrides the first-in-group value that the CurrentCategoryGroup setter assigned.
            CurrentCategory = currentCategory;
        }

        public string CurrentCategory
        {
            get => _currentCategory;
            set => SetProperty(ref _currentCategory, value);
        }

        public string CurrentConfiguration { get; set; }

        /// <summary>
        /// Both names are always listed; CategoryGroups offers only those present in the
        /// dictionary.
        /// </summary>
        private static List<string> GetAvailableCategoryGroups()
        {
            return new List<string>
            {
                "Structural",
                "Systems",
            };
        }

        private static List<string> GetStructuralCategories()
        {
            // The indexer throws KeyNotFoundException if the name map lacks any of the listed
            // categories.
            var ret =
                SmartDetailSupportedCategories.HostCategoryToNameMapFull;
            var categories = new List<string>
            {
                ret[BuiltInCategory.OST_Walls],
                ret[BuiltInCategory.OST_Parts],
                ret[BuiltInCategory.OST_StructuralFraming],
                ret[BuiltInCategory.OST_GenericModel],
                ret[BuiltInCategory.OST_CurtainWallPanels],
                ret[BuiltInCategory.OST_StructuralColumns],
                ret[BuiltInCategory.OST_StructuralFoundation],
                ret[BuiltInCategory.OST_Floors],
                ret[BuiltInCategory.OST_Roofs]
            };

            // Sorted with the default string comparer, so the list order depends on the localized
            // names, not on the enum order.
            return categories.OrderBy(s => s).ToList();
        }

        public static List<string> GetMepSystemsCategories()
        {
            var ret = SmartDetailSupportedCategories.HostCategoryToNameMapFull;
            var categories = new List<string>
            {
                ret[BuiltInCategory.OST_DuctCurves],
                ret[BuiltInCategory.OST_PipeCurves],
                ret[BuiltInCategory.OST_CableTray],
                ret[BuiltInCategory.OST_Conduit],
                ret[BuiltInCategory.OST_FabricationDuctwork],
                ret[BuiltInCategory.OST_FabricationPipework],
                ret[BuiltInCategory.OST_FabricationContainment],
            };

            // Fittings are added only when enabled. They are sorted together with the other names,
            // so fittings mix in among them rather than coming last.
            categories.AddRange(GetMepSystemsFittingsCategories());

            return categories
                .OrderBy(s => s)
                .ToList();
        }

        public static List<string> GetMepSystemsFittingsCategories()
        {
            // Reads the flag each time it is called, so a change to the setting takes effect on
            // the next call.
            return GetMepSystemsFittingsCategories(SmartDetailSupportedCategories.EnableMepFittings);
        }

        public static List<string> GetMepSystemsFittingsCategories(bool enableMepFittings)
        {
            if (enableMepFittings)
            {
                var ret = SmartDetailSupportedCategories.HostCategoryToNameMapFull;
                var categories = new List<string>
                {
                    ret[BuiltInCategory.OST_CableTrayFitting],
                    ret[BuiltInCategory.OST_ConduitFitting],
                    ret[BuiltInCategory.OST_DuctFitting],
                    ret[BuiltInCategory.OST_PipeFitting],
                };
                // This list is returned unsorted; GetMepSystemsCategories sorts it together with
                // the rest.
                return categories;
            }

            return new List<string>();
        }
    }
}

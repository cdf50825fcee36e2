using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Settings
{
    /// <summary>
    /// Which inserted elements the framing treats as openings, and the opening configuration that
    /// a frame starts from.
    /// </summary>
    public static class GlobalOpeningSettings
    {
        /// <summary>
        /// Windows, doors, generic-model inserts and the opening elements that cut a host.
        /// </summary>
        public static List<BuiltInCategory> FramingOpeningCategories { get; } = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_Doors,
            BuiltInCategory.OST_GenericModel,
            BuiltInCategory.OST_SWallRectOpening,
            BuiltInCategory.OST_ShaftOpening,
            BuiltInCategory.OST_RoofOpening,
        };

        public static bool IsValidOpeningCategory(Element element)
        {
            if (element?.Category == null)
            {
                return false;
            }
            return FramingOpeningCategories.Any(bic => (int)bic == element.Category.Id.IntegerValue);
        }

        /// <summary>
        /// A generic model counts as an opening when it (or its type) has both a Height and a
        /// Width parameter, like a window or door family.
        /// </summary>
        public static bool IsGenericModelInsertWithHeightAndWidth(Element element)
        {
            if (!(element is FamilyInstance fi) || fi.Category == null
                || fi.Category.Id.IntegerValue != (int)BuiltInCategory.OST_GenericModel)
            {
                return false;
            }
            return HasParameter(fi, "Height") && HasParameter(fi, "Width");
        }

        /// <summary>
        /// The name of the opening configuration that a configuration starts from: the unit
        /// system's prefix ("M_" or "I_") before "Opening".
        /// </summary>
        public static string GetDefaultOpeningConfiguration(FrameConfigurationData confData, string prefix)
        {
            return (prefix ?? string.Empty) + "Opening";
        }

        private static bool HasParameter(FamilyInstance fi, string name)
        {
            return fi.LookupParameter(name) != null || fi.Symbol?.LookupParameter(name) != null;
        }
    }
}

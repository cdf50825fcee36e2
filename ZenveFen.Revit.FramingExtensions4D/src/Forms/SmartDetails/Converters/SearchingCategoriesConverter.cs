/*
 * Filters a bound list of ElementIdAndName entries, whose ElementID integers are compared with
 * BuiltInCategory values, using the connection type in values[1] and an optional category name in
 * values[2]. Point-based intersection connections keep only the configured intersection
 * categories. Other connection types drop the categories listed by GetCategoriesToRemove. Results
 * are sorted by Name. GetAllowedCategories applies the same exclusion rules to the configured
 * connection categories and returns the categories that remain. The conversion is one-way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class SearchingCategoriesConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var connectionType = (ConnectionType)values[1];
                if (values.Length >= 2)
                {
                    var elements = values[0] as List<ElementIdAndName>;

                    if (connectionType.IsConnectedByIntersectionPointBased())
                    {
                        List<BuiltInCategory> pointBasedConnectionCategories = SmartDetailsGlobalSettings.GetSmartDetailsIntersectionCategories();
                        // Returns a lazy ordered sequence, not a List, so the filter is evaluated
                        // when the binding enumerates it.
                        return elements
                            .Where(c => pointBasedConnectionCategories.Any(val => (int)val == c.ElementID.IntegerValue))
                            .OrderBy(v => v.Name);
                    }
                }

                // -1 means no category was given; none of the category checks in
                // GetCategoriesToRemove match it, so only the type-based removals apply.
                var builtInCategory = (BuiltInCategory)(-1);
                if (values.Length > 2 && values[2] != null)
                {
                    builtInCategory = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[2].ToString());
                }

                // While any binding is still unresolved, a copy of the unfiltered list is
                // returned.
                if (values.Any(v => v == DependencyProperty.UnsetValue))
                    return (values[0] as List<ElementIdAndName>).ToList();

                var elementsLeft = (List<ElementIdAndName>)values[0];

                // Direction is fixed to Bottom here, whereas GetAllowedCategories takes the
                // direction from its caller.
                var categoriesToRemove = GetCategoriesToRemove(connectionType, ConnectionDirection.Bottom, builtInCategory);

                return elementsLeft
                    .Where(c => categoriesToRemove.All(val => (int)val != c.ElementID.IntegerValue))
                    .OrderBy(v => v.Name);
            }
            catch
            {
            }

            // Any exception, such as a failed cast, falls through to here, and the first value is
            // returned unchanged.
            return values[0];
        }

        static List<BuiltInCategory> GetCategoriesToRemove(ConnectionType connectionType, ConnectionDirection connectionDirection,
            BuiltInCategory bic = (BuiltInCategory)(-1))
        {
            // Windows are excluded for every connection type.
            List<BuiltInCategory> categoriesToRemove = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_Windows,
            };


            if (connectionType.IsHorizontal())
            {
                categoriesToRemove.Add(BuiltInCategory.OST_Roofs);
                categoriesToRemove.Add(BuiltInCategory.OST_Floors);

                if (connectionDirection.IsAnyLTConnection())
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_PipeCurves);
                    categoriesToRemove.Add(BuiltInCategory.OST_CableTray);
                    categoriesToRemove.Add(BuiltInCategory.OST_DuctCurves);
                    categoriesToRemove.Add(BuiltInCategory.OST_Conduit);
                }
            }
            else if (connectionType.IsVertical())
            {
                categoriesToRemove.Add(BuiltInCategory.OST_StructuralColumns);
                categoriesToRemove.Add(BuiltInCategory.OST_GenericModel);
                categoriesToRemove.Add(BuiltInCategory.OST_Walls);
            }
            //for Intersection connection build for Given BIC
            if (connectionType.IsHorizontalOrVerticalIntersectionVirtualConnectionType())
            {
                // Walls and category -2000269 are handled as a pair. Given either one, both are
                // removed along with structural connections. Example: an intersection virtual type
                // with bic OST_Walls removes Windows, Walls, -2000269 and StructConnections, plus
                // any removals from the horizontal or vertical branch above.
                if (bic == BuiltInCategory.OST_Walls || bic == (BuiltInCategory)(-2000269))
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_Walls);
                    categoriesToRemove.Add((BuiltInCategory)(-2000269));
                    categoriesToRemove.Add(BuiltInCategory.OST_StructConnections);
                }

                if (bic == BuiltInCategory.OST_StructuralColumns || bic == BuiltInCategory.OST_StructuralFraming)
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_StructConnections);
                }

                // A given column category removes columns themselves, in addition to the
                // structural connections added just above.
                if (bic == BuiltInCategory.OST_StructuralColumns)
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_StructuralColumns);
                }

                if (bic == BuiltInCategory.OST_StructuralFoundation)
                {
                    categoriesToRemove.Add(BuiltInCategory.OST_Roofs);
                }
            }

            // For FloorPerimeter this removes every configured connection category except
            // structural framing. GetAllowedCategories starts from that same list, so for
            // FloorPerimeter it returns at most structural framing.
            if (connectionType == ConnectionType.FloorPerimeter)
                categoriesToRemove.AddRange(SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories()
                    .Where(x => x != BuiltInCategory.OST_StructuralFraming));

            // Types that are not connections drop the additional point-based categories, but
            // structural connections are kept out of this removal.
            if (!connectionType.IsConnection())
                categoriesToRemove.AddRange(SmartDetailsGlobalSettings.AdditionalPointBasedConnetionCategories
                    .Where(x => x != BuiltInCategory.OST_StructConnections));

            // The list may hold duplicates, for example Walls from both the vertical and
            // intersection branches. Callers only test membership, so duplicates do not change the
            // result.
            return categoriesToRemove;
        }

        public static List<BuiltInCategory> GetAllowedCategories(ConnectionType connectionType,
            ConnectionDirection connectionDirection, BuiltInCategory bic)
        {
            var elements = SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories();

            // Point-based intersection types skip the removal rules entirely, matching the first
            // branch of Convert.
            if (connectionType.IsConnectedByIntersectionPointBased())
            {
                return SmartDetailsGlobalSettings.GetSmartDetailsIntersectionCategories();
            }

            var categoriesToRemove = GetCategoriesToRemove(connectionType, connectionDirection, bic);
            // RemoveAll edits the list returned by GetSmartDetailsConnectionCategories in place.
            elements.RemoveAll(x => categoriesToRemove.Contains(x));
            return elements;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way converter: the selection is never written back through it.
            throw new NotSupportedException();
        }
    }
}

/*
 * Narrows the connection-type choices offered in a WPF multi-binding to the ones that fit the
 * selected host category and, when supplied, the selected rule. The category arrives as its
 * displayed caption and is turned back into a BuiltInCategory through
 * SmartDetailSupportedCategories. A copied list is trimmed by successive RemoveAll passes: lateral
 * joins first, then per-category blacklists and whitelists, then start/end connections for rules
 * that are not end-point rules. If the input is not an array, or any step throws, the unfiltered
 * input is returned. Conversion is one-way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    /// <summary>
    /// Filter ItemSource for <see cref="MultilangEnumerationExtension.EnumerationMember"/>[] List according to <see cref="ConnectionType"/>
    /// </summary>
    public class ConnectionTypeConverter : IMultiValueConverter
    {
       
        /// <summary>
        /// Expects values[0] to be the enumeration-member array, values[1] the host category
        /// caption, and optionally values[2] the current SDRule.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            try
            {
                // The as-cast yields null for any other type, which skips filtering and returns
                // values[0] unchanged.
                var connectionTypeList = values[0] as MultilangEnumerationExtension.EnumerationMember[];
                if (connectionTypeList != null)
                {
                    // By default every lateral join is removed; a category may relax this below to
                    // keep a single lateral join.
                    Predicate<ConnectionType> isDisallowed = ConnectionTypeExtensions.IsLtJoins;

                    // A caption missing from HostCategoryToNameMapFull gives INVALID, and INVALID
                    // then fails every equality test below. A null values[1] throws here and the
                    // catch returns the unfiltered list.
                    var bic = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[1].ToString());

                    if (bic.IsConfigurationOfCategoryIsAllowedToHaveEndConnections())
                    {
                        // A null result keeps the default, so all lateral joins stay hidden for
                        // that category.
                        var allowedLtConnectionType = bic.GetLtJoinFromCategory();
                        if (allowedLtConnectionType != null)
                        {
                            // For example, if the category allows exactly one lateral join, that
                            // join stays and every other lateral join is removed.
                            isDisallowed = x =>
                                x.IsLtJoins() && x != allowedLtConnectionType.Value;
                        }
                    }


                    // Filtering works on a new list, so the array bound to values[0] keeps all its
                    // members for later evaluations.
                    var res = connectionTypeList.ToList();
                    // Assumes every member's Value is a ConnectionType; an InvalidCastException
                    // falls into the catch.
                    res.RemoveAll(x => isDisallowed(((ConnectionType)x.Value)));

                    // don't show Face joins if category doesn't support faces connections.
                    if (bic != BuiltInCategory.OST_Walls && bic != BuiltInCategory.OST_Parts)
                    {
                        res.RemoveAll(x => ((ConnectionType)x.Value == ConnectionType.TopAndBottomFaces));
                    }

                    // remove Floor perimeter from lists of irrelevant categories.
                    if (bic != BuiltInCategory.OST_Floors)
                    {
                        res.RemoveAll(x => ((ConnectionType)x.Value == ConnectionType.FloorPerimeter));
                    }
                    
                    // remove own nested connections in cases 
                    if (!SmartDetailSupportedCategories.IsFamilyBasedCategory(bic))
                    {
                        // Categories other than framing, generic model and columns lose their own
                        // nested connections; INVALID is treated the same way.
                        res.RemoveAll(x => ((ConnectionType)x.Value).IsOwnNestedConnection());
                    }

                    // remove all non Intersections connections for these host categories
                    if (bic == BuiltInCategory.OST_Floors || bic == BuiltInCategory.OST_Roofs ||
                        bic == BuiltInCategory.OST_Parts || bic == BuiltInCategory.OST_StructuralFraming ||
                        bic == BuiltInCategory.OST_Walls || bic == BuiltInCategory.OST_StructuralColumns)
                    {
                        res.RemoveAll(x => ((ConnectionType)x.Value).IsNonIntersectionConnectionType());
                    }

                    // In columns remove connections to start/end, set connections to beam start/end
                    if (bic == BuiltInCategory.OST_StructuralColumns)
                    {
                        // A whitelist for columns: only these five values survive, including any
                        // earlier passes that already removed some of them.
                        res.RemoveAll(x => ((ConnectionType)x.Value) != ConnectionType.StrColumnToStrFramingJoins &&
                                           ((ConnectionType)x.Value) != ConnectionType.HorizontalConnections &&
                                           ((ConnectionType)x.Value) != ConnectionType.StartEndConnections &&
                                           ((ConnectionType)x.Value) != ConnectionType.Horizontal &&
                                           ((ConnectionType)x.Value) != ConnectionType.None
                        );
                    }

                    // In structural foundations remove connections to start/end and vertical connection to column, set connections to beam start/end
                    if (bic == BuiltInCategory.OST_StructuralFoundation)
                    {
                        // A whitelist for foundations: only these six values survive.
                        res.RemoveAll(x => ((ConnectionType)x.Value) != ConnectionType.VerticalConnections &&
                                           ((ConnectionType)x.Value) != ConnectionType.Vertical &&
                                           ((ConnectionType)x.Value) != ConnectionType.HorizontalConnections &&
                                           ((ConnectionType)x.Value) != ConnectionType.StartEndConnections &&
                                           ((ConnectionType)x.Value) != ConnectionType.Horizontal &&
                                           ((ConnectionType)x.Value) != ConnectionType.None);
                    }

                    // Start/end connections are only offered for end point rules
                    if (values.Length>2)
                    {
                       // A missing or non-SDRule third value leaves start/end connections in
                       // place.
                       SDRule groupOption = values[2] as SDRule;
                        if (groupOption != null)
                        {
                            if (!groupOption.IsEndPointRule())
                            {
                                res.RemoveAll(x => ((ConnectionType)x.Value) == ConnectionType.StartEndConnections);
                            }

                        }

                      
                        
                    }
                    
                    
                    
                    // Returns a new array, which gives the binding a fresh ItemsSource.
                    return res.ToArray();
                }
            }
            catch { }

            // Reached when values[0] is not an enumeration-member array or when filtering threw.
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Selected connection types are never mapped back to the sources.
            throw new NotSupportedException();
        }
    }
}

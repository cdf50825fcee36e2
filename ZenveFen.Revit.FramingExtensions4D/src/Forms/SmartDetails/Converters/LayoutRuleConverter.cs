/*
 * Filters the layout-rule choices offered for a detail according to how it is placed, as a WPF
 * value converter. The placement flags come from the constructor. Shared helpers parse each
 * member's Value as a LayoutRule to classify it. The first pass depends on whether the layout is
 * line-based, its axis and its direction. A second, optional pass driven by the binding parameter
 * removes or isolates the fixed-number rules.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System;
using System.CodeDom;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class LayoutRuleConverter : IValueConverter
    {

        /// <summary>
        /// With the parameterless constructor these fields keep their defaults, both flags false,
        /// so every Convert takes the first branch and drops FixedSpacing.
        /// </summary>
        bool _isLineBased;
        bool _isXAxis;
        LayoutDirection _layoutDirection;

        public LayoutRuleConverter(bool isLineBased, bool isXAxis, LayoutDirection layoutDirection)
        {
            _layoutDirection = layoutDirection;
            _isXAxis = isXAxis;
            _isLineBased = isLineBased;
        }

        public LayoutRuleConverter()
        {

        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var allenumerationMembers = (value as MultilangEnumerationExtension.EnumerationMember[]).ToList();

                // FixedSpacing is offered only for a point-based X-axis layout whose direction is
                // Start or End. That case keeps just FixedSpacing and fixednumberAndfixeddistance.
                if (_isLineBased || !_isXAxis)
                {
                    allenumerationMembers = allenumerationMembers.Where(x => !IsFixedSpacing(x.Value)).ToList();
                }
                else if (_layoutDirection != LayoutDirection.Start && _layoutDirection != LayoutDirection.End)
                {
                    allenumerationMembers = allenumerationMembers.Where(x => !IsFixedSpacing(x.Value)).ToList();
                }
                else
                {
                    allenumerationMembers = allenumerationMembers.Where(x => IsFixedSpacing(x.Value) || IsFixedNumberAndFixedSpacing(x.Value)).ToList();
                }

                // The parameter must parse as a bool, for example "True" or "false". Null or any
                // other text skips this pass.
                var allowRelativeDistance = AllowRelativeDistance(parameter);
                if (allowRelativeDistance.HasValue && allenumerationMembers != null)
                {
                    // False removes FixedNumberAndRelativeToLength. True keeps only that rule and
                    // fixednumberAndfixeddistance, so after the restrictive else branch above,
                    // true leaves just fixednumberAndfixeddistance.
                    if (!allowRelativeDistance.Value)
                    {
                        var filteredMembersWithoutRelativeDistance = allenumerationMembers.Where(x => !IsRelativeDistance(x.Value)).ToArray();
                        return filteredMembersWithoutRelativeDistance;
                    }

                    var filteredMembersWithRelativeDistance = allenumerationMembers.Where(x => IsFixedNumberOrRelativeDistance(x.Value)).ToArray();
                    return filteredMembersWithRelativeDistance;
                }

                return allenumerationMembers.ToArray();
            }
            catch
            {
                // Do nothing
            }

            // A non-array value throws and falls back here.
            return value;
        }

        public bool IsRelativeDistance(object argValue)
        {
            // All four helpers treat a member whose Value does not parse as a LayoutRule name as
            // not matching.
            if (Enum.TryParse(argValue.ToString(), out LayoutRule x))
            {
                return x == LayoutRule.FixedNumberAndRelativeToLength;
            }

            return false;
        }

        public bool IsFixedNumberAndFixedSpacing(object argValue)
        {
            if (Enum.TryParse(argValue.ToString(), out LayoutRule x))
            {
                return x == LayoutRule.fixednumberAndfixeddistance;
            }

            return false;
        }

        public bool IsFixedSpacing(object argValue)
        {
            if (Enum.TryParse(argValue.ToString(), out LayoutRule x))
            {
                return x == LayoutRule.FixedSpacing;
            }

            return false;
        }

        public bool IsFixedNumberOrRelativeDistance(object argValue)
        {
            if (Enum.TryParse(argValue.ToString(), out LayoutRule x))
            {
                return x == LayoutRule.FixedNumberAndRelativeToLength || x == LayoutRule.fixednumberAndfixeddistance;
            }

            return false;
        }

        private static bool? AllowRelativeDistance(object parameter)
        {
            bool value;
            if (parameter != null && bool.TryParse(parameter.ToString(), out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Returns the value unchanged, and no reverse mapping of the filtered array is done.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

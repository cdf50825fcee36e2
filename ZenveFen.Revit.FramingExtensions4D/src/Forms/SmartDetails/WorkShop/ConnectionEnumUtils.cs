/*
 * Decides which ConnectionDirection values a smart-detail rule may accept for a host category, and
 * which host categories may carry LT/end joins. IsConnectionRuleAllowed runs a fixed sequence of
 * checks with early returns: a below/above special case, then end and T/L directions, then LT-join
 * rules, intersection-point rules, roof and floor limits, and finally the orientation of the
 * connection type. Because each step returns as soon as it decides, moving a check changes which
 * rule wins for directions that belong to several groups.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class ConnectionEnumUtils
    {
        /// <summary>
        /// Maps each host category that supports LT joins to the category the rule must target.
        /// Structural columns map to structural framing, and every other entry maps to itself. Its
        /// keys also decide IsConfigurationOfCategoryIsAllowedToHaveEndConnections.
        /// </summary>
        private static readonly Dictionary<BuiltInCategory, BuiltInCategory> LTJoinsEnabledHostCatToConnectedCat
            = new Dictionary<BuiltInCategory, BuiltInCategory>
            {
                {BuiltInCategory.OST_Walls, BuiltInCategory.OST_Walls},
                {BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralFraming},
                {BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming},
                {BuiltInCategory.OST_Parts, BuiltInCategory.OST_Parts}
            };

        public static bool IsConfigurationOfCategoryIsAllowedToHaveEndConnections(this BuiltInCategory bic) =>
            LTJoinsEnabledHostCatToConnectedCat.ContainsKey(bic);

        /// <summary>
        /// category names the host element's category. The LT-join and own-nested branches resolve
        /// it with GetBuiltInCategoryFromName, and near the end it is compared case-insensitively
        /// against "floors".
        /// </summary>
        public static bool IsConnectionRuleAllowed(ConnectionDirection connDirectionEnum, SDRule rule
        , string category = null)
        {
            if (rule.ConnTypeSettings.ConnectionType == ConnectionType.VerticalParallelElementBelowAbove)
                return connDirectionEnum.IsTopBottomFull();

            // End and plain T/L directions are allowed only for horizontal LT-join rules whose
            // target category matches the host. For example, a structural column host with a
            // StrColumnToStrFramingJoins rule targeting framing allows TConnection but rejects
            // FreeEndPoint and EndConnection.
            var isConnection = connDirectionEnum.IsEndConnection() || connDirectionEnum.IsConnection();

            if (isConnection)
            {
                // Start/End variants are rejected outright, so only the combined forms pass.
                if (connDirectionEnum.IsStartOrEndConnectionVariation())
                    return false;

                if (rule.ConnTypeSettings.ConnectionType.IsHorizontal() && rule.ConnTypeSettings.ConnectionType.IsLtJoins())
                {
                    var hostCat = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(category);
                    var ruleCategoryMatchesHost = LTJoinsEnabledHostCatToConnectedCat.ContainsKey(hostCat) && LTJoinsEnabledHostCatToConnectedCat[hostCat]
                                  == rule.ConnTypeSettings.CategoryId.GetBuiltInCategory();

                    if (ruleCategoryMatchesHost && hostCat == BuiltInCategory.OST_StructuralColumns)
                        ruleCategoryMatchesHost =  ruleCategoryMatchesHost && !connDirectionEnum.IsFreeOrEnd180Connection();

                    return ruleCategoryMatchesHost;
                }

                return false;
            }

            // An LT-join rule accepts no direction outside the end and T/L groups.
            if (rule.ConnTypeSettings.ConnectionType.IsLtJoins())
                return false;

            // Intersection-point rules need a category listed in the global intersection settings,
            // and own-nested ones also need a family-based host. Passing these checks does not
            // return true; it falls through to the orientation tests below.
            if (rule.ConnTypeSettings.ConnectionType.IsConnectedByIntersectionPointBased())
            {
                if (!SmartDetailsGlobalSettings.GetSmartDetailsIntersectionCategories().Contains(rule.ConnTypeSettings.Category))
                    return false;

                if (rule.ConnTypeSettings.ConnectionType.IsOwnNestedConnection())
                {
                    var cat = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(category);
                    if (!cat.IsFamilyBasedCategory())
                        return false;
                }
            }

            // Roof and floor targets lose the combined TopAndBottom and LeftAndRight directions
            // but keep the single sides.
            if (
                rule.ConnTypeSettings.Category == BuiltInCategory.OST_Roofs ||
                rule.ConnTypeSettings.Category == BuiltInCategory.OST_Floors)
            {
                if (connDirectionEnum == ConnectionDirection.TopAndBottom
                    || connDirectionEnum == ConnectionDirection.LeftAndRight)
                    return false;
            }

            // For TopAndBottomFaces only face directions count. Other types are routed by
            // orientation, with horizontal checked before vertical and start/end. A floor host
            // with a FloorPerimeter rule accepts any direction that reached this point.
            if (rule.ConnTypeSettings.ConnectionType != ConnectionType.TopAndBottomFaces)
            {
                if (rule.ConnTypeSettings.ConnectionType.IsHorizontal())
                {
                    if (category != null && category.ToLower() == "floors" &&
                        rule.ConnTypeSettings.ConnectionType == ConnectionType.FloorPerimeter)
                        return true;
                    return connDirectionEnum.IsLeftRightFull();
                }

                if (rule.ConnTypeSettings.ConnectionType.IsVertical())
                    return connDirectionEnum.IsTopBottomFull();
                if (rule.ConnTypeSettings.ConnectionType.IsStartEnd())
                    return connDirectionEnum.IsStartEndFull();
            }
            else
                return connDirectionEnum.IsFacesConnection();


            // Types that are neither horizontal, vertical nor start/end, such as Invisible, allow
            // no direction.
            return false;
        }

        /// <summary>
        /// Expects an already lowercased name. The comparison is exact, so "Floors" returns false.
        /// </summary>
        public static bool IsNotConnectableCategory(string category)
        {
            if (category == "cable trays" ||
                category == "ducts" ||
                category == "pipes" ||
                category == "curtain panels" ||
                category == "floors" ||
                category == "structural foundations")
                return true;

            return false;
        }

    }
}

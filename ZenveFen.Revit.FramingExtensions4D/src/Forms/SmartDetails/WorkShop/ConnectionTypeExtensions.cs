/*
 * Groups ConnectionType values into orientation and join families through extension predicates,
 * and maps a host category to its LT-join type. The orientation predicates build on each other:
 * IsHorizontal covers the left/right types, FloorPerimeter and every LT-join type, while
 * IsTopBottom simply forwards to IsVertical. Widening one base group therefore changes every
 * predicate built on it, and with them the branches IsConnectionRuleAllowed takes.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class ConnectionTypeExtensions
    {
        public static bool IsHorizontalOrVerticalIntersectionVirtualConnectionType(this ConnectionType enu) => enu == ConnectionType.Horizontal
            || enu == ConnectionType.Vertical;

        public static bool IsNonIntersectionConnectionType(this ConnectionType enu) => enu == ConnectionType.HorizontalNoIntersection
            || enu == ConnectionType.VerticalNoIntersection;

        /// <summary>
        /// Lists four vertical types. VerticalParallelElementBelowAbove and TopAndBottomFaces are
        /// not among them.
        /// </summary>
        public static bool IsVertical(this ConnectionType enu) => enu == ConnectionType.Vertical
            || enu == ConnectionType.VerticalNoIntersection || enu == ConnectionType.VerticalOwnNestedConnections
            || enu == ConnectionType.VerticalConnections;

        /// <summary>
        /// Counting LT-join types as horizontal is what lets IsConnectionRuleAllowed reach its
        /// LT-join branch for end and T/L directions.
        /// </summary>
        public static bool IsHorizontal(this ConnectionType enu) => enu.IsLeftRigt() || enu == ConnectionType.FloorPerimeter ||
                                                                    enu.IsLtJoins();

        public static bool IsStartEnd(this ConnectionType enu) => enu == ConnectionType.StartEndConnections;
        public static bool IsValidConnection(this ConnectionType enu) => enu != ConnectionType.Invisible;

        public static bool IsOwnNestedConnection(this ConnectionType enu) => enu == ConnectionType.VerticalOwnNestedConnections
                                                                             || enu == ConnectionType.HorizontalOwnNestedConnections;

        /// <summary>
        /// Covers only the three intersection-based Connections types; plain Horizontal and
        /// Vertical are not included.
        /// </summary>
        public static bool IsConnection(this ConnectionType enu) => enu == ConnectionType.VerticalConnections
                                                                    || enu == ConnectionType.HorizontalConnections
                                                                    || enu == ConnectionType.StartEndConnections;

        /// <summary>
        /// True for the own-nested and Connections types, five values in all.
        /// </summary>
        public static bool IsConnectedByIntersectionPointBased(this ConnectionType enu) => enu.IsOwnNestedConnection()
                                                                                           || enu.IsConnection();

        public static bool IsLtJoins(this ConnectionType enu) => enu == ConnectionType.WallJoins
                                                                 || enu == ConnectionType.PartJoins
                                                                 || enu == ConnectionType.StrFramingJoins
                                                                 || enu == ConnectionType.StrColumnToStrFramingJoins;

        public static bool IsFacesConnection(this ConnectionType enu) => enu == ConnectionType.TopAndBottomFaces;

        /// <summary>
        /// Returns null for any category outside the LT-join map in ConnectionEnumUtils, and on
        /// null the migrator keeps the existing type. For example, OST_StructuralColumns yields
        /// StrColumnToStrFramingJoins.
        /// </summary>
        public static ConnectionType? GetLtJoinFromCategory(this BuiltInCategory bic)
        {
            if (ConnectionEnumUtils.IsConfigurationOfCategoryIsAllowedToHaveEndConnections(bic))
            {
                if (bic == BuiltInCategory.OST_Walls)
                    return ConnectionType.WallJoins;

                if (bic == BuiltInCategory.OST_StructuralFraming)
                    return ConnectionType.StrFramingJoins;

                if (bic == BuiltInCategory.OST_StructuralColumns)
                    return ConnectionType.StrColumnToStrFramingJoins;

                if (bic == BuiltInCategory.OST_Parts)
                    return ConnectionType.PartJoins;
            }

            return null;
        }

        /// <summary>
        /// The horizontal counterpart of IsVertical, without the FloorPerimeter and LT-join types
        /// that IsHorizontal adds.
        /// </summary>
        public static bool IsLeftRigt(this ConnectionType enu) => enu == ConnectionType.Horizontal
                                                                  || enu == ConnectionType.HorizontalNoIntersection
                                                                  || enu == ConnectionType.HorizontalOwnNestedConnections
                                                                  || enu == ConnectionType.HorizontalConnections;

        public static bool IsTopBottom(this ConnectionType enu) => enu.IsVertical();
    }
}

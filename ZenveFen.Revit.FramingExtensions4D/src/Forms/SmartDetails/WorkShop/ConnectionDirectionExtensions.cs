/*
 * Sorts ConnectionDirection values into groups through extension predicates, so callers can test a
 * family of directions instead of single members. Simple predicates compare against fixed members.
 * Composite ones (butt, end, free, LT, faces) are built by OR-ing smaller ones, so adding a member
 * to a base predicate widens every composite built on it. Four private helpers match only the
 * Start/End-specific variants, and ConvertToSimpleConnectionFromStartOrEndConnection uses them to
 * collapse such a variant onto its plain counterpart.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class ConnectionDirectionExtensions
    {
        public static bool IsTopSimple(this ConnectionDirection enu) => enu == ConnectionDirection.Top;
        public static bool IsBottomSimple(this ConnectionDirection enu) => enu == ConnectionDirection.Bottom;
        public static bool IsTopAndBottomSimple(this ConnectionDirection enu) => enu == ConnectionDirection.TopAndBottom;

        /// <summary>
        /// The Full predicates accept both single sides and the combined side; for example Left,
        /// Right and LeftAndRight all count as left/right.
        /// </summary>
        public static bool IsLeftRightFull(this ConnectionDirection enu) =>
            enu == ConnectionDirection.Left || enu == ConnectionDirection.Right ||
            enu == ConnectionDirection.LeftAndRight;

        public static bool IsTopBottomFull(this ConnectionDirection enu) => enu.IsTopSimple()
                                                                            || enu.IsBottomSimple()
                                                                            || enu.IsTopAndBottomSimple();

        public static bool IsStartEndFull(this ConnectionDirection enu) =>
            enu == ConnectionDirection.Start || enu == ConnectionDirection.End ||
            enu == ConnectionDirection.StartAndEnd;

        public static bool IsConnectedByIntersectionPointBasedHorizontal(this ConnectionDirection enu) =>
            enu == ConnectionDirection.LeftByIntersectionPointBased
            || enu == ConnectionDirection.RightByIntersectionPointBased
            || enu == ConnectionDirection.LeftAndRightByIntersectionPointBased;

        public static bool IsConnectedByIntersectionPointBasedVertical(this ConnectionDirection enu) =>
            enu == ConnectionDirection.BottomByIntersectionPointBased
            || enu == ConnectionDirection.TopByIntersectionPointBased
            || enu == ConnectionDirection.TopAndBottomByIntersectionPointBased;

        public static bool IsConnectedByIntersectionPointBasedOwnHostedVertical(this ConnectionDirection enu) =>
            enu == ConnectionDirection.BottomByIntersectionPointBasedOwnHosted
            || enu == ConnectionDirection.TopByIntersectionPointBasedOwnHosted
            || enu == ConnectionDirection.TopAndBottomByIntersectionPointBasedOwnHosted;

        public static bool IsConnectedByIntersectionPointBasedOwnHostedHorizontal(this ConnectionDirection enu) =>
            enu == ConnectionDirection.LeftByIntersectionPointBasedOwnHosted
            || enu == ConnectionDirection.RightByIntersectionPointBasedOwnHosted
            || enu == ConnectionDirection.LeftAndRightByIntersectionPointBasedOwnHosted;

        /// <summary>
        /// True for any of the six vertical intersection-point directions, whether own-hosted or
        /// not.
        /// </summary>
        public static bool IsTopBottomPointConnectedFull(this ConnectionDirection enu) => enu.IsConnectedByIntersectionPointBasedOwnHostedVertical()
                                                                                         || enu.IsConnectedByIntersectionPointBasedVertical();

        /// <summary>
        /// An end connection is a T or L butt, an end 180 connection, or a free end, each including
        /// its Start/End variants where they exist.
        /// </summary>
        public static bool IsEndConnection(this ConnectionDirection connection) => connection.IsButtConnection()
            || connection.IsEnd180Connection()
            || connection.IsFreeConnection();

        public static bool IsFreeConnection(this ConnectionDirection connection) => connection.IsFreeConnectionStartOrEnd()
            || connection == ConnectionDirection.FreeEndPoint;

        public static bool IsEnd180Connection(this ConnectionDirection connection) => connection.IsEndConnectionStartOrEnd()
            || connection == ConnectionDirection.EndConnection;

        public static bool IsFreeOrEnd180Connection(this ConnectionDirection connection) => connection.IsFreeConnection()
            || connection.IsEnd180Connection();

        public static bool IsButtConnection(this ConnectionDirection connection) => connection.IsTButtConnection()
            || connection.IsLButtConnection();

        public static bool IsLButtConnection(this ConnectionDirection connection) => connection.IsLButtConnectionStartOrEnd()
            || connection == ConnectionDirection.LButtConnection;

        /// <summary>
        /// The TButt Start/End members are matched inline rather than through a private helper. As
        /// a result IsStartOrEndConnectionVariation and
        /// ConvertToSimpleConnectionFromStartOrEndConnection do not treat them as variants, and
        /// TButtConnectionStart passes through conversion unchanged.
        /// </summary>
        public static bool IsTButtConnection(this ConnectionDirection connection) =>
            // ReSharper disable once MergeIntoLogicalPattern
            connection == ConnectionDirection.TButtConnection
            || connection == ConnectionDirection.TButtConnectionStart
            || connection == ConnectionDirection.TButtConnectionEnd;

        /// <summary>
        /// The union of plain T/L connections and all end connections. The migrator uses it to
        /// decide whether a rule becomes an LT join.
        /// </summary>
        public static bool IsAnyLTConnection(this ConnectionDirection connection) => connection.IsConnection()
            || connection.IsEndConnection();

        /// <summary>
        /// Counts TConnection, LConnection and the L Start/End variants, but no T, butt or end
        /// variants.
        /// </summary>
        public static bool IsConnection(this ConnectionDirection connection) => connection == ConnectionDirection.TConnection
            || connection == ConnectionDirection.LConnection
            || connection.IsLConnectionStartOrEnd();

        /// <summary>
        /// Differs from IsAnyLTConnection only by leaving out free connections.
        /// </summary>
        public static bool IsLTOrLTButtConnection(this ConnectionDirection connection) => connection.IsConnection()
            || connection.IsButtConnection()
            || connection.IsEnd180Connection();

        /// <summary>
        /// TopAndBottom is accepted alongside the four face directions, so a TopAndBottomFaces rule
        /// in ConnectionEnumUtils can also use the plain combined direction.
        /// </summary>
        public static bool IsFacesConnection(this ConnectionDirection connection) => connection.IsFacesStrict()
            || connection == ConnectionDirection.TopAndBottom;

        public static bool IsFacesStrict(this ConnectionDirection connection) => connection == ConnectionDirection.BottomOwnFaces
            || connection == ConnectionDirection.TopOtherFaces
            || connection == ConnectionDirection.BottomOtherFaces
            || connection == ConnectionDirection.TopOwnFaces;

        /// <summary>
        /// True for the six Start/End variants of free, L butt and L connections.
        /// EndConnectionStart/End and the TButt variants are not included.
        /// </summary>
        public static bool IsStartOrEndConnectionVariation(this ConnectionDirection connection) => connection.IsFreeConnectionStartOrEnd()
            || connection.IsLButtConnectionStartOrEnd()
            || connection.IsLConnectionStartOrEnd();

        private static bool IsEndConnectionStartOrEnd(this ConnectionDirection connection) => connection == ConnectionDirection.EndConnectionStart
            || connection == ConnectionDirection.EndConnectionEnd;

        private static bool IsFreeConnectionStartOrEnd(this ConnectionDirection connection) => connection == ConnectionDirection.FreeStart
            || connection == ConnectionDirection.FreeEnd;

        private static bool IsLButtConnectionStartOrEnd(this ConnectionDirection connection) => connection == ConnectionDirection.LButtStartConnection
            || connection == ConnectionDirection.LButtEndConnection;

        private static bool IsLConnectionStartOrEnd(this ConnectionDirection connection) => connection == ConnectionDirection.LConnectionStart
            || connection == ConnectionDirection.LConnectionEnd;

        /// <summary>
        /// Checks run in the order end, free, L butt, L. For example LButtEndConnection returns
        /// LButtConnection, while a value matched by none of them, such as Top, comes back
        /// unchanged.
        /// </summary>
        public static ConnectionDirection ConvertToSimpleConnectionFromStartOrEndConnection(this ConnectionDirection connection)
        {
            if (connection.IsEndConnectionStartOrEnd())
                return ConnectionDirection.EndConnection;
            if (connection.IsFreeConnectionStartOrEnd())
                return ConnectionDirection.FreeEndPoint;
            if (connection.IsLButtConnectionStartOrEnd())
                return ConnectionDirection.LButtConnection;
            if (connection.IsLConnectionStartOrEnd())
                return ConnectionDirection.LConnection;
            return connection;
        }
    }
}

/*
 * Rewrites connection settings whose ConnectionDirection implies the type (end and T/L joins,
 * intersection-point and own-hosted directions, Perimeter, a Roof target) into an explicit
 * ConnectionType paired with a plain direction. The public Migrate overloads funnel down from
 * IHInfo or IEInfo through configurations and rules to ConnTypeSettings, passing along the
 * configuration's element category. Each configuration then gets an extra
 * ReverseBeamTopByProjectMigrator pass. A null configuration or settings object is passed over,
 * and instances come only from GetMigrator because the constructor is private.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public class MigrateConnectionTypeFromDepricatedVersions
    {
        /// <summary>
        /// An extra pass run on each configuration after its rules are migrated; it clears
        /// ReverseBeam where it does not apply.
        /// </summary>
        private readonly Action<SmartDetailsConfiguration> _additionalMigrater
            = new ReverseBeamTopByProjectMigrator().Migrate;

        private MigrateConnectionTypeFromDepricatedVersions()
        {
        }

        public static MigrateConnectionTypeFromDepricatedVersions GetMigrator() =>
            new MigrateConnectionTypeFromDepricatedVersions();

        public void Migrate(IEInfo configuration)
        {
            Migrate(configuration?.Rule);
        }

        public void Migrate(IHInfo configuration) =>
            configuration?.GetAllSmartDetailConfigurations
                ().ForEach(Migrate);

        /// <summary>
        /// Every rule is migrated against the category named by ElementCategory, so the same
        /// direction can yield different LT-join types in a wall configuration and a framing one.
        /// The reverse-beam pass runs after all rules, so it sees their migrated types.
        /// </summary>
        public void Migrate(SmartDetailsConfiguration configuration)
        {
            configuration?.GetAllConfigRules().ForEach(rule => Migrate(rule,
                SmartDetailSupportedCategories.GetBuiltInCategoryFromName(configuration.ElementCategory)));
            _additionalMigrater(configuration);
        }

        public void Migrate(SDRule rule, Autodesk.Revit.DB.BuiltInCategory bicOfConfiguration) =>
            Migrate(rule?.ConnTypeSettings,bicOfConfiguration);

        /// <summary>
        /// The steps run in a fixed order, and each one tests the direction as rewritten by the
        /// steps before it. For example, LeftByIntersectionPointBasedOwnHosted becomes
        /// HorizontalOwnNestedConnections with direction Left, and Left matches none of the later
        /// groups.
        /// </summary>
        public void Migrate(ConnTypeSettings connectionSettings, Autodesk.Revit.DB.BuiltInCategory bicOfConfiguration)
        {
            if (connectionSettings != null)
            {
                // End and T/L directions take the LT-join type of the configuration's category. A
                // category without one, such as OST_Floors, keeps its current type.
                if (connectionSettings.ConnectionDirection.IsAnyLTConnection())
                {
                    var conn = ConnectionTypeExtensions.GetLtJoinFromCategory(bicOfConfiguration);
                    if (conn != null)
                        connectionSettings.ConnectionType = conn.Value;
                }


                // Each of the four intersection-point blocks sets the type and strips the suffix
                // from the direction. The groups do not overlap, and the stripped result belongs
                // to none of them, so at most one block fires per call.
                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedOwnHostedHorizontal())
                {
                    connectionSettings.ConnectionType = ConnectionType.HorizontalOwnNestedConnections;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.LeftByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Left;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.RightByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Right;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.LeftAndRightByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.LeftAndRight;
                }

                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedOwnHostedVertical())
                {
                    connectionSettings.ConnectionType = ConnectionType.VerticalOwnNestedConnections;
                    if (connectionSettings.ConnectionDirection == ConnectionDirection.BottomByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Bottom;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Top;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopAndBottomByIntersectionPointBasedOwnHosted)
                        connectionSettings.ConnectionDirection = ConnectionDirection.TopAndBottom;
                }


                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedHorizontal())
                {
                    connectionSettings.ConnectionType = ConnectionType.HorizontalConnections;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.LeftByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Left;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.RightByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Right;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.LeftAndRightByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.LeftAndRight;
                }

                if (connectionSettings.ConnectionDirection.IsConnectedByIntersectionPointBasedVertical())
                {
                    connectionSettings.ConnectionType = ConnectionType.VerticalConnections;
                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Top;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.BottomByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.Bottom;

                    if (connectionSettings.ConnectionDirection == ConnectionDirection.TopAndBottomByIntersectionPointBased)
                        connectionSettings.ConnectionDirection = ConnectionDirection.TopAndBottom;
                }

                // Perimeter keeps its direction and only gains the FloorPerimeter type.
                if (connectionSettings.ConnectionDirection == ConnectionDirection.Perimeter)
                    connectionSettings.ConnectionType = ConnectionType.FloorPerimeter;

                // A Roof target becomes a TopAndBottomFaces rule aimed at structural framing,
                // whatever the direction. This overrides any type set by the steps above.
                if (connectionSettings.ConnectToCategory == ConnectToCategory.Roof)
                {
                    connectionSettings.ConnectionType = ConnectionType.TopAndBottomFaces;
                    connectionSettings.ConnectToCategory = ConnectToCategory.StructuralFraming;
                }

                IfOwnNestedLocToTopBottomLeftRight(connectionSettings);
            }
        }

        public static void IfOwnNestedLocToTopBottomLeftRight(ConnTypeSettings connectionSettings)
        {
        }
    }
}

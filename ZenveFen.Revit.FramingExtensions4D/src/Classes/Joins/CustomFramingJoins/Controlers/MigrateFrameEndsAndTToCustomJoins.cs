/*
 * Rewrites frame end and T join settings whose old type is a row of studs across the end into
 * custom joins. Each L, F, V and T connection of the default wall frame goes with its type name to
 * the private Migrate. When the name matches and the connection has no defined beams, that method
 * replaces the custom definition with one standard item holding that many studs. Only on a true
 * result does the caller switch the type to the custom join. The custom join name no longer
 * matches the pattern, so a second run changes nothing.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    /// <summary>
    /// Turns the older frame end and T join types that hold only studs across the end ("_1Y0X", "_0Y0X", "T0Y0X0Z")
    /// into custom joins: that many studs of the frame's stud type at the standard position. Ends already custom,
    /// unset ends, ends whose join already has members and the other old types (blocks, sided or distanced studs)
    /// keep what they are, and their own framing; running it again changes nothing.
    /// </summary>
    public class MigrateFrameEndsAndTToCustomJoins
    {
        public void Migrate(TotalFrame frame)
        {
            Migrate(frame?.GetDefaultFrameInfo());
        }

        public void Migrate(DefaultFrameInfo info)
        {
            var wallFrame = info?.DefaultWallFrame;
            if (wallFrame == null)
            {
                return;
            }
            // The stud type is the first item type of the vertical studs block. When any link on
            // the way is missing it is null, and the new item keeps the type that CreateStandard
            // gives it.
            var studType = info.DefaultVerticalStudsInfo?.Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition;
            if (Migrate(wallFrame.LConnectionConfig, wallFrame.LJoinType.ToString(), studType))
            {
                wallFrame.LJoinType = FrameEndType._CustomJoin;
            }
            if (Migrate(wallFrame.LConnectionConfigInternal, wallFrame.LJoinTypeInternal.ToString(), studType))
            {
                wallFrame.LJoinTypeInternal = FrameEndType._CustomJoin;
            }
            foreach (var config in new[] { wallFrame.FConnectionConfig, wallFrame.FStartConnectionConfig, wallFrame.FLInnerConnectionConfig, wallFrame.FLOuterConnectionConfig, wallFrame.FTConnectionConfig,
                wallFrame.FWindowStartConnectionConfig, wallFrame.FWindowEndConnectionConfig, wallFrame.FSplittedStartConnectionConfig, wallFrame.FSplittedEndConnectionConfig,
                wallFrame.VConnectionConfig, wallFrame.VConnectionConfigInternal, wallFrame.VConnectionConfigFreeInner, wallFrame.VConnectionConfigFreeOutter })
            {
                if (config != null && config.ConnectionJoinType != FrameEndType._0Y0X0Z && Migrate(config, config.ConnectionJoinType.ToString(), studType))
                {
                    config.ConnectionJoinType = FrameEndType._CustomJoin;
                }
            }
            if (Migrate(wallFrame.TConnectionConfig, wallFrame.TJoinType.ToString(), studType))
            {
                wallFrame.TJoinType = TJoinType._CustomJoin;
            }
        }

        private static bool Migrate(RotatableConnectionBase config, string oldType, SerializedTypeByDepth studType)
        {
            // The digit before Y is the stud count, and Metal may follow. "_1Y0X" and "_1Y0XMetal"
            // both give 1, "T0Y0X0Z" gives 0. Only a single digit is matched.
            var match = Regex.Match(oldType, @"^(_(?<count>\d)Y0X|T(?<count>\d)Y0X0Z)(Metal)?$");
            if (config == null || !match.Success || config.CustomConnection?.HasDefinedBeams() == true)
            {
                return false;
            }
            // An existing custom connection is reused, and only its items are replaced.
            config.CustomConnection = config.CustomConnection ?? new CustomConnectionBase();
            config.CustomConnection.Definition.Items.Clear();
            var count = int.Parse(match.Groups["count"].Value);
            // A count of zero leaves the definition empty, and the connection still counts as
            // migrated.
            if (count > 0)
            {
                var item = MigrateTJoinsToCustom.CreateStandard();
                item.JoinItemDefinition.Count = count;
                if (studType != null)
                {
                    item.TypeDefinition = new SerializedTypeByDepth(studType);
                }
                config.CustomConnection.Definition.Items.Add(item);
            }
            return true;
        }
    }
}

/*
 * Converts old single-block top and bottom plate settings into the newer CustomConnectionBase
 * blocks plus PlateAdditionalSettings. The public Migrate overloads call MigrateBlock, which
 * builds one join item per plate row. GetRotate90 adjusts the rotation flag using the global wall
 * state.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    public static class ObsoletePlateSettingsMigrator
    {
        /// <summary>
        /// The bottom plate always becomes a block with exactly one item. That item uses
        /// Bottom_Plate_N as its count, a centered rotated position, default end extensions, and
        /// the same CutType for both cut settings.
        /// </summary>
        public static CustomConnectionBase MigrateBlock(BottomPlateFrameInfoSingle oldSettings)
        {
            CustomConnectionBase block = new CustomConnectionBase();
            block.Definition.ConfigurationName = "Bottom Plate";
            CustomJoinItemWithType item = new CustomJoinItemWithType()
            {
                JoinItemDefinition =
                {
                    Count = oldSettings.Bottom_Plate_N,
                    Position = JoinItemPossition.Standart,
                    Rotate90 = GetRotate90(oldSettings),
                    Rotate180 = oldSettings.Rotate180,
                    DepthByLayer = oldSettings.UseCoreData,
                    ExtendEnds = ExtendEndsData.GetDefault(),
                    RotatedPosition = JoinItemRotatedPositionType.Center,
                    CutSettings = new CustomCutSettings(oldSettings.CutType,oldSettings.CutType)
                },
                TypeDefinition = new SerializedTypeByDepth(oldSettings)
            };
            block.Definition.Items.Add(item);
            return block;
        }

        /// <summary>
        /// Builds one item per top-plate row. If RowCount is 0 or 1, there is a single centered
        /// item. With RowCount 3, row one is External, row two is Internal and joined with the
        /// previous row, and row three stays Center and is also joined with the previous row.
        /// </summary>
        public static CustomConnectionBase MigrateBlock(TopPlateFrameInfoSingle oldSettings)
        {
            CustomConnectionBase block = new CustomConnectionBase();
            block.Definition.ConfigurationName = "Top Plate";
            CustomJoinItemWithType item = MigrateTopItem(oldSettings);
            block.Definition.Items.Add(item);
            if (oldSettings.RowCount>1)
            {
                // The first row is already in the list when it is moved from Center to External.
                // This only happens once a second row exists, so it has something to sit against.
                item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                var item2 = MigrateTopItem(oldSettings);
                item2.JoinItemDefinition.AllignType =  JoinItemAllignType.JoinWithPrevious;
                item2.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                block.Definition.Items.Add(item2);
                // Every row from the third onward keeps the Center position set by MigrateTopItem
                // and is only aligned with the row before it.
                for (int i = 2; i < oldSettings.RowCount; i++)
                {
                    var item3 = MigrateTopItem(oldSettings);
                    item3.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                    block.Definition.Items.Add(item3);
                }

            }
            return block;
        }

        private static CustomJoinItemWithType MigrateTopItem(TopPlateFrameInfoSingle oldSettings)
        {

            // The nested JoinItemDefinition initializer sets members on the definition object the
            // item already holds rather than assigning a new one. The type is taken by depth
            // straight from the old settings.
            CustomJoinItemWithType item = new CustomJoinItemWithType()
            {
                JoinItemDefinition =
                {
                    Count = oldSettings.Top_Plate_N,
                    Position = JoinItemPossition.Standart,
                    Rotate90 = GetRotate90(oldSettings),
                    Rotate180 = oldSettings.Rotate180,
                    DepthByLayer = oldSettings.UseCoreData,
                    ExtendEnds = ExtendEndsData.GetDefault(),
                    RotatedPosition = JoinItemRotatedPositionType.Center,
                    CutSettings = new CustomCutSettings(oldSettings.CutType, oldSettings.CutType)
                },
                TypeDefinition = new SerializedTypeByDepth(oldSettings)
            };
            return item;
        }

        /// <summary>
        /// In wall context the stored Rotate90 flag is inverted, so an old value of true becomes
        /// false. Outside wall context it is kept as is. The bottom overload follows the same rule.
        /// </summary>
        private static bool GetRotate90(TopPlateFrameInfoSingle oldSettings)
        {
            if (GLOBAL_STATE.IsWall())
            {
                return !oldSettings.Rotate90;

            }
            return oldSettings.Rotate90;
        }
        private static bool GetRotate90(BottomPlateFrameInfoSingle oldSettings)
        {
            if (GLOBAL_STATE.IsWall())
            {
                return !oldSettings.Rotate90;

            }
            return oldSettings.Rotate90;
        }

        /// <summary>
        /// The bottom-plate result carries CountOfUncutPlatesThroughOpening and DoNotRotateBySlope
        /// into the additional settings.
        /// </summary>
        public static BottomPlateSettings Migrate(BottomPlateFrameInfoSingle oldSettings)
        {
            var bottomPlateSettings = new BottomPlateSettings();
            bottomPlateSettings.Block = MigrateBlock(oldSettings);
            bottomPlateSettings.Settings = new PlateAdditionalSettings()
            {
               CountOfUncutPlatesThroughOpening = oldSettings.CountOfUncutPlatesThroughOpening,
               DoNotRotateBySlope = oldSettings.DoNotRotateBySlope
            };
            return bottomPlateSettings;
        }
        public static TopPlateSettings Migrate(TopPlateFrameInfoSingle oldSettings)
        {
            var topPlateSettings = new TopPlateSettings();
            topPlateSettings.Block = MigrateBlock(oldSettings);
            // For top plates only DoNotRotateBySlope is carried over.
            // CountOfUncutPlatesThroughOpening is left at whatever PlateAdditionalSettings starts
            // with.
            topPlateSettings.Settings = new PlateAdditionalSettings()
            {
              DoNotRotateBySlope = oldSettings.DoNotRotateBySlope
            };
            return topPlateSettings;
        }
    }
}

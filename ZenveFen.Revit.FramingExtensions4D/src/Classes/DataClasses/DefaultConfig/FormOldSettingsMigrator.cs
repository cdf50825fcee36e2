using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Turns the flat stud settings of older settings files (one type, its rotation and depth by
    /// layer) into a connection block of one stud, as the stud settings now hold them.
    /// </summary>
    public static class FormOldSettingsMigrator
    {
        public static CustomConnectionBase Migrate(StudGroupFrameInfoBase oldSettings)
        {
            CustomConnectionBase block = new CustomConnectionBase();
            block.Definition.ConfigurationName = oldSettings.GroupName;
            block.Definition.Items.Add(new CustomJoinItemWithType()
            {
                JoinItemDefinition =
                {
                    Count = 1,
                    Position = JoinItemPossition.Standart,
                    Rotate90 = oldSettings.Rotate90,
                    Rotate180 = oldSettings.Rotate180,
                    DepthByLayer = oldSettings.UseCoreData,
                    ExtendEnds = ExtendEndsData.GetDefault(),
                    RotatedPosition = JoinItemRotatedPositionType.Center
                },
                TypeDefinition = new SerializedTypeByDepth(oldSettings)
            });
            return block;
        }
    }
}

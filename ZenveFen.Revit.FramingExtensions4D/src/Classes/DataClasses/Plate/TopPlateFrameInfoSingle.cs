using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate
{
    /// <summary>
    /// The stored settings of the top plates as older settings files hold them (plate count, rows,
    /// cut type); ObsoletePlateSettingsMigrator turns them into a connection block.
    /// </summary>
    public class TopPlateFrameInfoSingle : StudGroupFrameInfoBase
    {
        public TopPlateFrameInfoSingle()
        {
            GroupName = "Top Plate";
            StudsType = ZenveFen.Revit.FramingExtensions4D.Classes.Mark.StudType.TopStud;
        }

        public int Top_Plate_N { get; set; } = 1;
        public int RowCount { get; set; } = 1;
        public bool DoNotRotateBySlope { get; set; }
        public BridgingCutType CutType { get; set; }

        public static TopPlateFrameInfo GetConfig()
        {
            return new TopPlateFrameInfo();
        }
    }
}

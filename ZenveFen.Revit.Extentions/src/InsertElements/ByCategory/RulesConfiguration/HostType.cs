namespace ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// What a rule or an export works on: a kind of host (wall, floor, roof and their frames or
    /// panels), of member, or of schedule.
    /// </summary>
    public enum HostType
    {
        Wall,
        Floor,
        Roof,
        WALL,
        FLOOR,
        ROOF,
        COMPLEX_WALL,
        COMPLEX_FLOOR,
        Frame,
        WallHost,
        FloorHost,
        RoofHost,
        CltPanel,
        HostCltPanel,
        HostSheetingPanel,
        HostPanelingPanel,
        WallPanel,
        WallSkinCLTPanel,
        Panel,
        Sheet,
        Sheathing,
        Sheathing1,
        Sheathing2,
        SHEATHING_NODE,
        Beam,
        CLTPanelBeam,
        JoistBeam,
        DetailItem,
        Part,
        Truss,
        TrussMember,
        Rafter,
        CURVEBASEDFRAMINGWITHROOFTRUSS,
        INSTANCE,
        SCHEDULEVIEW,
        STRUCTURALSCHEDULEVIEW,
        ScheduleBeam,
        SchedulePanels,
        ScheduleAsWall,
        ScheduleAsFloor,
        ScheduleAsRoof,
        ScheduleAsWallFrame,
        ScheduleAsWallPanel
    }
}

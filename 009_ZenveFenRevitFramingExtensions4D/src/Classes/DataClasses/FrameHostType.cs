namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// WallFrame is the zero value and the default when unset.
    /// </summary>
    public enum FrameHostType
    {
        WallFrame,
        FloorFrame,
        RoofFrame,
        TrussFrame,
        RafterFrame,
        CltFrame,

        // The other names under which the tools ask for the same host types.
        Wall = WallFrame,
        WALL = WallFrame,
        WallHost = WallFrame,
        FrameHostWall = WallFrame,
        Main = WallFrame,
        Floor = FloorFrame,
        Flooring = FloorFrame,
        Roof = RoofFrame,
        Rof = RoofFrame,
        Rafter = RafterFrame
    }
}

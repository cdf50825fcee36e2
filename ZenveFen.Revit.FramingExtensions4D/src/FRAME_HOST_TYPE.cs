using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D
{
    /// <summary>
    /// The kinds of hosts framed, under the names that GLOBAL_STATE.FRAME_HOST_TYPE is compared
    /// with.
    /// </summary>
    public static class FRAME_HOST_TYPE
    {
        public const FrameHostType WALL = FrameHostType.WallFrame;

        public const FrameHostType FLOOR = FrameHostType.FloorFrame;

        public const FrameHostType BASE_PLATE = FrameHostType.BasePlateFrame;

        public const FrameHostType STRUCTURAL_FRAMING = FrameHostType.StructuralFramingFrame;
    }
}

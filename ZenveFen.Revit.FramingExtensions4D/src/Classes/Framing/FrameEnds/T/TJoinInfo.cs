using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// A wall that meets the frame between its ends: the studs placed where it meets, the wall's
    /// uid, the T configuration and the connection settings they are framed with.
    /// </summary>
    public class TJoinInfo
    {
        public TJoinInfo()
        {
        }

        /// <summary>The line where the other wall meets the frame, and the studs placed on it.</summary>
        public VerticalFrameSegment CenterSegment { get; set; }

        public string ConnectorWallUID { get; set; }

        public TJoinType JoinType { get; set; }

        public TJoinConnectionType TConnectionType { get; set; }

        public RotatableConnectionBase ConnectionConfig { get; set; }

        /// <summary>The gap in the frame's layer that the other wall's layer makes, when it cuts through.</summary>
        public SegmentSplitInfo LayerGap { get; set; }
    }
}

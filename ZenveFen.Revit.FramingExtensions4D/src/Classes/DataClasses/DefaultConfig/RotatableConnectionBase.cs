using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The settings of one frame end join kind (free, L, T, V and their variants) as a frame
    /// configuration stores them: the end type, the custom joint, the side stud and frame host
    /// offsets, the link and build-in-place options, the blocks and the plate split data.
    /// </summary>
    [Serializable]
    public partial class RotatableConnectionBase : IJoinBlockInformation
    {
        public RotatableConnectionBase()
        {
        }

        /// <summary>
        /// _0Y0X0Z means "not set yet": the configuration then takes its older, per-kind end type.
        /// </summary>
        public FrameEndType ConnectionJoinType { get; set; } = FrameEndType._0Y0X0Z;

        public double SideStudOffset { get; set; }

        public double SideStudOffsetBisecting { get; set; }

        public double SideStudOffsetSecond { get; set; }

        public double SideStudOffsetSecondBisecting { get; set; }

        public bool RecalculateSideStudOffsetByConnectionAngle { get; set; }

        public bool RecalculateeSideStudEndOffsetByBisectionAngle { get; set; }

        public bool RecalculateSideStudOffsetSecondByConnectionAngle { get; set; }

        public bool RecalculateeSideStudEndOffsetSecondByBisectionAngle { get; set; }

        /// <summary>
        /// Offset of the frame end from the host's end (stored with the sign the frame uses; the
        /// settings window shows it negated).
        /// </summary>
        public double FrameHostEndOffset { get; set; }

        public double FrameHostEndOffsetSecond { get; set; }

        public bool AddCoreThicknessToFrameHostEndOffset { get; set; }

        public bool RecalculateEndOffsetByConnectionAngle { get; set; }

        public bool RecalculateEndOffsetByBisectionAngle { get; set; }

        public bool RecalculateFrameEndOffsetByMainFrame { get; set; }

        /// <summary>
        /// Whether the end beams are linked to the connected wall.
        /// </summary>
        public bool LinkToWall { get; set; }

        public bool BuildInPlace { get; set; }

        /// <summary>
        /// How many of the end beams (from the first) are linked or built in place.
        /// </summary>
        public int NumberOfElementsInLinkOrBuild { get; set; } = 1;

        public double BlockLength { get; set; }

        public double BlockMaxSpacing { get; set; }

        public bool BlockBottomOffset { get; set; }

        public MiscFrameEndSettings MiscFrameEndSettings { get; set; } = new MiscFrameEndSettings();
    }
}

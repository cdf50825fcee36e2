using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The settings of one frame end join kind (free, L, T, V and their variants) as a frame
    /// configuration stores them: the end type, the custom joint, the side stud and frame host
    /// offsets, the link and build-in-place options, the blocks and the plate split data.
    /// </summary>
    [Serializable]
    public class RotatableConnectionBase : IJoinBlockInformation
    {
        private TopAndBottomPlateSplitShortenSettings _platesSplitInfo;

        public RotatableConnectionBase()
        {
        }

        /// <summary>
        /// A copy of another join's settings (the inner and outer variants start from the free
        /// end's settings when a configuration does not hold them yet).
        /// </summary>
        public RotatableConnectionBase(RotatableConnectionBase source)
        {
            CopySettings(source);
        }

        /// <summary>
        /// _0Y0X0Z means "not set yet": the configuration then takes its older, per-kind end type.
        /// </summary>
        public FrameEndType ConnectionJoinType { get; set; } = FrameEndType._0Y0X0Z;

        public CustomConnectionBase CustomConnection { get; set; } = new CustomConnectionBase();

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

        /// <summary>
        /// The split data of older configurations, read only to build <see cref="PlatesSplitInfo"/>.
        /// </summary>
        public FrameJoinSplitData FrameJoinSpitInfo { get; set; }

        /// <summary>
        /// How the top and bottom plates are split and shortened at this end; a configuration
        /// without it gets it from <see cref="FrameJoinSpitInfo"/> (or defaults) when first read.
        /// </summary>
        public TopAndBottomPlateSplitShortenSettings PlatesSplitInfo
        {
            get
            {
                if (_platesSplitInfo == null)
                {
                    _platesSplitInfo = new TopAndBottomPlateSplitShortenSettings(this);
                }
                return _platesSplitInfo;
            }
            set { _platesSplitInfo = value; }
        }

        /// <summary>
        /// Takes all settings of the source, the end type included; the custom joint, the split
        /// data and the other nested settings are copied, not shared.
        /// </summary>
        public void CopySettings(RotatableConnectionBase source)
        {
            if (source == null)
                return;

            ConnectionJoinType = source.ConnectionJoinType;
            CustomConnection = source.CustomConnection?.CloneXML() ?? new CustomConnectionBase();
            SideStudOffset = source.SideStudOffset;
            SideStudOffsetBisecting = source.SideStudOffsetBisecting;
            SideStudOffsetSecond = source.SideStudOffsetSecond;
            SideStudOffsetSecondBisecting = source.SideStudOffsetSecondBisecting;
            RecalculateSideStudOffsetByConnectionAngle = source.RecalculateSideStudOffsetByConnectionAngle;
            RecalculateeSideStudEndOffsetByBisectionAngle = source.RecalculateeSideStudEndOffsetByBisectionAngle;
            RecalculateSideStudOffsetSecondByConnectionAngle = source.RecalculateSideStudOffsetSecondByConnectionAngle;
            RecalculateeSideStudEndOffsetSecondByBisectionAngle = source.RecalculateeSideStudEndOffsetSecondByBisectionAngle;
            FrameHostEndOffset = source.FrameHostEndOffset;
            FrameHostEndOffsetSecond = source.FrameHostEndOffsetSecond;
            AddCoreThicknessToFrameHostEndOffset = source.AddCoreThicknessToFrameHostEndOffset;
            RecalculateEndOffsetByConnectionAngle = source.RecalculateEndOffsetByConnectionAngle;
            RecalculateEndOffsetByBisectionAngle = source.RecalculateEndOffsetByBisectionAngle;
            RecalculateFrameEndOffsetByMainFrame = source.RecalculateFrameEndOffsetByMainFrame;
            LinkToWall = source.LinkToWall;
            BuildInPlace = source.BuildInPlace;
            NumberOfElementsInLinkOrBuild = source.NumberOfElementsInLinkOrBuild;
            BlockLength = source.BlockLength;
            BlockMaxSpacing = source.BlockMaxSpacing;
            BlockBottomOffset = source.BlockBottomOffset;
            MiscFrameEndSettings = source.MiscFrameEndSettings?.CloneXML() ?? new MiscFrameEndSettings();
            FrameJoinSpitInfo = source.FrameJoinSpitInfo?.CloneXML();
            _platesSplitInfo = source._platesSplitInfo?.CloneXML();
        }
    }
}

using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The custom joint and the plate split data of a join's settings, and the copying of all
    /// its settings.
    /// </summary>
    public partial class RotatableConnectionBase
    {
        private TopAndBottomPlateSplitShortenSettings _platesSplitInfo;

        /// <summary>
        /// A copy of another join's settings (the inner and outer variants start from the free
        /// end's settings when a configuration does not hold them yet).
        /// </summary>
        public RotatableConnectionBase(RotatableConnectionBase source)
        {
            CopySettings(source);
        }

        public CustomConnectionBase CustomConnection { get; set; } = new CustomConnectionBase();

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

using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>At a V corner of walls not framed as panels, the plates are cut by the corner's angle.</summary>
    public class VCornerPlateCutTests
    {
        private static TotalFrame Frame(bool panels, out EndFrameSegment v, out EndFrameSegment l)
        {
            var frame = new TotalFrame { DefaultFrameInfo = new DefaultFrameInfo() };
            frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels = panels;
            // Set, so that they are not copied from the V corner's settings through the XML of its
            // custom joint, whose item views hold WPF types that do not load here.
            var wall = frame.DefaultFrameInfo.DefaultWallFrame;
            wall.VConnectionConfigInternal = new RotatableConnectionBase();
            wall.VConnectionConfigFreeInner = new RotatableConnectionBase();
            wall.VConnectionConfigFreeOutter = new RotatableConnectionBase();
            v = new EndFrameSegment { JoinType = WallJoinType.V, ConnectionConfig = new RotatableConnectionBase() };
            l = new EndFrameSegment { JoinType = WallJoinType.L, ConnectionConfig = new RotatableConnectionBase() };
            frame.SideSegments.AddRange(new[] { v, l });
            return frame;
        }

        [Fact]
        public void TheVEndsPlatesAreCutByTheAngle_NotTheLEnds_NorAnyWhenFramedAsPanels()
        {
            var frame = Frame(false, out var v, out var l);
            new IfDoNotMakePanelsThenVIsCutEnds().Process(frame);

            Assert.True(v.ConnectionConfig.PlatesSplitInfo.CutEndByConnectionAngle);
            Assert.False(l.ConnectionConfig.PlatesSplitInfo.CutEndByConnectionAngle);
            Assert.True(frame.DefaultFrameInfo.DefaultWallFrame.VConnectionConfig.PlatesSplitInfo.CutEndByConnectionAngle);

            var panels = Frame(true, out var panelV, out _);
            new IfDoNotMakePanelsThenVIsCutEnds().Process(panels);

            Assert.False(panelV.ConnectionConfig.PlatesSplitInfo.CutEndByConnectionAngle);
        }
    }
}

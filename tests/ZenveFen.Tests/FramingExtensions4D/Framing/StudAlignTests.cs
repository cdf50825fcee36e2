using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>
    /// The align jobs (Align Studs by Selected Stud, alignment with the main frame) measure the
    /// frame's first and last distances to its studs from the stud aligned to (FrameAllignUtils.GetDLRs),
    /// up to the frame's update, which reaches the configuration (WPF).
    /// </summary>
    public class StudAlignTests
    {
        [Fact]
        public void AligningByAStudOneSpacingFromTheStart_KeepsTheFirstDistanceOneSpacing()
        {
            // A frame 10 ft long with its studs every 2 ft from its start; the stud aligned to stands 2 ft from the start.
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { SPLM = 2, ToolsSettings = new ToolSettings(), StartToEndDirection = new ZenveFen.Revit.Extentions.Serialization.XYZ(XYZ.BasisX) } };
            var host = new WallAndFrames((FramingHost)null);
            host.Frames.Add(frame);

            FrameAllignUtils.GetDLRs(host, 0, 0, 10, new XYZ(2, 0, 0), XYZ.Zero, new XYZ(10, 0, 0), 0, 0, out bool closerToStart, out double first, out _);

            Assert.True(closerToStart);
            Assert.Equal(2, first, 9);
        }
    }
}

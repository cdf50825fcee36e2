using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using ZenveFen.Tests.CncWood;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>
    /// The top centre of a new frame's profile, that its first top profile is built from. The frame
    /// has its ridge settings set, as a configuration's migrated ones would be (migrating them
    /// reaches FramingExtensions4D's WPF-typed join items), and no side segments yet.
    /// </summary>
    public class ProfileTopCenterPointTests
    {
        [Fact]
        public void AFlatFloorsTopCenter_LiesOnTheFloor()
        {
            HostObject floor = CncExportJobTests.FloorOrRoof(new Document(), false, XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 8, 0), new XYZ(0, 8, 0));
            var host = new FramingHost(floor);
            var frame = new TotalFrame
            {
                DefaultFrameInfo = new DefaultFrameInfo { RidgeSettings = new FrameRidgeSettings { MiddleStudRidge = new MiddleStudBlock() } },
                CommonWallFrameInfo = new CommonFrameInfo { WallUID = floor.UniqueId, ToolsSettings = new ToolSettings(), FrameV = host.Fv },
            };

            XYZ center = new WallFramingManager(host, HostObjectProfileUtilities.GetAllLayers(floor)[0], null, frame).GetProfileTopCenterPoint();

            // the middle of the floor's upper edge (its bottom-to-top runs along Y)
            Assert.Equal(5, center.X, 6);
            Assert.Equal(8, center.Y, 6);
            Assert.InRange(center.Z, -0.5, 0);
        }
    }
}

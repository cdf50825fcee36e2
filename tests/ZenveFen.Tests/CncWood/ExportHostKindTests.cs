using Xunit;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.CncWood
{
    [Collection(AppDomainSettingsCollection.Name)] // GLOBAL_STATE.FRAME_HOST_TYPE is shared by the run, as the CLT panel export tests' settings are
    public class ExportHostKindTests
    {
        /// <summary>The CNC export of floors reads their frames as floor frames (Core names the kind of host it exports).</summary>
        [Fact]
        public void AFloorExport_SetsTheFrameHostTypeToFloors()
        {
            var before = GLOBAL_STATE.FRAME_HOST_TYPE;
            try
            {
                GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;

                GLOBAL_STATE.InitFrameHostType(HostType.FloorHost);

                Assert.Equal(FrameHostType.FloorFrame, GLOBAL_STATE.FRAME_HOST_TYPE);
            }
            finally
            {
                GLOBAL_STATE.FRAME_HOST_TYPE = before;
            }
        }
    }
}

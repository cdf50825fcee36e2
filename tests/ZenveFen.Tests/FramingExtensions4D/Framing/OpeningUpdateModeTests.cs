using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    public class OpeningUpdateModeTests
    {
        // Openings are framed in two passes (headers and sills, then trimmers and kings); a full
        // update runs both, each "only" mode its own.
        [Fact]
        public void FullUpdate_RunsBothPasses_AndEachOnlyMode_RunsItsOwn()
        {
            Assert.True(OpeningUpdateMode.Full.IsHorizontalUpdateAllowed());
            Assert.True(OpeningUpdateMode.Full.IsVerticalUpdateAllowed());
            Assert.True(OpeningUpdateMode.OnlyHorizontalElements.IsHorizontalUpdateAllowed());
            Assert.False(OpeningUpdateMode.OnlyHorizontalElements.IsVerticalUpdateAllowed());
            Assert.False(OpeningUpdateMode.OnlyVerticalElements.IsHorizontalUpdateAllowed());
            Assert.True(OpeningUpdateMode.OnlyVerticalElements.IsVerticalUpdateAllowed());
        }
    }
}

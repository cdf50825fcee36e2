/*
 * Pins MarkingTextPositionAndAlignmentProvider.CalculateNumber to the code it returns for three
 * combinations of text flag, vertical position and horizontal position. Any change to how that
 * code is derived fails here.
 */
using Xunit;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btl;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace ZenveFen.Tests.CncWood
{
    public class BtlMarkingPositionTests
    {
        [Fact]
        public void MarkingSettings_GiveTheBtlPositionCode()
        {
            var provider = new MarkingTextPositionAndAlignmentProvider();

            // Each assertion varies all three inputs at once, so a swapped argument shows up as a
            // different code.
            Assert.Equal(147, provider.CalculateNumber(BtlMarkingTextYesNo.Yes, BtlMarkingVerticalPosition.Top, BtlMarkingHorizontalPosition.Left));
            Assert.Equal(200, provider.CalculateNumber(BtlMarkingTextYesNo.No, BtlMarkingVerticalPosition.Below, BtlMarkingHorizontalPosition.Right));
            Assert.Equal(164, provider.CalculateNumber(BtlMarkingTextYesNo.No, BtlMarkingVerticalPosition.Center, BtlMarkingHorizontalPosition.Center));
        }
    }
}

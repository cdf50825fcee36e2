/*
 * Checks that laying the Y array out from its start leaves only the start extension editable,
 * disables the layout rule choice and leaves the rule at fixed number and fixed distance.
 */
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Tests.FramingExtensions4D.Forms
{
    public class SmartDetailsAxisSettingsTests
    {
        [Fact]
        public void TheArrayAxisLaidOutFromItsStart_OffersTheStartExtensionOnly()
        {
            var axis = new YAxisSettings();

            axis.YLayoutDirection = LayoutDirection.Start;

            Assert.True(axis.IsEnabledYStartExtension);
            Assert.False(axis.IsEnabledYEndExtension);
            Assert.False(axis.IsEnabledYLayoutRule);
            Assert.Equal(LayoutRule.fixednumberAndfixeddistance, axis.YLayoutRule);
        }
    }
}

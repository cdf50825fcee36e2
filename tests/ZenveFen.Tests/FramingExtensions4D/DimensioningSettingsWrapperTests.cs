/*
 * Checks the dimensioning model wrappers in two ways. A settings wrapper writes every value to its
 * model but reports a zero offset as an error on that property alone. A rule wrapper keeps the
 * rule's MeasureDetails in step with its editable list.
 */
using System.Linq;
using Xunit;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class DimensioningSettingsWrapperTests
    {
        [Fact]
        public void ABaseOffsetOfZero_IsWrittenAndReportedOnItsProperty_UntilItIsPositiveAgain()
        {
            var model = new MeasureConfigurationSettings();
            var wrapper = new MeasureConfigurationSettingsWrapper(model);

            // Zero still reaches the model; validation only flags it, as the next assertions show.
            wrapper.VerticalDimensionBaseOffset = 0;

            Assert.Equal(0, model.VerticalDimensionBaseOffset);
            Assert.False(wrapper.IsValid);
            Assert.Equal(new[] { "Value must be greater than 0." },
                wrapper.GetErrors(nameof(wrapper.VerticalDimensionBaseOffset)).Cast<string>());
            Assert.Empty(wrapper.GetErrors(nameof(wrapper.HorizontalDimensionBaseOffset)).Cast<string>());

            // Any value above zero clears the error and makes the wrapper valid again.
            wrapper.VerticalDimensionBaseOffset = 2;

            Assert.True(wrapper.IsValid);
            Assert.Empty(wrapper.GetErrors(nameof(wrapper.VerticalDimensionBaseOffset)).Cast<string>());
        }

        [Fact]
        public void AMeasureDetailRemovedInTheEditor_IsRemovedFromTheRule()
        {
            var rule = new MeasureRule();
            var wrapper = new MeasureRuleWrapper(rule, true);
            // A fresh rule wrapper already holds at least one detail wrapper, which index 0 relies
            // on.
            MeasureDetailsWrapper removed = wrapper.MeasureDetails[0];

            wrapper.MeasureDetails.Remove(removed);

            // Same models in the same order, so removing from the wrapper list removes from the
            // rule as well.
            Assert.Equal(wrapper.MeasureDetails.Select(w => w.Model), rule.MeasureDetails);
            Assert.DoesNotContain(removed.Model, rule.MeasureDetails);
        }
    }
}

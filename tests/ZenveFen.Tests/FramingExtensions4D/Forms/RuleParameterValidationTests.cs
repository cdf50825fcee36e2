/*
 * Checks rule rows' validation, read through their indexer by property name, and that bottom plate
 * settings updated from no rows keep their rotate-by-slope flag.
 */
using Ac.Mui;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Tests.FramingExtensions4D.Forms
{
    public class RuleParameterValidationTests
    {
        [Fact]
        public void ANumberRow_RefusesAnEmptyValue_AndAPositiveRow_RefusesANegativeOne()
        {
            var number = RuleParameterExtended.CreateDoubleParameterNonConverted("rule", "Rule", 1);
            number.ValueString = "";
            // An empty value gets the localized numeric-value message; null from the indexer means
            // no error.
            Assert.Equal(Localization.GetString("messageEnterNumericValue"), number["ValueString"]);
            // A plain number row accepts a negative value, unlike the positive row below.
            number.ValueString = "-3";
            Assert.Null(number["ValueString"]);

            var positive = new RuleParameterExtended { ValueString = "-3", ValidationCallback = Validator.ValidateDoubleValuePossitive };
            Assert.Equal(Localization.GetString("messageEnterPossitiveNumericValue"), positive["ValueString"]);
            // Zero passes the positive check, so the boundary value counts as accepted.
            positive.ValueString = "0";
            Assert.Null(positive["ValueString"]);
        }

        [Fact]
        public void BottomPlateSettingsReadFromRowsWithoutTheRotateBySlopeRow_KeepTheirSetting()
        {
            var plates = new BottomPlateFrameInfo { DoNotRotateBySlope = true, RuleParameters = new ObservableCollectionEx<RuleParameterExtended>() };

            // With no rows to read, nothing overrides the flag set at construction.
            plates.UpdateFromRuleParameters(new Autodesk.Revit.DB.Document());

            Assert.True(plates.DoNotRotateBySlope);
        }
    }
}

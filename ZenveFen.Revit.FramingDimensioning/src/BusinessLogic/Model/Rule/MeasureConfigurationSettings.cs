/*
 * Settings for total measures, with horizontal and vertical dimension base offsets that both
 * default to 1.5 and a new TotalMeasureDetails.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MeasureConfigurationSettings
    {
        public MeasureConfigurationSettings()
        {
            this.TotalMeasureDetails = new TotalMeasureDetails();
            this.VerticalDimensionBaseOffset = 1.5;
            this.HorizontalDimensionBaseOffset = 1.5;
        }

        public TotalMeasureDetails TotalMeasureDetails { get; set; }
        public double VerticalDimensionBaseOffset { get; set; }
        public double HorizontalDimensionBaseOffset { get; set; }
    }
}

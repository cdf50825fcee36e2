/*
 * Describes one named measuring rule: its view type, a join flag, grouping settings, and separate
 * horizontal, vertical and length measurement settings.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MeasureDetails
    {
        public MeasureDetails()
        {
            Initialize();
        }

        /// <summary>
        /// Gives each of the four nested settings objects a fresh instance, so a new rule never
        /// starts with them null; their setters can still assign null later.
        /// </summary>
        private void Initialize()
        {
            HorizontalDetails = new MeasurementDetails();
            VerticalDetails = new MeasurementDetails();
            LengthDetails = new MeasurementDetails();
            Grouping = new GroupingConfiguration();
        }

        public string Name { get; set; }

        public Enumerations.ElementViewType ViewType { get; set; }

        public bool JoinDimensionsBetweenMeasureDetailsTabs { get; set; }

        public GroupingConfiguration Grouping { get; set; }

        public MeasurementDetails HorizontalDetails { get; set; }

        public MeasurementDetails VerticalDetails { get; set; }

        public MeasurementDetails LengthDetails { get; set; }
    }
}

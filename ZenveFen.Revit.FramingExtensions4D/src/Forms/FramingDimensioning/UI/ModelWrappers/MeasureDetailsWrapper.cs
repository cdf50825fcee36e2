/*
 * Wraps a MeasureDetails model for the UI. Name and ViewType are model-backed, while the
 * horizontal, vertical and length measurement sub-details and the grouping each get a nested
 * wrapper. After building these, the constructor tags each measurement wrapper with its direction
 * and copies the current ViewType into it. That way each sub-wrapper carries its context without
 * reaching back to this object.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.Enumerators;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureDetailsWrapper : ModelWrapper<MeasureDetails>
    {
        public MeasureDetailsWrapper(MeasureDetails model) : base(model)
        {
            InitializeComplex();
        }

        public string Name
        {
            get { return GetValue<string>(nameof(Name)); }
            set { SetValue(value, nameof(Name)); }
        }

        public ElementViewType ViewType
        {
            get { return GetValue<ElementViewType>(nameof(ViewType)); }
            set { SetValue(value, nameof(ViewType)); }
        }

        public GroupingConfigurationWrapper Grouping { get; private set; }

        public MeasurementDetailsWrapper HorizontalDetails { get; private set; }
        public MeasurementDetailsWrapper VerticalDetails { get; private set; }
        public MeasurementDetailsWrapper LengthDetails { get; private set; }

        private void InitializeComplex()
        {
            this.HorizontalDetails = new MeasurementDetailsWrapper(Model.HorizontalDetails);
            this.VerticalDetails = new MeasurementDetailsWrapper(Model.VerticalDetails);
            this.LengthDetails = new MeasurementDetailsWrapper(Model.LengthDetails);
            this.Grouping = new GroupingConfigurationWrapper(Model.Grouping);
            // Must run after the three details wrappers are assigned, because it sets properties
            // on them. LengthDetails is tagged Diagonal; HorizontalDetails and VerticalDetails are
            // tagged Horizontal and Vertical.
            InitializeComplexWrappers();
        }
        private void InitializeComplexWrappers()
        {
            this.HorizontalDetails.MeasurementType = MeasurementType.Horizontal;
            this.VerticalDetails.MeasurementType = MeasurementType.Vertical;
            this.LengthDetails.MeasurementType = MeasurementType.Diagonal;
            InitializeMeasurementDetails(this.HorizontalDetails, this.ViewType);
            InitializeMeasurementDetails(this.VerticalDetails, this.ViewType);
            InitializeMeasurementDetails(this.LengthDetails, this.ViewType);
        }
        /// <summary>
        /// The ViewType is copied only once, at construction, so a later change to this wrapper's
        /// ViewType does not reach the three details wrappers.
        /// </summary>
        private void InitializeMeasurementDetails(MeasurementDetailsWrapper details, ElementViewType ViewType)
        {
            details.ViewType = ViewType;
        }
    }
}

/*
 * Wraps MeasureConfigurationSettings for the UI. The vertical and horizontal dimension base
 * offsets are model-backed values read and written by property name. The total-measure details get
 * a nested wrapper, which the constructor builds and registers with the base class through
 * RegisterComplex. Validate requires both offsets to be greater than zero.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class MeasureConfigurationSettingsWrapper : ModelWrapper<MeasureConfigurationSettings>
    {
        public MeasureConfigurationSettingsWrapper(MeasureConfigurationSettings model) : base(model)
        {
            InitializeComplex();
        }

        public TotalMeasureDetailsWrapper TotalMeasureDetails { get; private set; }

        public double VerticalDimensionBaseOffset
        {
            get { return GetValue<double>(nameof(VerticalDimensionBaseOffset)); }
            set { SetValue(value, nameof(VerticalDimensionBaseOffset)); }
        }
        public double HorizontalDimensionBaseOffset
        {
            get { return GetValue<double>(nameof(HorizontalDimensionBaseOffset)); }
            set { SetValue(value, nameof(HorizontalDimensionBaseOffset)); }
        }

        /// <summary>
        /// The two checks are independent, so one enumeration can yield zero, one or two results.
        /// Offsets of 0 and -2 produce two results, each naming its own property, while 5 and 0
        /// produce only the one for HorizontalDimensionBaseOffset.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (VerticalDimensionBaseOffset <= 0)
            {
                yield return new ValidationResult(
                    $"Value must be greater than 0.",
                    new[] { nameof(VerticalDimensionBaseOffset) });
            }

            if (HorizontalDimensionBaseOffset <= 0)
            {
                yield return new ValidationResult(
                    $"Value must be greater than 0.",
                    new[] { nameof(HorizontalDimensionBaseOffset) });
            }
        }

        private void InitializeComplex()
        {
            this.TotalMeasureDetails = new TotalMeasureDetailsWrapper(Model.TotalMeasureDetails);

            this.RegisterComplex(this.TotalMeasureDetails);
        }
    }
}

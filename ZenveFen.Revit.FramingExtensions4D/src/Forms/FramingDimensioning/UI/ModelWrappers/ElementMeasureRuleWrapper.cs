/*
 * Presents an ElementMeasureRule to the UI. The total-dimension switches and sides, the base
 * offset and the dimension type go through the base GetValue and SetValue by property name. The
 * opening and cuts sub-settings get wrappers of their own, built in Initialize. Validate adds the
 * rule that BaseOffset must be greater than zero.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Common.Model;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class ElementMeasureRuleWrapper : ModelWrapper<ElementMeasureRule>
    {
        public ElementMeasureRuleWrapper(ElementMeasureRule model) : base(model)
        {
            Initialize();
        }

        public bool MeasureVerticalTotal
        {
            get { return GetValue<bool>(nameof(MeasureVerticalTotal)); }
            set { SetValue(value, nameof(MeasureVerticalTotal)); }
        }
        public bool MeasureHorizontalTotal
        {
            get { return GetValue<bool>(nameof(MeasureHorizontalTotal)); }
            set { SetValue(value, nameof(MeasureHorizontalTotal)); }
        }
        /// <summary>
        /// The types are crossed: the side of the horizontal total is a VerticalDirection, and the
        /// side of the vertical total is a HorizontalDirection.
        /// </summary>
        public VerticalDirection HorizontalTotalDimensionSide
        {
            get { return GetValue<VerticalDirection>(nameof(HorizontalTotalDimensionSide)); }
            set { SetValue(value, nameof(HorizontalTotalDimensionSide)); }
        }
        public HorizontalDirection VerticalTotalDimensionSide
        {
            get { return GetValue<HorizontalDirection>(nameof(VerticalTotalDimensionSide)); }
            set { SetValue(value, nameof(VerticalTotalDimensionSide)); }
        }
        public double BaseOffset
        {
            get { return GetValue<double>(nameof(BaseOffset)); }
            set { SetValue(value, nameof(BaseOffset)); }
        }
        public DisplayModel DimensionType
        {
            get { return GetValue<DisplayModel>(nameof(DimensionType)); }
            set { SetValue(value, nameof(DimensionType)); }
        }

        public OpeningSettingsWrapper OpeningSettings { get; private set; }
        public CutsSettingsWrapper CutsSettings { get; private set; }

        /// <summary>
        /// Yields at most one result. A BaseOffset of 0 or below, for example 0 or -1.5, is
        /// reported against BaseOffset, while a value such as 0.1 yields nothing. Being an
        /// iterator, the check runs only when the result is enumerated.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (BaseOffset <= 0)
            {
                yield return new ValidationResult(
                    $"Value must be greater than 0.",
                    new[] { nameof(BaseOffset) });
            }
        }

        /// <summary>
        /// Public, and each call replaces both nested wrappers with new ones over the model's
        /// current sub-objects, then registers the new OpeningSettings again. OpeningSettings is
        /// passed to RegisterComplex; CutsSettings is not.
        /// </summary>
        public void Initialize()
        {
            this.OpeningSettings = new OpeningSettingsWrapper(Model.OpeningSettings);
            this.CutsSettings = new CutsSettingsWrapper(Model.CutsSettings);
            
            this.RegisterComplex(this.OpeningSettings);
        }
    }
}

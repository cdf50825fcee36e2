/*
 * Exposes OpeningSettings to the framing dimensioning UI through ModelWrapper. GetValue and
 * SetValue on the base wrapper back both properties, and the wrapper adds one validation rule on
 * the offset.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class OpeningSettingsWrapper : ModelWrapper<OpeningSettings>
    {
        #region Constructors

        public OpeningSettingsWrapper(OpeningSettings model) : base(model)
        {
        }

        public double BaseOffset
        {
            get => GetValue<double>();
            set => SetValue(value);
        }

        public bool IncludeOpenings
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        /// <summary>
        /// Only BaseOffset is checked, and only for being strictly positive: 0 or -5 yields one
        /// error tied to BaseOffset, while 0.1 yields none. IncludeOpenings is never looked at, so
        /// the offset must stay positive even when openings are excluded.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (BaseOffset <= 0)
            {
                yield return new ValidationResult("Value must be greater than 0.", new[] { nameof(BaseOffset) });
            }
        }

        #endregion Constructors
    }
}

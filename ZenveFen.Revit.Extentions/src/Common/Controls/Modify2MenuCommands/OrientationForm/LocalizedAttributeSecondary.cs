using System.ComponentModel;
using Ac.Mui;

namespace ZenveFen.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// The second caption of an enum value (beside its LocalizedAttribute one): looked up by key
    /// when read, with the given default when the key has no localized string.
    /// </summary>
    public class LocalizedAttributeSecondary : DescriptionAttribute
    {
        private readonly string _defaultValue;

        public LocalizedAttributeSecondary(string displayNameKey, string defaultValue)
            : base(displayNameKey)
        {
            _defaultValue = defaultValue;
        }

        public override string Description => Localization.GetString(DescriptionValue, _defaultValue);
    }
}

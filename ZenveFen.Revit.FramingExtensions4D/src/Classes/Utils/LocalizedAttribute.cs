/*
 * A DescriptionAttribute whose constructor stores a lookup key as the base description. Its
 * Description getter asks Localization.GetString for that key, passing the stored default value.
 */
using System.ComponentModel;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public class LocalizedAttribute : DescriptionAttribute
    {
        private readonly string _defaultValue;

        public LocalizedAttribute(string displayNameKey, string defaultValue)
            : base(displayNameKey)
        {
            this._defaultValue = defaultValue;
        }

        public override string Description
        {
            get
            {
                // Resolved on every read, not cached in the attribute.
                var desc = Localization.GetString(this.DescriptionValue, _defaultValue);

                return desc;
            }
        }
    }

}

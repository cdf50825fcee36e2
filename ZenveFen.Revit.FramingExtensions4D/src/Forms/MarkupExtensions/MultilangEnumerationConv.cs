using System.ComponentModel;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    /// <summary>
    /// The text of an enum value in the current language: its description (the localized one where
    /// the member is marked so), or its name.
    /// </summary>
    public static class MultilangEnumerationConv
    {
        public static string GetMultilanguageString(object enumValue)
        {
            if (enumValue == null)
                return string.Empty;
            var field = enumValue.GetType().GetField(enumValue.ToString());
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .Cast<DescriptionAttribute>().FirstOrDefault()?.Description;
            return string.IsNullOrEmpty(description) ? enumValue.ToString() : description;
        }
    }
}

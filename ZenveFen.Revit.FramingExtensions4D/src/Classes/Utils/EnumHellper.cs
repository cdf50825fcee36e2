/*
 * Extension that turns an enum value into display text, trying sources in order. It uses the first
 * LocalizedAttribute on the value's field with a non-empty Description, then LocalizedEnum's
 * multilanguage string, then OpeningHeaderTypeUtils.GetDescription, and finally the value's own
 * name. A null value gives an empty string.
 */
using System;
using System.Runtime.CompilerServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class EnumHellper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDescription(this Enum enumValue)
        {
            if (enumValue != null)
            {
                // GetField returns null for combined flag values or numbers with no named member,
                // because ToString then is not a single field name, so those values skip the
                // attribute lookup.
                var field = enumValue.GetType().GetField(enumValue.ToString());

                if (field != null)
                {
                	var attributes = (LocalizedAttribute[])field.GetCustomAttributes(typeof(LocalizedAttribute), false);

                	if (attributes.Length > 0 && !string.IsNullOrEmpty(attributes[0].Description))
                	{
                		return attributes[0].Description;
                	}
                }

                var loc = new LocalizedEnum(enumValue.GetType());

                var valueString = loc.GetMultilanguageString(enumValue);

                if (!string.IsNullOrEmpty(valueString))
                    return valueString;

                var magicSearch = OpeningHeaderTypeUtils.GetDescription(enumValue);

                if (!string.IsNullOrWhiteSpace(magicSearch))
                {
                    return magicSearch;
                }

                return enumValue.ToString();
            }
            return string.Empty;
        }

    }

}
